/*
 * Builds the header cell for hole one of the score upload page: a vertical stack with the fixed
 * hole number at the top and that hole's par, bound to the page's viewModel, at the bottom.
 */
namespace CLUBAPP.Views.Golf
{
    public partial class TeeTimeScoreUpload : ContentPage
    {
        private object LoadHoleOneTemplate()
        {
            StackLayout layout = new StackLayout
            {
                Spacing = 0.0d,
                Padding = new Thickness(0.0d, 2.0d),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            Label holeLabel = new Label
            {
                Text = "1",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            // Dynamic resources are looked up by key in the resource dictionaries, so these colors
            // follow theme changes at runtime.
            holeLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
            holeLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
            layout.Children.Add(holeLabel);

            // EndAndExpand pushes the par to the bottom of the stack, below the hole number, which
            // is pinned to Start.
            Label parLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            parLabel.SetBinding(Label.TextProperty, "Pars.PAR1");
            // An explicitly set BindingContext is not replaced by the one inherited from the
            // parent, so the "Pars.PAR1" path always resolves against viewModel.
            parLabel.BindingContext = viewModel;
            parLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
            parLabel.SetDynamicResource(Label.TextColorProperty, "Accent");
            layout.Children.Add(parLabel);

            return layout;
        }
    }
}
