/*
 * Switches the home page's tab captions by language and builds, in code, the row template for the
 * events list. Each row binds to one event item. Its FrmDt drives a colored date badge and
 * weekday, its two flags choose between a message with a Book button or a header with a Details
 * button, and a converter over the whole item gives the time text. Both buttons carry data in
 * CommandParameter and open modal pages from Clicked handlers. The booking handler first shifts
 * the UTC date to client time.
 */
using CLUBAPP.ViewModels;
using CLUBAPP.Views.ScheduleViews;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.TabView;
using System;
using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.Picker;
using Syncfusion.Maui.ListView;
using CLUBAPP.Dtos;
using CLUBAPP.Controls;
using CLUBAPP.Converters;
using Syncfusion.Maui.Calendar;
using CLUBAPP.Views.EventViews;
using NodaTime;

namespace CLUBAPP.Views.TabHomeViews;

public partial class HomeMenu : ContentPage
{
    /// <summary>
    /// One converter instance, reused by the booking handler and called directly rather than
    /// through a binding.
    /// </summary>
    private readonly UTCtoClientTimeConverter utcToClientTime = new UTCtoClientTimeConverter();
    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        // Captions are reset on every navigation to the page, so a language change made elsewhere
        // shows on return; any value other than exactly "Arabic" gives English.
        this.LabBookings.Text = GlobalClass.Langu == "Arabic" ? "قراساتي" : "Bookings";
        this.LabEvents.Text = GlobalClass.Langu == "Arabic" ? "الأحداث" : "Events"; 
    }
    public HomeMenu()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Page-level entries win over application ones, so each key the template uses must exist in
    /// one of the two dictionaries.
    /// </summary>
    private object FindResource(string key)
    {
        if (this.Resources.TryGetValue(key, out var value))
            return value;
        return Application.Current.Resources[key];
    }

    private DataTemplate CreateEventItemTemplate()
    {
        // The factory runs for each row it builds, so every row gets its own controls and its own
        // handler subscriptions.
        return new DataTemplate(() =>
        {
            // Fixed 50-unit date column, text taking the remaining width, fixed 80-unit button
            // column; StandardSpacing must be stored as a double for the cast to succeed.
            var itemGrid = new Grid
            {
                Padding = new Thickness(5, 24),
                ColumnSpacing = (double)FindResource("StandardSpacing"),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(50) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(80) }
                }
            };

            // Date badge and weekday
            var dateStack = new StackLayout
            {
                Spacing = (double)FindResource("SmallSpacing"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(dateStack, 0);

            // Avatar and day-number label share this grid's single cell; the label is added second
            // so it draws on top of the colored circle.
            var circleGrid = new Grid();
            var avatar = new Syncfusion.Maui.Core.SfAvatarView
            {
                ContentType = Syncfusion.Maui.Core.ContentType.Group,
                CornerRadius = new CornerRadius(18),
                WidthRequest = 36,
                HeightRequest = 36,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // The circle color is derived from FrmDt by a converter, so it follows the event date
            // rather than a fixed style.
            avatar.SetBinding(VisualElement.BackgroundColorProperty,
                new Binding("FrmDt", converter: (IValueConverter)FindResource("EventColorDisplayConverter")));
            circleGrid.Children.Add(avatar);

            var dayNumberLabel = new Label
            {
                VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                TextColor = Colors.White,
                StyleId = "EventItemCircleDate"
            };
            dayNumberLabel.SetBinding(Label.TextProperty,
                new Binding("FrmDt", converter: (IValueConverter)FindResource("EventDayNumberDisplayConverter")));
            dayNumberLabel.SetDynamicResource(VisualElement.StyleProperty, "ConferenceListItemTextStyle");
            circleGrid.Children.Add(dayNumberLabel);
            dateStack.Children.Add(circleGrid);

            var dayLabel = new Label
            {
                VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                StyleId = "EventItemDay"
            };
            dayLabel.SetBinding(Label.TextProperty,
                new Binding("FrmDt", converter: (IValueConverter)FindResource("EventDayDisplayConverter")));
            dayLabel.SetDynamicResource(VisualElement.StyleProperty, "ConferenceListItemDetailTextStyle");
            dateStack.Children.Add(dayLabel);
            itemGrid.Children.Add(dateStack);

            // Title, message and time
            var textStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(textStack, 1);

            var headerLabel = new Label { StyleId = "EventIHeadertemTitle" };
            headerLabel.SetBinding(Label.TextProperty, new Binding("Header"));
            headerLabel.SetDynamicResource(VisualElement.StyleProperty, "ConferenceListItemTextStyle");
            // Header and Details button show when DetailFlag is true, while message and Book
            // button follow BookFlag, so the two flags decide which pair a row displays.
            headerLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("DetailFlag"));
            textStack.Children.Add(headerLabel);

            var msgLabel = new Label { StyleId = "EventIHeadertemTitle" };
            msgLabel.SetBinding(Label.TextProperty, new Binding("Msg"));
            msgLabel.SetDynamicResource(VisualElement.StyleProperty, "ListItemDetailTextStyle");
            msgLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("BookFlag"));
            textStack.Children.Add(msgLabel);

            var timeLabel = new Label { StyleId = "EventItemTime" };
            // Binding to "." hands the whole item to the converter, so it can combine several
            // properties into one time string.
            timeLabel.SetBinding(Label.TextProperty,
                new Binding(".", converter: (IValueConverter)FindResource("CombinedEventTimeDisplayConverter")));
            timeLabel.SetDynamicResource(VisualElement.StyleProperty, "ConferenceListItemDetailTextStyle");
            textStack.Children.Add(timeLabel);
            itemGrid.Children.Add(textStack);

            // Actions
            var buttonStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(buttonStack, 2);

            var btBookEvent = new Button
            {
                StyleId = "BtBookEvent",
                Text = "Book",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // No Command is set, so CommandParameter only carries FrmDt for the Clicked handler to
            // read back.
            btBookEvent.SetBinding(Button.CommandParameterProperty, new Binding("FrmDt"));
            btBookEvent.Clicked += ButBookEvent_ClickedAsync;
            btBookEvent.SetBinding(VisualElement.IsVisibleProperty, new Binding("BookFlag"));
            btBookEvent.Style = (Style)FindResource("BtnPrimaryLight");
            buttonStack.Children.Add(btBookEvent);

            var btEventDet = new Button
            {
                StyleId = "BtEventDet",
                FontSize = 12,
                Text = "Details",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            btEventDet.SetBinding(Button.CommandParameterProperty, new Binding("."));
            btEventDet.Clicked += ButEventDet_ClickedAsync;
            btEventDet.SetBinding(VisualElement.IsVisibleProperty, new Binding("DetailFlag"));
            btEventDet.Style = (Style)FindResource("LinkButtonBlueMedium");
            buttonStack.Children.Add(btEventDet);
            itemGrid.Children.Add(buttonStack);

            // Wrapping in ViewCell makes the template usable by cell-based list controls.
            return new ViewCell { View = itemGrid };
        });
    }

    private async void ButBookEvent_ClickedAsync(object sender, EventArgs e)
    {
        // The bound FrmDt must be a DateTime for Value to succeed.
        var utcDateTime = (sender as Button).CommandParameter as DateTime?;
        // The culture and parameter arguments are passed as null, and the result is cast back to
        // DateTime for the dialog.
        var eventData = utcToClientTime.Convert(utcDateTime.Value, typeof(DateTime), null, null);

        // Pushing modally keeps the home page on the stack beneath the booking dialog.
        await Navigation.PushModalAsync(new BookDialog((DateTime)eventData));
    }

    private async void ButEventDet_ClickedAsync(object sender, EventArgs e)
    {
        // Expects an int array with at least two entries, passed in order to the details page.
        var pars = (sender as Button).CommandParameter as int[];
        await Navigation.PushModalAsync(new TrnRecitationEvent1Page(pars[0], pars[1]));
    }

}
