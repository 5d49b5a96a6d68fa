/*
 * Builds the booking-history page in code: a header over a list bound to BookingHistory, plus two
 * centered loading overlays shown by IsBusy and IsLoadingItems, and reloads previous bookings each
 * time the page appears.
 */
using CLUBAPP.Enums;
using CLUBAPP.Helpers;
using CLUBAPP.Models.SportsBooking;
using CLUBAPP.Services;
using CLUBAPP.ViewModels.SportsBooking;
using FFImageLoading.Maui;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.ListView;
using ImageButton = Microsoft.Maui.Controls.ImageButton;

namespace CLUBAPP.Views.SportsBooking;

public partial class SportsBookingHistory : ContentPage
{
    #region "Variable Declaration"
    private AbsoluteLayout mainLayout;
    private SfListView TeeTimeBookingHistoryListView;
    private CachedImage loadingGif;
    #endregion
    protected override void OnAppearing()
    {
        // The cast requires BindingContext to be a SportsBookingHistoryViewModel.
        base.OnAppearing();
        ((SportsBookingHistoryViewModel)BindingContext).LoadPreviousBookingsCommand.Execute(false);
    }

    /// <summary>
    /// The list stack is added to mainLayout before both overlays, so the overlays draw on top of
    /// it.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new ResourceDictionary();
        resources.MergedDictionaries.Add(new Styles());
        Resources = resources;
        SetValue(Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
        SetDynamicResource(BackgroundColorProperty, "Gray-White");
        Title = "My Bookings";
        mainLayout = new AbsoluteLayout();
        mainLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
        mainLayout.VerticalOptions = LayoutOptions.FillAndExpand;
        var stack = new StackLayout();
        stack.HorizontalOptions = LayoutOptions.FillAndExpand;
        stack.VerticalOptions = LayoutOptions.FillAndExpand;
        stack.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsNotLoadingItems"));
        stack.Spacing=0;
        stack.Margin = 0;
        stack.Padding=0;
        AbsoluteLayout.SetLayoutFlags(stack, AbsoluteLayoutFlags.All);
        AbsoluteLayout.SetLayoutBounds(stack, new Rect(0,0,1,1));
        var lblBookingHistory = new Label()
        {
            Margin = 0,
            Padding = new Thickness(0, 16, 0, 16),
            FontFamily = "Montserrat-SemiBold",
            FontSize = 20,
            FontAttributes = FontAttributes.Bold,
            HorizontalTextAlignment = TextAlignment.Center,
            LineHeight = 1.25,
            Text = "Booking History",
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.Center,
        };
        lblBookingHistory.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-100");
        lblBookingHistory.SetDynamicResource(Label.TextColorProperty, "Gray-900");
        stack.Children.Add(lblBookingHistory);

        var listview = new SfListView();
        listview.Padding = new Thickness(0);
        listview.VerticalOptions = LayoutOptions.FillAndExpand;
        listview.ScrollBarVisibility = ScrollBarVisibility.Never;
        listview.ItemSpacing = new Thickness(0);
        listview.SelectionMode = Syncfusion.Maui.ListView.SelectionMode.Multiple;
        listview.AutoFitMode = AutoFitMode.DynamicHeight;
        listview.SetBinding(SfListView.ItemsSourceProperty, "BookingHistory");
       
        listview.ItemTemplate = new DataTemplate(CreateBookingItem);
        TeeTimeBookingHistoryListView = listview;
        stack.Children.Add(listview);
        mainLayout.Children.Add(stack);
        
        var framer = new StackLayout();
        framer.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
        
        framer.SetValue(AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.PositionProportional);
        framer.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rect(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
        
        var imgGifImage = new CachedImage();
        imgGifImage.Source = ImageSource.FromFile("loading.gif");
        imgGifImage.HeightRequest = 64;
        imgGifImage.SetBinding(CachedImage.IsVisibleProperty, "IsBusy");
        imgGifImage.WidthRequest = 64;
        imgGifImage.HorizontalOptions = LayoutOptions.Center;
        imgGifImage.VerticalOptions = LayoutOptions.Center;
        loadingGif = imgGifImage;

        var lblText=new Label();
        lblText.Text = "Please wait....";
        lblText.TextColor = (Color)Resources["Primary"];
        lblText.SetBinding(Label.IsVisibleProperty, new Binding("IsBusy"));
        lblText.HorizontalTextAlignment = TextAlignment.Center;
        lblText.FontSize = Device.GetNamedSize(NamedSize.Medium, lblText.GetType());
        framer.Children.Add(imgGifImage);
        framer.Children.Add(lblText);
        mainLayout.Children.Add(framer);
        
        var iframer = new StackLayout();
        iframer.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoadingItems"));
        
        iframer.SetValue(AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.PositionProportional);
        iframer.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rect(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

        var imgloading = new CachedImage();
        imgloading.Source = ImageSource.FromFile("loading.gif");
        imgloading.HeightRequest = 64;
        imgloading.SetBinding(CachedImage.IsVisibleProperty, "IsLoadingItems");
        imgloading.WidthRequest = 64;
        imgloading.HorizontalOptions = LayoutOptions.Center;
        imgloading.VerticalOptions = LayoutOptions.Center;

        var lblFulText = new Label();
        lblFulText.Text = "Please wait....";
        lblFulText.TextColor = (Color)Resources["Primary"];
        lblFulText.SetBinding(Label.IsVisibleProperty, new Binding("IsLoadingItems"));
        lblFulText.HorizontalTextAlignment = TextAlignment.Center;
        lblFulText.FontSize = Device.GetNamedSize(NamedSize.Medium, lblFulText.GetType());
        iframer.Children.Add(imgloading);
        iframer.Children.Add(lblFulText);

        mainLayout.Children.Add(iframer);
        Content = mainLayout;
    }
}
