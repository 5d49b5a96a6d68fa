/*
 * Builds the header cell for hole 17 as a data template: a vertical stack with a fixed "17" label
 * on top and, below it, a label showing that hole's par from the page's view model. Colours come
 * from dynamic resources, so they follow later changes to those resource keys.
 */
using CLUBAPP.Models;
using CLUBAPP.ViewModels.Golf;

namespace CLUBAPP.Views.Golf
{
    public partial class TeeTimeScoreUpload : ContentPage
    {
        private DataTemplate CreateHole17Template()
        {
            // The factory runs once for each view created from the template, so every instance
            // gets its own fresh labels.
            return new DataTemplate(() =>
            {
                var holeLayout = new StackLayout
                {
                    Spacing = 0,
                    Padding = new Thickness(0, 2),
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var holeNumberLabel = new Label
                {
                    Text = "17",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start
                };
                holeNumberLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
                holeNumberLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
                holeLayout.Children.Add(holeNumberLabel);

                var parLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                // The path reads PAR17 from the Pars member of the binding context set on the next
                // line.
                parLabel.SetBinding(Label.TextProperty, "Pars.PAR17");
                // Setting the context directly stops the label from inheriting the template item's
                // context. If nothing named "viewModel" is found, the context is null and no par
                // is shown.
                parLabel.BindingContext = this.FindByName<object>("viewModel");
                parLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
                parLabel.SetDynamicResource(Label.TextColorProperty, "Accent");
                holeLayout.Children.Add(parLabel);

                return holeLayout;
            });
        }
    }
}
