/*
 * Builds the booking history page in code. A full-size grid holds a background image and a tab
 * view with its tab bar at the bottom. The tab view has Upcoming and Completed tabs, and each
 * stacks a list and an empty-state panel in one grid, both driven by the same flag path. A busy
 * panel in the absolute layout shows a GIF and label while IsBusy is set.
 */
using CLUBAPP.Converters;
using FFImageLoading.Maui;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.TabView;

namespace CLUBAPP.Views.RoomBooking;

[global::Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("Views\\RoomBooking\\RoombookingHistory.xaml")]
public partial class RoombookingHistory : global::Microsoft.Maui.Controls.ContentPage
{
	/// <summary>
	/// InitializeComponent assigns these and must run before they are read. Each is registered in
	/// the page's name scope under its own name.
	/// </summary>
	private Grid MyBookingGrid;
	private SfTabView MyBookingsTab;
	private SfListView UpcomingBookingsListView;
	private SfListView CompletedBookingsListView;
	private CachedImage loadingGif;

	/// <summary>
	/// One BoolConverter instance serves both the page resources and both empty-state panels.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
	[global::System.Diagnostics.CodeAnalysis.MemberNotNull("MyBookingGrid")]
	[global::System.Diagnostics.CodeAnalysis.MemberNotNull("MyBookingsTab")]
	[global::System.Diagnostics.CodeAnalysis.MemberNotNull("UpcomingBookingsListView")]
	[global::System.Diagnostics.CodeAnalysis.MemberNotNull("CompletedBookingsListView")]
	[global::System.Diagnostics.CodeAnalysis.MemberNotNull("loadingGif")]
	private void InitializeComponent()
	{
		global::Microsoft.Maui.Controls.Internals.INameScope nameScope = global::Microsoft.Maui.Controls.Internals.NameScope.GetNameScope(this) ?? new global::Microsoft.Maui.Controls.Internals.NameScope();
		global::Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(this, nameScope);

		var boolConverter = new BoolConverter();
		Resources = new ResourceDictionary
		{
			{ "StringToColorConverter", new StringToColorConverter() },
			{ "BoolConverter", boolConverter },
		};
		this.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-100");
		Title = "Booking History";

		var rootLayout = new AbsoluteLayout
		{
			HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalOptions = LayoutOptions.FillAndExpand,
		};

		MyBookingGrid = new Grid
		{
			StyleId = "MyBookingGrid",
			BackgroundColor = Colors.White,
		};
		nameScope.RegisterName("MyBookingGrid", MyBookingGrid);
		AbsoluteLayout.SetLayoutBounds(MyBookingGrid, new Rect(0.0, 0.0, 1.0, 1.0));
		AbsoluteLayout.SetLayoutFlags(MyBookingGrid, AbsoluteLayoutFlags.All);
		MyBookingGrid.Children.Add(new Image
		{
			Source = ImageSource.FromFile("bg_trans.jpg"),
			HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalOptions = LayoutOptions.FillAndExpand,
		});

		MyBookingsTab = new SfTabView
		{
			StyleId = "MyBookingsTab",
			TabBarHeight = 40.0,
			IndicatorPlacement = TabIndicatorPlacement.Top,
			TabBarPlacement = TabBarPlacement.Bottom,
		};
		nameScope.RegisterName("MyBookingsTab", MyBookingsTab);
		MyBookingsTab.SetDynamicResource(SfTabView.TabBarBackgroundProperty, "Gray-100");

		UpcomingBookingsListView = CreateBookingsListView("UpcomingBookingsListView", "HasUpcomingBookingData", "UpcomingBookings", new DataTemplate(CreateUpcomingBookingItem));
		nameScope.RegisterName("UpcomingBookingsListView", UpcomingBookingsListView);
		var upcomingGrid = new Grid();
		upcomingGrid.Children.Add(UpcomingBookingsListView);
		upcomingGrid.Children.Add(CreateEmptyState("HasUpcomingBookingData", "Upcoming bookings not found", boolConverter));
		var upcomingTab = CreateTabItem("Upcoming");
		upcomingTab.Content = upcomingGrid;
		MyBookingsTab.Items.Add(upcomingTab);

		CompletedBookingsListView = CreateBookingsListView("CompletedBookingsListView", "HasPrevBookingData", "CompletedBookings", new DataTemplate(CreateCompletedBookingItem));
		nameScope.RegisterName("CompletedBookingsListView", CompletedBookingsListView);
		var completedGrid = new Grid();
		completedGrid.Children.Add(CompletedBookingsListView);
		completedGrid.Children.Add(CreateEmptyState("HasPrevBookingData", "Completed bookings not found", boolConverter));
		var completedTab = CreateTabItem("Completed");
		completedTab.Content = completedGrid;
		MyBookingsTab.Items.Add(completedTab);

		MyBookingGrid.Children.Add(MyBookingsTab);
		rootLayout.Children.Add(MyBookingGrid);

		var busyPanel = new StackLayout();
		busyPanel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
		AbsoluteLayout.SetLayoutFlags(busyPanel, AbsoluteLayoutFlags.PositionProportional);
		AbsoluteLayout.SetLayoutBounds(busyPanel, new Rect(0.5, 0.5, -1.0, -1.0));

		loadingGif = new CachedImage
		{
			StyleId = "loadingGif",
			HeightRequest = 64.0,
			WidthRequest = 64.0,
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center,
		};
		nameScope.RegisterName("loadingGif", loadingGif);
		loadingGif.SetValue(CachedImage.SourceProperty, new FFImageLoading.Maui.ImageSourceConverter().ConvertFromInvariantString("loading.gif"));
		loadingGif.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
		busyPanel.Children.Add(loadingGif);

		var pleaseWaitLabel = new Label
		{
			Text = "Please wait....",
			HorizontalTextAlignment = TextAlignment.Center,
		};
		pleaseWaitLabel.SetValue(Label.TextColorProperty, Application.Current.Resources["Primary"]);
		pleaseWaitLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
		pleaseWaitLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
		busyPanel.Children.Add(pleaseWaitLabel);

		rootLayout.Children.Add(busyPanel);
		Content = rootLayout;
	}

	private static SfTabItem CreateTabItem(string header)
	{
		var tabItem = new SfTabItem
		{
			Header = header,
			FontSize = 16.0,
			FontAttributes = FontAttributes.Bold,
		};
		// The color tracks the "Gray-900" resource at runtime, so changing that key restyles every
		// header.
		tabItem.SetDynamicResource(SfTabItem.TextColorProperty, "Gray-900");
		return tabItem;
	}

	private static SfListView CreateBookingsListView(string name, string visibilityPath, string itemsPath, DataTemplate itemTemplate)
	{
		var listView = new SfListView
		{
			StyleId = name,
			SelectionMode = Syncfusion.Maui.ListView.SelectionMode.Multiple,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalOptions = LayoutOptions.Start,
			ItemSize = 96.0,
		};
		// The list binds the flag path directly, while its empty state binds the same path through
		// a converter.
		listView.SetBinding(VisualElement.IsVisibleProperty, new Binding(visibilityPath));
		listView.SetBinding(SfListView.ItemsSourceProperty, new Binding(itemsPath));
		listView.ItemTemplate = itemTemplate;
		return listView;
	}

	private static StackLayout CreateEmptyState(string visibilityPath, string message, IValueConverter converter)
	{
		var emptyState = new StackLayout
		{
			Spacing = 0.0,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalOptions = LayoutOptions.FillAndExpand,
		};
		emptyState.SetBinding(VisualElement.IsVisibleProperty, new Binding(visibilityPath, converter: converter));
		emptyState.Children.Add(new Image
		{
			Source = ImageSource.FromFile("ic_nodata.png"),
			VerticalOptions = LayoutOptions.Center,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			Aspect = Aspect.AspectFit,
		});

		// Thickness(0.0, 20.0) gives 0 left and right and 20 top and bottom, spacing the message
		// from the image.
		var messageLabel = new Label
		{
			Text = message,
			FontSize = 18.0,
			Margin = new Thickness(0.0, 20.0),
			VerticalOptions = LayoutOptions.Start,
			FontAttributes = FontAttributes.Bold,
			HorizontalOptions = LayoutOptions.Center,
		};
		messageLabel.SetDynamicResource(VisualElement.StyleProperty, "BodyItemTextStyle");
		messageLabel.SetDynamicResource(Label.TextColorProperty, "Gray-600");
		emptyState.Children.Add(messageLabel);
		return emptyState;
	}
}
