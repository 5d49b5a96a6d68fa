/*
 * Builds a food-order wishlist page entirely in code. It lays out a full-screen popup, a title bar
 * that shares its grid row with a hidden search bar, and a pull-to-refresh product list with lazy
 * loading plus a loading indicator. Most behaviour comes from bindings to names on the binding
 * context, such as Products, IsBusy, PopupOpen and LoadMoreItemsCommand, so that context must
 * expose them.
 */
namespace CLUBAPP.Views.FoodOrder;

using CLUBAPP.API;
using CLUBAPP.Controls;
using CLUBAPP.Converters;
using CLUBAPP.Resources.Localization;
using CLUBAPP.Service;
using FFImageLoading.Maui;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.Popup;
using Syncfusion.Maui.PullToRefresh;
using System.Globalization;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class OrderWishList : ContentPage
{
    OrderWishList wishlistPage;
    AbsoluteLayout mainLayout;
    SfPopup popupLayout;
    TitleView ItemCartView;
    SfButton backButton;
    SfButton SearchButton;
    StackLayout ItemSearchView;
    SfButton BackToTitle;
    BorderlessEntry SearchEntry;
    SfPullToRefresh pullToRefresh;
    SfListView WishlistLayout;
    CachedImage loadingGif;

    public OrderWishList()
    {
        InitializeComponent();

        ReSync();
    }

    void InitializeComponent()
    {
        wishlistPage = this;

        Resources = new ResourceDictionary();
        Resources.MergedDictionaries.Add(new Styles());
        var intToThicknessConverter = new IntToThicknessConverter();
        Resources.Add("intToThicknessConverter", intToThicknessConverter);
        Resources.Add("inverseBoolConverter", new InverseBoolConverter());

        SetValue(Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
        Title = "F O O D   O R D E R";
        SetDynamicResource(BackgroundColorProperty, "Gray-100");

        mainLayout = new AbsoluteLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };

        popupLayout = new SfPopup
        {
            AppearanceMode = PopupButtonAppearanceMode.OneButton,
            AcceptButtonText = " CLOSE ",
            IsFullScreen = true
        };
        popupLayout.SetBinding(SfPopup.IsOpenProperty, "PopupOpen");
        popupLayout.Closed += PopupLayout_Closed;
        popupLayout.SetBinding(SfPopup.AcceptCommandProperty, "FilterAcceptCommand");
        popupLayout.HeaderTemplate = new DataTemplate(new PopupHeaderTemplate { root = this }.LoadDataTemplate);
        popupLayout.ContentTemplate = new DataTemplate(new PopupContentTemplate { root = this }.LoadDataTemplate);
        mainLayout.Children.Add(popupLayout);

        var contentLayout = new StackLayout
        {
            Spacing = 0,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };

        var contentGrid = new Grid { RowSpacing = 0 };
        contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

        ItemCartView = new TitleView();
        ItemCartView.SetValue(TitleView.TitleProperty, "Food Order");
        Grid.SetRow(ItemCartView, 0);
        ItemCartView.SetDynamicResource(BackgroundColorProperty, "Gray-White");

        backButton = new SfButton { CornerRadius = new CornerRadius(4) };
        backButton.SetBinding(SfButton.CommandProperty, new Binding("BindingContext.BackButtonCommand", source: this));
        backButton.CommandParameter = backButton;
        backButton.Style = (Style)FindResource("IconButtonStyle");
        backButton.SetValue(SfButton.TextProperty, FindResource("Back"));
        ItemCartView.SetValue(TitleView.LeadingViewProperty, backButton);

        var trailingLayout = new StackLayout
        {
            HorizontalOptions = LayoutOptions.End,
            Orientation = StackOrientation.Horizontal
        };

        SearchButton = new SfButton { BindingContext = ItemCartView };
        SearchButton.SetBinding(IsVisibleProperty, new Binding("IsVisible", BindingMode.TwoWay));
        SearchButton.Clicked += SearchButton_Clicked;
        SearchButton.Style = (Style)FindResource("IconButtonStyle");
        SearchButton.SetValue(SfButton.TextProperty, FindResource("Search"));
        trailingLayout.Children.Add(SearchButton);

        var cartBadge = new Syncfusion.Maui.Core.SfBadgeView
        {
            Padding = new Thickness(0),
            HeightRequest = 42,
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 40
        };
        cartBadge.SetBinding(View.MarginProperty, new Binding("BindingContext.CartItemCount", converter: intToThicknessConverter, source: this));
        cartBadge.SetBinding(Syncfusion.Maui.Core.SfBadgeView.BadgeTextProperty, new Binding("BindingContext.CartItemCount", BindingMode.TwoWay, source: this));

        var cartButton = new SfButton { CornerRadius = new CornerRadius(4) };
        cartButton.Style = (Style)FindResource("IconButtonStyle");
        cartButton.Clicked += OpenCart_Clicked;
        cartButton.SetValue(SfButton.TextProperty, FindResource("Cart"));
        cartBadge.Content = cartButton;

        var badgeSettings = new Syncfusion.Maui.Core.BadgeSettings
        {
            Animation = Syncfusion.Maui.Core.BadgeAnimation.None,
            Icon = Syncfusion.Maui.Core.BadgeIcon.None,
            Type = Syncfusion.Maui.Core.BadgeType.None,
            FontSize = 10,
            StrokeThickness = 1,
            Offset = new Point(-10, 10)
        };
        badgeSettings.SetDynamicResource(Syncfusion.Maui.Core.BadgeSettings.BackgroundProperty, "Primary");
        badgeSettings.SetDynamicResource(Syncfusion.Maui.Core.BadgeSettings.StrokeProperty, "Gray-White");
        cartBadge.BadgeSettings = badgeSettings;
        trailingLayout.Children.Add(cartBadge);

        ItemCartView.SetValue(TitleView.TrailingViewProperty, trailingLayout);
        contentGrid.Children.Add(ItemCartView);

        ItemSearchView = new StackLayout
        {
            Padding = new Thickness(8, 8),
            HeightRequest = 48,
            IsVisible = false,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Orientation = StackOrientation.Horizontal,
            Spacing = 0
        };
        Grid.SetRow(ItemSearchView, 0);
        ItemSearchView.SetDynamicResource(BackgroundColorProperty, "Gray-White");

        BackToTitle = new SfButton();
        BackToTitle.Clicked += BackToTitle_Clicked;
        BackToTitle.Style = (Style)FindResource("NavigationBarButtonStyle");
        BackToTitle.SetValue(SfButton.TextProperty, FindResource("Back"));
        ItemSearchView.Children.Add(BackToTitle);

        var searchBorder = new Border();
        searchBorder.SetDynamicResource(StyleProperty, "SfBorderStyle");

        SearchEntry = new BorderlessEntry
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Placeholder = "Search here"
        };
        SearchEntry.SetBinding(Entry.TextProperty, new Binding("Term", BindingMode.TwoWay));
        SearchEntry.TextChanged += Search_TextChanged;
        SearchEntry.Style = (Style)FindResource("SearchEntryStyle");
        searchBorder.Content = SearchEntry;
        ItemSearchView.Children.Add(searchBorder);
        contentGrid.Children.Add(ItemSearchView);

        pullToRefresh = new SfPullToRefresh
        {
            PullingThreshold = 60,
            ProgressThickness = 5,
            RefreshViewWidth = 40,
            RefreshViewHeight = 40,
            TransitionMode = PullToRefreshTransitionType.SlideOnTop,
            IsRefreshing = false
        };
        Grid.SetRow(pullToRefresh, 1);
        pullToRefresh.SetDynamicResource(SfPullToRefresh.ProgressBackgroundProperty, "Primary");
        pullToRefresh.SetValue(SfPullToRefresh.ProgressColorProperty, Colors.White);

        WishlistLayout = new SfListView
        {
            AllowSwiping = true,
            ItemSize = 140,
            LoadMoreOption = LoadMoreOption.AutoOnScroll,
            SelectionMode = Syncfusion.Maui.ListView.SelectionMode.Multiple,
            SwipeOffset = 88,
            HeaderTemplate = (DataTemplate)FindResource("CatalogDefaultHeaderTemplate"),
            IsStickyHeader = true,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.Start,
            IsStickyFooter = true,
            FooterSize = 50
        };
        Grid.SetRow(WishlistLayout, 1);

        var listBackground = DeviceInfo.Idiom == DeviceIdiom.Desktop ? FindResource("Gray-White") : FindResource("Transparent");
        var colorConverter = FindResource("DynamicResourceToColorConverter") as IValueConverter;
        if (colorConverter != null)
            listBackground = colorConverter.Convert(listBackground, typeof(Color), null, CultureInfo.CurrentUICulture);
        WishlistLayout.SetValue(BackgroundColorProperty, listBackground);

        WishlistLayout.SetBinding(IsVisibleProperty, "IsNotLoadingItems");
        WishlistLayout.SetBinding(IsEnabledProperty, "IsNotBusy");
        WishlistLayout.SetBinding(SfListView.LoadMoreCommandProperty, "LoadMoreItemsCommand");
        WishlistLayout.SetBinding(SfListView.IsLazyLoadingProperty, "IsBusy");
        WishlistLayout.SetBinding(SfListView.LoadMoreCommandParameterProperty, new Binding(".", source: WishlistLayout));
        WishlistLayout.SetBinding(SfListView.ItemsSourceProperty, "Products");
        WishlistLayout.ItemTemplate = new DataTemplate(new WishlistItemTemplate { root = this }.LoadDataTemplate);
        WishlistLayout.LoadMoreTemplate = new DataTemplate(new WishlistLoadMoreTemplate { root = this }.LoadDataTemplate);
        WishlistLayout.FooterTemplate = new DataTemplate(new WishlistFooterTemplate { root = this }.LoadDataTemplate);

        pullToRefresh.PullableContent = WishlistLayout;
        contentGrid.Children.Add(pullToRefresh);

        var loadingLayout = new StackLayout
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(loadingLayout, 1);
        loadingLayout.SetBinding(IsVisibleProperty, "IsLoadingItems");

        loadingGif = new CachedImage
        {
            HeightRequest = 64,
            WidthRequest = 64,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        loadingGif.SetValue(CachedImage.SourceProperty, new FFImageLoading.Maui.ImageSourceConverter().ConvertFromInvariantString("loading.gif"));
        loadingGif.SetBinding(IsVisibleProperty, "IsBusy");
        loadingLayout.Children.Add(loadingGif);

        var waitLabel = new Label
        {
            Text = "Please wait....",
            HorizontalTextAlignment = TextAlignment.Center,
            FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
        };
        waitLabel.SetValue(Label.TextColorProperty, FindResource("Primary"));
        waitLabel.SetBinding(IsVisibleProperty, "IsBusy");
        loadingLayout.Children.Add(waitLabel);

        contentGrid.Children.Add(loadingLayout);
        contentLayout.Children.Add(contentGrid);
        mainLayout.Children.Add(contentLayout);

        Content = mainLayout;
    }

    /// <summary>
    /// Looks in the page's own resources first, then the application's, and returns null when
    /// neither has the key.
    /// </summary>
    object FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        return null;
    }

    void BackButton_Clicked(object sender, EventArgs e)
    {
        // Clears the list's items before leaving the page.
        WishlistLayout.ItemsSource = null;
        Navigation.PopAsync();
    }

    public async void ReSync()
    {
        var viewModel = (ProductListViewModel)this.BindingContext;

    }

   

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
        // Keeps the popup covering the whole page on every resize, since its bounds in the
        // AbsoluteLayout are set only here.
        AbsoluteLayout.SetLayoutBounds(popupLayout, new Rect(0, 0, width, height));
    }

    public void Search_TextChanged(object sender, TextChangedEventArgs args)
    {
      
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing(); 
    }

    protected override async void OnDisappearing()
    {
        base.OnDisappearing();
    }

    void BackToTitle_Clicked(object sender, EventArgs e)
    {
        // Gives the title bar the back button's command and parameter, then hides the search bar
        // that shares row 0 with it.
        ItemCartView.BackButtonCommand = backButton.Command;
        ItemCartView.BackButtonCommandParameter = backButton.CommandParameter;
        ItemSearchView.IsVisible = false;
    }

    void OpenCart_Clicked(object sender, EventArgs e)
    {
        Navigation.PushAsync(new ShoppingCart(), false);
    }

    void SearchButton_Clicked(object sender, EventArgs e)
    {
        
    }
}
