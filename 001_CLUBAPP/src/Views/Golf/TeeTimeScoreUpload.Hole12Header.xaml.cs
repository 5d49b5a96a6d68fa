
/*
 * Builds the header template for hole 12 in code, as a centered vertical stack with the fixed hole
 * number at the top and the par value for that hole at the bottom. Colors are set as dynamic
 * resources, so they follow changes to those resource entries.
 */
namespace CLUBAPP.Views.Golf
{
    public partial class TeeTimeScoreUpload : ContentPage
    {
        private DataTemplate CreateHole12HeaderTemplate()
        {
            // The factory runs on each instantiation of the template, so every header gets its own
            // new labels.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Spacing = 0,
                    Padding = new Thickness(0, 2),
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var holeLabel = new Label
                {
                    Text = "12"
                };
                holeLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
                holeLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
                holeLabel.HorizontalOptions = LayoutOptions.Center;
                holeLabel.VerticalOptions = LayoutOptions.Start;
                layout.Children.Add(holeLabel);

                var parLabel = new Label();
                parLabel.SetBinding(Label.TextProperty, "Pars.PAR12");
                // The binding context is set explicitly to the element named "viewModel", so
                // "Pars.PAR12" resolves against it instead of the context the template would
                // inherit.
                parLabel.BindingContext = this.FindByName<object>("viewModel");
                parLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
                parLabel.SetDynamicResource(Label.TextColorProperty, "Accent");
                parLabel.HorizontalOptions = LayoutOptions.Center;
                // EndAndExpand takes the leftover height, pushing the par to the bottom while the
                // hole number stays at the top.
                parLabel.VerticalOptions = LayoutOptions.EndAndExpand;
                layout.Children.Add(parLabel);

                return layout;
            });
        }
    }
}
