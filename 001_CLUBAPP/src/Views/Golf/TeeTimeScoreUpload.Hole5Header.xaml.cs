/*
 * Builds the header cell for hole five of a score grid: a centered vertical stack with the fixed
 * hole number above that hole's par. The par is bound to the page's viewModel, and colors use
 * dynamic resources so they follow theme changes.
 */
namespace CLUBAPP.Views.Golf
{
    using System.Net.Http;
    using CLUBAPP.Services;

    public partial class TeeTimeScoreUpload : ContentPage
    {
        private DataTemplate CreateHoleFiveHeaderTemplate()
        {
            // The factory runs each time the template is instantiated, so every header gets its
            // own layout and labels.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Spacing = 0d,
                    Padding = new Thickness(0d, 2d),
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var holeLabel = new Label
                {
                    Text = "5"
                };
                holeLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
                holeLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
                holeLabel.HorizontalOptions = LayoutOptions.Center;
                holeLabel.VerticalOptions = LayoutOptions.Start;
                layout.Children.Add(holeLabel);

                var parLabel = new Label();
                parLabel.SetBinding(Label.TextProperty, "Pars.PAR5");
                // Setting the context explicitly makes "Pars.PAR5" resolve against the page's
                // viewModel rather than the context the template would inherit.
                parLabel.BindingContext = viewModel;
                parLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
                parLabel.SetDynamicResource(Label.TextColorProperty, "Accent");
                parLabel.HorizontalOptions = LayoutOptions.Center;
                // With the stack filling vertically, this pushes the par to the bottom while the
                // hole number stays at the top.
                parLabel.VerticalOptions = LayoutOptions.EndAndExpand;
                layout.Children.Add(parLabel);

                return layout;
            });
        }
    }
}
