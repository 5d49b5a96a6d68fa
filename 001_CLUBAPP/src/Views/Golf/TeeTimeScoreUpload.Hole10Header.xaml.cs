/*
 * Builds the header cell template for hole 10 as a vertical stack, with a fixed "10" label on top
 * and that hole's par, bound to viewModel, pushed to the bottom.
 */
using CLUBAPP.ViewModels.Golf;

namespace CLUBAPP.Views.Golf
{
    public partial class TeeTimeScoreUpload : ContentPage
    {
        DataTemplate CreateHoleTenParTemplate()
        {
            // The factory lambda runs for each cell the template creates, so every header gets its
            // own labels and bindings.
            return new DataTemplate(() =>
            {
                var holeLabel = new Label
                {
                    Text = "10",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start
                };
                // Dynamic resources recolor the labels whenever these resource keys are replaced,
                // for example on a theme switch.
                holeLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
                holeLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");

                var parLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                parLabel.SetBinding(Label.TextProperty, "Pars.PAR10");
                // Setting the context explicitly resolves "Pars.PAR10" against viewModel, not
                // against whatever context the template's host supplies.
                parLabel.BindingContext = viewModel;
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
