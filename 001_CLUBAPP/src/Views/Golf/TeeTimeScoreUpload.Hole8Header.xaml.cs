/*
 * Builds the header for the hole 8 column of the score upload page as a data template that stacks
 * the fixed hole number above a par label bound to Pars.PAR8 on the element named "viewModel",
 * with colors taken from theme resources.
 */
using CLUBAPP.ViewModels.Golf;

namespace CLUBAPP.Views.Golf
{
    public partial class TeeTimeScoreUpload : ContentPage
    {
        private DataTemplate CreateHole8HeaderTemplate()
        {
            // The factory runs each time the template is realized, so every header gets its own
            // labels and layout.
            return new DataTemplate(() =>
            {
                var holeLabel = new Label
                {
                    Text = "8",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start
                };
                // Dynamic resources let theme changes recolor the header at runtime.
                holeLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
                holeLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");

                var parLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                parLabel.SetBinding(Label.TextProperty, "Pars.PAR8");
                // The context is set explicitly to the element found in the page's name scope
                // instead of being inherited from the header.
                parLabel.BindingContext = this.FindByName<object>("viewModel");
                parLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
                parLabel.SetDynamicResource(Label.TextColorProperty, "Accent");

                return new StackLayout
                {
                    Spacing = 0,
                    Padding = new Thickness(0, 2),
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children = { holeLabel, parLabel }
                };
            });
        }
    }
}
