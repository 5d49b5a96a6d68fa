/*
 * Builds, in code, the visual row for one completed room booking in the booking history. The
 * returned grid is shown beside its booking object, which it uses as its data. Text, image source,
 * status colour and icon visibility all come from bindings resolved against that object. Tapping
 * the photo goes to ViewFullImage and pressing the menu button goes to CompletedBooking_Clicked.
 * The grid defines no rows, so every child sits in the single implicit row 0.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace CLUBAPP.Views.RoomBooking
{
    public partial class RoombookingHistory
    {
		/// <summary>
		/// Builds one completed booking row: a 140-wide photo column, a star-width details column, and a
		/// 30-wide menu column. Every handler gets the bound booking item itself.
		/// </summary>
		private object CreateCompletedBookingItem()
		{
			var rowGrid = new Grid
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
			// SetDynamicResource keeps the background tracking the WhiteColor resource if the
			// resource dictionary changes later, unlike the text colours below.
			rowGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

			// The 118x80 frame sits centred in the 140-wide column, leaving an 11-unit gap on each
			// side.
			var imageFrame = new Frame
			{
				CornerRadius = 8f,
				Padding = new Thickness(0),
				Margin = new Thickness(0),
				WidthRequest = 118,
				HeightRequest = 80,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(imageFrame, 0);
			Grid.SetColumn(imageFrame, 0);
			imageFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

			var roomImage = new Image
			{
				Aspect = Aspect.AspectFill,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			roomImage.SetBinding(Image.SourceProperty, new Binding("RoomImage"));

			var imageTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			imageTap.Tapped += ViewFullImage;
			// MAUI passes CommandParameter to Tapped handlers as TappedEventArgs.Parameter, so
			// this binding is how ViewFullImage learns which booking was tapped.
			imageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			roomImage.GestureRecognizers.Add(imageTap);

			imageFrame.Content = roomImage;
			rowGrid.Children.Add(imageFrame);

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
			// SetValue stores the resource lookup's result once when the row is built, so later
			// changes to Gray-900 are not reflected.
			roomTypeLabel.SetValue(Label.TextColorProperty, FindResource("Gray-900"));
			detailsStack.Children.Add(roomTypeLabel);

			var bookingDateLabel = new Label
			{
				FontSize = 14,
				FontFamily = "Montserrat-Medium",
				FontAttributes = FontAttributes.None
			};
			// The binding's StringFormat puts the BookingDate value into the {0} slot, producing
			// text such as "Booked on: " followed by the date's default string form.
			bookingDateLabel.SetBinding(Label.TextProperty, new Binding("BookingDate", stringFormat: "Booked on: {0}"));
			bookingDateLabel.SetValue(Label.TextColorProperty, FindResource("Gray-900"));
			detailsStack.Children.Add(bookingDateLabel);

			var statusBorder = new Border
			{
				Margin = new Thickness(0),
				Padding = new Thickness(0),
				Stroke = Brush.Transparent,
				HeightRequest = 24,
				HorizontalOptions = LayoutOptions.Start,
				StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(8) }
			};

			// The pill has a fixed 16-wide icon column and an auto-sized text column, so its width
			// grows with the status text.
			var statusGrid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition(new GridLength(16)),
					new ColumnDefinition(GridLength.Auto)
				}
			};

			// The as cast yields null if the resource is missing or is not an IValueConverter; the
			// binding then applies no conversion.
			var statusColorConverter = FindResource("StringToColorConverter") as IValueConverter;

			// Spanning both columns at 0.07 opacity, this box gives the whole pill a faint tint of
			// the status colour behind the icon and text.
			var statusBackground = new BoxView
			{
				Opacity = 0.07,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetColumn(statusBackground, 0);
			Grid.SetColumnSpan(statusBackground, 2);
			statusBackground.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BookingStatus", converter: statusColorConverter, converterParameter: "8"));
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
			// The tick and the cross share column 0, so which one shows depends only on their two
			// IsVisible bindings to IsCancelled.
			Grid.SetColumn(confirmedIcon, 0);
			confirmedIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCancelled", converter: FindResource("BoolConverter") as IValueConverter));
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
			// The cross binds IsCancelled directly, so it shows for cancelled bookings.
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
			// The text uses the same converter and parameter as the tint, at full opacity, so
			// label and background share one hue.
			statusLabel.SetBinding(Label.TextColorProperty, new Binding("BookingStatus", converter: FindResource("StringToColorConverter") as IValueConverter, converterParameter: "8"));
			statusGrid.Children.Add(statusLabel);

			statusBorder.Content = statusGrid;
			detailsStack.Children.Add(statusBorder);
			rowGrid.Children.Add(detailsStack);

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
			menuButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
			// The Clicked handler receives this ImageButton as sender, and the bound booking is
			// reachable through its CommandParameter.
			menuButton.Clicked += CompletedBooking_Clicked;
			rowGrid.Children.Add(menuButton);

			// The return type is object, so callers receive the grid without its concrete type.
			return rowGrid;
		}
    }
}
