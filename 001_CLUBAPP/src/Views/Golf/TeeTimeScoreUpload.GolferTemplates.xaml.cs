/*
 * Builds two Xamarin.Forms data templates in code for the score upload page: a circular golfer
 * avatar and a "GOLFER" header label. Both resolve styles and converters through FindResource,
 * which checks the page's resources before the application's, and they take their colors from
 * dynamic resource keys.
 */
using System;

using CLUBAPP.ViewModels.Golf;
using CLUBAPP.Helpers;
using CLUBAPP.ViewModels;

using ImageCircle.Forms.Plugin.Abstractions;


namespace CLUBAPP.Views.Golf
{
    public partial class TeeTimeScoreUpload : ContentPage
    {
        /// <summary>
        /// Returns null when neither dictionary has the key, so the callers' `as` casts give a null
        /// style or converter rather than throwing.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        private DataTemplate CreateGolferAvatarTemplate()
        {
            return new DataTemplate(() =>
            {
                var avatar = new CircleImage
                {
                    BorderThickness = 1f,
                    WidthRequest = 60d,
                    HeightRequest = 60d,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                // A dynamic resource re-applies the border color if the "Gray-White" entry is
                // replaced at runtime, which a one-off lookup would not.
                avatar.SetDynamicResource(CircleImage.BorderColorProperty, "Gray-White");
                Grid.SetRow(avatar, 0);
                // FindResource runs inside the factory lambda, so the converter is looked up each
                // time the template creates a cell. The fill color comes from the bound item's
                // DataDet value, passed through the converter with parameter "5".
                avatar.SetBinding(CircleImage.FillColorProperty,
                    new Binding("DataDet",
                        converter: FindResource("StringToColorConverter") as IValueConverter,
                        converterParameter: "5"));

                // The 70×70 grid around the 60×60 avatar leaves 5 units of space on each side.
                var grid = new Grid
                {
                    ColumnSpacing = 0d,
                    RowSpacing = 0d,
                    WidthRequest = 70d,
                    HeightRequest = 70d,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                grid.Children.Add(avatar);

                var stack = new StackLayout
                {
                    Spacing = 0d,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                stack.Children.Add(grid);

                // The avatar is wrapped in a ViewCell for list item use, while the header template
                // returns its StackLayout directly.
                return new ViewCell { View = stack };
            });
        }

        private DataTemplate CreateGolferHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var header = new Label
                {
                    Text = "GOLFER",
                    Style = FindResource("SmallTextStyle") as Style,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start
                };
                // Both colors are dynamic resources, so the header follows theme changes like the
                // avatar border.
                header.SetDynamicResource(Label.TextColorProperty, "Gray-White");
                header.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");

                var stack = new StackLayout
                {
                    Spacing = 0d,
                    Padding = new Thickness(0d, 2d),
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                stack.Children.Add(header);

                return stack;
            });
        }
    }
}
