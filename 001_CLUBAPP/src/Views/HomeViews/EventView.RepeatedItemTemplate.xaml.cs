/*
 * Builds the event list's item template in code instead of XAML. Each item becomes a ViewCell
 * holding a two-column grid. The left column shows a round badge, coloured and numbered from the
 * item's FrmDt, with a day label under it. The right column shows the Header and a converted time.
 * Spacing, padding, converters and styles are fetched through FindResource or attached as dynamic
 * resources.
 */
namespace CLUBAPP.Views.HomeViews;

using CLUBAPP.ViewModels;
using CLUBAPP.Views.BaseViews;
using Syncfusion.Maui.Core;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class EventView : ContentPage
{
	public EventView()
	{
		InitializeComponent ();
	}

	/// <summary>
	/// Checks the page's own resources first, then the application's, so a page-level key wins over
	/// an app-wide one; returns null when neither has the key.
	/// </summary>
	private object FindResource(string key)
	{
		if (Resources.TryGetValue(key, out var value))
			return value;
		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
			return value;
		return null;
	}

	private DataTemplate CreateEventItemTemplate()
	{
		// The factory runs once per realised item, so every lookup and binding below is repeated
		// per cell.
		return new DataTemplate(() =>
		{
			// The unboxing casts throw if StandardPadding or StandardSpacing is missing, because
			// FindResource then returns null.
			var grid = new Grid
			{
				Padding = (Thickness)FindResource("StandardPadding"),
				ColumnSpacing = (double)FindResource("StandardSpacing"),
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength(50) },
					new ColumnDefinition { Width = GridLength.Star }
				}
			};

			var dateStack = new StackLayout
			{
				Spacing = (double)FindResource("SmallSpacing"),
				VerticalOptions = LayoutOptions.Center
			};

			var badgeGrid = new Grid();

			// A corner radius of half the 36-unit size makes the avatar a circle.
			var avatar = new SfAvatarView
			{
				ContentType = ContentType.AvatarCharacter,
				CornerRadius = new CornerRadius(18),
				WidthRequest = 36,
				HeightRequest = 36,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			avatar.SetBinding(VisualElement.BackgroundColorProperty,
				new Binding("FrmDt", converter: (IValueConverter)FindResource("EventColorDisplayConverter")));
			badgeGrid.Children.Add(avatar);

			// No row or column is set, so this label sits in the same cell as the avatar, drawn on
			// top of it.
			var dayNumberLabel = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = Colors.White
			};
			dayNumberLabel.SetBinding(Label.TextProperty,
				new Binding("FrmDt", converter: (IValueConverter)FindResource("EventDayNumberDisplayConverter")));
			dayNumberLabel.SetDynamicResource(VisualElement.StyleProperty, "ConferenceListItemTextStyle");
			badgeGrid.Children.Add(dayNumberLabel);

			dateStack.Children.Add(badgeGrid);

			var dayLabel = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center
			};
			dayLabel.SetBinding(Label.TextProperty,
				new Binding("FrmDt", converter: (IValueConverter)FindResource("EventDayDisplayConverter")));
			dayLabel.SetDynamicResource(VisualElement.StyleProperty, "ConferenceListItemDetailTextStyle");
			dateStack.Children.Add(dayLabel);

			grid.Children.Add(dateStack);

			var detailStack = new StackLayout
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetColumn(detailStack, 1);

			var headerLabel = new Label();
			headerLabel.SetBinding(Label.TextProperty, new Binding("Header"));
			headerLabel.SetDynamicResource(VisualElement.StyleProperty, "ConferenceListItemTextStyle");
			detailStack.Children.Add(headerLabel);

			var timeLabel = new Label();
			// "." binds the whole item, so the converter receives the entire event rather than one
			// property.
			timeLabel.SetBinding(Label.TextProperty,
				new Binding(".", converter: (IValueConverter)FindResource("EventTimeDisplayConverter")));
			timeLabel.SetDynamicResource(VisualElement.StyleProperty, "ConferenceListItemDetailTextStyle");
			detailStack.Children.Add(timeLabel);

			grid.Children.Add(detailStack);

			return new ViewCell { View = grid };
		});
	}
}
