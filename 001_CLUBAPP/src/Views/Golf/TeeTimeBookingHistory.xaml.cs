using CLUBAPP.Models;
using CLUBAPP.Service.Golf;
using static ClubApp.Api.Golf.GolfService;
using Plugin.Firebase.CloudMessaging;
using CLUBAPP.Service;
using CLUBAPP.ClubAppApi;
using ClubApp.Api.Golf;
using CLUBAPP.Service.MenageProfileEvent;
using CLUBAPP.Logger;
using FFImageLoading.Maui;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.Popup;

namespace CLUBAPP.Views.Golf;

public partial class TeeTimeBookingHistory : ContentPage
{
    private TeeTimeBookingHistoryViewModel _viewModel;

    /// <summary>
    /// Added to the layout before the list and loading overlays, so later children draw above it
    /// wherever they overlap.
    /// </summary>
    private AbsoluteLayout mainLayout;
    private SfPopup CancelPopup;
    private SfListView TeeTimeBookingHistoryListView;
    private CachedImage loadingGif;

    public string FilterText { get; set; }

    public TeeTimeBookingHistory()
    {
        InitializeComponent();
        // Runs after InitializeComponent because it uses the layout and loading image that method
        // assigns.
        LoadingPage();
    }

    protected override void OnAppearing()
	{
		base.OnAppearing();
        // BindingContext must already be a TeeTimeBookingHistoryViewModel when the page appears;
        // anything else throws on this cast.
        _viewModel = (TeeTimeBookingHistoryViewModel)BindingContext;
        _viewModel.Navigation = this.Navigation;

        // Handing the popup to the view model lets it work with the popup directly as well as
        // through the PopupCancel binding.
        _viewModel.CancelPopup = CancelPopup;

        GolfFirebaseDetails objFirebasedetails = new GolfFirebaseDetails();
        objFirebasedetails.strHistory = "Bookinghistory";
        objFirebasedetails.PagePath = "teetimebookinghistory";
        MenageProfileFireBaseEvents.SendEventDetails(objFirebasedetails);
    }
	protected async override void OnNavigatedFrom(NavigatedFromEventArgs args)
	{
		base.OnNavigatedFrom(args);
		_viewModel.OnNavigatedFrom();
		_viewModel.IsAppearing = false;
	}

    private async void LoadingPage()
    {
        TeeTimeBookingHistoryViewModel.objLoading.loadingviewdisplay(mainLayout, loadingGif);
    }

    private void PopupCancel_Closed(object sender, EventArgs e)
    {
        Loading.LoadingPage.IsAppearingCheck = false;
        TeeTimeBookingHistoryViewModel.IsNotBackButtonPress = true;
    }

    private void InitializeComponent()
    {
        Resources = new ResourceDictionary();
        Resources.MergedDictionaries.Add(new Styles());
        this.SetDynamicResource(BackgroundColorProperty, "Gray-White");
        Title = "My Bookings";

        mainLayout = new AbsoluteLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };

        CancelPopup = new SfPopup
        {
            ShowFooter = true,
            StaysOpen = true,
            ShowCloseButton = false,
            HeightRequest = 500,
            AppearanceMode = PopupButtonAppearanceMode.OneButton,
            AcceptButtonText = " CLOSE ",
            HeaderTemplate = new DataTemplate(CreateCancelPopupHeader),
            ContentTemplate = new DataTemplate(CreateCancelPopupContent)
        };
        CancelPopup.SetBinding(SfPopup.IsOpenProperty, "PopupCancel");
        CancelPopup.SetBinding(SfPopup.AcceptCommandProperty, "PopupCancelCloseCommand");
        CancelPopup.Closed += PopupCancel_Closed;
        mainLayout.Children.Add(CancelPopup);

        var historyLayout = new StackLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,
            Spacing = 0,
            Margin = new Thickness(0),
            Padding = new Thickness(0)
        };
        historyLayout.SetBinding(IsEnabledProperty, "IsNotLoadingItems");
        AbsoluteLayout.SetLayoutFlags(historyLayout, AbsoluteLayoutFlags.All);
        AbsoluteLayout.SetLayoutBounds(historyLayout, new Rect(0, 0, 1, 1));

        var headingLabel = new Label
        {
            Margin = new Thickness(0),
            Padding = new Thickness(0, 16),
            FontFamily = "Montserrat-SemiBold",
            FontSize = 20,
            FontAttributes = FontAttributes.Bold,
            HorizontalTextAlignment = TextAlignment.Center,
            LineHeight = 1.25,
            Text = "Booking History",
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.Center
        };
        headingLabel.SetDynamicResource(BackgroundColorProperty, "Gray-100");
        headingLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
        historyLayout.Children.Add(headingLabel);

        TeeTimeBookingHistoryListView = new SfListView
        {
            Padding = new Thickness(0),
            VerticalOptions = LayoutOptions.FillAndExpand,
            ScrollBarVisibility = ScrollBarVisibility.Never,
            ItemSpacing = new Thickness(0),
            SelectionMode = Syncfusion.Maui.ListView.SelectionMode.Multiple,
            AutoFitMode = AutoFitMode.DynamicHeight,
            ItemTemplate = new DataTemplate(CreateBookingHistoryItem)
        };
        TeeTimeBookingHistoryListView.SetBinding(SfListView.ItemsSourceProperty, "BookingHistory");
        historyLayout.Children.Add(TeeTimeBookingHistoryListView);
        mainLayout.Children.Add(historyLayout);

        var busyLayout = new StackLayout();
        busyLayout.SetBinding(IsVisibleProperty, "IsBusy");
        AbsoluteLayout.SetLayoutFlags(busyLayout, AbsoluteLayoutFlags.PositionProportional);
        AbsoluteLayout.SetLayoutBounds(busyLayout, new Rect(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

        loadingGif = new CachedImage
        {
            Source = "loading.gif",
            HeightRequest = 64,
            WidthRequest = 64,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        loadingGif.SetBinding(IsVisibleProperty, "IsBusy");
        busyLayout.Children.Add(loadingGif);

        var busyLabel = new Label
        {
            Text = "Please wait....",
            HorizontalTextAlignment = TextAlignment.Center
        };
        busyLabel.SetValue(Label.TextColorProperty, GetStaticResource("Primary"));
        busyLabel.SetBinding(IsVisibleProperty, "IsBusy");
        busyLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
        busyLayout.Children.Add(busyLabel);
        mainLayout.Children.Add(busyLayout);

        var loadingItemsLayout = new StackLayout();
        loadingItemsLayout.SetBinding(IsVisibleProperty, "IsLoadingItems");
        AbsoluteLayout.SetLayoutFlags(loadingItemsLayout, AbsoluteLayoutFlags.PositionProportional);
        AbsoluteLayout.SetLayoutBounds(loadingItemsLayout, new Rect(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

        var loadingItemsImage = new CachedImage
        {
            Source = "loading.gif",
            HeightRequest = 64,
            WidthRequest = 64,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        loadingItemsImage.SetBinding(IsVisibleProperty, "IsLoadingItems");
        loadingItemsLayout.Children.Add(loadingItemsImage);

        var loadingItemsLabel = new Label
        {
            Text = "Please wait....",
            HorizontalTextAlignment = TextAlignment.Center
        };
        loadingItemsLabel.SetValue(Label.TextColorProperty, GetStaticResource("Primary"));
        loadingItemsLabel.SetBinding(IsVisibleProperty, "IsLoadingItems");
        loadingItemsLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
        loadingItemsLayout.Children.Add(loadingItemsLabel);
        mainLayout.Children.Add(loadingItemsLayout);

        Content = mainLayout;
    }

    private object GetStaticResource(string key)
    {
        // Page resources are searched first, then application resources; a key missing from both
        // yields null.
        if (Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        return null;
    }
}
