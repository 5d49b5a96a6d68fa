/*
 * A content page, built in code, shows a member header, a toolbar and a pull-to-refresh list of
 * food products bound to the view model. The constructor builds the layout first and then sets the
 * view model as binding context, so the path bindings resolve against it. Typing in the search
 * entry filters the view model's full item list into Products after a short pause.
 */
using CLUBAPP.Controls;
using CLUBAPP.Models.FoodOrder.ServiceLoc;
using CLUBAPP.Helpers;
using CLUBAPP.ViewModels.FoodOrder.ServiceLoc;
using Syncfusion.Maui.PullToRefresh;
using Syncfusion.Maui.Popup;
using Syncfusion.Maui.Inputs;
using CLUBAPP.Converters;
using System.Collections.ObjectModel;
using System.Globalization;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.ListView;
using FFImageLoading.Maui;

namespace CLUBAPP.Views.FoodOrder.MultiPosOrders;

public partial class FoodMenu_HomeDelivery_Loc : ContentPage
{
    #region Declaration
    FoodMenuHomeDeliveryLocViewModel _vm;
    /// <summary>
    /// Guards Search_TextChanged so only one delayed filter runs at a time. A text change that
    /// arrives while it is set is dropped, not queued.
    /// </summary>
    private bool IsBusy = false;

    /// <summary>
    /// Holds this page so FilterButton can reach the view model through the path
    /// BindingContext.FilterCommand, because the button's own BindingContext is ItemCartView.
    /// </summary>
    FoodMenu_HomeDelivery_Loc wishlistPage;
    StackLayout ItemCartView;
    SfButton FilterButton;
    SfButton SearchButton;
    StackLayout ItemSearchView;
    SfButton BackToTitle;
    BorderlessEntry SearchEntry;
    SfPullToRefresh pullToRefresh;
    SfListView WishlistLayout;
    CachedImage loadingGif;
    #endregion

    #region Constructor
    public FoodMenu_HomeDelivery_Loc(FoodMenuHomeDeliveryLocViewModel _vm)
    {
        InitializeComponent();
        this._vm = _vm;
        BindingContext = _vm;
    }
    #endregion

    #region Layout
    private void InitializeComponent()
    {
        wishlistPage = this;

        var pageResources = new ResourceDictionary();
        pageResources.MergedDictionaries.Add(new CLUBAPP.Views.Templates.Styles());
        pageResources.Add("intToThicknessConverter", new IntToThicknessConverter());
        pageResources.Add("inverseBoolConverter", new InverseBoolConverter());
        Resources = pageResources;

        Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);
        NavigationPage.SetHasNavigationBar(this, true);
        Shell.SetNavBarIsVisible(this, true);
        Title = "Food Menu";
        SetDynamicResource(BackgroundColorProperty, "Gray-100");

        var rootGrid = new Grid { RowSpacing = 0 };
        rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

        var headerStack = new StackLayout
        {
            Spacing = 0,
            Padding = new Thickness(16, 20, 16, 0),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.Start
        };

        var welcomeLabel = new Label
        {
            Text = "Welcome,",
            Margin = new Thickness(0),
            FontSize = 15,
            FontAttributes = FontAttributes.None,
            HorizontalTextAlignment = TextAlignment.Start,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Start
        };
        welcomeLabel.SetDynamicResource(StyleProperty, "LargeTextHeadBlack");
        welcomeLabel.SetDynamicResource(Label.TextColorProperty, "Gray-600");
        headerStack.Children.Add(welcomeLabel);

        var memberNameLabel = new Label
        {
            FontSize = 22,
            FontAttributes = FontAttributes.Bold,
            HorizontalTextAlignment = TextAlignment.Start,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Start
        };
        memberNameLabel.SetBinding(Label.TextProperty, "MName");
        memberNameLabel.SetDynamicResource(StyleProperty, "LargeTextHeadBlack");
        memberNameLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
        headerStack.Children.Add(memberNameLabel);

        var memberCodeStack = new StackLayout
        {
            Spacing = 0,
            Orientation = StackOrientation.Horizontal,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };

        var memberCodeCaption = new Label
        {
            Text = "Member Code - ",
            Margin = new Thickness(0),
            FontSize = 15,
            FontAttributes = FontAttributes.None,
            HorizontalTextAlignment = TextAlignment.Start,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Start
        };
        memberCodeCaption.SetDynamicResource(StyleProperty, "LargeTextHeadBlack");
        memberCodeCaption.SetDynamicResource(Label.TextColorProperty, "Gray-600");
        memberCodeStack.Children.Add(memberCodeCaption);

        var memberCodeLabel = new Label
        {
            Margin = new Thickness(0),
            FontSize = 16,
            FontAttributes = FontAttributes.Bold,
            HorizontalTextAlignment = TextAlignment.Start,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Start
        };
        memberCodeLabel.SetBinding(Label.TextProperty, "MCode");
        memberCodeLabel.SetDynamicResource(StyleProperty, "LargeTextHeadBlack");
        memberCodeLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
        memberCodeStack.Children.Add(memberCodeLabel);

        headerStack.Children.Add(memberCodeStack);

        var divider = new BoxView
        {
            HeightRequest = 2,
            WidthRequest = 50,
            Margin = new Thickness(0, 8, 0, 0),
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Start
        };
        divider.SetDynamicResource(BackgroundColorProperty, "Gray-900");
        headerStack.Children.Add(divider);

        var toolbarFrame = new CustomShadowFrame
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Margin = new Thickness(0, 16, 0, 0),
            HeightRequest = 50,
            Padding = new Thickness(0),
            CornerRadius = 10f,
            VerticalOptions = LayoutOptions.Start
        };
        toolbarFrame.SetDynamicResource(BackgroundColorProperty, "Gray-300");

        var toolbarGrid = new Grid
        {
            ColumnSpacing = 0,
            RowSpacing = 0,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };

        ItemCartView = new StackLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Spacing = 0,
            Orientation = StackOrientation.Horizontal
        };

        var filterStack = new StackLayout
        {
            Spacing = 0,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center
        };

        FilterButton = new SfButton
        {
            BindingContext = ItemCartView,
            Padding = new Thickness(0),
            Margin = new Thickness(0),
            HorizontalOptions = LayoutOptions.Start,
            ImageSource = ImageSource.FromFile("ic_adjust.png"),
            ShowIcon = true,
            BackgroundColor = Colors.Transparent,
            ImageSize = 40,
            Text = "Filter By "
        };
        FilterButton.SetBinding(IsVisibleProperty, new Binding("IsVisible", BindingMode.OneWay));
        FilterButton.SetBinding(SfButton.CommandProperty, new Binding("BindingContext.FilterCommand", source: wishlistPage));
        FilterButton.SetDynamicResource(SfButton.TextColorProperty, "Gray-700");
        filterStack.Children.Add(FilterButton);
        ItemCartView.Children.Add(filterStack);

        SearchButton = new SfButton
        {
            BindingContext = ItemCartView,
            Padding = new Thickness(0),
            Style = GetStaticResource("IconButtonStyle") as Style,
            FontSize = 20,
            HorizontalOptions = LayoutOptions.EndAndExpand
        };
        SearchButton.SetBinding(IsVisibleProperty, new Binding("IsVisible", BindingMode.OneWay));
        SearchButton.Clicked += SearchButton_Clicked;
        SearchButton.SetValue(SfButton.TextProperty, GetStaticResource("Search"));
        SearchButton.SetDynamicResource(SfButton.TextColorProperty, "Gray-700");
        ItemCartView.Children.Add(SearchButton);

        toolbarGrid.Children.Add(ItemCartView);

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

        BackToTitle = new SfButton
        {
            Style = GetStaticResource("NavigationBarButtonStyle") as Style
        };
        BackToTitle.Clicked += BackToTitle_Clicked;
        BackToTitle.SetValue(SfButton.TextProperty, GetStaticResource("Back"));
        ItemSearchView.Children.Add(BackToTitle);

        var searchBorder = new Border { Padding = new Thickness(8, 0) };
        searchBorder.SetDynamicResource(StyleProperty, "SfBorderStyle");

        SearchEntry = new BorderlessEntry();
        SearchEntry.SetBinding(Entry.TextProperty, new Binding("Term", BindingMode.OneWay));
        SearchEntry.TextChanged += Search_TextChanged;
        SearchEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
        SearchEntry.Placeholder = "Search here";
        SearchEntry.Style = GetStaticResource("SearchEntryStyle") as Style;
        searchBorder.Content = SearchEntry;
        ItemSearchView.Children.Add(searchBorder);

        toolbarGrid.Children.Add(ItemSearchView);
        toolbarFrame.Content = toolbarGrid;
        headerStack.Children.Add(toolbarFrame);
        rootGrid.Children.Add(headerStack);

        pullToRefresh = new SfPullToRefresh
        {
            PullingThreshold = 60,
            ProgressThickness = 5,
            ProgressColor = Colors.White,
            RefreshViewWidth = 40,
            RefreshViewHeight = 40,
            TransitionMode = PullToRefreshTransitionType.SlideOnTop,
            IsRefreshing = false
        };
        Grid.SetRow(pullToRefresh, 1);
        pullToRefresh.SetDynamicResource(SfPullToRefresh.ProgressBackgroundProperty, "Primary");

        WishlistLayout = new SfListView
        {
            AllowSwiping = true,
            ItemSize = 140,
            LoadMoreOption = LoadMoreOption.AutoOnScroll,
            SelectionMode = Syncfusion.Maui.ListView.SelectionMode.Multiple,
            SwipeOffset = 88,
            Padding = new Thickness(16, 0),
            Margin = new Thickness(0),
            HeaderSize = 20,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.Start
        };
        Grid.SetRow(WishlistLayout, 1);

        object listBackground = DeviceInfo.Idiom == DeviceIdiom.Desktop
            ? GetStaticResource("Gray-White")
            : GetStaticResource("Transparent");
        if (GetStaticResource("DynamicResourceToColorConverter") is IValueConverter backgroundConverter)
        {
            listBackground = backgroundConverter.Convert(listBackground, typeof(Color), null, CultureInfo.CurrentUICulture);
        }
        WishlistLayout.SetValue(BackgroundColorProperty, listBackground);

        WishlistLayout.SetBinding(IsVisibleProperty, "IsNotLoadingItems");
        WishlistLayout.SetBinding(IsEnabledProperty, "IsNotBusy");
        WishlistLayout.SetBinding(SfListView.LoadMoreCommandProperty, "LoadMoreItemsCommand");
        WishlistLayout.SetBinding(SfListView.IsLazyLoadingProperty, "IsBusy");
        WishlistLayout.SetBinding(SfListView.LoadMoreCommandParameterProperty, new Binding(".", source: WishlistLayout));
        WishlistLayout.SetBinding(SfListView.ItemsSourceProperty, "Products");
        WishlistLayout.HeaderTemplate = new DataTemplate(CreateHeaderTemplate);
        WishlistLayout.ItemTemplate = new DataTemplate(CreateItemTemplate);
        WishlistLayout.LoadMoreTemplate = new DataTemplate(CreateLoadMoreTemplate);

        pullToRefresh.PullableContent = WishlistLayout;
        rootGrid.Children.Add(pullToRefresh);

        var loadingStack = new StackLayout
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(loadingStack, 1);
        loadingStack.SetBinding(IsVisibleProperty, "IsLoadingItems");

        loadingGif = new CachedImage
        {
            Source = ImageSource.FromFile("loading.gif"),
            HeightRequest = 64,
            WidthRequest = 64,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        loadingGif.SetBinding(IsVisibleProperty, "IsBusy");
        loadingStack.Children.Add(loadingGif);

        var loadingLabel = new Label
        {
            Text = "Please wait....",
            HorizontalTextAlignment = TextAlignment.Center
        };
        loadingLabel.SetValue(Label.TextColorProperty, GetStaticResource("Primary"));
        loadingLabel.SetBinding(IsVisibleProperty, "IsBusy");
        loadingLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
        loadingStack.Children.Add(loadingLabel);

        rootGrid.Children.Add(loadingStack);

        Content = rootGrid;
    }

    /// <summary>
    /// The list header is the thin bar of the loader below; each row is a food menu item.
    /// </summary>
    private object CreateHeaderTemplate() => new HeaderBarTemplateLoader().LoadDataTemplate();

    private object CreateItemTemplate() => CreateFoodMenuItemTemplate().CreateContent();

    /// <summary>
    /// Looks in the page's resources first, then the application's. It returns null when neither
    /// has the key, so a caller using "as Style" gets a null style.
    /// </summary>
    private object GetStaticResource(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        return null;
    }
    #endregion

    #region Object
    #endregion

    #region Events
    #endregion

    #region Methods

    public void FilterWishlist()
    {
        try
        {
            var search = SearchEntry.Text;
            if (string.IsNullOrEmpty(search))
            {
            }
            else
            {

            }
        }
        catch (Exception ex)
        {

            throw;
        }
    }
    /// <summary>
    /// ItemCartView and ItemSearchView share the toolbar grid's only cell, so the toolbar shows
    /// either the buttons or the search entry. BackToTitle_Clicked reverses these four assignments.
    /// </summary>
    public void SearchButton_Clicked(object sender, EventArgs e)
    {
        try
        {
            ItemCartView.IsVisible = false;
            FilterButton.IsVisible = false;
            SearchButton.IsVisible = false;
            ItemSearchView.IsVisible = true;
        }
        catch (Exception ex)
        {
            NLogHelper.log.Error(ex.ToString());
        }
    }
    public void BackToTitle_Clicked(object sender, EventArgs e)
    {
        try
        {
            ItemCartView.IsVisible = true;
            FilterButton.IsVisible = true;
            SearchButton.IsVisible = true;
            ItemSearchView.IsVisible = false;
        }
        catch (Exception ex)
        {
            NLogHelper.log.Error(ex.ToString());
        }
    }
    #endregion

    private async void Search_TextChanged(object sender, Microsoft.Maui.Controls.TextChangedEventArgs e)
    {
        if (IsBusy) return;
        IsBusy = true;
        try
        {
            // The text is read after the pause, so the filter uses what the entry holds then. An
            // edit made after this read is not applied until the next text change.
            await Task.Delay(400);
            string text = (sender as Entry).Text;
            if (string.IsNullOrEmpty(text))
            {
                // Empty text restores the unfiltered list by pointing Products at the same
                // SearchItemMenu collection.
                _vm.Products = _vm.SearchItemMenu; 
            }
            else
            {
                // Filters the whole loaded list. Matching is case-insensitive through ToLower.
                var result = _vm.SearchItemMenu.Where(x => x.Name.ToLower().Contains(text.ToLower())).ToList();
                // A new collection replaces Products and SearchItemMenu is left unchanged, so
                // later searches still start from the full list. For example, "PA" matches "Pasta"
                // because both sides are lowercased to "pa".
                _vm.Products = new ObservableCollection<ProductLoc>(result);
            }
        }
        catch (Exception ex)
        {
            NLogHelper.log.Error(ex.ToString());
            await App.Current.MainPage.DisplayAlert($"Alert", "Something went wrong", "OK");
        }
        finally
        {
            IsBusy = false;
        }
    }

    private async void Search_TappedOld(object sender, TappedEventArgs e)
    {
        if (IsBusy) return;
        IsBusy = true;
        try
        {
            await Task.Delay(400);
            if (string.IsNullOrEmpty(SearchEntry.Text))
            {
            }
            else
            {

            }
        }
        catch (Exception ex)
        {
            NLogHelper.log.Error(ex.ToString());
            await App.Current.MainPage.DisplayAlert($"Alert", "Something went wrong", "OK");
        }
        finally
        {
            IsBusy = false;
        }
    }
}
