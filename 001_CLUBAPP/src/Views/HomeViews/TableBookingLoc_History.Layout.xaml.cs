/*
 * Builds the booking history page entirely in code inside an absolute layout. A grid shown while
 * IsNotBusy holds a background image and a tab view with Upcoming and Completed tabs, and a
 * centred loading indicator is shown while IsBusy. For each tab, the helper methods are called
 * once to pair a list view with a no-data panel bound to the same has-data flag. Every binding is
 * a path string resolved against the page's binding context.
 */
namespace CLUBAPP.Views.HomeViews;

using CLUBAPP.Converters;
using CLUBAPP.Controls;
using CLUBAPP.Models;
using CLUBAPP.Services;
using FFImageLoading.Maui;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.TabView;

public partial class TableBookingLoc_History : ContentPage
{
    /// <summary>
    /// Set in InitializeComponent and null before it runs.
    /// </summary>
    private Grid MyBookingGrid;
    private SfTabView MyBookingsTab;
    private SfListView UpcomingBookingsListView;
    private SfListView CompletedBookingsListView;
    private CachedImage loadingGif;

    /// <summary>
    /// Replaces Resources outright, so any resources added before this call are lost; the one
    /// BoolConverter instance stored here is also handed to both no-data panels.
    /// </summary>
    private void InitializeComponent()
    {
        var boolConverter = new BoolConverter();
        Resources = new ResourceDictionary
        {
            { "StringToColorConverter", new StringToColorConverter() },
            { "BoolConverter", boolConverter }
        };

        SetValue(Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
        SetDynamicResource(BackgroundColorProperty, "Gray-100");
        Title = "Booking History";

        var rootLayout = new AbsoluteLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };

        MyBookingGrid = new Grid
        {
            BackgroundColor = Colors.White
        };
        MyBookingGrid.SetBinding(Grid.IsVisibleProperty, "IsNotBusy");
        AbsoluteLayout.SetLayoutBounds(MyBookingGrid, new Rect(0, 0, 1, 1));
        AbsoluteLayout.SetLayoutFlags(MyBookingGrid, AbsoluteLayoutFlags.All);

        MyBookingGrid.Children.Add(new Image
        {
            Source = ImageSource.FromFile("bg_trans.jpg"),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        });

        MyBookingsTab = new SfTabView
        {
            TabBarHeight = 40,
            TabBarPlacement = TabBarPlacement.Top
        };
        MyBookingsTab.SetDynamicResource(SfTabView.TabBarBackgroundProperty, "Gray-100");

        UpcomingBookingsListView = CreateBookingsListView("HasUpcomingBookingData", "UpcomingBookings");
        UpcomingBookingsListView.ItemTemplate = new DataTemplate(CreateUpcomingBookingItem);
        MyBookingsTab.Items.Add(CreateBookingsTab(
            "Upcoming",
            UpcomingBookingsListView,
            CreateNoDataLayout("HasUpcomingBookingData", "Upcoming bookings not found", boolConverter)));

        CompletedBookingsListView = CreateBookingsListView("HasPrevBookingData", "CompletedBookings");
        CompletedBookingsListView.ItemTemplate = new DataTemplate(CreateCompletedBookingItem);
        MyBookingsTab.Items.Add(CreateBookingsTab(
            "Completed",
            CompletedBookingsListView,
            CreateNoDataLayout("HasPrevBookingData", "Completed bookings not found", boolConverter)));

        MyBookingGrid.Children.Add(MyBookingsTab);
        rootLayout.Children.Add(MyBookingGrid);

        var loadingLayout = new StackLayout();
        loadingLayout.SetBinding(StackLayout.IsVisibleProperty, "IsBusy");
        AbsoluteLayout.SetLayoutFlags(loadingLayout, AbsoluteLayoutFlags.PositionProportional);
        AbsoluteLayout.SetLayoutBounds(loadingLayout, new Rect(0.5, 0.5, -1, -1));

        loadingGif = new CachedImage
        {
            HeightRequest = 64,
            WidthRequest = 64,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        loadingGif.SetValue(CachedImage.SourceProperty, new FFImageLoading.Maui.ImageSourceConverter().ConvertFromInvariantString("loading.gif"));
        loadingGif.SetBinding(CachedImage.IsVisibleProperty, "IsBusy");
        loadingLayout.Children.Add(loadingGif);

        var waitLabel = new Label
        {
            Text = "Please wait....",
            HorizontalTextAlignment = TextAlignment.Center
        };
        waitLabel.SetDynamicResource(Label.TextColorProperty, "Primary");
        waitLabel.SetBinding(Label.IsVisibleProperty, "IsBusy");
        waitLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
        loadingLayout.Children.Add(waitLabel);

        rootLayout.Children.Add(loadingLayout);

        Content = rootLayout;
    }

    private static SfListView CreateBookingsListView(string hasDataPath, string itemsPath)
    {
        var listView = new SfListView
        {
            SelectionMode = Syncfusion.Maui.ListView.SelectionMode.Multiple,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.Start,
            ItemSize = 160
        };
        // The list is hidden when its has-data flag is false, for example HasUpcomingBookingData
        // false hides the Upcoming list.
        listView.SetBinding(SfListView.IsVisibleProperty, hasDataPath);
        listView.SetBinding(SfListView.ItemsSourceProperty, itemsPath);
        return listView;
    }

    private static SfTabItem CreateBookingsTab(string header, SfListView listView, StackLayout noDataLayout)
    {
        var tabItem = new SfTabItem
        {
            Header = header,
            FontSize = 16,
            FontAttributes = FontAttributes.Bold
        };
        tabItem.SetDynamicResource(SfTabItem.TextColorProperty, "Gray-900");

        // With no rows or columns defined, both children share one cell and the no-data panel
        // draws over the list, so the two visibility bindings decide what the tab shows.
        var contentGrid = new Grid();
        contentGrid.Children.Add(listView);
        contentGrid.Children.Add(noDataLayout);
        tabItem.Content = contentGrid;
        return tabItem;
    }

    private static StackLayout CreateNoDataLayout(string hasDataPath, string message, IValueConverter boolConverter)
    {
        var noDataLayout = new StackLayout
        {
            Spacing = 0,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };
        // Uses the same flag as the list but through BoolConverter, so this panel follows the
        // converted value, not the raw flag.
        noDataLayout.SetBinding(StackLayout.IsVisibleProperty, new Binding(hasDataPath, converter: boolConverter));

        noDataLayout.Children.Add(new Image
        {
            Source = ImageSource.FromFile("ic_nodata.png"),
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Aspect = Aspect.AspectFit
        });

        var messageLabel = new Label
        {
            Text = message,
            FontSize = 18,
            Margin = new Thickness(0, 20),
            VerticalOptions = LayoutOptions.Start,
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.Center
        };
        messageLabel.SetDynamicResource(Label.StyleProperty, "BodyItemTextStyle");
        messageLabel.SetDynamicResource(Label.TextColorProperty, "Gray-600");
        noDataLayout.Children.Add(messageLabel);

        return noDataLayout;
    }
}
