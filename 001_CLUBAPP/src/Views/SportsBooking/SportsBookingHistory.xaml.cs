using CLUBAPP.Constants;
using CLUBAPP.Enums;
using CLUBAPP.Helpers;
using CLUBAPP.Models.ClubDTO;
using CLUBAPP.Models.EventsDTO;
using CLUBAPP.Models.SportsBooking;
using CLUBAPP.Models.SportsBookingHistoryDTO;
using CLUBAPP.Models.SportsBookingPortalDTO;
using CLUBAPP.Services;
using CLUBAPP.Services.Implementation;
using CLUBAPP.Services.Interfaces;
using CommunityToolkit.Maui.Core.Extensions;
using FFImageLoading.Maui;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.ListView;
using ImageButton = Microsoft.Maui.Controls.ImageButton;

namespace CLUBAPP.Views.SportsBooking;

public partial class SportsBookingHistory : ContentPage
{
    #region "Variable Declaration"
    /// <summary>
    /// Holds the list and both centered loading panels, which overlay it.
    /// </summary>
    private AbsoluteLayout mainLayout;
    private SfListView TeeTimeBookingHistoryListView;
    private CachedImage loadingGif;
    #endregion
    public SportsBookingHistory()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Resources is replaced with Styles first, because the later Resources["..."] lookups read
    /// colors from it and throw if a key is missing.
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
       
        var dataTemplat = new DataTemplate(()=>
        {
        	var grid = new Grid();
        	grid.BackgroundColor=Colors.White;
        	grid.Margin = new Thickness(0,5,0,0);
        	grid.HorizontalOptions = LayoutOptions.FillAndExpand;
        	grid.ColumnSpacing = 0;
        	grid.RowSpacing = 0;
        	grid.Padding = new Thickness(0,8,0,8);
        	
        	var columnDefinitions = new ColumnDefinitionCollection();
        	columnDefinitions.Add(new ColumnDefinition()
        	{
        		Width = new GridLength(4, GridUnitType.Absolute)
        	});
        	columnDefinitions.Add(new ColumnDefinition()
        	{
        		Width = new GridLength(1, GridUnitType.Star)
        	});
        	grid.ColumnDefinitions = columnDefinitions;

        	var borderSelect = new BoxView();
        	borderSelect.WidthRequest = 4;
        	borderSelect.HorizontalOptions = LayoutOptions.FillAndExpand;
        	borderSelect.SetBinding(VisualElement.BackgroundColorProperty, new Binding("IsActive"));
        	grid.Children.Add(borderSelect);
        	
        	var sidestack1= new StackLayout();
        	sidestack1.Margin = new Thickness(0,0,0,0);
        	sidestack1.Padding = new Thickness(16);
        	sidestack1.Spacing = 12;
        	Grid.SetColumn(sidestack1, 1);

        	var stack1 = new StackLayout();
        	stack1.Padding = new Thickness(0);
        	stack1.Margin = new Thickness(0);
        	stack1.Spacing = 0;
        	stack1.HorizontalOptions = LayoutOptions.FillAndExpand;
        	stack1.SetBinding(VisualElement.IsVisibleProperty, new Binding("BannerIsPresent"));

        	var imgGame = new CachedImage();
        	imgGame.LoadingPlaceholder="loading.gif";
        	imgGame.ErrorPlaceholder = "loading.gif";
        	imgGame.DownsampleToViewSize =true;
        	imgGame.VerticalOptions = LayoutOptions.FillAndExpand;
        	imgGame.HorizontalOptions = LayoutOptions.FillAndExpand;
        	imgGame.CacheDuration = new TimeSpan(30, 0, 0, 0);
        	imgGame.HeightRequest = 150;
        	imgGame.WidthRequest = 343;
        	imgGame.Aspect = Aspect.Fill;
        	imgGame.BackgroundColor = Colors.White;
        	imgGame.SetBinding(CachedImage.SourceProperty, new Binding("FacilityImage"));
        	stack1.Children.Add(imgGame);
        	
        	var rd1 = new RowDefinitionCollection();
        	rd1.Add(new RowDefinition(){Height=GridLength.Auto});

        	var gameImages = new Grid();
        	gameImages.Margin = new Thickness(0);
        	gameImages.RowDefinitions = rd1;


        	var overlay = new BoxView();
        	overlay.HorizontalOptions = LayoutOptions.FillAndExpand;
        	overlay.BackgroundColor = (Color)Resources["Gray-900"];
        	overlay.Opacity = 0.4;
        	overlay.SetBinding(VisualElement.HeightRequestProperty, new Binding("BannerIsPresent", BindingMode.Default, new Converters.BoolToLayoutDimentionHeightConvertor()));
        	Grid.SetColumn(overlay, 0);
        	gameImages.Children.Add(overlay);

        	stack1.Children.Add(gameImages);
        	
        	sidestack1.Children.Add(stack1);
        	
        	var stack2 = new StackLayout() { Orientation=StackOrientation.Horizontal, HorizontalOptions=LayoutOptions.Start, Spacing=4, VerticalOptions=LayoutOptions.FillAndExpand};
        	var lblName = new Label();
        	lblName.FontSize = 16;
        	lblName.SetBinding(Label.TextProperty, new Binding("FacilityName", stringFormat: "{0} |"));
        	lblName.SetDynamicResource(Label.TextColorProperty, "Gray-900");
        	var lblType = new Label();
        	lblType.FontSize = 10;
        	lblType.SetBinding(Label.TextProperty, new Binding("FacilityType"));
        	lblType.SetDynamicResource(Label.TextColorProperty, "Info");
        	lblType.BackgroundColor = (Color)Resources["Blue-Light"];
        	lblType.Padding = 4;
        	lblType.HorizontalTextAlignment = TextAlignment.Center;
        	lblType.VerticalTextAlignment = TextAlignment.Center;

        	stack2.Children.Add(lblName);
        	stack2.Children.Add(lblType);
        	sidestack1.Children.Add(stack2);

        	var lblBooking = new Label();
        	lblBooking.FontSize = 16;
        	lblBooking.SetDynamicResource(Label.TextColorProperty, "Gray-900");
        	lblBooking.LineBreakMode = LineBreakMode.TailTruncation;
        	lblBooking.SetBinding(Label.TextProperty, new Binding("GameName"));
        	sidestack1.Children.Add(lblBooking);

        	var lblType_Dur = new Label();
        	lblType_Dur.FontSize = 14;
        	lblType_Dur.SetDynamicResource(Label.TextColorProperty, "Gray-800");
        	lblType_Dur.LineBreakMode = LineBreakMode.TailTruncation;
        	lblType_Dur.SetBinding(Label.TextProperty, new Binding("TypeDuration"));
        	sidestack1.Children.Add(lblType_Dur);

        	var lblDateTime = new Label();
        	lblDateTime.FontSize = 14;
        	lblDateTime.SetDynamicResource(Label.TextColorProperty, "Gray-800");
        	lblDateTime.LineBreakMode = LineBreakMode.TailTruncation;
        	lblDateTime.SetBinding(Label.TextProperty, new Binding("BookedDateTime"));
        	sidestack1.Children.Add(lblDateTime);

        	var imgBoldArrow = new ImageButton();
        	imgBoldArrow.Source = "greenbolarrow.png";
        	imgBoldArrow.HeightRequest = 20;
        	imgBoldArrow.WidthRequest = 16;
        	imgBoldArrow.BackgroundColor = (Color)Resources["Green-Light"];
        	imgBoldArrow.VerticalOptions = LayoutOptions.Center;
        	imgBoldArrow.HorizontalOptions = LayoutOptions.End;
        	imgBoldArrow.Aspect = Aspect.AspectFit;
        	imgBoldArrow.Margin = new Thickness(0, 2, 16, 2);
        	imgBoldArrow.Padding = new Thickness(4, 8, 4, 8);
        	imgBoldArrow.SetBinding(Image.IsVisibleProperty, new Binding("IsBoldArrowVisible"));

        	var lightBg = new BoxView();
        	lightBg.HorizontalOptions = LayoutOptions.FillAndExpand;
        	lightBg.BackgroundColor = (Color)Resources["Green-Light"];
        	lightBg.SetBinding(BoxView.IsVisibleProperty, new Binding("IsCancelled"));
        	Grid.SetColumn(lightBg, 0);

        	Grid.SetColumn(sidestack1, 1);
        	grid.Children.Add(lightBg);
        	grid.Children.Add(sidestack1);
        	grid.Children.Add(imgBoldArrow);

        	return grid;
        });

        listview.ItemTemplate = dataTemplat;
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
