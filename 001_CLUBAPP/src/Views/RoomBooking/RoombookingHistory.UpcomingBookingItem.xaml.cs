/*
 * Builds one upcoming-booking row for the history page entirely in code, and looks up page or
 * application resources for it. CreateUpcomingBookingItem lays out a three-column grid and binds
 * every label, image and status element to properties of the row's binding context. Colors and
 * converters come from FindResource, while the backgrounds track the "WhiteColor" key dynamically.
 * Taps on the photo and clicks on the menu are routed to ViewFullImage and
 * UpcomingBooking_Clicked, each with the bound item as its CommandParameter.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CLUBAPP.Views.RoomBooking;

public partial class RoombookingHistory : ContentPage
{
	/// <summary>
	/// Searches the page's own resources first, then the application's, and returns null when
	/// neither has the key, so the page can override an app-wide entry of the same name.
	/// </summary>
	private object FindResource(string key)
	{
		if (Resources.TryGetValue(key, out var value))
			return value;
		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
			return value;
		return null;
	}

	/// <summary>
	/// Builds one upcoming booking row in code: photo in a fixed 140-wide column, details in the
	/// star column, and the menu button in a 30-wide column at the right.
	/// </summary>
	private Grid CreateUpcomingBookingItem()
	{
		// The star column takes whatever the two fixed columns leave: on a row 400 wide it gets
		// 400 - 140 - 30 = 230.
		var itemGrid = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(140)),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(new GridLength(30))
			},
			ColumnSpacing = 0,
			RowSpacing = 0,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalOptions = LayoutOptions.FillAndExpand
		};
		// A dynamic resource keeps following the "WhiteColor" key, so replacing that resource
		// later recolors the row; the FindResource calls below read a value only once.
		itemGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

		// Room photo
		var imageFrame = new Frame
		{
			CornerRadius = 8,
			Padding = new Thickness(0),
			Margin = new Thickness(0),
			WidthRequest = 118,
			HeightRequest = 80,
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center
		};
		Grid.SetRow(imageFrame, 0);
		Grid.SetColumn(imageFrame, 0);
		// The 118-wide frame is centered in the 140-wide column, leaving (140 - 118) / 2 = 11 on
		// each side.
		imageFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

		var roomImage = new Image
		{
			Aspect = Aspect.AspectFill,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalOptions = LayoutOptions.FillAndExpand
		};
		// Paths resolve against the binding context the row inherits, so the image stays empty
		// until the caller or a parent sets that context.
		roomImage.SetBinding(Image.SourceProperty, new Binding("RoomImage"));

		var imageTap = new TapGestureRecognizer
		{
			NumberOfTapsRequired = 1
		};
		imageTap.Tapped += ViewFullImage;
		// Binding "." passes the whole bound item as the parameter, so the tap handler can tell
		// which booking was tapped.
		imageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
		roomImage.GestureRecognizers.Add(imageTap);

		imageFrame.Content = roomImage;
		itemGrid.Children.Add(imageFrame);

		// Booking details
		var detailsStack = new StackLayout
		{
			Orientation = StackOrientation.Vertical,
			Spacing = 0,
			HorizontalOptions = LayoutOptions.StartAndExpand,
			VerticalOptions = LayoutOptions.Center
		};
		Grid.SetRow(detailsStack, 0);
		Grid.SetColumn(detailsStack, 1);

		var roomTypeLabel = new Label
		{
			FontSize = 18,
			FontFamily = "Montserrat-Medium",
			FontAttributes = FontAttributes.None
		};
		roomTypeLabel.SetBinding(Label.TextProperty, new Binding("RoomTypeDesc"));
		roomTypeLabel.SetValue(Label.TextColorProperty, FindResource("Gray-900"));
		detailsStack.Children.Add(roomTypeLabel);

		var bookingDateLabel = new Label
		{
			FontSize = 14,
			FontFamily = "Montserrat-Medium",
			FontAttributes = FontAttributes.None
		};
		// A bound value v is shown as "Booked on: v".
		bookingDateLabel.SetBinding(Label.TextProperty, new Binding("BookingDate", stringFormat: "Booked on: {0}"));
		bookingDateLabel.SetValue(Label.TextColorProperty, FindResource("Gray-900"));
		detailsStack.Children.Add(bookingDateLabel);

		// Status badge
		var statusBorder = new Border
		{
			Margin = new Thickness(0),
			Padding = new Thickness(0),
			Stroke = Brush.Transparent,
			HeightRequest = 24,
			HorizontalOptions = LayoutOptions.Start
		};

		var statusGrid = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(16)),
				new ColumnDefinition(GridLength.Auto)
			}
		};

		// The low opacity turns the status color into a faint tint behind the icon and text, and
		// the span of two makes it cover both columns.
		var statusBackground = new BoxView
		{
			Opacity = 0.07,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalOptions = LayoutOptions.FillAndExpand
		};
		Grid.SetColumn(statusBackground, 0);
		Grid.SetColumnSpan(statusBackground, 2);
		// Uses the same converter and parameter as the label's text color below, so the tint and
		// the text always get the same color.
		statusBackground.SetBinding(VisualElement.BackgroundColorProperty,
			new Binding("BookingStatus", converter: (IValueConverter)FindResource("StringToColorConverter"), converterParameter: "8"));
		statusGrid.Children.Add(statusBackground);

		var confirmedIcon = new Image
		{
			Source = ImageSource.FromFile("green_tick_round.png"),
			Margin = new Thickness(4, 0),
			HeightRequest = 16,
			WidthRequest = 16,
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center
		};
		Grid.SetColumn(confirmedIcon, 0);
		// Both icons share column 0; this one passes IsCancelled through "BoolConverter", while
		// the cancelled icon binds it directly.
		confirmedIcon.SetBinding(VisualElement.IsVisibleProperty,
			new Binding("IsCancelled", converter: (IValueConverter)FindResource("BoolConverter")));
		statusGrid.Children.Add(confirmedIcon);

		var cancelledIcon = new Image
		{
			Source = ImageSource.FromFile("red_cross_round.png"),
			Margin = new Thickness(4, 0),
			HeightRequest = 16,
			WidthRequest = 16,
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center
		};
		Grid.SetColumn(cancelledIcon, 0);
		cancelledIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCancelled"));
		statusGrid.Children.Add(cancelledIcon);

		var statusLabel = new Label
		{
			FontFamily = "Montserrat-Medium",
			Padding = new Thickness(0, 0, 8, 0),
			FontSize = 12,
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center
		};
		Grid.SetColumn(statusLabel, 1);
		statusLabel.SetBinding(Label.TextProperty, new Binding("BookingStatus"));
		statusLabel.SetBinding(Label.TextColorProperty,
			new Binding("BookingStatus", converter: (IValueConverter)FindResource("StringToColorConverter"), converterParameter: "8"));
		statusGrid.Children.Add(statusLabel);

		statusBorder.Content = statusGrid;
		detailsStack.Children.Add(statusBorder);
		itemGrid.Children.Add(detailsStack);

		// Booking menu
		var menuButton = new ImageButton
		{
			Source = ImageSource.FromFile("pink_dot_menu.png"),
			BackgroundColor = Colors.Transparent,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalOptions = LayoutOptions.StartAndExpand,
			Padding = new Thickness(0, 16),
			Aspect = Aspect.AspectFit
		};
		Grid.SetRow(menuButton, 0);
		Grid.SetColumn(menuButton, 2);
		// No Command is set, so this parameter is only reachable through the sender in the Clicked
		// handler.
		menuButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
		menuButton.Clicked += UpcomingBooking_Clicked;
		itemGrid.Children.Add(menuButton);

		return itemGrid;
	}
}
