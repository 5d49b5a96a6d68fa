/*
 * Builds the included-bookings page in code. It loads shared styles and binds a multi-select list
 * to BookingHistory. It places that list in an absolute layout beneath two centered wait
 * indicators, shown by IsBusy and IsLoadingItems. The list is disabled while IsNotLoadingItems is
 * false.
 */
using CLUBAPP.ViewModels.Golf;
using FFImageLoading.Maui;
using Syncfusion.Maui.ListView;
using Microsoft.Maui.Layouts;
using System;
using System.Linq;
using System.Reflection;

namespace CLUBAPP.Views.Golf
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TeeTimeIncludedBooking : ContentPage
	{
		TeeTimeIncludedBooking includedbooking;
		SfListView TeeTimeBookingHistoryListView;
		CachedImage loadingGif;
		AbsoluteLayout mainLayout;

		public TeeTimeIncludedBooking()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			var styles = new ResourceDictionary();
			styles.SetAndLoadSource(new Uri("Styles.xaml;assembly=CLUBAPP", UriKind.RelativeOrAbsolute), "Views/Golf/Styles.xaml", typeof(TeeTimeIncludedBooking).GetTypeInfo().Assembly, null);
			Resources = new ResourceDictionary();
			Resources.MergedDictionaries.Add(styles);

			includedbooking = this;
			this.SetDynamicResource(BackgroundColorProperty, "Gray-100");
			Title = "Included Bookings";

			var titleLabel = new Label
			{
				Margin = new Thickness(0),
				Padding = new Thickness(0, 16),
				FontFamily = (string)FindStaticResource("Montserrat-SemiBold"),
				FontSize = 20,
				FontAttributes = FontAttributes.Bold,
				HorizontalTextAlignment = TextAlignment.Center,
				LineHeight = Device.RuntimePlatform == Device.Android ? 1.25 : -1,
				Text = "Included Bookings",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			titleLabel.SetDynamicResource(BackgroundColorProperty, "Gray-100");
			titleLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");

			TeeTimeBookingHistoryListView = new SfListView
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				ScrollBarVisibility = ScrollBarVisibility.Never,
				ItemSpacing = new Thickness(0),
				SelectionMode = Syncfusion.Maui.ListView.SelectionMode.Multiple,
				AutoFitMode = AutoFitMode.DynamicHeight,
				ItemTemplate = new DataTemplate(new BookingHistoryTemplateLoader { root = this }.LoadDataTemplate)
			};
			TeeTimeBookingHistoryListView.SetValue(Microsoft.Maui.Controls.Layout.PaddingProperty, new Thickness(0));
			TeeTimeBookingHistoryListView.SetBinding(SfListView.ItemsSourceProperty, "BookingHistory");

			var contentLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0,
				Margin = new Thickness(0),
				Padding = new Thickness(0)
			};
			contentLayout.SetBinding(IsEnabledProperty, "IsNotLoadingItems");
			AbsoluteLayout.SetLayoutFlags(contentLayout, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds(contentLayout, new Rect(0, 0, 1, 1));
			contentLayout.Children.Add(titleLabel);
			contentLayout.Children.Add(TeeTimeBookingHistoryListView);

			var busyIndicator = CreateWaitIndicator("IsBusy", out var busyImage);
			loadingGif = busyImage;
			var loadingItemsIndicator = CreateWaitIndicator("IsLoadingItems", out _);

			mainLayout = new AbsoluteLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			mainLayout.Children.Add(contentLayout);
			mainLayout.Children.Add(busyIndicator);
			mainLayout.Children.Add(loadingItemsIndicator);

			Content = mainLayout;
		}

		/// <summary>
		/// The panel, its gif and its label all bind IsVisible to the same path, so one view-model
		/// flag shows or hides all three together.
		/// </summary>
		private StackLayout CreateWaitIndicator(string visibilityPath, out CachedImage image)
		{
			var indicator = new StackLayout
			{
				Orientation = StackOrientation.Vertical
			};
			indicator.SetBinding(IsVisibleProperty, visibilityPath);
			AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.PositionProportional);
			AbsoluteLayout.SetLayoutBounds(indicator, new Rect(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

			image = new CachedImage
			{
				Source = ImageSource.FromFile("loading.gif"),
				HeightRequest = 64,
				WidthRequest = 64,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			image.SetBinding(IsVisibleProperty, visibilityPath);
			indicator.Children.Add(image);

			var waitLabel = new Label
			{
				Text = "Please wait....",
				TextColor = (Color)FindStaticResource("Primary"),
				HorizontalTextAlignment = TextAlignment.Center,
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
			};
			waitLabel.SetBinding(IsVisibleProperty, visibilityPath);
			indicator.Children.Add(waitLabel);

			return indicator;
		}

		private object FindStaticResource(string key)
		{
			// Page resources, including the merged styles, are searched before the application's;
			// a missing key yields null, which callers cast unchecked.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
	}
}
