/*
 * Builds the header cell for hole 14 of the score grid as a DataTemplate that stacks the hole
 * number above that hole's par. Colours come from dynamic resources, so they follow resource
 * changes, and the par text is bound to a view model looked up by name on this page.
 */
using CLUBAPP.Models;
using CLUBAPP.ViewModels;

namespace CLUBAPP.Views.Golf  
{
    public partial class TeeTimeScoreUpload : ContentPage
    {
        private DataTemplate CreateHole14HeaderTemplate()
        {
            // The factory runs each time the template is realized, so every header gets its own
            // labels.
            return new DataTemplate(() =>
            {
                var holeLabel = new Label
                {
                    Text = "14",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start
                };
                holeLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
                holeLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");

                // EndAndExpand pushes the par to the bottom while the hole number stays at the
                // top.
                var parLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                parLabel.SetBinding(Label.TextProperty, "Pars.PAR14");
                // Setting the context here replaces the inherited one, so "Pars.PAR14" resolves
                // against the element named "viewModel". If no element has that name, the binding
                // has no source.
                parLabel.BindingContext = this.FindByName("viewModel");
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
