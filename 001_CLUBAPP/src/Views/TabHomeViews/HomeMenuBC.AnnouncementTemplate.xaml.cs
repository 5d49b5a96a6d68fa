/*
 * Builds the row template for a list of announcements and user details. Each row is a 60-unit-high
 * stack holding a padded grid, and both of that grid's children sit in column 0. One is a pair of
 * labels bound to DataKey and DataDet, shown when IsUserDetails is set; the other is a single
 * DataDet label, shown when IsAnnounceMentDetails is set, whose tap calls OpenAnnouncementsPage.
 * Colours and styles come from dynamic resources, so theme changes reach rows that already exist.
 */
namespace CLUBAPP.Views.TabHomeViews;

public partial class HomeMenuBC : ContentPage {
    private DataTemplate CreateAnnouncementTemplate() {
        // The factory lambda runs once per rendered item, so each row gets its own views and its
        // own tap recognizer rather than sharing them.
        var dataTemplate = new DataTemplate(() => {
            var itemContainer = new StackLayout {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0,
                HeightRequest = 60,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            itemContainer.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");

            var mainItemContainer = new Grid() {
                Padding = new Thickness(16, 8),
                ColumnSpacing = 0,
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var mainContentContainer = new StackLayout {
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            mainContentContainer.SetBinding(VisualElement.IsVisibleProperty, "IsUserDetails");
            // This stack and the announcement label share the same cell, so the two bound
            // visibility flags decide which one is shown.
            Grid.SetColumn(mainContentContainer, 0);

            var messageLabel = new Label {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14
            };
            messageLabel.SetBinding(Label.TextProperty, "DataKey");

            // The locally set FontSize and the TextColor set next take precedence over any
            // matching setters in EventTitleStyle.
            messageLabel.SetDynamicResource(VisualElement.StyleProperty, "EventTitleStyle");
            messageLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            mainContentContainer.Children.Add(messageLabel);

            var messageDetail = new Label {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 18
            };
            messageDetail.SetBinding(Label.TextProperty, "DataDet");

            messageDetail.SetDynamicResource(VisualElement.StyleProperty, "EventTitleStyle");
            messageDetail.SetDynamicResource(Label.TextColorProperty, "Gray-900");

            mainContentContainer.Children.Add(messageDetail);

            mainItemContainer.Children.Add(mainContentContainer);

            var announcementText = new Label() {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 12
            };
            announcementText.SetBinding(VisualElement.IsVisibleProperty, "IsAnnounceMentDetails");
            // This binds the same DataDet value as the detail label above, shown in the smaller
            // announcement layout.
            announcementText.SetBinding(Label.TextProperty, "DataDet");
            Grid.SetColumn(announcementText, 0);
            announcementText.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            var tapGestureRecognizer = new TapGestureRecognizer();
            // Only the announcement label gets this recognizer, so tapping the user-detail layout
            // does nothing.
            tapGestureRecognizer.Tapped += OpenAnnouncementsPage;
            announcementText.GestureRecognizers.Add(tapGestureRecognizer);
            mainItemContainer.Children.Add(announcementText);

            itemContainer.Children.Add(mainItemContainer);

            return itemContainer;

        });
        return dataTemplate;
    }
}
