/*
 * Builds in code the row template for the page's event list. Each row has a fixed-width column
 * with a coloured round badge, showing the day number, above a day label, and a flexible column
 * with the header and a time line. Bindings read the item's FrmDt and Header, or the whole item,
 * through converters taken from resources. Spacing values and converters come through
 * FindStaticResource, while text styles are attached as dynamic resources.
 */
using MvvmHelpers;
using Syncfusion.Maui.Core;

using CLUBAPP.Models;
using CLUBAPP.Controls;
using CLUBAPP.ViewModels;
using Syncfusion.Maui.ListView;


namespace CLUBAPP.Views.HomeViews
{
    public partial class EventView : ContentPage
    {
        /// <summary>
        /// Checks the page's dictionary before the application's, so a page entry overrides an app
        /// entry with the same key; returns null when neither has it.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue;
            return null;
        }

        /// <summary>
        /// The factory lambda runs each time a row is realized, so every item gets its own element
        /// tree and repeats these resource lookups.
        /// </summary>
        private DataTemplate CreateEventItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // The casts unbox the looked-up object, so a missing key gives null and the cast
                // throws; these resources must exist as Thickness and double.
                var grid = new Grid
                {
                    Padding = (Thickness)FindStaticResource("StandardPadding"),
                    ColumnSpacing = (double)FindStaticResource("StandardSpacing"),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(50) },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };

                var dateStack = new StackLayout
                {
                    Spacing = (double)FindStaticResource("SmallSpacing"),
                    VerticalOptions = LayoutOptions.Center
                };

                // The avatar and the day-number label share this one-cell grid, so the white
                // number is drawn on top of the 36x36 circle.
                var badge = new Grid();

                var avatar = new SfAvatarView
                {
                    ContentType = Syncfusion.Maui.Core.ContentType.AvatarCharacter,
                    CornerRadius = new CornerRadius(18),
                    WidthRequest = 36,
                    HeightRequest = 36,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                avatar.SetBinding(SfAvatarView.BackgroundColorProperty,
                    new Binding("FrmDt", converter: (IValueConverter)FindStaticResource("EventColorDisplayConverter")));
                badge.Children.Add(avatar);

                var dayNumberLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Colors.White
                };
                dayNumberLabel.SetBinding(Label.TextProperty,
                    new Binding("FrmDt", converter: (IValueConverter)FindStaticResource("EventDayNumberDisplayConverter")));
                // A dynamic resource stays linked, so replacing the style later restyles the
                // label, unlike the one-time lookups used for spacing and converters.
                dayNumberLabel.SetDynamicResource(VisualElement.StyleProperty, "ConferenceListItemTextStyle");
                badge.Children.Add(dayNumberLabel);

                dateStack.Children.Add(badge);

                var dayLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                dayLabel.SetBinding(Label.TextProperty,
                    new Binding("FrmDt", converter: (IValueConverter)FindStaticResource("EventDayDisplayConverter")));
                dayLabel.SetDynamicResource(VisualElement.StyleProperty, "ConferenceListItemDetailTextStyle");
                dateStack.Children.Add(dayLabel);

                grid.Children.Add(dateStack);

                var detailStack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Column 1 is the star column, taking whatever width is left after the 50-unit
                // date column.
                Grid.SetColumn(detailStack, 1);

                var headerLabel = new Label();
                headerLabel.SetBinding(Label.TextProperty, new Binding("Header"));
                headerLabel.SetDynamicResource(VisualElement.StyleProperty, "ConferenceListItemTextStyle");
                detailStack.Children.Add(headerLabel);

                var timeLabel = new Label();
                // Path "." hands the whole item to the converter, so it can build the text from
                // more than one property.
                timeLabel.SetBinding(Label.TextProperty,
                    new Binding(".", converter: (IValueConverter)FindStaticResource("EventTimeDisplayConverter")));
                timeLabel.SetDynamicResource(VisualElement.StyleProperty, "ConferenceListItemDetailTextStyle");
                detailStack.Children.Add(timeLabel);

                grid.Children.Add(detailStack);

                // The grid is wrapped in a ViewCell, so the template produces cells rather than
                // bare views.
                return new ViewCell { View = grid };
            });
        }
    }
}
