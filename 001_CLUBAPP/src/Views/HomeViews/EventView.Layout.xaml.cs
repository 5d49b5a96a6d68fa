/*
 * Builds the event page in code, layering a two-tab view of grouped upcoming and past event lists
 * under centered no-data and busy overlays. Every layer binds to the page's binding context, so
 * its IsNotBusy, NoData and IsBusy properties decide what shows, and both lists share one refresh
 * command.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using CLUBAPP.Helpers;
using CLUBAPP.Converters;
using Syncfusion.Maui.TabView;
using CLUBAPP.Services;
using CLUBAPP.Models;
using CLUBAPP.Cells;
using FFImageLoading.Maui; // Needed for CachedImage
using static CLUBAPP.Converters.EventColorDisplayConverter;

namespace CLUBAPP.Views.HomeViews;

public partial class EventView : ContentPage
{
    private SfTabView eventtabView;
    private Grid UpcomingEventGrid;
    private ListView ListViewUpcomingEvents;
    private Grid PastEventGrid;
    private ListView ListViewPastEvents;
    private CachedImage loadingGif;

    private void InitializeComponent()
    {
        Resources = new ResourceDictionary
        {
            { "EventTimeDisplayConverter", new EventTimeDisplayConverter() },
            { "EventDayNumberDisplayConverter", new EventDayNumberDisplayConverter() },
            { "EventDayDisplayConverter", new EventDayDisplayConverter() },
            { "EventColorDisplayConverter", new EventColorDisplayConverter() }
        };

        SetValue(Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
        SetDynamicResource(BackgroundColorProperty, "Gray-100");
        this.SetBinding(TitleProperty, "Title");

        var rootLayout = new AbsoluteLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };

        eventtabView = new SfTabView();
        eventtabView.SetDynamicResource(BackgroundColorProperty, "Gray-200");
        AbsoluteLayout.SetLayoutFlags(eventtabView, AbsoluteLayoutFlags.All);
        AbsoluteLayout.SetLayoutBounds(eventtabView, new Rect(0, 0, 1, 1));
        eventtabView.SetBinding(IsVisibleProperty, "IsNotBusy");
        eventtabView.SelectionChanged += Handle_TabSelectionChanged;

        ListViewUpcomingEvents = CreateEventList("UpcomingEventsGrouped",
            new DataTemplate(LoadUpcomingGroupHeader),
            new DataTemplate(LoadUpcomingEventCell));
        UpcomingEventGrid = new Grid { BackgroundColor = Colors.White };
        UpcomingEventGrid.Children.Add(ListViewUpcomingEvents);
        eventtabView.Items.Add(new SfTabItem
        {
            Header = "Upcoming Events",
            FontSize = 16,
            Content = UpcomingEventGrid
        });

        ListViewPastEvents = CreateEventList("PastEventsGrouped",
            new DataTemplate(LoadPastGroupHeader),
            new DataTemplate(LoadPastEventCell));
        PastEventGrid = new Grid { BackgroundColor = Colors.White };
        PastEventGrid.Children.Add(ListViewPastEvents);
        eventtabView.Items.Add(new SfTabItem
        {
            Header = "Past Events",
            FontSize = 16,
            Content = PastEventGrid
        });

        rootLayout.Children.Add(eventtabView);

        var noDataLayout = new StackLayout { Spacing = 0 };
        noDataLayout.SetBinding(IsVisibleProperty, "NoData");
        AbsoluteLayout.SetLayoutFlags(noDataLayout, AbsoluteLayoutFlags.PositionProportional);
        AbsoluteLayout.SetLayoutBounds(noDataLayout, new Rect(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

        noDataLayout.Children.Add(new Image
        {
            Source = ImageSource.FromFile("ic_nodata.png"),
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Aspect = Aspect.AspectFit
        });

        var noDataLabel = new Label { Text = "No Upcoming Events" };
        noDataLabel.SetDynamicResource(StyleProperty, "BodyItemTextStyle");
        noDataLabel.FontSize = 20;
        noDataLabel.Margin = new Thickness(0, 20);
        noDataLabel.VerticalOptions = LayoutOptions.Start;
        noDataLabel.FontAttributes = FontAttributes.Bold;
        noDataLabel.SetDynamicResource(Label.TextColorProperty, "FoodMenuBg");
        noDataLabel.HorizontalOptions = LayoutOptions.Center;
        noDataLayout.Children.Add(noDataLabel);

        rootLayout.Children.Add(noDataLayout);

        var busyLayout = new StackLayout();
        busyLayout.SetBinding(IsVisibleProperty, "IsBusy");
        AbsoluteLayout.SetLayoutFlags(busyLayout, AbsoluteLayoutFlags.PositionProportional);
        AbsoluteLayout.SetLayoutBounds(busyLayout, new Rect(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

        loadingGif = new CachedImage();
        loadingGif.SetValue(CachedImage.SourceProperty, new FFImageLoading.Maui.ImageSourceConverter().ConvertFromInvariantString("loading.gif"));
        loadingGif.HeightRequest = 64;
        loadingGif.SetBinding(IsVisibleProperty, "IsBusy");
        loadingGif.WidthRequest = 64;
        loadingGif.HorizontalOptions = LayoutOptions.Center;
        loadingGif.VerticalOptions = LayoutOptions.Center;
        busyLayout.Children.Add(loadingGif);

        var waitLabel = new Label { Text = "Please wait...." };
        waitLabel.SetValue(Label.TextColorProperty, Application.Current.Resources["Primary"]);
        waitLabel.SetBinding(IsVisibleProperty, "IsBusy");
        waitLabel.HorizontalTextAlignment = TextAlignment.Center;
        waitLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
        busyLayout.Children.Add(waitLabel);

        rootLayout.Children.Add(busyLayout);

        Content = rootLayout;
    }

    /// <summary>
    /// Both tabs reuse the same header view; each DataTemplate calls its loader whenever the list
    /// needs a new header or cell.
    /// </summary>
    private object LoadUpcomingGroupHeader() => new ViewCell { View = new EvolveGroupHeaderView() };

    private object LoadUpcomingEventCell() => CreateEventItemTemplate().CreateContent();

    private object LoadPastGroupHeader() => new ViewCell { View = new EvolveGroupHeaderView() };

    private object LoadPastEventCell() => CreateEventItemTemplate().CreateContent();

    private static ListView CreateEventList(string itemsPath, DataTemplate groupHeaderTemplate, DataTemplate itemTemplate)
    {
        // Recycled cells are reused across rows, so cell content must follow its binding context
        // rather than keep per-row state.
        var listView = new ListView(ListViewCachingStrategy.RecycleElement);
        listView.SetBinding(ListView.ItemsSourceProperty, itemsPath);
        // Each group object must expose Key, which supplies that group's display text.
        listView.GroupDisplayBinding = new Binding("Key");
        listView.IsGroupingEnabled = true;
        listView.HasUnevenRows = true;
        listView.SetBinding(ListView.IsPullToRefreshEnabledProperty, "IsNotBusy");
        listView.SetBinding(ListView.RefreshCommandProperty, "ForceRefreshCommand");
        // OneWay so the refresh spinner only mirrors IsBusy and never writes back to the view
        // model.
        listView.SetBinding(ListView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));
        listView.Header = "";
        listView.BackgroundColor = Colors.White;
        listView.GroupHeaderTemplate = groupHeaderTemplate;
        listView.ItemTemplate = itemTemplate;
        return listView;
    }
}
