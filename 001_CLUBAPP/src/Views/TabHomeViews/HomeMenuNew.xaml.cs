/*
 * Builds the home tab page entirely in code: a header with a flyout button, a banner, and three
 * menu sections whose item sources bind to lists on the view model set as binding context. Booking
 * items use a two-column CollectionView, while events and info use horizontal SfListViews; all
 * three share the LoadDataTemplate item template. MenuItem_Clicked maps a tapped tile's ClassId to
 * a page it pushes, or shows an alert.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Pages;
using CLUBAPP.ViewModels;
using CLUBAPP.Views.HomeViews;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.ListView;
using System.Linq;

namespace CLUBAPP.Views.TabHomeViews
{
    public partial class HomeMenuNew : ContentPage
    {
        SfListView EventNotificationListView;
        SfListView InfoGuideListView;

        public HomeMenuNew()
        {
            InitializeComponent();

            // The bindings set while building the tree resolve once this context is assigned; the
            // view model gets this page's Navigation.
            BindingContext = new HomeMenuNewViewModel(Navigation);
        }

        private void InitializeComponent()
        {
            Shell.SetNavBarIsVisible(this, false);
            SetDynamicResource(BackgroundColorProperty, "Gray-100");
            SetValue(Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            // Header: menu button and title
            var menuButton = new ImageButton
            {
                Source = ImageSource.FromFile("ic_flymenu.png"),
                Margin = new Thickness(16, 0),
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Colors.Transparent
            };
            menuButton.Clicked += ImageButton_Clicked;

            var titleLabel = new Label
            {
                Margin = new Thickness(0),
                Text = "Home"
            };
            titleLabel.SetDynamicResource(StyleProperty, "LargeTextHeadBlack");
            titleLabel.SetDynamicResource(Label.TextColorProperty, "Primary");
            titleLabel.FontSize = 20;
            titleLabel.VerticalOptions = LayoutOptions.Center;
            titleLabel.HorizontalOptions = LayoutOptions.Start;

            var headerLayout = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 50,
                Padding = new Thickness(0, 10, 0, 0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerLayout, 0);
            headerLayout.Children.Add(menuButton);
            headerLayout.Children.Add(titleLabel);

            // Banner with logo
            var bannerImage = new Image
            {
                Source = ImageSource.FromFile("homepage_hdr.jpg"),
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(bannerImage, 0);

            var logoImage = new Image
            {
                Source = ImageSource.FromFile("logo_dark.png"),
                WidthRequest = 40,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(logoImage, 0);

            var bannerGrid = new Grid
            {
                Margin = new Thickness(0),
                ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Star)),
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(bannerGrid, 1);
            bannerGrid.Children.Add(bannerImage);
            bannerGrid.Children.Add(logoImage);

            var topGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(topGrid, 0);
            topGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            topGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            topGrid.Children.Add(headerLayout);
            topGrid.Children.Add(bannerGrid);

            // Payment & Booking: two items in one row
            var bookingLabel = new Label { Text = "Payment & Booking" };
            bookingLabel.SetDynamicResource(StyleProperty, "BodyItemTextStyle");
            bookingLabel.Margin = new Thickness(8, 8, 0, 4);
            bookingLabel.HorizontalTextAlignment = TextAlignment.Start;

            var bookingMenuView = new CollectionView
            {
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 2 },
                ItemTemplate = new DataTemplate(LoadDataTemplate)
            };
            bookingMenuView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("BookingPaymentMenuList"));

            var bookingListLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            bookingListLayout.Children.Add(bookingMenuView);

            var bookingSection = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0),
                HeightRequest = 300,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            Grid.SetRow(bookingSection, 0);
            bookingSection.Children.Add(bookingLabel);
            bookingSection.Children.Add(bookingListLayout);

            // Event & Notification
            var eventLabel = new Label { Text = "Event & Notification" };
            eventLabel.SetDynamicResource(StyleProperty, "BodyItemTextStyle");
            eventLabel.Margin = new Thickness(8, 8, 0, 4);
            eventLabel.HorizontalTextAlignment = TextAlignment.Start;

            EventNotificationListView = new SfListView
            {
                SelectionMode = Syncfusion.Maui.ListView.SelectionMode.Multiple,
                HeightRequest = 130,
                Orientation = Microsoft.Maui.Controls.ItemsLayoutOrientation.Horizontal,
                ItemSize = 180,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            EventNotificationListView.SetBinding(SfListView.ItemsSourceProperty, new Binding("EventNotifcationMenulist"));
            EventNotificationListView.ItemTemplate = new DataTemplate(LoadDataTemplate);

            var eventListLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            eventListLayout.Children.Add(EventNotificationListView);

            var eventSection = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(eventSection, 1);
            eventSection.Children.Add(eventLabel);
            eventSection.Children.Add(eventListLayout);

            // Info & Guide
            var infoLabel = new Label { Text = "Info & Guide" };
            infoLabel.SetDynamicResource(StyleProperty, "BodyItemTextStyle");
            infoLabel.Margin = new Thickness(8, 8, 0, 4);
            infoLabel.HorizontalTextAlignment = TextAlignment.Start;

            InfoGuideListView = new SfListView
            {
                SelectionMode = Syncfusion.Maui.ListView.SelectionMode.Multiple,
                HeightRequest = 130,
                Orientation = Microsoft.Maui.Controls.ItemsLayoutOrientation.Horizontal,
                ItemSize = 180,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            InfoGuideListView.SetBinding(SfListView.ItemsSourceProperty, new Binding("InfoGuideMenulist"));
            InfoGuideListView.ItemTemplate = new DataTemplate(LoadDataTemplate);

            var infoListLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            infoListLayout.Children.Add(InfoGuideListView);

            var infoSection = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(infoSection, 2);
            infoSection.Children.Add(infoLabel);
            infoSection.Children.Add(infoListLayout);

            var contentGrid = new Grid
            {
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(contentGrid, 1);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.Children.Add(bookingSection);
            contentGrid.Children.Add(eventSection);
            contentGrid.Children.Add(infoSection);

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.Children.Add(topGrid);
            mainGrid.Children.Add(contentGrid);

            var mainLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            mainLayout.Children.Add(mainGrid);

            var scrollView = new ScrollView { Content = mainLayout };
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rect(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.All);

            var rootLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootLayout.SetDynamicResource(BackgroundColorProperty, "Gray-100");
            rootLayout.Children.Add(scrollView);

            Content = rootLayout;
        }

        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            // Opens the Shell flyout menu instead of navigating.
            Shell.Current.FlyoutIsPresented = true;
        }

        /// <summary>
        /// A tile's title label (its second child) carries the entry's MenuId as ClassId.
        /// </summary>
        private async void MenuItem_Clicked(object sender, TappedEventArgs e)
        {
            // The sender must be a StackLayout whose second child is a Label, or the casts or
            // index throw.
            var label = (Label)((StackLayout)sender).Children[1];
            switch (label.ClassId)
            {
                case "SmartCard":
                    await NavigationService.PushAsync(Navigation, new SmartCardRecharge(), true);
                    return;
                case "SmartCardLedger":
                    await NavigationService.PushAsync(Navigation, new SmartCardLedgerNew(), true);
                    return;
                case "MemberLedger":
                    await NavigationService.PushAsync(Navigation, new MemberLedgerOthr(), true);
                    return;
                case "RoomBooking":
                    await NavigationService.PushAsync(Navigation, new RoomBooking.RoomBooking_Nw(), true);
                    return;
                case "ClubEvents":
                    await NavigationService.PushAsync(Navigation, new EventView(), true);
                    return;
                case "Offers":
                    await NavigationService.PushAsync(Navigation, new ClubOfferList(), true);
                    return;
                case "Notification":
                    await NavigationService.PushAsync(Navigation, new ApiNotifications(), true);
                    return;
                case "Contacts":
                    // Contacts opens a web page whose address is GlobalSetting.HostId plus a fixed
                    // path.
                    await NavigationService.PushAsync(Navigation, new NewWebVeiwPage(GlobalSetting.HostId + "/Mobile/ClubStaffContact/ViewContacts", "Club Contacts"), true);
                    return;
                case "AffiliatedClub":
                    await NavigationService.PushAsync(Navigation, new AffiliatedClubList(), true);
                    return;
                case "FeedBack":
                    await NavigationService.PushAsync(Navigation, new SendFeedBack(), true);
                    return;
            }
            // Reached for any ClassId not matched above, including null.
            await DisplayAlert("Alert", "Facility not avalilable now!", "Ok");
        }

    }
}
