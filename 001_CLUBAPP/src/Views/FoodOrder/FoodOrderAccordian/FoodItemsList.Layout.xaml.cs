/*
 * Builds the food menu page in code. The root is an absolute layout holding a cart-details popup
 * and a full-size grid. That grid has a title bar with back and cart buttons, then category chips,
 * veg/non-veg switches, and one shared row for the menu accordion, empty state, cart bar and busy
 * indicator. Most views bind by property name to the page's BindingContext, so the view model must
 * expose names such as MenuItems, CategoryMenulist, IsBusy, NoData and CartItemCount. The factory
 * methods below create the chip, accordion-section and cart-line views whenever their templates
 * are used.
 */
using CLUBAPP.Models;
using CLUBAPP.ViewModels;
using CLUBAPP.Views.Templates;
using Syncfusion.Maui.Accordion;
using CLUBAPP.Services;
using CLUBAPP.Controls;
using CLUBAPP.Converters;
using Microsoft.Maui.Layouts;

namespace CLUBAPP.Views.FoodOrder.FoodOrderAccordian;

public partial class FoodItemsList : ContentPage
{
	/// <summary>
	/// Set to the page itself in InitializeComponent.
	/// </summary>
	private FoodItemsList wishlistPage;
	private AbsoluteLayout mainLayout;
	private Syncfusion.Maui.Popup.SfPopup CartDetailPopup;
	private TitleView ItemCartView;
	private Syncfusion.Maui.Buttons.SfButton backButton;
	private SfAccordion OuterAccordion;
	private FFImageLoading.Maui.CachedImage loadingGif;

	/// <summary>
	/// The last four children of contentGrid all sit in row 2, and later children are drawn above
	/// earlier ones. That keeps the cart bar and busy indicator over the accordion, so reordering
	/// the Add calls changes what covers what. The bindings written as "BindingContext.X" with
	/// source this read through the page, so they follow later changes of its context.
	/// </summary>
	private void InitializeComponent()
	{
		var intToThicknessConverter = new IntToThicknessConverter();
		Resources = new ResourceDictionary
		{
			{ "HeightConverter", new FoodMenuListHeightConverter() },
			{ "BoolConverter", new BoolConverter() },
			{ "intToThicknessConverter", intToThicknessConverter },
			{ "StringToColorConverter", new StringToColorConverter() }
		};

		wishlistPage = this;
		SetValue(Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
		Title = "Menu";
		this.SetDynamicResource(BackgroundColorProperty, "Gray-100");

		mainLayout = new AbsoluteLayout
		{
			HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalOptions = LayoutOptions.FillAndExpand
		};

		CartDetailPopup = new Syncfusion.Maui.Popup.SfPopup
		{
			ShowCloseButton = false,
			HeightRequest = 400,
			AppearanceMode = Syncfusion.Maui.Popup.PopupButtonAppearanceMode.OneButton,
			AcceptButtonText = " CLOSE ",
			HeaderTemplate = new DataTemplate(CreateCartDetailHeader),
			ContentTemplate = new DataTemplate(CreateCartDetailContent)
		};
		CartDetailPopup.SetBinding(Syncfusion.Maui.Popup.SfPopup.IsOpenProperty, "PopupCartDetail");
		CartDetailPopup.SetBinding(Syncfusion.Maui.Popup.SfPopup.AcceptCommandProperty, "PopupCartDetailCloseCommand");
		CartDetailPopup.Closed += PopupCartDetail_Closed;
		mainLayout.Children.Add(CartDetailPopup);

		var rootGrid = new Grid
		{
			RowSpacing = 0,
			RowDefinitions =
			{
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Star }
			}
		};
		AbsoluteLayout.SetLayoutBounds(rootGrid, new Rect(0, 0, 1, 1));
		AbsoluteLayout.SetLayoutFlags(rootGrid, AbsoluteLayoutFlags.All);

		ItemCartView = new TitleView();
		ItemCartView.SetValue(TitleView.TitleProperty, "Menu");
		Grid.SetRow(ItemCartView, 0);
		ItemCartView.SetDynamicResource(VisualElement.BackgroundColorProperty, "Primary");

		backButton = new Syncfusion.Maui.Buttons.SfButton
		{
			CornerRadius = new CornerRadius(4)
		};
		backButton.SetBinding(Syncfusion.Maui.Buttons.SfButton.CommandProperty, new Binding("BindingContext.BackButtonCommand", source: this));
		backButton.SetValue(Syncfusion.Maui.Buttons.SfButton.CommandParameterProperty, backButton);
		backButton.SetDynamicResource(VisualElement.StyleProperty, "IconButtonStyle");
		backButton.SetDynamicResource(Syncfusion.Maui.Buttons.SfButton.TextProperty, "Back");
		backButton.SetDynamicResource(Syncfusion.Maui.Buttons.SfButton.TextColorProperty, "TextOnPrimaryColor");
		ItemCartView.SetValue(TitleView.LeadingViewProperty, backButton);

		var cartHolder = new StackLayout
		{
			HorizontalOptions = LayoutOptions.End,
			Orientation = StackOrientation.Horizontal
		};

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

		var cartButton = new Syncfusion.Maui.Buttons.SfButton
		{
			CornerRadius = new CornerRadius(4)
		};
		cartButton.SetDynamicResource(VisualElement.StyleProperty, "IconButtonStyle");
		cartButton.Clicked += OpenCart_Clicked;
		cartButton.SetDynamicResource(Syncfusion.Maui.Buttons.SfButton.TextColorProperty, "TextOnPrimaryColor");
		cartButton.SetDynamicResource(Syncfusion.Maui.Buttons.SfButton.TextProperty, "Cart");
		cartBadge.Content = cartButton;

		var badgeSettings = new Syncfusion.Maui.Core.BadgeSettings
		{
			Animation = Syncfusion.Maui.Core.BadgeAnimation.Scale,
			Icon = Syncfusion.Maui.Core.BadgeIcon.None,
			Type = Syncfusion.Maui.Core.BadgeType.None,
			FontSize = 10,
			StrokeThickness = 1,
			Offset = new Point(-10, 10)
		};
		badgeSettings.SetDynamicResource(Syncfusion.Maui.Core.BadgeSettings.BackgroundProperty, "Accent");
		badgeSettings.SetDynamicResource(Syncfusion.Maui.Core.BadgeSettings.StrokeProperty, "PrimaryLight");
		cartBadge.BadgeSettings = badgeSettings;

		cartHolder.Children.Add(cartBadge);
		ItemCartView.SetValue(TitleView.TrailingViewProperty, cartHolder);
		rootGrid.Children.Add(ItemCartView);

		var contentGrid = new Grid
		{
			RowDefinitions =
			{
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Star)
			},
			HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalOptions = LayoutOptions.FillAndExpand
		};
		Grid.SetRow(contentGrid, 1);

		var categoryScroll = new AlwaysScrollView
		{
			HeightRequest = 200,
			Orientation = ScrollOrientation.Vertical
		};
		Grid.SetRow(categoryScroll, 0);

		var categoryStack = new StackLayout
		{
			Padding = new Thickness(16, 0, 16, 50),
			Margin = new Thickness(0),
			HorizontalOptions = LayoutOptions.CenterAndExpand,
			VerticalOptions = LayoutOptions.Start
		};

		var categoryChips = new Syncfusion.Maui.Core.SfChipGroup
		{
			ChipPadding = new Thickness(8, 8, 0, 0),
			BackgroundColor = Colors.Transparent,
			SelectedChipBackground = Brush.Transparent,
			ShowIcon = true,
			ChipType = Syncfusion.Maui.Core.SfChipsType.Filter,
			HeightRequest = 200,
			VerticalOptions = LayoutOptions.StartAndExpand,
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
		categoryChips.SetBinding(Syncfusion.Maui.Core.SfChipGroup.ItemsSourceProperty, "CategoryMenulist");
		categoryChips.SetBinding(Syncfusion.Maui.Core.SfChipGroup.SelectedItemProperty, new Binding("SelectedPos", BindingMode.TwoWay));

		categoryStack.Children.Add(categoryChips);
		categoryScroll.Content = categoryStack;
		contentGrid.Children.Add(categoryScroll);

		var preferenceGrid = new Grid
		{
			Margin = new Thickness(0, 8, 0, 0),
			Padding = new Thickness(4),
			RowSpacing = 0,
			HorizontalOptions = LayoutOptions.CenterAndExpand,
			VerticalOptions = LayoutOptions.FillAndExpand
		};
		Grid.SetRow(preferenceGrid, 1);
		preferenceGrid.SetBinding(VisualElement.IsVisibleProperty, "ShowFoodPreference");

		var preferenceFrame = new CustomShadowFrame
		{
			Padding = new Thickness(4),
			CornerRadius = 8,
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center
		};
		preferenceFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-200");

		var preferenceLayout = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(5, GridUnitType.Star)),
				new ColumnDefinition(new GridLength(5, GridUnitType.Star))
			},
			RowSpacing = 0,
			ColumnSpacing = 0
		};

		var vegStack = new StackLayout
		{
			Orientation = StackOrientation.Horizontal,
			Spacing = 0,
			HorizontalOptions = LayoutOptions.Start
		};
		Grid.SetColumn(vegStack, 0);

		var vegSwitch = new Syncfusion.Maui.Buttons.SfSwitch
		{
			IsOn = true,
			HorizontalOptions = LayoutOptions.Start
		};
		vegSwitch.StateChanged += VegSfSwitch_StateChanged;
		vegStack.Children.Add(vegSwitch);

		var vegLabel = new Label
		{
			Text = "Veg",
			Margin = new Thickness(8, 0),
			FontSize = 15,
			FontAttributes = FontAttributes.Bold,
			HorizontalTextAlignment = TextAlignment.Start,
			HorizontalOptions = LayoutOptions.Start,
			VerticalOptions = LayoutOptions.Center
		};
		vegLabel.SetDynamicResource(VisualElement.StyleProperty, "LargeTextHeadBlack");
		vegLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
		vegStack.Children.Add(vegLabel);
		preferenceLayout.Children.Add(vegStack);

		var nonVegStack = new StackLayout
		{
			Orientation = StackOrientation.Horizontal,
			Spacing = 0,
			HorizontalOptions = LayoutOptions.End
		};
		Grid.SetColumn(nonVegStack, 1);

		var nonVegSwitch = new Syncfusion.Maui.Buttons.SfSwitch
		{
			IsOn = true
		};
		nonVegSwitch.StateChanged += NonVegSfSwitch_StateChanged;
		nonVegStack.Children.Add(nonVegSwitch);

		var nonVegLabel = new Label
		{
			Text = "Non-Veg",
			Margin = new Thickness(8, 0),
			FontSize = 15,
			FontAttributes = FontAttributes.Bold,
			HorizontalTextAlignment = TextAlignment.Start,
			HorizontalOptions = LayoutOptions.Start,
			VerticalOptions = LayoutOptions.Center
		};
		nonVegLabel.SetDynamicResource(VisualElement.StyleProperty, "LargeTextHeadBlack");
		nonVegLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
		nonVegStack.Children.Add(nonVegLabel);
		preferenceLayout.Children.Add(nonVegStack);

		preferenceFrame.Content = preferenceLayout;
		preferenceGrid.Children.Add(preferenceFrame);
		contentGrid.Children.Add(preferenceGrid);

		var menuFrame = new CustomShadowFrame
		{
			Margin = new Thickness(16),
			HasShadow = true,
			CornerRadius = 8,
			Padding = new Thickness(0),
			HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalOptions = LayoutOptions.FillAndExpand
		};
		Grid.SetRow(menuFrame, 2);
		menuFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
		menuFrame.SetBinding(VisualElement.IsVisibleProperty, "IsNotBusy");

		OuterAccordion = new SfAccordion
		{
			ExpandMode = AccordionExpandMode.Multiple,
			Margin = new Thickness(5),
			AutoScrollPosition = AccordionAutoScrollPosition.Top
		};
		OuterAccordion.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
		OuterAccordion.SetBinding(BindableLayout.ItemsSourceProperty, "MenuItems");
		BindableLayout.SetItemTemplate(OuterAccordion, new DataTemplate(CreateMenuSection));
		menuFrame.Content = OuterAccordion;
		contentGrid.Children.Add(menuFrame);

		var noDataStack = new StackLayout
		{
			Spacing = 0,
			Margin = new Thickness(16),
			HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalOptions = LayoutOptions.FillAndExpand
		};
		Grid.SetRow(noDataStack, 2);
		noDataStack.SetBinding(VisualElement.IsVisibleProperty, "NoData");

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

		var cartBarGrid = new Grid
		{
			HeightRequest = 40,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalOptions = LayoutOptions.End,
			Margin = new Thickness(20, 10)
		};
		Grid.SetRow(cartBarGrid, 2);
		cartBarGrid.SetBinding(VisualElement.IsVisibleProperty, "IsCartHasItem");

		var cartBarFrame = new CustomShadowFrame
		{
			HasShadow = true,
			CornerRadius = 4,
			HeightRequest = 36,
			Padding = new Thickness(10, 0),
			HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalOptions = LayoutOptions.FillAndExpand
		};
		cartBarFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FoodMenuBg");

		var cartBarLayout = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto)
			},
			RowSpacing = 0,
			ColumnSpacing = 0,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalOptions = LayoutOptions.Center
		};

		var itemsAddedStack = new StackLayout
		{
			Spacing = 0,
			Orientation = StackOrientation.Horizontal,
			VerticalOptions = LayoutOptions.Center,
			HorizontalOptions = LayoutOptions.StartAndExpand
		};
		Grid.SetColumn(itemsAddedStack, 0);
		var itemsAddedTap = new TapGestureRecognizer();
		itemsAddedTap.Tapped += OpenCartItemPopup_Clicked;
		itemsAddedStack.GestureRecognizers.Add(itemsAddedTap);

		var itemsAddedLabel = new Label
		{
			FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
			HorizontalTextAlignment = TextAlignment.Start,
			VerticalTextAlignment = TextAlignment.Center,
			HorizontalOptions = LayoutOptions.Start,
			VerticalOptions = LayoutOptions.Center,
			FontAttributes = FontAttributes.Bold,
			TextDecorations = TextDecorations.Underline
		};
		itemsAddedLabel.SetBinding(Label.TextProperty, new Binding("BindingContext.CartItemCount", BindingMode.TwoWay, stringFormat: "{0} Items Added", source: this));
		itemsAddedLabel.SetDynamicResource(VisualElement.StyleProperty, "BodyItemTextStyle");
		itemsAddedLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
		itemsAddedStack.Children.Add(itemsAddedLabel);
		cartBarLayout.Children.Add(itemsAddedStack);

		var proceedStack = new StackLayout
		{
			Spacing = 0,
			Orientation = StackOrientation.Horizontal,
			VerticalOptions = LayoutOptions.Center,
			HorizontalOptions = LayoutOptions.End
		};
		Grid.SetColumn(proceedStack, 1);
		var proceedTap = new TapGestureRecognizer();
		proceedTap.Tapped += OpenCart_Clicked;
		proceedStack.GestureRecognizers.Add(proceedTap);

		var proceedLabel = new Label
		{
			Text = "Proceed",
			FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
			HorizontalTextAlignment = TextAlignment.End,
			VerticalTextAlignment = TextAlignment.Center,
			HorizontalOptions = LayoutOptions.End,
			VerticalOptions = LayoutOptions.Center,
			FontAttributes = FontAttributes.Bold
		};
		proceedLabel.SetDynamicResource(VisualElement.StyleProperty, "BodyItemTextStyle");
		proceedLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
		proceedStack.Children.Add(proceedLabel);

		proceedStack.Children.Add(new Image
		{
			Source = ImageSource.FromFile("ic_right_arrow_white.png"),
			HeightRequest = 15,
			Margin = new Thickness(10, 0, 0, 0),
			HorizontalOptions = LayoutOptions.End,
			VerticalOptions = LayoutOptions.Center
		});
		cartBarLayout.Children.Add(proceedStack);

		cartBarFrame.Content = cartBarLayout;
		cartBarGrid.Children.Add(cartBarFrame);
		contentGrid.Children.Add(cartBarGrid);

		var busyStack = new StackLayout
		{
			HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalOptions = LayoutOptions.FillAndExpand
		};
		Grid.SetRow(busyStack, 2);
		busyStack.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");

		var busyContent = new StackLayout
		{
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.CenterAndExpand
		};

		loadingGif = new FFImageLoading.Maui.CachedImage
		{
			Source = (ImageSource)new FFImageLoading.Maui.ImageSourceConverter().ConvertFromInvariantString("loading.gif"),
			HeightRequest = 64,
			WidthRequest = 64,
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center
		};
		loadingGif.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
		busyContent.Children.Add(loadingGif);

		var waitLabel = new Label
		{
			Text = "Please wait....",
			HorizontalTextAlignment = TextAlignment.Center,
			FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
		};
		waitLabel.SetValue(Label.TextColorProperty, Application.Current.Resources["Primary"]);
		waitLabel.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
		busyContent.Children.Add(waitLabel);

		busyStack.Children.Add(busyContent);
		contentGrid.Children.Add(busyStack);

		rootGrid.Children.Add(contentGrid);
		mainLayout.Children.Add(rootGrid);
		Content = mainLayout;
	}

	/// <summary>
	/// One chip per outlet; tapping it shows that outlet's dishes.
	/// </summary>
	private View CreateCategoryChip()
	{
		var chip = new StackLayout { Padding = new Thickness(12, 6) };
		var chipTap = new TapGestureRecognizer();
		// Every chip uses the same tap handler; each chip's BindingContext is the category item it
		// was created for.
		chipTap.Tapped += MenuItem_Tapped;
		chip.GestureRecognizers.Add(chipTap);
		var chipLabel = new Label();
		chipLabel.SetBinding(Label.TextProperty, new Binding("PosDesc"));
		chipLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
		chip.Children.Add(chipLabel);
		return chip;
	}

	/// <summary>
	/// One accordion section per item group: the group name and count as header, its dishes as
	/// content.
	/// </summary>
	private View CreateMenuSection()
	{
		var header = new Grid
		{
			Padding = new Thickness(16, 12),
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto)
			}
		};
		var groupLabel = new Label { FontAttributes = FontAttributes.Bold };
		groupLabel.SetBinding(Label.TextProperty, new Binding("MenuItemGroup"));
		header.Children.Add(groupLabel);
		var countLabel = new Label();
		// A count of 12 shows as "(12)".
		countLabel.SetBinding(Label.TextProperty, new Binding("MenuItemCount", stringFormat: "({0})"));
		Grid.SetColumn(countLabel, 1);
		header.Children.Add(countLabel);

		var itemsLayout = new VerticalStackLayout();
		itemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("MenuItemList"));
		BindableLayout.SetItemTemplate(itemsLayout, new DataTemplate(() =>
		{
			var itemTemplate = new OrderWishlistTemplate_Loc();
			// Each dish view is bound to a dish, so this also passes it the page's view model.
			itemTemplate.SetBinding(OrderWishlistTemplate_Loc.ParentBindingContextProperty, new Binding("BindingContext", source: this));
			return itemTemplate;
		}));

		return new AccordionItem { Header = header, Content = itemsLayout };
	}

	private View CreateCartDetailHeader()
	{
		return new Label { Text = "Cart Details", FontAttributes = FontAttributes.Bold, Padding = new Thickness(16, 8) };
	}

	/// <summary>
	/// The cart lines with their quantity and amount, and the cart total.
	/// </summary>
	private View CreateCartDetailContent()
	{
		// The page's context is assigned once, when the popup builds this content; a later change
		// of the page context does not reach it.
		var lines = new CollectionView { BindingContext = BindingContext };
		lines.SetBinding(ItemsView.ItemsSourceProperty, new Binding("WishlistDetails"));
		lines.ItemTemplate = new DataTemplate(() =>
		{
			var row = new Grid
			{
				Padding = new Thickness(16, 4),
				ColumnDefinitions =
				{
					new ColumnDefinition(GridLength.Star),
					new ColumnDefinition(GridLength.Auto)
				}
			};
			var name = new Label();
			name.SetBinding(Label.TextProperty, new Binding("Name"));
			row.Children.Add(name);
			var qty = new Label();
			// A quantity of 3 shows as "x 3".
			qty.SetBinding(Label.TextProperty, new Binding("TotalQuantity", stringFormat: "x {0}"));
			Grid.SetColumn(qty, 1);
			row.Children.Add(qty);
			return row;
		});
		var total = new Label { Padding = new Thickness(16, 8), FontAttributes = FontAttributes.Bold, BindingContext = BindingContext };
		// The format keeps two decimals, so 250.5 shows as "Total: ₹ 250.50".
		total.SetBinding(Label.TextProperty, new Binding("TotalPrice", stringFormat: "Total: ₹ {0:0.00}"));
		return new VerticalStackLayout { Children = { lines, total } };
	}
}
