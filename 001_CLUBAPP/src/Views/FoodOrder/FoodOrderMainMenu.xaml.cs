/*
 * Builds the food-order main menu page entirely in code: a header with an avatar and a "My Orders"
 * button, a grid of tappable tiles, a date picker, two popups, and a centred loading indicator.
 * Every bound element resolves against the FoodOrderMainMenuViewModel that the constructor sets as
 * BindingContext after the tree is built. Popups open through their bound IsOpen properties and
 * report closing back through view-model commands. A tile tap picks a load command by comparing
 * the tile's bound title with the view model's title properties, and the picker writes the chosen
 * date back as text.
 */
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Picker;
using Syncfusion.Maui.Popup;
using CLUBAPP.ViewModels.FoodOrder;
using CLUBAPP.Views.FoodOrder.MultiPosOrders;

namespace CLUBAPP.Views.FoodOrder;

public partial class FoodOrderMainMenu : ContentPage
{
    FoodOrderMainMenu foodorderdashboard;
    AbsoluteLayout mainLayout;
    /// <summary>
    /// Popup fields are wired once in InitializeComponent; their IsOpen follows PopupEventList and
    /// PopupSessionList on the view model.
    /// </summary>
    SfPopup EventPopup;
    SfPopup SessionPopup;
    SfDatePicker BulkOrderDatePicker;
    Button ButBookingList;

    public FoodOrderMainMenu()
    {
        InitializeComponent();
        BindingContext = new FoodOrderMainMenuViewModel();
    }

    /// <summary>
    /// Every handler below dereferences this cast, so it relies on BindingContext still being the
    /// view model set in the constructor.
    /// </summary>
    FoodOrderMainMenuViewModel ViewModel => BindingContext as FoodOrderMainMenuViewModel;

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Loads the order setup only while it is still null, so reappearing after a modal page
        // closes does not reload it.
        if (ViewModel.OrderSetup == null)
        {
            ViewModel.LoadFoodOrderSetupCommand.Execute(false);
        }
    }

    void EventPopup_Closed(object sender, EventArgs e)
    {
        ViewModel.CloseEventPopupCommand.Execute(null);
    }

    void SessionPopup_Closed(object sender, EventArgs e)
    {
        ViewModel.CloseSessionPopupCommand.Execute(null);
    }

    void BulkOrderDatePicker_DateSelected(object sender, EventArgs e)
    {
        // SelectedDate is nullable, so the pattern skips a cleared selection; otherwise the date
        // becomes a four-digit year, then two-digit month and day, joined by hyphens.
        if (BulkOrderDatePicker.SelectedDate is DateTime date)
        {
            ViewModel.CurDate = date.ToString("yyyy-MM-dd");
        }
    }

    async void ViewBookingList(object sender, EventArgs e)
    {
        // The order list is pushed modally inside its own NavigationPage, which gives it a
        // separate navigation stack and bar.
        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
        {
            await Application.Current.MainPage.Navigation.PushModalAsync(new NavigationPage(new PrevOrderList_Loc()));
        }
        else
        {
            await DisplayAlert("Alert", "Internet connection is not available!", "OK");
        }
    }

    /// <summary>
    /// Every tile lands here; the tile is told by its title label, the second child: the bulk
    /// booking tile lists the food sessions, the event booking tile the upcoming events.
    /// </summary>
    void FoodMenu_Clicked(object sender, TappedEventArgs e)
    {
        var tile = sender as StackLayout;
        // Index 1 is the title label because CreateMenuTile adds the image first and the title
        // second; a sender that is not a StackLayout leaves title null.
        var title = (tile?.Children[1] as Label)?.Text;
        if (title == ViewModel.MiniParty)
        {
            ViewModel.LoadSessionListCommand.Execute(null);
        }
        else if (title == ViewModel.AdvanceBooking)
        {
            ViewModel.LoadEventListCommand.Execute(null);
        }
    }

    /// <summary>
    /// Loaders of the two popups: a title, and the list of events or sessions.
    /// </summary>
    sealed class EventPopupHeaderTemplate
    {
        /// <summary>
        /// The page reference lets the template hand the page's BindingContext to the list it
        /// creates.
        /// </summary>
        internal FoodOrderMainMenu root;
        internal object LoadDataTemplate() => new Label { Text = "Upcoming Events", FontAttributes = FontAttributes.Bold, Padding = new Thickness(16, 8) };
    }

    sealed class SessionPopupHeaderTemplate
    {
        internal FoodOrderMainMenu root;
        internal object LoadDataTemplate() => new Label { Text = "Today's session", FontAttributes = FontAttributes.Bold, Padding = new Thickness(16, 8) };
    }

    sealed class EventPopupContentTemplate
    {
        internal FoodOrderMainMenu root;
        internal object LoadDataTemplate()
        {
            // The context is set explicitly so "EventList" binds to the view model, while each
            // item's "EventName" binds to the event itself.
            var list = new CollectionView { BindingContext = root.BindingContext };
            list.SetBinding(ItemsView.ItemsSourceProperty, "EventList");
            list.ItemTemplate = new DataTemplate(() =>
            {
                var name = new Label { Padding = new Thickness(16, 8) };
                name.SetBinding(Label.TextProperty, "EventName");
                return name;
            });
            return list;
        }
    }

    sealed class SessionPopupContentTemplate
    {
        internal FoodOrderMainMenu root;
        internal object LoadDataTemplate()
        {
            var list = new CollectionView { BindingContext = root.BindingContext };
            list.SetBinding(ItemsView.ItemsSourceProperty, "SessionList");
            list.ItemTemplate = new DataTemplate(() =>
            {
                var name = new Label { Padding = new Thickness(16, 8) };
                name.SetBinding(Label.TextProperty, new Binding("SessionName"));
                var timings = new Label { Padding = new Thickness(16, 0, 16, 8) };
                timings.SetBinding(Label.TextProperty, new Binding("Timings"));
                return new VerticalStackLayout { Children = { name, timings } };
            });
            return list;
        }
    }

    /// <summary>
    /// Resources are assigned before any FindStaticResource call, since those lookups search the
    /// page dictionary first. Children are added to the AbsoluteLayout with the popups first, then
    /// the content grid, then the loader, so the loader is drawn on top of the menu.
    /// </summary>
    private void InitializeComponent()
    {
        foodorderdashboard = this;

        var resources = new ResourceDictionary();
        resources.MergedDictionaries.Add(new CLUBAPP.Views.Templates.Styles());
        Resources = resources;

        SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-100");
        Title = "F O O D   O R D E R";

        mainLayout = new AbsoluteLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };

        EventPopup = new SfPopup
        {
            HeightRequest = 500d,
            ShowFooter = false
        };
        EventPopup.SetBinding(SfPopup.IsOpenProperty, "PopupEventList");
        EventPopup.Closed += EventPopup_Closed;
        EventPopup.HeaderTemplate = new DataTemplate(new EventPopupHeaderTemplate { root = this }.LoadDataTemplate);
        EventPopup.ContentTemplate = new DataTemplate(new EventPopupContentTemplate { root = this }.LoadDataTemplate);
        mainLayout.Children.Add(EventPopup);

        SessionPopup = new SfPopup
        {
            HeightRequest = 400d,
            ShowFooter = false
        };
        SessionPopup.SetBinding(SfPopup.IsOpenProperty, "PopupSessionList");
        SessionPopup.Closed += SessionPopup_Closed;
        SessionPopup.HeaderTemplate = new DataTemplate(new SessionPopupHeaderTemplate { root = this }.LoadDataTemplate);
        SessionPopup.ContentTemplate = new DataTemplate(new SessionPopupContentTemplate { root = this }.LoadDataTemplate);
        mainLayout.Children.Add(SessionPopup);

        var bulkOrderLayout = new Grid { RowSpacing = 0d };
        bulkOrderLayout.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        bulkOrderLayout.RowDefinitions.Add(new RowDefinition(GridLength.Star));

        BulkOrderDatePicker = new SfDatePicker { Mode = PickerMode.Dialog };
        BulkOrderDatePicker.SetValue(VisualElement.HeightProperty, 300d);
        BulkOrderDatePicker.SetValue(VisualElement.WidthProperty, 300d);
        BulkOrderDatePicker.SetValue(SfDatePicker.FormatProperty, PickerDateFormat.dd_MMM_yyyy);
        BulkOrderDatePicker.SetBinding(SfDatePicker.MinimumDateProperty, "MinDate");
        BulkOrderDatePicker.SelectionChanged += BulkOrderDatePicker_DateSelected;
        BulkOrderDatePicker.HeaderView = new PickerHeaderView
        {
            Height = 40d,
            Text = "Order Date"
        };
        bulkOrderLayout.Children.Add(BulkOrderDatePicker);

        var sponsorCellsLayout = new Grid
        {
            Padding = (Thickness)FindStaticResource("MediumPadding"),
            ColumnSpacing = (double)FindStaticResource("MediumSpacing"),
            BackgroundColor = new Color(0.8235294f, 0.8392157f, 0.87058824f, 1f)
        };
        Grid.SetRow(sponsorCellsLayout, 0);
        sponsorCellsLayout.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(2d, GridUnitType.Star)));
        sponsorCellsLayout.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(8d, GridUnitType.Star)));

        var img = new SfAvatarView
        {
            ContentType = ContentType.Custom,
            CornerRadius = new CornerRadius(35d),
            ImageSource = ImageSource.FromFile("icon.png"),
            Background = Brush.LightGray,
            Aspect = Aspect.AspectFit,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 70d,
            HeightRequest = 70d
        };
        Grid.SetColumn(img, 0);
        sponsorCellsLayout.Children.Add(img);

        var sponsorBlock = new StackLayout
        {
            VerticalOptions = LayoutOptions.Center,
            Spacing = 0d,
            StyleId = "SponsorCell"
        };
        Grid.SetColumn(sponsorBlock, 1);

        var companyNameBlock = new Grid();
        companyNameBlock.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(7d, GridUnitType.Star)));
        companyNameBlock.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(3d, GridUnitType.Star)));

        var lbCompanyNameTitle = new Label
        {
            Text = "Order your food",
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Start
        };
        Grid.SetColumn(lbCompanyNameTitle, 0);
        lbCompanyNameTitle.SetDynamicResource(VisualElement.StyleProperty, "ConferenceListItemTextStyle");
        lbCompanyNameTitle.StyleId = "SponsorLevel";
        companyNameBlock.Children.Add(lbCompanyNameTitle);

        ButBookingList = new Button { Text = "My Orders" };
        Grid.SetColumn(ButBookingList, 1);
        ButBookingList.Clicked += ViewBookingList;
        ButBookingList.SetDynamicResource(VisualElement.StyleProperty, "LinkButtonBlue");
        companyNameBlock.Children.Add(ButBookingList);

        sponsorBlock.Children.Add(companyNameBlock);
        sponsorCellsLayout.Children.Add(sponsorBlock);
        bulkOrderLayout.Children.Add(sponsorCellsLayout);

        var menuItemSelectionLayout = new StackLayout
        {
            Spacing = 0d,
            Margin = new Thickness(0d),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,
            Orientation = StackOrientation.Vertical
        };
        Grid.SetRow(menuItemSelectionLayout, 1);
        menuItemSelectionLayout.SetBinding(VisualElement.IsVisibleProperty, "IsNotLoadingItems");

        var menuGrid = new Grid();
        menuGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(5d, GridUnitType.Star)));
        menuGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(5d, GridUnitType.Star)));

        menuGrid.Children.Add(CreateMenuTile(0, 0, "ic_takeaway.png", "TakeAway"));
        menuGrid.Children.Add(CreateMenuTile(0, 1, "ic_party.png", "MiniParty"));
        menuGrid.Children.Add(CreateMenuTile(1, 1, "ic_spl_event.png", "AdvanceBooking"));

        menuItemSelectionLayout.Children.Add(menuGrid);
        bulkOrderLayout.Children.Add(menuItemSelectionLayout);
        mainLayout.Children.Add(bulkOrderLayout);

        var childLayout = new StackLayout();
        childLayout.SetBinding(VisualElement.IsVisibleProperty, "IsLoadingItems");
        AbsoluteLayout.SetLayoutFlags(childLayout, AbsoluteLayoutFlags.PositionProportional);
        AbsoluteLayout.SetLayoutBounds(childLayout, new Rect(0.5d, 0.5d, -1d, -1d));

        var ccImgLoader = new FFImageLoading.Maui.CachedImage
        {
            HeightRequest = 64d,
            WidthRequest = 64d,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        ccImgLoader.SetValue(FFImageLoading.Maui.CachedImage.SourceProperty, new FFImageLoading.Maui.ImageSourceConverter().ConvertFromInvariantString("loading.gif"));
        ccImgLoader.SetBinding(VisualElement.IsVisibleProperty, "IsLoadingItems");
        childLayout.Children.Add(ccImgLoader);

        var txtLoader = new Label
        {
            Text = "Please wait....",
            HorizontalTextAlignment = TextAlignment.Center
        };
        txtLoader.SetValue(Label.TextColorProperty, FindStaticResource("Primary"));
        txtLoader.SetBinding(VisualElement.IsVisibleProperty, "IsLoadingItems");
        txtLoader.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
        childLayout.Children.Add(txtLoader);

        mainLayout.Children.Add(childLayout);
        Content = mainLayout;
    }

    /// <summary>
    /// Takes column before row, so TakeAway lands at column 0 row 0, MiniParty at column 0 row 1,
    /// and AdvanceBooking at column 1 row 1. A 140-unit outer frame with 10 units of padding
    /// surrounds a 120-unit inner card.
    /// </summary>
    private Frame CreateMenuTile(int column, int row, string imageFile, string titlePath)
    {
        var outerFrame = new Frame
        {
            Padding = new Thickness(10d),
            WidthRequest = 140d,
            HeightRequest = 140d
        };
        Grid.SetColumn(outerFrame, column);
        Grid.SetRow(outerFrame, row);
        outerFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");

        var innerFrame = new Frame
        {
            WidthRequest = 120d,
            HeightRequest = 120d,
            HasShadow = true,
            CornerRadius = 10f,
            Padding = new Thickness(10d),
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        innerFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");
        innerFrame.SetDynamicResource(Microsoft.Maui.Controls.Frame.BorderColorProperty, "PrimaryDark");

        var menuItemLayout = new StackLayout();
        // The gesture sits on the inner StackLayout, which is why FoodMenu_Clicked receives that
        // layout as its sender.
        var foodMenuTap = new TapGestureRecognizer();
        foodMenuTap.Tapped += FoodMenu_Clicked;
        menuItemLayout.GestureRecognizers.Add(foodMenuTap);

        var menuImage = new Image
        {
            Source = ImageSource.FromFile(imageFile),
            WidthRequest = 50d,
            HeightRequest = 50d
        };
        menuItemLayout.Children.Add(menuImage);

        var menuTitle = new Label
        {
            HeightRequest = 50d,
            WidthRequest = 100d,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center
        };
        // The title binds by path, so the label shows the same view-model property that
        // FoodMenu_Clicked compares against.
        menuTitle.SetBinding(Label.TextProperty, titlePath);
        menuItemLayout.Children.Add(menuTitle);

        innerFrame.Content = menuItemLayout;
        outerFrame.Content = innerFrame;
        return outerFrame;
    }

    /// <summary>
    /// Searches the page's own resources, including the merged Styles dictionary, then the
    /// application's; a missing key throws and stops the page from being built.
    /// </summary>
    private object FindStaticResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        throw new KeyNotFoundException($"StaticResource not found for key {key}");
    }
}
