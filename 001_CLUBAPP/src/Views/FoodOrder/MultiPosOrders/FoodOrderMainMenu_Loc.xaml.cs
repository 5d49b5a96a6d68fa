/*
 * Builds the food-order menu page in code, with tiles for in-campus, take-away and previous
 * orders, two popups, an order-date picker and a loading overlay, all bound to one
 * FoodOrderMainMenuViewModelLoc. A tile tap checks for internet, then picks an action by comparing
 * the tile's label text with the view model's tile strings. The view model's loading flags switch
 * between the menu and the overlay.
 */
using CLUBAPP.Services;
using CLUBAPP.Controls;
using CLUBAPP.ViewModels.FoodOrder;
using CLUBAPP.ViewModels.FoodOrder.ServiceLoc;
using CLUBAPP.Views.FoodOrder.FoodOrderAccordian;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;

namespace CLUBAPP.Views.FoodOrder.MultiPosOrders;

public partial class FoodOrderMainMenu_Loc : ContentPage
{
    /// <summary>
    /// InitializeComponent sets this to the page itself.
    /// </summary>
    FoodOrderMainMenu_Loc foodorderdashboard;
    AbsoluteLayout mainLayout;
    Syncfusion.Maui.Popup.SfPopup EventPopup;
    Syncfusion.Maui.Popup.SfPopup SessionPopup;
    /// <summary>
    /// Its minimum date is bound to MinDate, and a selection change writes CurDate.
    /// </summary>
    Syncfusion.Maui.Picker.SfDatePicker BulkOrderDatePicker;

    public FoodOrderMainMenu_Loc()
    {
        InitializeComponent();
        BindingContext = new FoodOrderMainMenuViewModelLoc();
    }

    FoodOrderMainMenuViewModelLoc vm;

    FoodOrderMainMenuViewModelLoc ViewModel
    {
        // Cached on first access, so a BindingContext assigned later is not picked up.
        get { return vm ?? (vm = BindingContext as FoodOrderMainMenuViewModelLoc); }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Loads the setup only when none exists yet, so returning to the page does not reload it.
        if (ViewModel.OrderSetup == null)
        {
            ViewModel.LoadFoodOrderSetupCommand.Execute(false);
        }
    }

    void EventPopup_Closed(object sender, EventArgs e)
    {
        // The popup's IsOpen is bound to PopupEventList, and this command lets the view model
        // react to the popup closing.
        ViewModel.CloseEventPopupCommand.Execute(null);
    }

    void SessionPopup_Closed(object sender, EventArgs e)
    {
        ViewModel.CloseSessionPopupCommand.Execute(null);
    }

    void BulkOrderDatePicker_DateSelected(object sender, EventArgs e)
    {
        if (BulkOrderDatePicker.SelectedDate is DateTime date)
        {
            // The date is stored as year-month-day text with dashes, for example "2024-01-09".
            ViewModel.CurDate = date.ToString("yyyy-MM-dd");
        }
    }

    /// <summary>
    /// Every tile's tap lands here; the tile is identified by its second child, the Label, being
    /// compared against the view model's tile texts, so tile layouts keep Image first and Label
    /// second.
    /// </summary>
    async void FoodMenu_Clicked(object sender, TappedEventArgs e)
    {
        StackLayout currBtn = sender as StackLayout;
        if (currBtn != null)
        {
            // This relies on each tile having its Image first and its Label second.
            var cuGR = currBtn.Children[1] as Label;
            string CuGText = cuGR.Text;
            if (isConnection())
            {
                if (CuGText == ViewModel.TakeAwayLoc)
                {
                    // With no take-away location name, the setup is loaded again instead of the
                    // menu.
                    if (ViewModel.TakeawayLocation != null && !string.IsNullOrEmpty(ViewModel.TakeawayLocation.LocName))
                    {
                        ViewModel.LoadFoodOrderAccordionPosCommand.Execute(false);
                    }
                    else
                    {
                        ViewModel.LoadFoodOrderSetupCommand.Execute(false);
                    }
                }
                else if (CuGText == ViewModel.InCampusLoc)
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new TableQrCodeReader_Accordion());
                }
                else if (CuGText == ViewModel.PreviousOrder)
                {
                    // Wrapping the page in a NavigationPage gives the modal its own navigation
                    // stack.
                    NavigationPage nv = new NavigationPage(new PrevOrderList_Loc());
                    await Application.Current.MainPage.Navigation.PushModalAsync(nv);
                }
            }
            else
            {
                await DisplayAlert("Alert", "Internet connection is not available!", "OK");
            }
        }
    }

    public bool isConnection()
    {
        // Any other access level, such as constrained or local, counts as offline.
        return Connectivity.NetworkAccess == NetworkAccess.Internet;
    }

    /// <summary>
    /// These attributes tell nullable analysis that this method assigns the listed fields.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.MemberNotNull("foodorderdashboard")]
    [System.Diagnostics.CodeAnalysis.MemberNotNull("mainLayout")]
    [System.Diagnostics.CodeAnalysis.MemberNotNull("EventPopup")]
    [System.Diagnostics.CodeAnalysis.MemberNotNull("SessionPopup")]
    [System.Diagnostics.CodeAnalysis.MemberNotNull("BulkOrderDatePicker")]
    private void InitializeComponent()
    {
        foodorderdashboard = this;

        var resources = new ResourceDictionary();
        resources.MergedDictionaries.Add(new CLUBAPP.Views.Templates.Styles());
        Resources = resources;

        SetValue(Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
        SetDynamicResource(BackgroundColorProperty, "Gray-White");
        Title = "Food Order";

        mainLayout = new AbsoluteLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,
        };

        EventPopup = new Syncfusion.Maui.Popup.SfPopup
        {
            HeightRequest = 400,
            ShowFooter = false,
        };
        EventPopup.SetBinding(Syncfusion.Maui.Popup.SfPopup.IsOpenProperty, "PopupEventList");
        EventPopup.Closed += EventPopup_Closed;
        EventPopup.HeaderTemplate = new DataTemplate(CreatePopupHeader);
        EventPopup.ContentTemplate = new DataTemplate(CreateEventPopupContent);
        mainLayout.Children.Add(EventPopup);

        SessionPopup = new Syncfusion.Maui.Popup.SfPopup
        {
            HeightRequest = 400,
            ShowFooter = false,
        };
        SessionPopup.SetBinding(Syncfusion.Maui.Popup.SfPopup.IsOpenProperty, "PopupSessionList");
        SessionPopup.Closed += SessionPopup_Closed;
        SessionPopup.HeaderTemplate = new DataTemplate(CreatePopupHeader);
        SessionPopup.ContentTemplate = new DataTemplate(CreateSessionPopupContent);
        mainLayout.Children.Add(SessionPopup);

        var pageGrid = new Grid
        {
            RowSpacing = 0,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
            },
        };
        AbsoluteLayout.SetLayoutBounds(pageGrid, new Rect(0, 0, 1, 1));
        AbsoluteLayout.SetLayoutFlags(pageGrid, AbsoluteLayoutFlags.All);

        BulkOrderDatePicker = new Syncfusion.Maui.Picker.SfDatePicker
        {
            Mode = Syncfusion.Maui.Picker.PickerMode.Dialog,
            HeightRequest = 30,
            WidthRequest = 200,
            Format = Syncfusion.Maui.Picker.PickerDateFormat.dd_MMM_yyyy,
            HeaderView = new Syncfusion.Maui.Picker.PickerHeaderView
            {
                Height = 40,
                Text = "Order Date",
            },
        };
        BulkOrderDatePicker.SetBinding(Syncfusion.Maui.Picker.SfDatePicker.MinimumDateProperty, "MinDate");
        BulkOrderDatePicker.SelectionChanged += BulkOrderDatePicker_DateSelected;
        pageGrid.Children.Add(BulkOrderDatePicker);

        var headerGrid = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Star) },
            ColumnDefinitions =
            {
                new ColumnDefinition(60),
                new ColumnDefinition(GridLength.Star),
            },
            HeightRequest = 70,
            ColumnSpacing = 0,
            BackgroundColor = Color.FromRgb(210, 214, 222),
        };
        Grid.SetRow(headerGrid, 0);

        var headerAvatar = new Syncfusion.Maui.Core.SfAvatarView
        {
            ContentType = Syncfusion.Maui.Core.ContentType.Default,
            CornerRadius = new CornerRadius(35),
            ImageSource = ImageSource.FromFile("icon.png"),
            Aspect = Aspect.AspectFit,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            Background = Brush.LightGray,
            WidthRequest = 50,
            HeightRequest = 50,
        };
        Grid.SetColumn(headerAvatar, 0);
        headerGrid.Children.Add(headerAvatar);

        var headerTextLayout = new StackLayout
        {
            VerticalOptions = LayoutOptions.Center,
            Spacing = 0,
            StyleId = "SponsorCell",
        };
        Grid.SetColumn(headerTextLayout, 1);

        var headerTextGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto),
            },
        };
        var headerLabel = new Label
        {
            Text = "Order your food",
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Start,
            StyleId = "SponsorLevel",
        };
        Grid.SetColumn(headerLabel, 0);
        headerLabel.SetDynamicResource(StyleProperty, "ConferenceListItemTextStyle");
        headerTextGrid.Children.Add(headerLabel);
        headerTextLayout.Children.Add(headerTextGrid);
        headerGrid.Children.Add(headerTextLayout);
        pageGrid.Children.Add(headerGrid);

        var menuLayout = new StackLayout
        {
            Spacing = 0,
            Margin = new Thickness(0),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,
            Orientation = StackOrientation.Vertical,
        };
        Grid.SetRow(menuLayout, 1);
        menuLayout.SetBinding(IsVisibleProperty, "IsNotLoadingItems");

        var menuGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
            },
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(5, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(5, GridUnitType.Star)),
            },
        };

        var dineInFrame = new Frame
        {
            HasShadow = true,
            CornerRadius = 10,
            Padding = new Thickness(10),
            Margin = new Thickness(10),
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
        };
        dineInFrame.SetDynamicResource(BackgroundColorProperty, "Gray-White");
        Grid.SetColumn(dineInFrame, 0);
        Grid.SetRow(dineInFrame, 0);
        dineInFrame.SetDynamicResource(Microsoft.Maui.Controls.Frame.BorderColorProperty, "PrimaryDark");
        var dineInLayout = new StackLayout();
        var dineInTap = new TapGestureRecognizer();
        dineInTap.Tapped += FoodMenu_Clicked;
        dineInLayout.GestureRecognizers.Add(dineInTap);
        dineInLayout.Children.Add(new Image
        {
            Source = ImageSource.FromFile("food_menu_dinein_img"),
            WidthRequest = 50,
            HeightRequest = 50,
        });
        var dineInLabel = new Label
        {
            HeightRequest = 50,
            WidthRequest = 100,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
        };
        dineInLabel.SetBinding(Label.TextProperty, "InCampusLoc");
        dineInLabel.SetBinding(Element.ClassIdProperty, "InCampusLoc");
        dineInLabel.SetDynamicResource(StyleProperty, "DetailTextStyleBold");
        dineInLayout.Children.Add(dineInLabel);
        dineInFrame.Content = dineInLayout;
        menuGrid.Children.Add(dineInFrame);

        var takeAwayFrame = new Frame
        {
            HasShadow = true,
            CornerRadius = 10,
            Padding = new Thickness(10),
            Margin = new Thickness(10),
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
        };
        takeAwayFrame.SetDynamicResource(BackgroundColorProperty, "Gray-White");
        Grid.SetColumn(takeAwayFrame, 1);
        Grid.SetRow(takeAwayFrame, 0);
        takeAwayFrame.SetDynamicResource(Microsoft.Maui.Controls.Frame.BorderColorProperty, "PrimaryDark");
        var takeAwayLayout = new StackLayout();
        var takeAwayTap = new TapGestureRecognizer();
        takeAwayTap.Tapped += FoodMenu_Clicked;
        takeAwayLayout.GestureRecognizers.Add(takeAwayTap);
        takeAwayLayout.Children.Add(new Image
        {
            Source = ImageSource.FromFile("food_menu_takeaway_img.png"),
            WidthRequest = 50,
            HeightRequest = 50,
        });
        var takeAwayLabel = new Label
        {
            HeightRequest = 50,
            WidthRequest = 100,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
        };
        takeAwayLabel.SetBinding(Label.TextProperty, "TakeAwayLoc");
        takeAwayLabel.SetBinding(Element.ClassIdProperty, "TakeAwayLoc");
        takeAwayLabel.SetDynamicResource(StyleProperty, "DetailTextStyleBold");
        takeAwayLayout.Children.Add(takeAwayLabel);
        takeAwayFrame.Content = takeAwayLayout;
        menuGrid.Children.Add(takeAwayFrame);

        var previousOrderFrame = new Frame
        {
            HasShadow = true,
            CornerRadius = 10,
            Padding = new Thickness(10),
            Margin = new Thickness(10),
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
        };
        Grid.SetColumn(previousOrderFrame, 0);
        Grid.SetRow(previousOrderFrame, 1);
        Grid.SetColumnSpan(previousOrderFrame, 2);
        previousOrderFrame.SetDynamicResource(Microsoft.Maui.Controls.Frame.BorderColorProperty, "PrimaryDark");
        var previousOrderLayout = new StackLayout();
        var previousOrderTap = new TapGestureRecognizer();
        previousOrderTap.Tapped += FoodMenu_Clicked;
        previousOrderLayout.GestureRecognizers.Add(previousOrderTap);
        previousOrderLayout.Children.Add(new Image
        {
            Source = ImageSource.FromFile("food_menu_prevorder_img.png"),
            WidthRequest = 50,
            HeightRequest = 50,
        });
        var previousOrderLabel = new Label
        {
            HeightRequest = 50,
            WidthRequest = 100,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
        };
        previousOrderLabel.SetBinding(Label.TextProperty, "PreviousOrder");
        previousOrderLabel.SetBinding(Element.ClassIdProperty, "PreviousOrder");
        previousOrderLabel.SetDynamicResource(StyleProperty, "DetailTextStyleBold");
        previousOrderLayout.Children.Add(previousOrderLabel);
        previousOrderFrame.Content = previousOrderLayout;
        menuGrid.Children.Add(previousOrderFrame);

        menuLayout.Children.Add(menuGrid);
        pageGrid.Children.Add(menuLayout);
        mainLayout.Children.Add(pageGrid);

        var loadingitems = new StackLayout();
        loadingitems.SetBinding(IsVisibleProperty, "IsLoadingItems");
        AbsoluteLayout.SetLayoutFlags(loadingitems, AbsoluteLayoutFlags.PositionProportional);
        AbsoluteLayout.SetLayoutBounds(loadingitems, new Rect(0.5, 0.5, -1, -1));

        var loadingImage = new FFImageLoading.Maui.CachedImage
        {
            Source = new FFImageLoading.Maui.ImageSourceConverter().ConvertFromInvariantString("loading.gif") as ImageSource,
            HeightRequest = 64,
            WidthRequest = 64,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        loadingImage.SetBinding(IsVisibleProperty, "IsLoadingItems");
        loadingitems.Children.Add(loadingImage);

        var pleaseWaitLabel = new Label
        {
            Text = "Please wait....",
            HorizontalTextAlignment = TextAlignment.Center,
        };
        object primaryColor = null;
        if (Resources.TryGetValue("Primary", out primaryColor) || Application.Current?.Resources.TryGetValue("Primary", out primaryColor) == true)
        {
            pleaseWaitLabel.TextColor = primaryColor as Color;
        }
        pleaseWaitLabel.SetBinding(IsVisibleProperty, "IsLoadingItems");
        pleaseWaitLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
        loadingitems.Children.Add(pleaseWaitLabel);
        mainLayout.Children.Add(loadingitems);

        Content = mainLayout;

        View CreateHeaderTitle(string text)
        {
            var titleGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto),
                },
            };
            var titleLabel = new Label
            {
                Text = text,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                StyleId = "SponsorLevel",
            };
            Grid.SetColumn(titleLabel, 0);
            titleLabel.SetDynamicResource(StyleProperty, "ConferenceListItemTextStyle");
            titleGrid.Children.Add(titleLabel);
            return titleGrid;
        }

        GestureManager CreatePopupHeader()
        {
            var headerManager = new GestureManager
            {
                InputTransparent = true,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                StyleId = "PopupHeader",
            };
            headerManager.SetBinding(GestureManager.PanGestureXProperty, "PanGestureX");
            headerManager.SetBinding(GestureManager.PanGestureYProperty, "PanGestureY");

            var headerLayout = new HorizontalStackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Spacing = 0,
                StyleId = "PopupHeader",
            };
            headerLayout.Children.Add(new Syncfusion.Maui.Core.SfAvatarView
            {
                ContentType = Syncfusion.Maui.Core.ContentType.Default,
                CornerRadius = new CornerRadius(35),
                ImageSource = ImageSource.FromFile("icon.png"),
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Background = Brush.LightGray,
                WidthRequest = 50,
                HeightRequest = 50,
            });
            var titleStack = new VerticalStackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Spacing = 0,
                StyleId = "SponsorCell",
            };
            titleStack.Children.Add(CreateHeaderTitle("Order your food"));
            headerLayout.Children.Add(titleStack);
            headerManager.Children.Add(headerLayout);
            return headerManager;
        }

        GestureManager CreateTitleManager(string text)
        {
            var titleManager = new GestureManager
            {
                InputTransparent = true,
                Margin = new Thickness(5),
            };
            titleManager.SetBinding(GestureManager.PanGestureXProperty, "PanGestureX");
            titleManager.SetBinding(GestureManager.PanGestureYProperty, "PanGestureY");
            titleManager.SetValue(Grid.ColumnSpacingProperty, -5d);
            titleManager.SetValue(Grid.RowSpacingProperty, -5d);
            titleManager.SetDynamicResource(BackgroundColorProperty, "Gray-White");

            var titleLayout = new HorizontalStackLayout
            {
                Spacing = 0,
                StyleId = "SponsorCell",
            };
            titleLayout.Children.Add(CreateHeaderTitle(text));
            titleManager.Children.Add(titleLayout);
            return titleManager;
        }

        Frame CreateMenuFrame(string imageFile, string textPath, string classIdPath, int column, int row, int columnSpan)
        {
            var menuFrame = new Frame
            {
                HasShadow = true,
                CornerRadius = 10,
                Padding = new Thickness(10),
                Margin = new Thickness(10),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            menuFrame.SetDynamicResource(BackgroundColorProperty, "Gray-White");
            menuFrame.SetDynamicResource(Microsoft.Maui.Controls.Frame.BorderColorProperty, "PrimaryDark");
            Grid.SetColumn(menuFrame, column);
            Grid.SetRow(menuFrame, row);
            Grid.SetColumnSpan(menuFrame, columnSpan);

            var frameLayout = new StackLayout();
            var frameTap = new TapGestureRecognizer();
            frameTap.Tapped += FoodMenu_Clicked;
            frameLayout.GestureRecognizers.Add(frameTap);
            frameLayout.Children.Add(new Image
            {
                Source = ImageSource.FromFile(imageFile),
                WidthRequest = 50,
                HeightRequest = 50,
            });
            var frameLabel = new Label
            {
                HeightRequest = 50,
                WidthRequest = 100,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };
            frameLabel.SetBinding(Label.TextProperty, textPath);
            frameLabel.SetBinding(Element.ClassIdProperty, classIdPath);
            frameLabel.SetDynamicResource(StyleProperty, "DetailTextStyleBold");
            frameLayout.Children.Add(frameLabel);
            menuFrame.Content = frameLayout;
            return menuFrame;
        }

        Grid CreateEventPopupContent()
        {
            var popupGrid = new Grid
            {
                StyleId = "Popupdata",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(5),
            };
            popupGrid.SetDynamicResource(BackgroundColorProperty, "Gray-White");
            popupGrid.SetBinding(IsVisibleProperty, "IsNotLoadingItems");
            popupGrid.Children.Add(CreateTitleManager("Order your food"));
            popupGrid.Children.Add(CreateMenuFrame("food_menu_dinein_img", "InCampusLoc", "InCampusLoc", 0, 0, 1));
            popupGrid.Children.Add(CreateMenuFrame("food_menu_takeaway_img.png", "TakeAwayLoc", "TakeAwayLoc", 1, 0, 1));
            popupGrid.Children.Add(CreateMenuFrame("food_menu_prevorder_img.png", "PreviousOrder", "PreviousOrder", 0, 1, 2));
            return popupGrid;
        }

        Grid CreateSessionPopupContent()
        {
            var popupGrid = new Grid
            {
                StyleId = "PopupContentData",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(5),
            };
            popupGrid.SetDynamicResource(BackgroundColorProperty, "Gray-White");
            popupGrid.Children.Add(CreateTitleManager("Today's session"));

            var spacerLayout = new VerticalStackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
            };
            Grid.SetRow(spacerLayout, 1);
            popupGrid.Children.Add(spacerLayout);

            var sessionMenuGrid = new Grid
            {
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                },
            };
            sessionMenuGrid.SetBinding(IsVisibleProperty, "IsNotLoadingItems");
            sessionMenuGrid.Children.Add(CreateMenuFrame("food_menu_dinein_img", "InCampusLoc", "PincodeLoc", 1, 0, 1));
            sessionMenuGrid.Children.Add(CreateMenuFrame("food_menu_takeaway_img.png", "TakeAwayLoc", "TakeAwayLoc", 0, 1, 2));
            popupGrid.Children.Add(sessionMenuGrid);
            return popupGrid;
        }
    }
}
