using System;
using System.Reflection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace CLUBAPP.Views.FoodOrder.MultiPosOrders;

public partial class DeliveryAddressList_Loc : ContentPage
{
  /// <summary>
  /// Named controls are registered in the page's name scope and stored in their fields before any
  /// template loader exists, so loaders sharing that scope can resolve them by name.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
  [global::System.Diagnostics.CodeAnalysis.MemberNotNull("MyAdressPage")]
  [global::System.Diagnostics.CodeAnalysis.MemberNotNull("myAddress")]
  [global::System.Diagnostics.CodeAnalysis.MemberNotNull("addCardButton")]
  [global::System.Diagnostics.CodeAnalysis.MemberNotNull("PaymentTypePicker")]
  [global::System.Diagnostics.CodeAnalysis.MemberNotNull("loadingGif")]
  private void InitializeComponent()
  {
    var colorConverter = new global::CLUBAPP.Converters.BooleanToColorConverter();

    var rootGrid = new Grid();
    var contentGrid = new Grid();
    var summaryGrid = new Grid();
    var paymentGrid = new Grid();
    var placeOrderGrid = new Grid();
    var busyLayout = new StackLayout();

    var listView = new global::Syncfusion.Maui.ListView.SfListView();
    var addButton = new global::Syncfusion.Maui.Buttons.SfButton();
    var paymentPicker = new global::Syncfusion.Maui.Inputs.SfComboBox();
    var busyImage = new global::FFImageLoading.Maui.CachedImage();

    var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
    NameScope.SetNameScope(this, nameScope);
    nameScope.RegisterName("MyAdressPage", this);
    if (StyleId == null)
      StyleId = "MyAdressPage";
    nameScope.RegisterName("myAddress", listView);
    if (listView.StyleId == null)
      listView.StyleId = "myAddress";
    nameScope.RegisterName("addCardButton", addButton);
    if (addButton.StyleId == null)
      addButton.StyleId = "addCardButton";
    nameScope.RegisterName("PaymentTypePicker", paymentPicker);
    if (paymentPicker.StyleId == null)
      paymentPicker.StyleId = "PaymentTypePicker";
    nameScope.RegisterName("loadingGif", busyImage);
    if (busyImage.StyleId == null)
      busyImage.StyleId = "loadingGif";

    MyAdressPage = this;
    myAddress = listView;
    addCardButton = addButton;
    PaymentTypePicker = paymentPicker;
    loadingGif = busyImage;

    // Page resources
    var pageResources = new ResourceDictionary();
    Resources = pageResources;
    var styles = new ResourceDictionary();
    styles.SetAndCreateSource<global::CLUBAPP.Views.Templates.Styles>(new Uri("Styles.xaml;assembly=CLUBAPP", UriKind.RelativeOrAbsolute));
    pageResources.MergedDictionaries.Add(styles);
    pageResources.Add("ColorConverter", colorConverter);

    SetValue(global::Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
    SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-100");
    NavigationPage.SetHasNavigationBar(this, false);
    Resources = pageResources;

    // ControlTemplate
    var pageTemplate = new ControlTemplate();
    var pageTemplateLoader = new DeliveryAddressList_Loc.TitleBarTemplateLoader { parentValues = new object[] { pageTemplate, this }, root = this };
    ShareNameScope(pageTemplateLoader, nameScope);
    pageTemplate.LoadTemplate = pageTemplateLoader.LoadDataTemplate;
    SetValue(TemplatedPage.ControlTemplateProperty, pageTemplate);

    // Root grid
    rootGrid.RowDefinitions.Add(new RowDefinition(GridLength.Star));
    rootGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));

    // Address list area
    Grid.SetRow(contentGrid, 0);
    contentGrid.ColumnSpacing = 0;
    contentGrid.RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Star), new RowDefinition(GridLength.Auto));
    contentGrid.RowSpacing = 0;
    contentGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNotBusy"));
    contentGrid.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsNotBusy"));

    Grid.SetRow(listView, 0);
    listView.Padding = new Thickness(8);
    listView.SetValue(global::Syncfusion.Maui.ListView.SfListView.AllowSwipingProperty, true);
    listView.SetValue(global::Syncfusion.Maui.ListView.SfListView.AutoFitModeProperty, global::Syncfusion.Maui.ListView.AutoFitMode.DynamicHeight);
    listView.SetValue(VisualElement.BackgroundColorProperty, Colors.Transparent);
    listView.SetValue(global::Syncfusion.Maui.ListView.SfListView.ScrollBarVisibilityProperty, ScrollBarVisibility.Never);
    listView.SetBinding(global::Syncfusion.Maui.ListView.SfListView.ItemsSourceProperty, new Binding("DeliveryAddressList"));
    listView.SetValue(global::Syncfusion.Maui.ListView.SfListView.SelectionBackgroundProperty, Brush.Transparent);
    listView.SetValue(global::Syncfusion.Maui.ListView.SfListView.SelectionGestureProperty, global::Syncfusion.Maui.ListView.TouchGesture.Tap);
    listView.SetBinding(global::Syncfusion.Maui.ListView.SfListView.SelectedItemProperty, new Binding("SelectedDeliveryAddress", BindingMode.TwoWay));
    listView.SetValue(global::Syncfusion.Maui.ListView.SfListView.SelectionModeProperty, global::Syncfusion.Maui.ListView.SelectionMode.Single);

    var itemTemplate = new DataTemplate();
    var itemTemplateLoader = new DeliveryAddressList_Loc.AddressCardTemplateLoader { parentValues = new object[] { itemTemplate, listView, contentGrid, rootGrid, this }, root = this };
    ShareNameScope(itemTemplateLoader, nameScope);
    itemTemplate.LoadTemplate = itemTemplateLoader.LoadDataTemplate;
    listView.SetValue(global::Syncfusion.Maui.ListView.SfListView.ItemTemplateProperty, itemTemplate);

    var selectedItemTemplate = new DataTemplate();
    var selectedItemTemplateLoader = new DeliveryAddressList_Loc.SelectedAddressCardTemplateLoader { parentValues = new object[] { selectedItemTemplate, listView, contentGrid, rootGrid, this }, root = this };
    ShareNameScope(selectedItemTemplateLoader, nameScope);
    selectedItemTemplate.LoadTemplate = selectedItemTemplateLoader.LoadDataTemplate;
    listView.SetValue(global::Syncfusion.Maui.ListView.SfListView.SelectedItemTemplateProperty, selectedItemTemplate);
    contentGrid.Children.Add(listView);

    // Add address button
    Grid.SetRow(addButton, 1);
    addButton.Margin = new Thickness(0, 0, 20, 20);
    addButton.SetDynamicResource(global::Syncfusion.Maui.Core.ButtonBase.StrokeProperty, "PrimaryColor");
    addButton.SetValue(global::Syncfusion.Maui.Buttons.SfButton.StrokeThicknessProperty, 1d);
    addButton.SetBinding(global::Syncfusion.Maui.Core.ButtonBase.CommandProperty, new Binding("BindingContext.AddNewAddressCommand", source: listView));
    addButton.SetValue(global::Syncfusion.Maui.Core.ButtonBase.CommandParameterProperty, addButton);
    addButton.SetValue(global::Syncfusion.Maui.Buttons.SfButton.CornerRadiusProperty, new CornerRadius(30));
    addButton.SetDynamicResource(global::Syncfusion.Maui.Core.ButtonBase.FontFamilyProperty, "FontIcons");
    addButton.SetValue(global::Syncfusion.Maui.Core.ButtonBase.FontSizeProperty, 20d);
    addButton.HeightRequest = 56;
    addButton.HorizontalOptions = LayoutOptions.End;
    addButton.SetDynamicResource(VisualElement.StyleProperty, "GradientButtonStyle");
    addButton.SetDynamicResource(global::Syncfusion.Maui.Core.ButtonBase.TextProperty, "Add");
    addButton.VerticalOptions = LayoutOptions.End;
    addButton.WidthRequest = 56;
    contentGrid.Children.Add(addButton);
    rootGrid.Children.Add(contentGrid);

    // Order summary
    Grid.SetRow(summaryGrid, 1);
    summaryGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");
    summaryGrid.RowSpacing = 4;
    summaryGrid.VerticalOptions = LayoutOptions.Start;
    summaryGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNotBusy"));
    summaryGrid.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsNotBusy"));
    summaryGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
    summaryGrid.RowDefinitions.Add(new RowDefinition(new GridLength(1)));
    summaryGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
    summaryGrid.RowDefinitions.Add(new RowDefinition(new GridLength(1)));
    summaryGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
    summaryGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
    summaryGrid.RowDefinitions.Add(new RowDefinition(new GridLength(1)));
    summaryGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
    summaryGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
    summaryGrid.ColumnDefinitions.Add(new ColumnDefinition());
    summaryGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));

    var totalCaption = CreateHeadingLabel(0, "Total Amount");
    summaryGrid.Children.Add(totalCaption);

    var totalValue = CreateHeadingValueLabel(0, "TotalPrice");
    summaryGrid.Children.Add(totalValue);

    summaryGrid.Children.Add(CreateDivider(1));

    var deliveryCaption = CreateHeadingLabel(2, "Delivery Charge");
    summaryGrid.Children.Add(deliveryCaption);

    var deliveryValue = CreateHeadingValueLabel(2, "DeliveryCharge.DeliveryCharge");
    summaryGrid.Children.Add(deliveryValue);

    summaryGrid.Children.Add(CreateDivider(3));

    summaryGrid.Children.Add(CreateBalanceLabel(4, "Credit Balance"));
    summaryGrid.Children.Add(CreateBalanceValueLabel(4, "MemberCredits.CreditBalStr"));

    summaryGrid.Children.Add(CreateBalanceLabel(5, "Card Balance"));
    summaryGrid.Children.Add(CreateBalanceValueLabel(5, "MemberCredits.SmartBal"));

    summaryGrid.Children.Add(CreateDivider(6));

    // Payment mode
    Grid.SetRow(paymentGrid, 7);
    Grid.SetColumnSpan(paymentGrid, 2);
    paymentGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
    paymentGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));

    var paymentCaption = new Label();
    Grid.SetRow(paymentCaption, 0);
    Grid.SetColumn(paymentCaption, 0);
    paymentCaption.Margin = new Thickness(16, 12, 16, 16);
    paymentCaption.FontFamily = "Montserrat-SemiBold";
    paymentCaption.FontSize = 16;
    paymentCaption.LineHeight = 1.25;
    paymentCaption.Style = (Style)FindStaticResource("PriceLabelStyle");
    paymentCaption.Text = "Payment Mode";
    paymentCaption.HorizontalOptions = LayoutOptions.Start;
    paymentCaption.SetDynamicResource(Label.TextColorProperty, "Gray-900");
    paymentGrid.Children.Add(paymentCaption);

    var paymentBorder = new Border();
    Grid.SetRow(paymentBorder, 0);
    Grid.SetColumn(paymentBorder, 1);
    paymentBorder.Margin = new Thickness(8);
    paymentBorder.Padding = new Thickness(2);
    paymentBorder.SetBinding(Border.StrokeProperty, new Binding("IsFocused", converter: colorConverter, converterParameter: "3", source: paymentPicker));
    paymentBorder.HeightRequest = 40;
    paymentBorder.SetDynamicResource(VisualElement.StyleProperty, "FormBorderStyle");
    paymentBorder.HorizontalOptions = LayoutOptions.FillAndExpand;

    paymentPicker.SetBinding(global::Syncfusion.Maui.Inputs.DropDownControls.DropDownListBase.ItemsSourceProperty, new Binding("PaymentTypes"));
    paymentPicker.SetValue(global::Syncfusion.Maui.Inputs.DropDownControls.DropDownListBase.DisplayMemberPathProperty, "PaymentName");
    paymentPicker.SetBinding(global::Syncfusion.Maui.Inputs.DropDownControls.DropDownListBase.SelectedItemProperty, new Binding("PaymentMode", BindingMode.TwoWay));
    paymentPicker.SetDynamicResource(VisualElement.StyleProperty, "ComboBoxStyle");
    paymentPicker.SetValue(global::Syncfusion.Maui.Core.SfDropdownEntry.PlaceholderProperty, "Select");
    paymentPicker.HorizontalOptions = LayoutOptions.FillAndExpand;
    paymentBorder.Content = paymentPicker;
    paymentGrid.Children.Add(paymentBorder);
    summaryGrid.Children.Add(paymentGrid);

    // Place order
    Grid.SetRow(placeOrderGrid, 8);
    Grid.SetColumnSpan(placeOrderGrid, 2);

    var isTablet = DeviceInfo.Idiom == DeviceIdiom.Tablet;
    var isPhone = DeviceInfo.Idiom == DeviceIdiom.Phone;

    var placeOrderButton = new global::Syncfusion.Maui.Buttons.SfButton();
    placeOrderButton.Margin = isTablet ? new Thickness(24, 24, 16, 24) : new Thickness(24);
    placeOrderButton.SetValue(global::Syncfusion.Maui.Buttons.SfButton.StrokeThicknessProperty, 0d);
    placeOrderButton.SetBinding(global::Syncfusion.Maui.Core.ButtonBase.CommandProperty, new Binding("PlaceDeliveryOrderCommand"));
    placeOrderButton.SetValue(global::Syncfusion.Maui.Buttons.SfButton.CornerRadiusProperty, new CornerRadius(20));
    placeOrderButton.SetValue(global::Syncfusion.Maui.Core.ButtonBase.FontFamilyProperty, "Montserrat-SemiBold");
    placeOrderButton.HeightRequest = 40;
    placeOrderButton.HorizontalOptions = isTablet ? LayoutOptions.End : isPhone ? LayoutOptions.CenterAndExpand : LayoutOptions.FillAndExpand;
    placeOrderButton.Style = (Style)FindStaticResource("MagentaButtonStyle");
    placeOrderButton.SetValue(global::Syncfusion.Maui.Core.ButtonBase.TextProperty, "Place Order");
    placeOrderButton.WidthRequest = isTablet || isPhone ? 240 : -1;
    placeOrderGrid.Children.Add(placeOrderButton);
    summaryGrid.Children.Add(placeOrderGrid);
    rootGrid.Children.Add(summaryGrid);

    // Busy indicator
    Grid.SetRow(busyLayout, 0);
    Grid.SetRowSpan(busyLayout, 2);
    busyLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
    busyLayout.HorizontalOptions = LayoutOptions.Center;
    busyLayout.VerticalOptions = LayoutOptions.Center;

    busyImage.SetValue(global::FFImageLoading.Maui.CachedImage.SourceProperty, new global::FFImageLoading.Maui.ImageSourceConverter().ConvertFromInvariantString("loading.gif"));
    busyImage.HeightRequest = 64;
    busyImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
    busyImage.WidthRequest = 64;
    busyImage.HorizontalOptions = LayoutOptions.Center;
    busyImage.VerticalOptions = LayoutOptions.Center;
    busyLayout.Children.Add(busyImage);

    var waitLabel = new Label();
    waitLabel.Text = "Please wait....";
    waitLabel.SetValue(Label.TextColorProperty, FindStaticResource("Primary"));
    waitLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
    waitLabel.HorizontalTextAlignment = TextAlignment.Center;
    waitLabel.FontSize = Device.GetNamedSize(NamedSize.Small, waitLabel.GetType());
    busyLayout.Children.Add(waitLabel);
    rootGrid.Children.Add(busyLayout);

    Content = rootGrid;
  }

  private Label CreateHeadingLabel(int row, string text)
  {
    var label = new Label();
    Grid.SetRow(label, row);
    label.Margin = new Thickness(16, 12, 16, 16);
    label.FontFamily = "Montserrat-SemiBold";
    label.FontSize = 16;
    label.LineHeight = 1.25;
    label.Style = (Style)FindStaticResource("PriceLabelStyle");
    label.Text = text;
    label.SetDynamicResource(Label.TextColorProperty, "Gray-900");
    return label;
  }

  /// <summary>
  /// Sits in column 1 of the given row, beside the caption in column 0, and shows the bound value
  /// after the rupee sign.
  /// </summary>
  private Label CreateHeadingValueLabel(int row, string path)
  {
    var label = new Label();
    Grid.SetRow(label, row);
    Grid.SetColumn(label, 1);
    label.Margin = new Thickness(16, 12, 16, 16);
    label.FontFamily = "Montserrat-SemiBold";
    label.FontSize = 16;
    label.HorizontalOptions = LayoutOptions.EndAndExpand;
    label.HorizontalTextAlignment = TextAlignment.End;
    label.LineHeight = 1.25;
    label.Style = (Style)FindStaticResource("PriceLabelStyle");
    label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: "₹ {0}"));
    label.SetDynamicResource(Label.TextColorProperty, "Gray-900");
    return label;
  }

  private Label CreateBalanceLabel(int row, string text)
  {
    var label = new Label();
    Grid.SetRow(label, row);
    label.Margin = new Thickness(16, 4, 16, 0);
    label.FontFamily = "Montserrat-Medium";
    label.Style = (Style)FindStaticResource("PriceLabelStyle");
    label.Text = text;
    return label;
  }

  private Label CreateBalanceValueLabel(int row, string path)
  {
    var label = new Label();
    Grid.SetRow(label, row);
    Grid.SetColumn(label, 1);
    label.Margin = new Thickness(16, 4, 16, 0);
    label.FontFamily = "Montserrat-Medium";
    label.HorizontalOptions = LayoutOptions.EndAndExpand;
    label.HorizontalTextAlignment = TextAlignment.End;
    label.Style = (Style)FindStaticResource("PriceLabelStyle");
    label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: "₹ {0}"));
    return label;
  }

  private BoxView CreateDivider(int row)
  {
    var divider = new BoxView();
    Grid.SetRow(divider, row);
    Grid.SetColumnSpan(divider, 2);
    divider.HeightRequest = 1;
    divider.Style = (Style)FindStaticResource("BoxViewStyle");
    return divider;
  }

  /// <summary>
  /// Looks in the page's own resources first, merged Styles included, then in the application's. A
  /// missing key throws, so a renamed style stops the page from being built rather than leaving it
  /// unstyled.
  /// </summary>
  private object FindStaticResource(string key)
  {
    if (Resources.TryGetValue(key, out var value))
      return value;
    if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
      return value;
    throw new global::Microsoft.Maui.Controls.Xaml.XamlParseException($"StaticResource not found for key {key}");
  }

  /// <summary>
  /// Gives the page's name scope to every instance field whose name starts with "_scope" (ordinal,
  /// so case-sensitive). A loader with no such field is left unchanged.
  /// </summary>
  private static void ShareNameScope(object templateLoader, INameScope nameScope)
  {
    foreach (var field in templateLoader.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
    {
      if (field.Name.StartsWith("_scope", StringComparison.Ordinal))
        field.SetValue(templateLoader, nameScope);
    }
  }
}
