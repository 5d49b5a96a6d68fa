/*
 * Builds a data template whose factory creates a centered vertical stack holding one "OUT" label.
 */
#pragma warning disable CS0618 
using MvvmHelpers;

namespace CLUBAPP.Views.Golf
{   
    public partial class TeeTimeScoreUpload : ContentPage
    {
        private DataTemplate CreateOutHeaderTemplate()
        {
            // The method group is passed as the factory, so each use of the template builds a
            // fresh layout and label instead of sharing one instance.
            return new DataTemplate(CreateOutHeader);
        }

        private object CreateOutHeader()
        {
            var layout = new StackLayout
            {
                Spacing = 0d,
                Padding = new Thickness(0d, 2d),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            var label = new Label
            {
                Text = "OUT"
            };
            // Dynamic resources are looked up by key at runtime and reapplied whenever that
            // resource entry changes.
            label.SetDynamicResource(Label.TextColorProperty, "Gray-White");
            label.Style = FindStyle("SmallTextStyle");
            label.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");
            label.HorizontalOptions = LayoutOptions.Center;
            label.VerticalOptions = LayoutOptions.Start;

            // The returned layout becomes the template's content.
            layout.Children.Add(label);
            return layout;
        }
    }
}
