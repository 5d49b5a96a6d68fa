/*
 * Builds the row template for event headers on the home menu, where each row is a ViewCell
 * wrapping a two-row grid with a bold dates label above a detail message label. Column spacing
 * comes from the StandardSpacing resource, looked up on the page before the application.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace CLUBAPP.Views.TabHomeViews
{
    public partial class HomeMenu : ContentPage
    {
        private DataTemplate CreateEventHeaderTemplate()
        {
            // The factory runs once per created cell, so every row gets its own grid and labels.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(8d),
                    ColumnSpacing = FindStandardSpacing(),
                    RowDefinitions =
                    {
                        new RowDefinition(new GridLength(30d)),
                        new RowDefinition(GridLength.Auto)
                    }
                };

                var datesLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Start,
                    StyleId = "EventIHeadertemTitle"
                };
                datesLabel.SetBinding(Label.TextProperty, "CombinedDates");
                // A dynamic resource re-applies the style if the resource entry is replaced later.
                datesLabel.SetDynamicResource(VisualElement.StyleProperty, "ConferenceListItemTextStyle");
                Grid.SetRow(datesLabel, 0);
                grid.Children.Add(datesLabel);

                var messageLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    StyleId = "EventIHeadertemTitle"
                };
                messageLabel.SetBinding(Label.TextProperty, "Msg");
                messageLabel.SetDynamicResource(VisualElement.StyleProperty, "ConferenceListItemDetailTextStyle");
                Grid.SetRow(messageLabel, 1);
                grid.Children.Add(messageLabel);

                return new ViewCell { View = grid };
            });
        }

        private double FindStandardSpacing()
        {
            // Page resources take priority, and the cast throws unless the stored value is a
            // double.
            if (Resources.TryGetValue("StandardSpacing", out var value))
            {
                return (double)value;
            }

            // The indexer throws if the application also lacks the key.
            return (double)Application.Current.Resources["StandardSpacing"];
        }
    }
}
