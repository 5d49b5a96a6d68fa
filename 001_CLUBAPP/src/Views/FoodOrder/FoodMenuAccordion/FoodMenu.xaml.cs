/*
 * Builds the food menu page in code. Outlet chips sit at the top, then veg and non-veg switches,
 * and below them an accordion of item groups. The accordion shares its grid row with a no-data
 * message and a busy indicator, which take turns through the IsNotBusy, NoData and IsBusy
 * bindings. Every binding resolves against a FoodMenuViewModel. Choosing a chip writes SelectedPos
 * back through a two-way binding, and that reloads the items. Flipping a switch sets IsVeg or
 * IsNonVeg and re-runs FilterItemsCommand.
 */
using CLUBAPP.Converters;
using CLUBAPP.ViewModels.FoodOrder.FoodMenuAccordion;
using CLUBAPP.Models.FoodOrder.FoodMenuAccordion;
using CLUBAPP.Views.Templates;
using System.Collections.ObjectModel;
using CLUBAPP.Views.Orders;
using FFImageLoading.Maui;
using System;
using System.Linq;
using Syncfusion.Maui.Accordion;
using System.ComponentModel;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;

namespace CLUBAPP.Views.FoodOrder.FoodMenuAccordion;

public partial class FoodMenu : ContentPage
{
    private AbsoluteLayout mainLayout;
    /// <summary>
    /// Assigned in InitializeComponent; CreateMenuItem builds one section for each entry of the
    /// bound MenuItems.
    /// </summary>
    private SfAccordion OuterAccordion;
    private CachedImage loadingGif;

    /// <summary>
    /// Builds only the layout and sets no binding context, so the bindings have nothing to show
    /// until one is assigned.
    /// </summary>
    public FoodMenu()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Opens the menu of the chosen outlet with its item groups already loaded; choosing another
    /// outlet chip loads that outlet's menu.
    /// </summary>
    public FoodMenu(ObservableCollection<AccordionMenuPos> categorylist, AccordionMenuPos pos, List<MenuGroupAndItems> menuItems)
    {
        InitializeComponent();
        // The view model is created with the outlet list and the preselected outlet, so the chip
        // group can highlight the initial pos.
        var viewModel = new FoodMenuViewModel(categorylist, pos);
        // MenuItems is filled before BindingContext is set, so the first binding pass already sees
        // the groups.
        viewModel.MenuItems = new ObservableCollection<MenuGroupAndItems>(menuItems);
        BindingContext = viewModel;
        // Subscribed after the view model is built, so the pos passed in here does not itself
        // trigger a load.
        viewModel.PropertyChanged += (s, e) =>
        {
            // The chip group's SelectedItem is bound TwoWay to SelectedPos, so tapping a chip
            // raises this change.
            if (e.PropertyName == nameof(FoodMenuViewModel.SelectedPos))
                viewModel.LoadItemCommand.Execute(false);
        };
    }

    /// <summary>
    /// One chip per outlet, showing its name.
    /// </summary>
    private View CreateCategoryChip()
    {
        // Used as a DataTemplate factory: each chip's label binds PosDesc of its own outlet item.
        var chip = new StackLayout { Padding = new Thickness(12, 6) };
        var chipLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
        chipLabel.SetBinding(Label.TextProperty, new Binding("PosDesc"));
        chipLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
        chip.Children.Add(chipLabel);
        return chip;
    }

    /// <summary>
    /// One accordion section per item group: the group name and count as header, its items as
    /// content.
    /// </summary>
    private View CreateMenuItem()
    {
        // The group name takes the remaining width and the count column is sized to its text.
        var header = new Grid
        {
            Padding = new Thickness(16, 12),
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = GridLength.Auto }
            }
        };
        var groupLabel = new Label { FontAttributes = FontAttributes.Bold };
        groupLabel.SetBinding(Label.TextProperty, new Binding("MenuItemGroup"));
        header.Children.Add(groupLabel);
        var countLabel = new Label();
        // The count is wrapped in parentheses, so a MenuItemCount of 5 shows as "(5)".
        countLabel.SetBinding(Label.TextProperty, new Binding("MenuItemCount", stringFormat: "({0})"));
        Grid.SetColumn(countLabel, 1);
        header.Children.Add(countLabel);

        var itemsLayout = new VerticalStackLayout();
        itemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("MenuItemList"));
        BindableLayout.SetItemTemplate(itemsLayout, new DataTemplate(() =>
        {
            var itemTemplate = new FoodMenuItemTemplateLoc();
            // Binding to the page's own BindingContext lets each item row reach the
            // FoodMenuViewModel, not just its own item.
            itemTemplate.SetBinding(FoodMenuItemTemplateLoc.ParentBindingContextProperty, new Binding("BindingContext", source: this));
            return itemTemplate;
        }));

        return new AccordionItem { Header = header, Content = itemsLayout };
    }

    private void InitializeComponent()
    {
        Resources = new ResourceDictionary();
        Resources.Add("HeightConverter", new FoodMenuListHeightConverter());
        Resources.Add("BoolConverter", new BoolConverter());
        Title = "Menu";
        this.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");

        mainLayout = new AbsoluteLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };

        var outerFrame = new Frame
        {
            HasShadow = true,
            Margin = new Thickness(10),
            Padding = new Thickness(8),
            CornerRadius = 10
        };
        outerFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");
        AbsoluteLayout.SetLayoutBounds(outerFrame, new Rect(0, 0, 1, 1));
        AbsoluteLayout.SetLayoutFlags(outerFrame, AbsoluteLayoutFlags.All);

        var contentGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Star }
            },
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = GridLength.Star }
            },
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill
        };

        // Category chips
        var categoryScroll = new ScrollView
        {
            HeightRequest = 160,
            Orientation = ScrollOrientation.Vertical,
            HorizontalOptions = LayoutOptions.Fill
        };
        Grid.SetRow(categoryScroll, 0);

        var chipGrid = new Grid
        {
            Margin = new Thickness(0),
            Padding = new Thickness(0, 0, 0, 50)
        };

        var categoryChips = new Syncfusion.Maui.Core.SfChipGroup
        {
            ChipPadding = new Thickness(4, 4, 0, 0),
            BackgroundColor = Colors.Transparent,
            SelectedChipBackground = Brush.Transparent,
            ShowIcon = true,
            ChipType = Syncfusion.Maui.Core.SfChipsType.Filter,
            HeightRequest = 160,
            VerticalOptions = LayoutOptions.Start,
            HorizontalOptions = LayoutOptions.Center,
            ItemTemplate = new DataTemplate(CreateCategoryChip),
            ChipLayout = new FlexLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Direction = FlexDirection.Column,
                Wrap = FlexWrap.Wrap,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                JustifyContent = FlexJustify.Center,
                AlignContent = FlexAlignContent.Start,
                AlignItems = FlexAlignItems.Start
            }
        };
        categoryChips.SetBinding(Syncfusion.Maui.Core.SfChipGroup.ItemsSourceProperty, new Binding("CategoryMenulist"));
        categoryChips.SetBinding(Syncfusion.Maui.Core.SfChipGroup.SelectedItemProperty, new Binding("SelectedPos", BindingMode.TwoWay));

        chipGrid.Children.Add(categoryChips);
        categoryScroll.Content = chipGrid;
        contentGrid.Children.Add(categoryScroll);

        // Veg / Non-Veg preference
        var preferenceGrid = new Grid
        {
            Margin = new Thickness(0, 4),
            RowSpacing = 0,
            ColumnSpacing = 0,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };
        Grid.SetRow(preferenceGrid, 1);
        preferenceGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowFoodPreference"));

        var preferenceFrame = new Frame
        {
            Padding = new Thickness(4),
            CornerRadius = 10,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.Center,
            Margin = new Thickness(0),
            HasShadow = false
        };
        preferenceFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");

        var preferenceColumns = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) }
            },
            RowSpacing = 0,
            ColumnSpacing = 20
        };
        preferenceColumns.Children.Add(CreatePreferenceToggle(0, LayoutOptions.End, VegSfSwitch_StateChanged, "Veg"));
        preferenceColumns.Children.Add(CreatePreferenceToggle(1, LayoutOptions.Start, NonVegSfSwitch_StateChanged, "Non-Veg"));

        preferenceFrame.Content = preferenceColumns;
        preferenceGrid.Children.Add(preferenceFrame);
        contentGrid.Children.Add(preferenceGrid);

        // Menu items
        var menuFrame = new Frame
        {
            Margin = new Thickness(0, 4),
            HasShadow = false,
            CornerRadius = 10,
            Padding = new Thickness(0),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };
        Grid.SetRow(menuFrame, 2);
        menuFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
        menuFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNotBusy"));

        var menuGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition { Height = GridLength.Star },
                new RowDefinition { Height = GridLength.Auto }
            }
        };

        OuterAccordion = new SfAccordion
        {
            ExpandMode = AccordionExpandMode.Multiple,
            Margin = new Thickness(5),
            AutoScrollPosition = AccordionAutoScrollPosition.Top
        };
        OuterAccordion.StyleId = "OuterAccordion";
        OuterAccordion.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
        Grid.SetRow(OuterAccordion, 0);
        OuterAccordion.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("MenuItems"));
        BindableLayout.SetItemTemplate(OuterAccordion, new DataTemplate(CreateMenuItem));
        menuGrid.Children.Add(OuterAccordion);

        var priceNote = new Label
        {
            Text = "** Price inclusive of all taxes",
            FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
            HorizontalTextAlignment = TextAlignment.End,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.End,
            Padding = new Thickness(16, 4)
        };
        Grid.SetRow(priceNote, 1);
        priceNote.SetDynamicResource(Label.TextColorProperty, "FoodMenuBg");
        menuGrid.Children.Add(priceNote);

        menuFrame.Content = menuGrid;
        contentGrid.Children.Add(menuFrame);

        // No data
        var noDataStack = new StackLayout
        {
            Spacing = 0,
            Margin = new Thickness(16),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };
        noDataStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("NoData"));
        Grid.SetRow(noDataStack, 2);

        noDataStack.Children.Add(new Image
        {
            Source = ImageSource.FromFile("ic_nodata.png"),
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Aspect = Aspect.AspectFit
        });

        var noDataLabel = new Label
        {
            Text = "Menu Items not found!",
            FontSize = 20,
            Margin = new Thickness(0, 20),
            VerticalOptions = LayoutOptions.Start,
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.Center
        };
        noDataLabel.SetDynamicResource(VisualElement.StyleProperty, "BodyItemTextStyle");
        noDataLabel.SetDynamicResource(Label.TextColorProperty, "FoodMenuBg");
        noDataStack.Children.Add(noDataLabel);
        contentGrid.Children.Add(noDataStack);

        // Busy indicator
        var busyStack = new StackLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };
        Grid.SetRow(busyStack, 2);
        busyStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));

        var busyContent = new StackLayout
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.CenterAndExpand
        };

        loadingGif = new CachedImage
        {
            Source = ImageSource.FromFile("loading.gif"),
            HeightRequest = 64,
            WidthRequest = 64,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        loadingGif.StyleId = "loadingGif";
        loadingGif.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
        busyContent.Children.Add(loadingGif);

        var waitLabel = new Label
        {
            Text = "Please wait....",
            TextColor = (Color)Application.Current.Resources["Primary"],
            HorizontalTextAlignment = TextAlignment.Center,
            FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
        };
        waitLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
        busyContent.Children.Add(waitLabel);

        busyStack.Children.Add(busyContent);
        contentGrid.Children.Add(busyStack);

        outerFrame.Content = contentGrid;
        mainLayout.StyleId = "mainLayout";
        mainLayout.Children.Add(outerFrame);
        Content = mainLayout;
    }

    private StackLayout CreatePreferenceToggle(int column, LayoutOptions horizontalOptions, EventHandler<Syncfusion.Maui.Buttons.SwitchStateChangedEventArgs> stateChanged, string text)
    {
        var toggleStack = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Spacing = 0,
            HorizontalOptions = horizontalOptions
        };
        Grid.SetColumn(toggleStack, column);

        // The switch starts on, and its StyleId comes from the label text: "Non-Veg" gives
        // "NonVegSfSwitch" and "Veg" gives "VegSfSwitch".
        var preferenceSwitch = new Syncfusion.Maui.Buttons.SfSwitch { IsOn = true, StyleId = text.Replace("-", "") + "SfSwitch" };
        // IsOn is set in the initializer before this subscription, so the initial on state never
        // reaches the handler.
        preferenceSwitch.StateChanged += stateChanged;
        preferenceSwitch.HorizontalOptions = LayoutOptions.Start;

        // The On and Off states swap whole SwitchSettings objects, so colours follow the switch
        // state.
        var onState = new VisualState { Name = "On" };
        onState.Setters.Add(new Setter
        {
            Property = Syncfusion.Maui.Buttons.SfSwitch.SwitchSettingsProperty,
            Value = CreateSwitchSettings("TextOnPrimaryColor", "TextOnPrimaryColor", "PrimaryLighterColor", "PrimaryDark")
        });

        var offState = new VisualState { Name = "Off" };
        offState.Setters.Add(new Setter
        {
            Property = Syncfusion.Maui.Buttons.SfSwitch.SwitchSettingsProperty,
            Value = CreateSwitchSettings("Gray-800", "Gray-900", "Gray-300", "Gray-600")
        });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(onState);
        commonStates.States.Add(offState);
        VisualStateManager.GetVisualStateGroups(preferenceSwitch).Add(commonStates);
        toggleStack.Children.Add(preferenceSwitch);

        var toggleLabel = new Label
        {
            Text = text,
            Margin = new Thickness(8, 0),
            FontSize = 16,
            FontAttributes = FontAttributes.Bold,
            HorizontalTextAlignment = TextAlignment.Start,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center
        };
        toggleLabel.SetDynamicResource(VisualElement.StyleProperty, "LargeTextHeadBlack");
        toggleLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
        toggleStack.Children.Add(toggleLabel);

        return toggleStack;
    }

    /// <summary>
    /// Sizes are fixed (a 20 by 20 thumb on a 60 by 30 track). Colours are dynamic resources looked
    /// up by key, so a change to a theme resource updates the switch.
    /// </summary>
    private static Syncfusion.Maui.Buttons.SwitchSettings CreateSwitchSettings(string thumbBackgroundKey, string thumbStrokeKey, string trackBackgroundKey, string trackStrokeKey)
    {
        var settings = new Syncfusion.Maui.Buttons.SwitchSettings
        {
            ThumbHeightRequest = 20,
            ThumbWidthRequest = 20,
            TrackHeightRequest = 30,
            TrackWidthRequest = 60
        };
        settings.SetDynamicResource(Syncfusion.Maui.Buttons.SwitchSettings.ThumbBackgroundProperty, thumbBackgroundKey);
        settings.SetDynamicResource(Syncfusion.Maui.Buttons.SwitchSettings.ThumbStrokeProperty, thumbStrokeKey);
        settings.SetDynamicResource(Syncfusion.Maui.Buttons.SwitchSettings.TrackBackgroundProperty, trackBackgroundKey);
        settings.SetDynamicResource(Syncfusion.Maui.Buttons.SwitchSettings.TrackStrokeProperty, trackStrokeKey);
        return settings;
    }

    private void VegSfSwitch_StateChanged(object sender, Syncfusion.Maui.Buttons.SwitchStateChangedEventArgs e)
    {
        // Changes that happen before the page is loaded leave the view model alone. NewValue is a
        // nullable bool, so a null compares as false and clears IsVeg.
        if (IsLoaded)
        {
            ((FoodMenuViewModel)BindingContext).IsVeg = e.NewValue == true;
            ((FoodMenuViewModel)BindingContext).FilterItemsCommand.Execute(null);
        }
    }

    private void NonVegSfSwitch_StateChanged(object sender, Syncfusion.Maui.Buttons.SwitchStateChangedEventArgs e)
    {
        // Each switch sets only its own flag, then re-runs the filter with both flags as they
        // stand.
        if (IsLoaded)
        {
            ((FoodMenuViewModel)BindingContext).IsNonVeg = e.NewValue == true;
            ((FoodMenuViewModel)BindingContext).FilterItemsCommand.Execute(null);
        }
    }
}
