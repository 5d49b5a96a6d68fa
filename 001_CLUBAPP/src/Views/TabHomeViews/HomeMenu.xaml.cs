/*
 * Builds the home page entirely in code: a header showing the user's name and membership id, a
 * smart card balance card, and event and announcement lists, all bound by path to the page's
 * BindingContext. Each list and its empty-message share one flag, with the list binding it through
 * BoolConverter. The menu button navigates to PersonalMenu. The recharge button opens the card
 * enquiry page in a browser. The sync button reloads user data between two notification bars.
 */
using BarcodeScanning;
using CLUBAPP.Controls;
using CLUBAPP.Converters;
using CLUBAPP.Models;
using CLUBAPP.Utils;
using FFImageLoading.Maui;
using ZXing.Common;
using ZXing.Net.Maui;
using ZXing.QrCode;

namespace CLUBAPP.Views.TabHomeViews;

/// <summary>
/// Represents the home menu page in the application.
/// </summary>
public partial class HomeMenu : ContentPage
{
    /// <summary>
    /// Assigned once in InitializeComponent, where its Clicked handler is also attached.
    /// </summary>
    private Button ButCardRecharge;
    private ListView ListViewEvent;
    private ListView ListViewAnnoucement;

    /// <summary>
    /// Initializes a new instance of the <see cref="HomeMenu"/> class.
    /// </summary>
    public HomeMenu()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Builds the page layout: header with greeting and membership id,
    /// smart card balance card, and the event and announcement lists.
    /// </summary>
    private void InitializeComponent()
    {
        object AppResource(string key) => Microsoft.Maui.Controls.Application.Current.Resources[key];

        var boolConverter = new BoolConverter();
        Resources = new ResourceDictionary
        {
            { "EventTimeDisplayConverter", new EventTimeDisplayConverter() },
            { "CombinedEventTimeDisplayConverter", new CombinedEventTimeDisplayConverter() },
            { "EventDayNumberDisplayConverter", new EventDayNumberDisplayConverter() },
            { "EventDayDisplayConverter", new EventDayDisplayConverter() },
            { "EventColorDisplayConverter", new EventColorDisplayConverter() },
            { "BoolConverter", boolConverter },
        };
        Shell.SetNavBarIsVisible(this, false);
        Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);
        SetDynamicResource(BackgroundColorProperty, "Gray-100");

        // Header
        var menuButton = new ImageButton
        {
            Source = ImageSource.FromFile("ic_flymenu_white.png"),
            WidthRequest = 50,
            HeightRequest = 30,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center,
            BackgroundColor = Colors.Transparent,
        };
        menuButton.Clicked += ImageButton_Clicked;

        var welcomeLabel = new Label
        {
            Margin = new Thickness(10, 0, 0, 0),
            FontSize = 15,
            FontAttributes = FontAttributes.Bold,
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Start,
        };
        welcomeLabel.SetBinding(Label.TextProperty, new Binding("UserName", stringFormat: "Welcome, {0}"));
        welcomeLabel.SetValue(Label.TextColorProperty, AppResource("TextOnPrimaryColor"));

        var topBar = new StackLayout
        {
            Spacing = 0,
            Orientation = StackOrientation.Horizontal,
            Margin = new Thickness(20, 10, 20, 0),
            HeightRequest = 50,
            VerticalOptions = LayoutOptions.StartAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
        };
        Grid.SetRow(topBar, 0);
        topBar.Children.Add(menuButton);
        topBar.Children.Add(welcomeLabel);

        var membershipLabel = new Label
        {
            FontSize = 14,
            FontAttributes = FontAttributes.None,
            VerticalOptions = LayoutOptions.Start,
            HorizontalOptions = LayoutOptions.StartAndExpand,
        };
        membershipLabel.SetBinding(Label.TextProperty, new Binding("UserId", stringFormat: "Membership Id: {0}"));
        membershipLabel.SetValue(Label.TextColorProperty, AppResource("TextOnPrimaryColor"));

        var syncButton = new ImageButton
        {
            Source = ImageSource.FromFile("ic_sync.png"),
            WidthRequest = 24,
            HeightRequest = 24,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            VerticalOptions = LayoutOptions.Center,
            BackgroundColor = Colors.Transparent,
        };
        syncButton.Clicked += SyncButton_Clicked;

        var memberBar = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Spacing = 0,
            Margin = new Thickness(30, 0, 30, 0),
            VerticalOptions = LayoutOptions.StartAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
        };
        Grid.SetRow(memberBar, 1);
        memberBar.Children.Add(membershipLabel);
        memberBar.Children.Add(syncButton);

        var headerGrid = new Grid
        {
            RowSpacing = 0,
            HeightRequest = 160,
            VerticalOptions = LayoutOptions.Start,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
            },
        };
        Grid.SetRow(headerGrid, 0);
        headerGrid.SetValue(BackgroundColorProperty, AppResource("Primary"));
        headerGrid.Children.Add(topBar);
        headerGrid.Children.Add(memberBar);

        // Smart card balance
        var balanceCaption = new Label
        {
            Text = "Current Smart Card Balance: Rs.",
            FontSize = 16,
            FontAttributes = FontAttributes.Bold,
            TextColor = new Color(0.17254902f, 0.24313726f, 0.3137255f, 1f),
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.StartAndExpand,
        };
        var balanceLabel = new Label
        {
            FontSize = 16,
            FontAttributes = FontAttributes.Bold,
            TextColor = Colors.Black,
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Start,
        };
        balanceLabel.SetBinding(Label.TextProperty, new Binding("SmartBal"));

        var balanceStack = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Spacing = 0,
            VerticalOptions = LayoutOptions.Start,
            HorizontalOptions = LayoutOptions.CenterAndExpand,
        };
        Grid.SetRow(balanceStack, 0);
        balanceStack.Children.Add(balanceCaption);
        balanceStack.Children.Add(balanceLabel);

        ButCardRecharge = new Button
        {
            Text = "CLICK TO RECHARGE YOUR SMART CARD",
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center,
            StyleId = "ButCardRecharge",
        };
        ButCardRecharge.SetValue(StyleProperty, AppResource("LinkButtonBlueMedium"));
        ButCardRecharge.Clicked += ButCardRecharge_Clicked;

        var rechargeStack = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Spacing = 0,
            VerticalOptions = LayoutOptions.Start,
            HorizontalOptions = LayoutOptions.Center,
        };
        Grid.SetRow(rechargeStack, 1);
        rechargeStack.Children.Add(ButCardRecharge);

        var cardGrid = new Grid
        {
            RowSpacing = 0,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,
            RowDefinitions =
            {
                new RowDefinition(new GridLength(20)),
                new RowDefinition(GridLength.Star),
            },
        };
        cardGrid.Children.Add(balanceStack);
        cardGrid.Children.Add(rechargeStack);

        var cardFrame = new Frame
        {
            HasShadow = true,
            HeightRequest = 40,
            CornerRadius = 10f,
            Margin = new Thickness(10, -50, 10, 0),
            Padding = new Thickness(10),
            VerticalOptions = LayoutOptions.FillAndExpand,
            Content = cardGrid,
        };
        Grid.SetRow(cardFrame, 1);

        // Events
        var eventsIcon = new Image
        {
            Source = ImageSource.FromFile("ic_events.png"),
            Margin = new Thickness(10, 0, 10, 0),
            HeightRequest = 24,
            Aspect = Aspect.AspectFit,
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Start,
        };
        var eventsTitle = new Label
        {
            Text = "Can't Miss Events",
            Margin = new Thickness(0),
            FontSize = 14,
            FontAttributes = FontAttributes.Bold,
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.StartAndExpand,
        };
        eventsTitle.SetBinding(Label.TextColorProperty, new Binding("PrimaryDarkest"));

        var eventsTitleStack = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
        eventsTitleStack.Children.Add(eventsIcon);
        eventsTitleStack.Children.Add(eventsTitle);

        var eventsHeader = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 0 };
        Grid.SetRow(eventsHeader, 0);
        eventsHeader.Children.Add(eventsTitleStack);
        eventsHeader.Children.Add(new SectionDivider());

        var noEventsMsg = new EmptyListMsg();
        Grid.SetRow(noEventsMsg, 1);
        noEventsMsg.SetValue(EmptyListMsg.TextProperty, "No Upcoming Events");
        noEventsMsg.SetBinding(IsVisibleProperty, new Binding("NoEvents"));

        ListViewEvent = new ListView
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            SelectionMode = ListViewSelectionMode.None,
            HasUnevenRows = true,
            StyleId = "ListViewEvent",
        };
        Grid.SetRow(ListViewEvent, 1);
        ListViewEvent.SetBinding(ListView.ItemsSourceProperty, new Binding("Events"));
        ListViewEvent.SetBinding(IsVisibleProperty, new Binding("NoEvents", converter: boolConverter));
        ListViewEvent.ItemTemplate = new DataTemplate(new EventItemTemplate { root = this }.LoadDataTemplate);

        var eventsGrid = new Grid
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            RowSpacing = 0,
            ColumnSpacing = 0,
            RowDefinitions =
            {
                new RowDefinition(new GridLength(30)),
                new RowDefinition(GridLength.Star),
            },
        };
        eventsGrid.Children.Add(eventsHeader);
        eventsGrid.Children.Add(noEventsMsg);
        eventsGrid.Children.Add(ListViewEvent);

        var eventsFrame = new Frame
        {
            HasShadow = true,
            Margin = new Thickness(10, 5, 10, 0),
            CornerRadius = 10f,
            Padding = new Thickness(10),
            VerticalOptions = LayoutOptions.FillAndExpand,
            Content = eventsGrid,
        };
        Grid.SetRow(eventsFrame, 0);

        // Announcements
        var announcementIcon = new Image
        {
            Source = ImageSource.FromFile("ic_announcement.png"),
            Margin = new Thickness(10, 0, 10, 0),
            HeightRequest = 24,
            Aspect = Aspect.AspectFit,
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Start,
        };
        var announcementTitle = new Label
        {
            Text = "Announcements",
            FontSize = 14,
            FontAttributes = FontAttributes.Bold,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            HorizontalOptions = LayoutOptions.StartAndExpand,
        };
        announcementTitle.SetBinding(Label.TextColorProperty, new Binding("PrimaryDarkest"));

        var announcementTitleStack = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
        announcementTitleStack.Children.Add(announcementIcon);
        announcementTitleStack.Children.Add(announcementTitle);

        var announcementHeader = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 0 };
        Grid.SetRow(announcementHeader, 0);
        announcementHeader.Children.Add(announcementTitleStack);
        announcementHeader.Children.Add(new SectionDivider());

        var noAnnouncementMsg = new EmptyListMsg();
        Grid.SetRow(noAnnouncementMsg, 1);
        noAnnouncementMsg.SetValue(EmptyListMsg.TextProperty, "No Current Announcements");
        noAnnouncementMsg.SetBinding(IsVisibleProperty, new Binding("NoAnnuoncement"));

        ListViewAnnoucement = new ListView
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            SelectionMode = ListViewSelectionMode.None,
            HasUnevenRows = true,
            StyleId = "ListViewAnnoucement",
        };
        Grid.SetRow(ListViewAnnoucement, 1);
        ListViewAnnoucement.SetBinding(ListView.ItemsSourceProperty, new Binding("Announcement"));
        ListViewAnnoucement.SetBinding(IsVisibleProperty, new Binding("NoAnnuoncement", converter: boolConverter));
        ListViewAnnoucement.ItemTemplate = new DataTemplate(new AnnouncementItemTemplate { root = this }.LoadDataTemplate);

        var announcementGrid = new Grid
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            RowDefinitions =
            {
                new RowDefinition(new GridLength(35)),
                new RowDefinition(GridLength.Star),
            },
        };
        announcementGrid.Children.Add(announcementHeader);
        announcementGrid.Children.Add(noAnnouncementMsg);
        announcementGrid.Children.Add(ListViewAnnoucement);

        var announcementFrame = new Frame
        {
            HasShadow = true,
            Margin = new Thickness(10, 0, 10, 10),
            CornerRadius = 10f,
            Padding = new Thickness(10),
            VerticalOptions = LayoutOptions.FillAndExpand,
            Content = announcementGrid,
        };
        Grid.SetRow(announcementFrame, 1);

        var listsGrid = new Grid
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            RowDefinitions =
            {
                new RowDefinition(new GridLength(4, GridUnitType.Star)),
                new RowDefinition(new GridLength(6, GridUnitType.Star)),
            },
        };
        listsGrid.Children.Add(eventsFrame);
        listsGrid.Children.Add(announcementFrame);

        var listsStack = new StackLayout
        {
            Spacing = 0,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,
        };
        Grid.SetRow(listsStack, 2);
        listsStack.Children.Add(listsGrid);

        var mainGrid = new Grid
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            RowDefinitions =
            {
                new RowDefinition(new GridLength(150)),
                new RowDefinition(new GridLength(40)),
                new RowDefinition(GridLength.Star),
            },
        };
        mainGrid.Children.Add(headerGrid);
        mainGrid.Children.Add(cardFrame);
        mainGrid.Children.Add(listsStack);

        var rootStack = new StackLayout
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
        };
        rootStack.Children.Add(mainGrid);

        Content = rootStack;
    }

    /// <summary>
    /// Handles the event when the image button is clicked.
    /// Navigates to the personal menu page and deselects the tab bar.
    /// </summary>
    /// <param name="sender">The image button that was clicked.</param>
    /// <param name="e">The event arguments.</param>
    private async void ImageButton_Clicked(object sender, EventArgs e)
    {
        await Shell.Current.GoToAsync(nameof(PersonalMenu));
        // Runs only after the navigation task has completed.
        AppShell.Current.DeselectTabBar();
    }

    /// <summary>
    /// Handles the event when the card recharge button is clicked.
    /// Open browser for card recharging
    /// </summary>
    /// <param name="sender">The button that was clicked.</param>
    /// <param name="e">The event arguments.</param>
    private async void ButCardRecharge_Clicked(object sender, EventArgs e)
    {
        // The card value is appended straight onto the enquiry URL, so a null or empty value leads
        // to the alert instead.
        if (HomeViewModel.GetInstance().SmartCard.IsNullOrEmpty() == false)
        {
            var browserOption = new BrowserLaunchOptions
            {
                LaunchMode = BrowserLaunchMode.SystemPreferred,
                TitleMode = BrowserTitleMode.Show,
                PreferredToolbarColor = (Color)Microsoft.Maui.Controls.Application.Current.Resources["Primary"],
                PreferredControlColor = Colors.White,
            };

            await Microsoft.Maui.ApplicationModel.Browser.OpenAsync(Constants.EzlinkEnquiryURL + HomeViewModel.GetInstance().SmartCard, browserOption);
        }
        else
        {
            await Shell.Current.DisplayAlert("Ezlink", "No Smart Card attached under your membership", "OK");
        }
    }

    public void SyncButton_Clicked(object sender, EventArgs e)
    {
        var pink = ((App)App.Current).Pink;
        BindingContext.ShowNotificationBar(pink, "Synchronization in progress");
        // The task is discarded, so the handler returns at once while the sync continues.
        _ = SyncApiData();
    }

    private async Task SyncApiData()
    {
        await BindingContext.GetUserAPIData();
        await Task.Delay(100); //Allow Binding observer to react to binding change from previous line
        var green = ((App)App.Current).Green;
        // Reached only after GetUserAPIData has finished and the short delay has passed.
        BindingContext.ShowNotificationBar(green, "Synchronization is complete");
    }
}
