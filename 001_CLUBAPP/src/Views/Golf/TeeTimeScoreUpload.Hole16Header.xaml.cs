/*
 * Builds the header for the hole 16 score column as a data template: the hole number sits on top
 * and the hole's par, bound from the page's view model, sits below it. Colors come from dynamic
 * resources, so theme changes reach headers that already exist.
 */
using CLUBAPP.ViewModels.Golf;

namespace CLUBAPP.Views.Golf
{
    public partial class TeeTimeScoreUpload : ContentPage
    {
        // Header for the hole 16 column: hole number on top, par for the hole below.
        private DataTemplate CreateHole16HeaderTemplate()
        {
            // The factory lambda runs each time the template is realized, so every header gets its
            // own labels and layout, and viewModel is read at that moment.
            return new DataTemplate(() =>
            {
                var holeLabel = new Label
                {
                    Text = "16",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start
                };
                holeLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
                holeLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");

                var parLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                parLabel.SetBinding(Label.TextProperty, "Pars.PAR16");
                // This explicit context overrides any inherited one, so "Pars.PAR16" resolves
                // against the page's viewModel rather than the grid's row or column data.
                parLabel.BindingContext = viewModel;
                parLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
                parLabel.SetDynamicResource(Label.TextColorProperty, "Accent");

                // The stack fills the header's height, and the par label's EndAndExpand pushes it
                // to the bottom while the hole number stays at the top.
                var layout = new StackLayout
                {
                    Spacing = 0,
                    Padding = new Thickness(0, 2),
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // The order of these two calls sets the vertical order: hole number first, then
                // par.
                layout.Children.Add(holeLabel);
                layout.Children.Add(parLabel);
                return layout;
            });
        }
    }
}
