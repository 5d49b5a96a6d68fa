/*
 * Builds the club home page entirely in code and routes its menu taps to other pages. The
 * constructor builds the page, binds it to the shared main view model and then starts loading
 * announcements. The layout stacks a full-screen background, a header with a flyout-menu button
 * and a title image, an autoscrolling announcements carousel, and a 3×3 grid of menu buttons. Each
 * button's ClassId is the key that MenuButtonClickAsync switches on to choose the page to push.
 */
using CLUBAPP.Behaviours;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using CLUBAPP.Helpers;
using CLUBAPP.Pages;
using CLUBAPP.ViewModels;
using CLUBAPP.Views.HomeViews;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Popup;

namespace CLUBAPP.Views.TabHomeViews;

public partial class HomeMenuBC : ContentPage
{
	/// <summary>
	/// Static reference that InitializeComponent sets to the most recently built instance.
	/// </summary>
	static HomeMenuBC homepage;
	AbsoluteLayout mainLayout;
	SfPopup ComingSoonPopup;
	SfButton ButMonthBillView, ButPayBills, ButFoodOrder, ButMyOnlinePayments, ButFeedBack, ButRoomBooking, ButPartyBooking, ButClubDocuments, ButAnnouncements;

	/// <summary>
	/// Shared by all instances; each time the template is used, CreateComingSoonLabel runs and
	/// builds a new label.
	/// </summary>
	private static readonly DataTemplate ComingSoonLabelTemplate = new DataTemplate(CreateComingSoonLabel);

	public HomeMenuBC()
	{
		InitializeComponent();
		// Set after the tree is built; the carousel's "CarouselData" binding resolves against this
		// view model.
		BindingContext = HomeMenuLongBaseModel.MainViewModel;
		HomeMenuLongBaseModel.MainViewModel.LoadAnnouncementsCommand.Execute(false);
	}

	/// <summary>
	/// Children added later to mainLayout are drawn over earlier ones, so the popup, then the
	/// background image, then rootGrid are stacked in that order.
	/// </summary>
	private void InitializeComponent()
	{
		homepage = this;
		Shell.SetNavBarIsVisible(this, false);
		SetValue(Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
		SetDynamicResource(BackgroundColorProperty, "Primary");

		mainLayout = new AbsoluteLayout
		{
			HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalOptions = LayoutOptions.FillAndExpand
		};

		ComingSoonPopup = new SfPopup
		{
			HeaderHeight = 40,
			ShowFooter = false,
			ShowCloseButton = false,
			AnimationMode = PopupAnimationMode.SlideOnLeft,
			HeaderTemplate = new DataTemplate(LoadDataTemplate),
			ContentTemplate = ComingSoonLabelTemplate
		};
		ComingSoonPopup.SetDynamicResource(BackgroundProperty, "PrimaryDark");
		mainLayout.Children.Add(ComingSoonPopup);

		var background = new Image
		{
			Source = ImageSource.FromFile("bg.jpg"),
			Aspect = Aspect.AspectFill
		};
		AbsoluteLayout.SetLayoutBounds(background, new Rect(0, 0, 1, 1));
		AbsoluteLayout.SetLayoutFlags(background, AbsoluteLayoutFlags.All);
		mainLayout.Children.Add(background);

		var rootGrid = new Grid
		{
			RowDefinitions =
			{
				new RowDefinition(new GridLength(70)),
				new RowDefinition(GridLength.Star)
			}
		};
		AbsoluteLayout.SetLayoutBounds(rootGrid, new Rect(0, 0, 1, 1));
		AbsoluteLayout.SetLayoutFlags(rootGrid, AbsoluteLayoutFlags.All);

		var headerGrid = new Grid
		{
			RowSpacing = 0,
			VerticalOptions = LayoutOptions.Start,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			RowDefinitions = { new RowDefinition(new GridLength(70)) },
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(70)),
				new ColumnDefinition(GridLength.Star)
			}
		};

		var menuButton = new ImageButton
		{
			Source = ImageSource.FromFile("ic_flymenu_white.png"),
			Margin = new Thickness(10, 0, 0, 0),
			WidthRequest = 50,
			HeightRequest = 50,
			HorizontalOptions = LayoutOptions.Start,
			VerticalOptions = LayoutOptions.Center,
			BackgroundColor = Colors.Transparent
		};
		menuButton.Clicked += ImageButton_Clicked;
		headerGrid.Add(menuButton, 0, 0);

		var titleImage = new Image
		{
			Source = ImageSource.FromFile("bg_melravex_hd_text.png"),
			HeightRequest = 50,
			HorizontalOptions = LayoutOptions.End,
			VerticalOptions = LayoutOptions.Center,
			Aspect = Aspect.AspectFit,
			Margin = new Thickness(10, 15, 10, 5)
		};
		headerGrid.Add(titleImage, 1, 0);
		rootGrid.Add(headerGrid, 0, 0);

		var contentGrid = new Grid
		{
			RowSpacing = 0,
			Margin = new Thickness(0),
			Padding = new Thickness(0),
			VerticalOptions = LayoutOptions.End,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			RowDefinitions =
			{
				new RowDefinition(new GridLength(60)),
				new RowDefinition(GridLength.Star)
			}
		};

		var carousel = new CarouselView
		{
			HeightRequest = 60,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			ItemTemplate = CreateAnnouncementTemplate()
		};
		carousel.SetBinding(ItemsView.ItemsSourceProperty, "CarouselData");
		carousel.SetDynamicResource(BackgroundColorProperty, "Gray-White");
		carousel.Behaviors.Add(new AutoscrollCarouselBehavior { Delay = 5000 });
		contentGrid.Add(carousel, 0, 0);

		var menuGrid = new Grid
		{
			RowSpacing = 0,
			ColumnSpacing = 0,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalOptions = LayoutOptions.Center,
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Star)
			},
			RowDefinitions =
			{
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto)
			}
		};
		menuGrid.SetDynamicResource(BackgroundProperty, "Primary");

		ButMonthBillView = CreateMenuButton("MonthBillView", "My Bill", "ic_mybills.png");
		menuGrid.Add(ButMonthBillView, 0, 0);
		ButPayBills = CreateMenuButton("MemberLedger", "Make Payment", "ic_ledger.png");
		menuGrid.Add(ButPayBills, 1, 0);
		ButFoodOrder = CreateMenuButton("FoodOrder", "Food Order", "ic_foodorder_menu.png");
		menuGrid.Add(ButFoodOrder, 2, 0);
		ButMyOnlinePayments = CreateMenuButton("MyOnlinePayments", "My Online Payments", "ic_onlinepayments.png");
		menuGrid.Add(ButMyOnlinePayments, 0, 1);
		ButFeedBack = CreateMenuButton("Feedback", "Feedback", "ic_feedbacks.png");
		menuGrid.Add(ButFeedBack, 1, 1);
		ButRoomBooking = CreateMenuButton("RoomBooking", "Chamber Reservation Request", "ic_chambers.png");
		menuGrid.Add(ButRoomBooking, 2, 1);
		ButPartyBooking = CreateMenuButton("PartyBooking", "Banquet Booking Request", "ic_banquets.png");
		menuGrid.Add(ButPartyBooking, 0, 2);
		ButClubDocuments = CreateMenuButton("ClubDocument", "Circulars", "ic_circullars.png");
		menuGrid.Add(ButClubDocuments, 1, 2);
		ButAnnouncements = CreateMenuButton("Announcements", "Club Announcements", "ic_announcements.png");
		menuGrid.Add(ButAnnouncements, 2, 2);

		contentGrid.Add(menuGrid, 0, 1);
		rootGrid.Add(contentGrid, 0, 1);
		mainLayout.Children.Add(rootGrid);

		Content = mainLayout;
	}

	private SfButton CreateMenuButton(string classId, string text, string icon)
	{
		var button = new SfButton
		{
			HeightRequest = 110,
			ClassId = classId,
			Text = text,
			TextColor = Colors.White,
			HorizontalOptions = LayoutOptions.Center,
			ImageSource = ImageSource.FromFile(icon),
			ShowIcon = true,
			ImageSize = 50,
			ImageAlignment = Syncfusion.Maui.Core.Alignment.Top
		};
		// Other idioms, such as desktop, keep the button's default font size.
		if (DeviceInfo.Idiom == DeviceIdiom.Phone)
		{
			button.FontSize = 10;
		}
		else if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
		{
			button.FontSize = 12;
		}
		button.Clicked += MenuButtonClickAsync;
		button.SetDynamicResource(StyleProperty, "SfBtnGridMenuNew");
		return button;
	}

	private static object CreateComingSoonLabel()
	{
		var label = new Label
		{
			FontFamily = "Montserrat-SemiBold",
			Text = "Coming Soon!",
			FontSize = 16,
			VerticalOptions = LayoutOptions.FillAndExpand,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalTextAlignment = TextAlignment.Center,
			HorizontalTextAlignment = TextAlignment.Center,
		};
		label.SetDynamicResource(VisualElement.StyleProperty, "OptionButtonLabelStyle");
		label.SetDynamicResource(VisualElement.BackgroundColorProperty, "Primary");
		label.SetDynamicResource(Label.TextColorProperty, "TextOnPrimaryColor");
		return label;
	}

	void ImageButton_Clicked(object sender, EventArgs e)
	{
		Shell.Current.FlyoutIsPresented = true;
	}

	async void OpenAnnouncementsPage(object sender, TappedEventArgs e)
	{
		await NavigationService.PushAsync(Navigation, new ClubAnnouncements(), true);
	}

	async void MenuButtonClickAsync(object sender, EventArgs e)
	{
		// The cast assumes every sender is an SfButton, and ClassId must match a key passed to
		// CreateMenuButton.
		switch (((SfButton)sender).ClassId)
		{
			case "MonthBillView":
				await NavigationService.PushAsync(Navigation, new MonthBillView(), true);
				return;
			case "MemberLedger":
				await NavigationService.PushAsync(Navigation, new MemberLedgerOthr(), true);
				return;
			case "FoodOrder":
				await NavigationService.PushAsync(Navigation, new FoodOrder.MultiPosOrders.FoodOrderMainMenu_Loc(), true);
				return;
			case "MyOnlinePayments":
				await NavigationService.PushAsync(Navigation, new NewWebVeiwPage(GlobalSetting.HostId + "/Mobile/TransHistory/Index", "Payment History"), true);
				return;
			case "Feedback":
				await NavigationService.PushAsync(Navigation, new SendFeedBack(), true);
				return;
			case "RoomBooking":
				await NavigationService.PushAsync(Navigation, new RoomBooking.RoomBooking_Nw(), true);
				return;
			case "PartyBooking":
				await NavigationService.PushAsync(Navigation, new BanquetBookingRequest(), true);
				return;
			case "ClubDocument":
				await NavigationService.PushAsync(Navigation, new ClubDocuments(), true);
				return;
			case "Announcements":
				await NavigationService.PushAsync(Navigation, new ClubAnnouncements(), true);
				return;
		}
		// Runs only when no case matches, for example a button created with a ClassId the switch
		// lacks.
		await DisplayAlert("Alert", "Facility not avalilable now!", "Ok");
	}
}
