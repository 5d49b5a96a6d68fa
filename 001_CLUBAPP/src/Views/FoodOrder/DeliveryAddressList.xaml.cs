/*
 * Builds the delivery-address page in code: a swipeable address list with an add button, an order
 * summary with a payment-mode picker and a place-order button, and a loading indicator. Bindings
 * on IsNotBusy and IsBusy switch between the content and the indicator.
 */
#nullable disable
using System;
using CLUBAPP.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.ListView;

namespace CLUBAPP.Views.FoodOrder;

public partial class DeliveryAddressList
{
    /// <summary>
    /// Resources, with the merged Styles dictionary, are assigned before any FindStaticResource
    /// call, so page-level keys resolve first. A key found in neither the page nor the application
    /// yields null.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull("MyAdressPage")]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull("myAddress")]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull("addCardButton")]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull("PaymentTypePicker")]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNull("loadingGif")]
	private void InitializeComponent()
	{
		var colorConverter = new BooleanToColorConverter();

		var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
		NameScope.SetNameScope(this, nameScope);
		nameScope.RegisterName("MyAdressPage", this);
		if (StyleId == null) StyleId = "MyAdressPage";

		void Register(string name, Element element)
		{
			nameScope.RegisterName(name, element);
			if (element.StyleId == null) element.StyleId = name;
		}

		object FindStaticResource(string key)
		{
			if (Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}

		var rootGrid = new Grid();
		var addressGrid = new Grid();
		var addressListView = new SfListView();
		var addAddressButton = new SfButton();
		var orderGrid = new Grid();
		var paymentTypePicker = new SfComboBox();
		var loadingImage = new global::FFImageLoading.Maui.CachedImage();

		Register("myAddress", addressListView);
		Register("addCardButton", addAddressButton);
		Register("PaymentTypePicker", paymentTypePicker);
		Register("loadingGif", loadingImage);

		MyAdressPage = this;
		myAddress = addressListView;
		addCardButton = addAddressButton;
		PaymentTypePicker = paymentTypePicker;
		loadingGif = loadingImage;

		var resources = new ResourceDictionary();
		Resources = resources;
		var styles = new ResourceDictionary();
		styles.SetAndCreateSource<global::CLUBAPP.Views.Templates.Styles>(new Uri("Styles.xaml;assembly=CLUBAPP", UriKind.RelativeOrAbsolute));
		resources.MergedDictionaries.Add(styles);
		resources.Add("ColorConverter", colorConverter);

		SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-100");
		NavigationPage.SetHasNavigationBar(this, false);

		ControlTemplate = new ControlTemplate(new PageControlTemplateLoader { root = this }.LoadDataTemplate);

		rootGrid.RowDefinitions.Add(new RowDefinition(GridLength.Star));
		rootGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));

		// Address list with the add button
		Grid.SetRow(addressGrid, 0);
		addressGrid.ColumnSpacing = 0;
		addressGrid.RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Star), new RowDefinition(GridLength.Auto));
		addressGrid.RowSpacing = 0;
		addressGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNotBusy"));
		addressGrid.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsNotBusy"));

		addressListView.Padding = new Thickness(8);
		addressListView.AllowSwiping = true;
		addressListView.AutoFitMode = global::Syncfusion.Maui.ListView.AutoFitMode.Height;
		addressListView.BackgroundColor = global::Microsoft.Maui.Graphics.Colors.Transparent;
		addressListView.ScrollBarVisibility = ScrollBarVisibility.Never;
		addressListView.SetBinding(SfListView.ItemsSourceProperty, new Binding("DeliveryAddressList"));
		addressListView.SelectionBackground = Brush.Transparent;
		addressListView.SelectionGesture = global::Syncfusion.Maui.ListView.TouchGesture.Tap;
		addressListView.SetBinding(SfListView.SelectedItemProperty, new Binding("SelectedDeliveryAddress", BindingMode.TwoWay));
		addressListView.SelectionMode = global::Syncfusion.Maui.ListView.SelectionMode.None;
		addressListView.ItemTemplate = new DataTemplate(new AddressItemTemplateLoader { root = this }.LoadDataTemplate);
		addressListView.SelectedItemTemplate = new DataTemplate(new SelectedAddressTemplateLoader { root = this }.LoadDataTemplate);
		addressGrid.Children.Add(addressListView);

		Grid.SetRow(addAddressButton, 1);
		addAddressButton.Margin = new Thickness(0, 0, 20, 20);
		addAddressButton.SetDynamicResource(SfButton.StrokeProperty, "PrimaryColor");
		addAddressButton.StrokeThickness = 1;
		addAddressButton.SetBinding(SfButton.CommandProperty, new Binding("BindingContext.AddNewAddressCommand", source: addressListView));
		addAddressButton.CommandParameter = addAddressButton;
		addAddressButton.CornerRadius = new CornerRadius(30);
		addAddressButton.SetDynamicResource(SfButton.FontFamilyProperty, "FontIcons");
		addAddressButton.FontSize = 20;
		addAddressButton.HeightRequest = 56;
		addAddressButton.HorizontalOptions = LayoutOptions.End;
		addAddressButton.SetDynamicResource(VisualElement.StyleProperty, "GradientButtonStyle");
		addAddressButton.SetDynamicResource(SfButton.TextProperty, "Add");
		addAddressButton.VerticalOptions = LayoutOptions.End;
		addAddressButton.WidthRequest = 56;
		addressGrid.Children.Add(addAddressButton);

		rootGrid.Children.Add(addressGrid);

		// Order summary, payment mode and place order
		Grid.SetRow(orderGrid, 1);
		orderGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");
		orderGrid.RowSpacing = 4;
		orderGrid.VerticalOptions = LayoutOptions.Start;
		orderGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNotBusy"));
		orderGrid.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsNotBusy"));
		orderGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
		orderGrid.RowDefinitions.Add(new RowDefinition(new GridLength(1)));
		orderGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
		orderGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
		orderGrid.RowDefinitions.Add(new RowDefinition(new GridLength(1)));
		orderGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
		orderGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
		orderGrid.ColumnDefinitions.Add(new ColumnDefinition());
		orderGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));

		var totalCaptionLabel = new Label
		{
			Margin = new Thickness(16, 12, 16, 16),
			FontFamily = "Montserrat-SemiBold",
			FontSize = 16,
			LineHeight = 1.25,
			Style = (Style)FindStaticResource("PriceLabelStyle"),
			Text = "Total Amount"
		};
		totalCaptionLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
		orderGrid.Add(totalCaptionLabel, 0, 0);

		var totalValueLabel = new Label
		{
			Margin = new Thickness(16, 12, 16, 16),
			FontFamily = "Montserrat-SemiBold",
			FontSize = 16,
			HorizontalOptions = LayoutOptions.EndAndExpand,
			HorizontalTextAlignment = TextAlignment.End,
			LineHeight = 1.25,
			Style = (Style)FindStaticResource("PriceLabelStyle")
		};
		totalValueLabel.SetBinding(Label.TextProperty, new Binding("TotalPrice", stringFormat: "₹ {0}"));
		totalValueLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
		orderGrid.Add(totalValueLabel, 1, 0);

		var firstSeparator = new BoxView
		{
			HeightRequest = 1,
			Style = (Style)FindStaticResource("BoxViewStyle")
		};
		Grid.SetColumnSpan(firstSeparator, 2);
		orderGrid.Add(firstSeparator, 0, 1);

		var creditCaptionLabel = new Label
		{
			Margin = new Thickness(16, 4, 16, 0),
			FontFamily = "Montserrat-Medium",
			Style = (Style)FindStaticResource("PriceLabelStyle"),
			Text = "Credit Balance"
		};
		orderGrid.Add(creditCaptionLabel, 0, 2);

		var creditValueLabel = new Label
		{
			Margin = new Thickness(16, 4, 16, 0),
			FontFamily = "Montserrat-Medium",
			HorizontalOptions = LayoutOptions.EndAndExpand,
			HorizontalTextAlignment = TextAlignment.End,
			Style = (Style)FindStaticResource("PriceLabelStyle")
		};
		creditValueLabel.SetBinding(Label.TextProperty, new Binding("MemberCredits.CreditBal", stringFormat: "₹ {0}"));
		orderGrid.Add(creditValueLabel, 1, 2);

		var cardCaptionLabel = new Label
		{
			Margin = new Thickness(16, 4, 16, 0),
			FontFamily = "Montserrat-Medium",
			Style = (Style)FindStaticResource("PriceLabelStyle"),
			Text = "Card Balance"
		};
		orderGrid.Add(cardCaptionLabel, 0, 3);

		var cardValueLabel = new Label
		{
			Margin = new Thickness(16, 4, 16, 0),
			FontFamily = "Montserrat-Medium",
			HorizontalOptions = LayoutOptions.EndAndExpand,
			HorizontalTextAlignment = TextAlignment.End,
			Style = (Style)FindStaticResource("PriceLabelStyle")
		};
		cardValueLabel.SetBinding(Label.TextProperty, new Binding("MemberCredits.SmartBal", stringFormat: "₹ {0}"));
		orderGrid.Add(cardValueLabel, 1, 3);

		var secondSeparator = new BoxView
		{
			HeightRequest = 1,
			Style = (Style)FindStaticResource("BoxViewStyle")
		};
		Grid.SetColumnSpan(secondSeparator, 2);
		orderGrid.Add(secondSeparator, 0, 4);

		var paymentGrid = new Grid();
		Grid.SetColumnSpan(paymentGrid, 2);
		paymentGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
		paymentGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));

		var paymentCaptionLabel = new Label
		{
			Margin = new Thickness(16, 12, 16, 16),
			FontFamily = "Montserrat-SemiBold",
			FontSize = 16,
			LineHeight = 1.25,
			Style = (Style)FindStaticResource("PriceLabelStyle"),
			Text = "Payment Mode",
			HorizontalOptions = LayoutOptions.Start
		};
		paymentCaptionLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
		paymentGrid.Add(paymentCaptionLabel, 0, 0);

		var paymentBorder = new Border
		{
			Margin = new Thickness(8),
			Padding = new Thickness(2),
			HeightRequest = 40
		};
		paymentBorder.SetDynamicResource(VisualElement.StyleProperty, "FormBorderStyle");
		paymentBorder.HorizontalOptions = LayoutOptions.FillAndExpand;
		paymentBorder.SetBinding(Border.StrokeProperty, new Binding("IsFocused", converter: colorConverter, converterParameter: "3", source: paymentTypePicker));
		paymentBorder.StrokeShape = new global::Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = new CornerRadius(8) };

		paymentTypePicker.SetBinding(SfComboBox.ItemsSourceProperty, new Binding("PaymentTypes"));
		paymentTypePicker.DisplayMemberPath = "PaymentName";
		paymentTypePicker.SetBinding(SfComboBox.SelectedItemProperty, new Binding("PaymentMode", BindingMode.TwoWay));
		paymentTypePicker.SetDynamicResource(VisualElement.StyleProperty, "ComboBoxStyle");
		paymentTypePicker.Placeholder = "Select";
		paymentTypePicker.HorizontalOptions = LayoutOptions.FillAndExpand;

		var dropDownIcon = new Label
		{
			Margin = new Thickness(0),
			FontSize = 25,
			WidthRequest = 30,
			HeightRequest = 30,
			HorizontalTextAlignment = TextAlignment.Center,
			VerticalTextAlignment = TextAlignment.Center
		};
		dropDownIcon.SetDynamicResource(Label.FontFamilyProperty, "FontIcons");
		dropDownIcon.SetDynamicResource(Label.TextProperty, "DropDownButtonIcon");
		dropDownIcon.SetDynamicResource(Label.TextColorProperty, "Gray-600");
		paymentTypePicker.DropDownButtonSettings = new DropDownButtonSettings { View = dropDownIcon };

		paymentBorder.Content = paymentTypePicker;
		paymentGrid.Add(paymentBorder, 1, 0);
		orderGrid.Add(paymentGrid, 0, 5);

		var placeOrderGrid = new Grid();
		Grid.SetColumnSpan(placeOrderGrid, 2);

		var placeOrderButton = new SfButton
		{
			Margin = new OnIdiom<Thickness> { Default = new Thickness(24), Tablet = new Thickness(24, 24, 16, 24) },
			StrokeThickness = 0,
			CornerRadius = new CornerRadius(20),
			FontFamily = "Montserrat-SemiBold",
			HeightRequest = 40,
			HorizontalOptions = new OnIdiom<LayoutOptions> { Default = LayoutOptions.FillAndExpand, Phone = LayoutOptions.CenterAndExpand, Tablet = LayoutOptions.End },
			Style = (Style)FindStaticResource("MagentaButtonStyle"),
			Text = "Place Order",
			WidthRequest = new OnIdiom<double> { Default = -1, Phone = 240, Tablet = 240 }
		};
		placeOrderButton.SetBinding(SfButton.CommandProperty, new Binding("PlaceDeliveryOrderCommand"));
		placeOrderGrid.Children.Add(placeOrderButton);
		orderGrid.Add(placeOrderGrid, 0, 6);

		rootGrid.Children.Add(orderGrid);

		// Busy indicator
		var busyLayout = new StackLayout
		{
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center
		};
		Grid.SetRow(busyLayout, 0);
		Grid.SetRowSpan(busyLayout, 2);
		busyLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));

		loadingImage.SetValue(global::FFImageLoading.Maui.CachedImage.SourceProperty, new global::FFImageLoading.Maui.ImageSourceConverter().ConvertFromInvariantString("loading.gif"));
		loadingImage.HeightRequest = 64;
		loadingImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
		loadingImage.WidthRequest = 64;
		loadingImage.HorizontalOptions = LayoutOptions.Center;
		loadingImage.VerticalOptions = LayoutOptions.Center;
		busyLayout.Children.Add(loadingImage);

		var waitLabel = new Label
		{
			Text = "Please wait....",
			HorizontalTextAlignment = TextAlignment.Center
		};
		waitLabel.SetValue(Label.TextColorProperty, FindStaticResource("Primary"));
		waitLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
		waitLabel.FontSize = Device.GetNamedSize(NamedSize.Small, waitLabel.GetType());
		busyLayout.Children.Add(waitLabel);

		rootGrid.Children.Add(busyLayout);

		Content = rootGrid;
	}
}
