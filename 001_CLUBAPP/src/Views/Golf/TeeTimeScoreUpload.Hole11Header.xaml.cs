/*
 * Builds the header cell for hole 11, stacking a fixed "11" label above a label that shows that
 * hole's par from the view model.
 */
namespace CLUBAPP.Views.Golf
{
    public partial class TeeTimeScoreUpload : ContentPage
    {
        private object LoadHole11ParTemplate()
        {
            var holeLayout = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0, 2),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var holeLabel = new Label
            {
                Text = "11"
            };
            // Dynamic resources are looked up by key, so the colours follow the app's resource
            // dictionaries and change if those entries are replaced at runtime.
            holeLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
            holeLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
            holeLabel.HorizontalOptions = LayoutOptions.Center;
            holeLabel.VerticalOptions = LayoutOptions.Start;
            holeLayout.Children.Add(holeLabel);

            var parLabel = new Label();
            parLabel.SetBinding(Label.TextProperty, new Binding("Pars.PAR11"));
            // An explicit BindingContext binds this label to viewModel rather than whatever
            // context the layout inherits.
            parLabel.BindingContext = viewModel;
            parLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
            parLabel.SetDynamicResource(Label.TextColorProperty, "Accent");
            parLabel.HorizontalOptions = LayoutOptions.Center;
            // EndAndExpand takes the spare height of the fill-and-expand stack, pushing the par to
            // the bottom while the hole number stays at the top.
            parLabel.VerticalOptions = LayoutOptions.EndAndExpand;
            holeLayout.Children.Add(parLabel);

            return holeLayout;
        }
    }
}
