/*
 * Builds the reusable header template for hole 9: a fixed hole number stacked above that hole's
 * par, which is read from the page's view model.
 */
using System.Net.Http;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf;
using CLUBAPP.Helpers;
using CLUBAPP.ViewModels.Golf;

namespace CLUBAPP.Views.Golf
{
    public partial class TeeTimeScoreUpload : ContentPage
    {
        private DataTemplate CreateHole9HeaderTemplate()
        {
            // The factory runs each time the template is instantiated, so every header gets its
            // own pair of labels.
            return new DataTemplate(() =>
            {
                var holeLabel = new Label
                {
                    Text = "9",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start
                };
                // Dynamic resources keep the colors in step if those resource entries are replaced
                // at runtime.
                holeLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
                holeLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");

                // Setting BindingContext to the view model makes the par ignore whatever item the
                // template is applied to.
                var parLabel = new Label
                {
                    BindingContext = viewModel,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                // If Pars is null, the binding resolves to nothing and the label stays blank.
                parLabel.SetBinding(Label.TextProperty, "Pars.PAR9");
                parLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
                parLabel.SetDynamicResource(Label.TextColorProperty, "Accent");

                // With zero spacing, the Start and EndAndExpand options pin the hole number to the
                // top and the par to the bottom.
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
