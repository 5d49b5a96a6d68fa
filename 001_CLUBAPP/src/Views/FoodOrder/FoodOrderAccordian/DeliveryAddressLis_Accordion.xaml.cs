/*
 * Builds a delivery checkout page in code: an address list with an add button, an order summary
 * with the total and balances, a payment-mode picker, a place-order button, and a loading
 * indicator. Every binding resolves against one static view model that the constructor sets as the
 * binding context. The IsNotBusy and IsBusy flags show either the content or the indicator. The
 * title bar and address card templates come from loader objects that share a single name scope
 * holding the page and the list.
 */
using CLUBAPP.Converters;
using FFImageLoading.Maui;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.ListView;
using Microsoft.Maui.Controls.Internals;

namespace CLUBAPP.Views.FoodOrder.FoodOrderAccordian
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeliveryAddressLis_Accordion : ContentPage
    {
        DeliveryAddressLis_Accordion MyAdressPage;
        SfListView myAddress;
        SfButton addCardButton;
        SfComboBox DeliveryPaymentTypePicker;
        CachedImage loadingGif;
        NameScope pageScope;

        public DeliveryAddressLis_Accordion()
        {
            this.InitializeComponent();
            // Because the context is a static model rather than a new instance, every binding
            // built in InitializeComponent reads and writes that one shared model.
            BindingContext = CLUBAPP.ViewModels.FoodOrder.FoodOrderBaseModelAccordion.MainViewModel;
        }

        /// <summary>
        /// The list is reloaded each time the page shows, so an address added or edited on a page
        /// opened from here appears on return.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            CLUBAPP.ViewModels.FoodOrder.FoodOrderBaseModelAccordion.MainViewModel.LoadAddressCommand.Execute(false);
        }

        /// <summary>
        /// The names the title bar and the address cards bind through: the page and its list.
        /// </summary>
        NameScope PageScope()
        {
            // The scope is created once and reused, so every template loader sees the same
            // registered names.
            if (pageScope == null)
            {
                pageScope = new NameScope();
                ((INameScope)pageScope).RegisterName("MyAdressPage", this);
            }
            // The title bar is built before the list exists, so the list joins once it does.
            if (myAddress != null && ((INameScope)pageScope).FindByName("myAddress") == null)
            {
                ((INameScope)pageScope).RegisterName("myAddress", myAddress);
            }
            return pageScope;
        }

        /// <summary>
        /// The title bar loader is given the same shared scope for both of its scope fields.
        /// </summary>
        object LoadTitleBarTemplate() =>
            new TitleBarTemplateLoader { _scope10 = PageScope(), _scope0 = PageScope() }.LoadDataTemplate();

        object LoadAddressCardTemplate() =>
            new AddressCardTemplateLoader { _scope0 = PageScope(), parentValues = new object[] { this } }.LoadDataTemplate();

        object LoadSelectedAddressCardTemplate() =>
            new SelectedAddressCardTemplateLoader { _scope0 = PageScope(), parentValues = new object[] { this } }.LoadDataTemplate();

        private sealed partial class TitleBarTemplateLoader
        {
            internal NameScope _scope10, _scope0;
        }

        private sealed partial class AddressCardTemplateLoader
        {
            internal INameScope _scope41, _scope26, _scope17, _scope11, _scope0;
            internal object[] parentValues;
        }

        private sealed partial class SelectedAddressCardTemplateLoader
        {
            internal NameScope _scope42, _scope26, _scope17, _scope11, _scope0;
            internal object[] parentValues;
        }

        /// <summary>
        /// This sets myAddress; PageScope only registers the list after it is non-null. The local
        /// FindStaticResource looks up the page resources first, then the application's, and
        /// returns null if neither holds the key.
        /// </summary>
        private void InitializeComponent()
        {
            MyAdressPage = this;

            var resources = new ResourceDictionary();
            resources.MergedDictionaries.Add(new CLUBAPP.Views.Templates.Styles());
            resources.Add("ColorConverter", new BooleanToColorConverter());
            this.Resources = resources;

            this.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-100");
            NavigationPage.SetHasNavigationBar(this, false);
            this.ControlTemplate = new ControlTemplate(LoadTitleBarTemplate);

            var rootGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(GridLength.Auto),
                },
            };

            // Address list with the add button
            var addressGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(GridLength.Auto),
                },
            };
            Grid.SetRow(addressGrid, 0);
            addressGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNotBusy"));
            addressGrid.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsNotBusy"));

            myAddress = new SfListView
            {
                Padding = new Thickness(8),
                AllowSwiping = true,
                AutoFitMode = Syncfusion.Maui.ListView.AutoFitMode.Height,
                BackgroundColor = Colors.Transparent,
                ScrollBarVisibility = ScrollBarVisibility.Never,
                SelectionBackground = Brush.Transparent,
                SelectionGesture = Syncfusion.Maui.ListView.TouchGesture.Tap,
            };
            myAddress.SetBinding(SfListView.ItemsSourceProperty, new Binding("DeliveryAddressList"));
            myAddress.SetBinding(SfListView.SelectedItemProperty, new Binding("SelectedDeliveryAddress", BindingMode.TwoWay));
            myAddress.SelectionMode = Syncfusion.Maui.ListView.SelectionMode.None;
            myAddress.ItemTemplate = new DataTemplate(LoadAddressCardTemplate);
            myAddress.SelectedItemTemplate = new DataTemplate(LoadSelectedAddressCardTemplate);
            addressGrid.Children.Add(myAddress);

            addCardButton = new SfButton
            {
                Margin = new Thickness(0, 0, 20, 20),
                StrokeThickness = 1,
                CornerRadius = new CornerRadius(30),
                FontSize = 20,
                HeightRequest = 56,
                WidthRequest = 56,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
            };
            Grid.SetRow(addCardButton, 1);
            addCardButton.SetDynamicResource(SfButton.StrokeProperty, "Gray-400");
            addCardButton.SetBinding(SfButton.CommandProperty, new Binding("BindingContext.AddNewAddressCommand", source: myAddress));
            addCardButton.CommandParameter = addCardButton;
            addCardButton.SetDynamicResource(SfButton.FontFamilyProperty, "FontIcons");
            addCardButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "FoodMenuBg");
            addCardButton.SetDynamicResource(SfButton.TextColorProperty, "Gray-White");
            addCardButton.SetDynamicResource(SfButton.TextProperty, "Add");
            addressGrid.Children.Add(addCardButton);

            rootGrid.Children.Add(addressGrid);

            // Order summary
            var summaryGrid = new Grid
            {
                RowSpacing = 4,
                VerticalOptions = LayoutOptions.Start,
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(new GridLength(1)),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(new GridLength(1)),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition(),
                    new ColumnDefinition(GridLength.Auto),
                },
            };
            Grid.SetRow(summaryGrid, 1);
            summaryGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");
            summaryGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNotBusy"));
            summaryGrid.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsNotBusy"));

            var totalAmountLabel = new Label
            {
                Margin = new Thickness(16, 12, 16, 16),
                FontFamily = "Montserrat-SemiBold",
                FontSize = 16,
                LineHeight = 1.25,
                Style = (Style)FindStaticResource("PriceLabelStyle"),
                Text = "Total Amount",
            };
            Grid.SetRow(totalAmountLabel, 0);
            totalAmountLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            summaryGrid.Children.Add(totalAmountLabel);

            var totalPriceLabel = new Label
            {
                Margin = new Thickness(16, 12, 16, 16),
                FontFamily = "Montserrat-SemiBold",
                FontSize = 16,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                LineHeight = 1.25,
                Style = (Style)FindStaticResource("PriceLabelStyle"),
            };
            Grid.SetRow(totalPriceLabel, 0);
            Grid.SetColumn(totalPriceLabel, 1);
            totalPriceLabel.SetBinding(Label.TextProperty, new Binding("TotalPrice", stringFormat: "₹ {0}"));
            totalPriceLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            summaryGrid.Children.Add(totalPriceLabel);

            var firstSeparator = new BoxView
            {
                HeightRequest = 1,
                Style = (Style)FindStaticResource("BoxViewStyle"),
            };
            Grid.SetRow(firstSeparator, 1);
            Grid.SetColumnSpan(firstSeparator, 2);
            summaryGrid.Children.Add(firstSeparator);

            var creditBalanceLabel = new Label
            {
                Margin = new Thickness(16, 4, 16, 0),
                FontFamily = "Montserrat-Medium",
                Style = (Style)FindStaticResource("PriceLabelStyle"),
                Text = "Credit Balance",
            };
            Grid.SetRow(creditBalanceLabel, 2);
            summaryGrid.Children.Add(creditBalanceLabel);

            var creditBalanceValue = new Label
            {
                Margin = new Thickness(16, 4, 16, 0),
                FontFamily = "Montserrat-Medium",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                Style = (Style)FindStaticResource("PriceLabelStyle"),
            };
            Grid.SetRow(creditBalanceValue, 2);
            Grid.SetColumn(creditBalanceValue, 1);
            creditBalanceValue.SetBinding(Label.TextProperty, new Binding("MemberCredits.CreditBal", stringFormat: "₹ {0}"));
            summaryGrid.Children.Add(creditBalanceValue);

            var cardBalanceLabel = new Label
            {
                Margin = new Thickness(16, 4, 16, 0),
                FontFamily = "Montserrat-Medium",
                Style = (Style)FindStaticResource("PriceLabelStyle"),
                Text = "Card Balance",
            };
            Grid.SetRow(cardBalanceLabel, 3);
            summaryGrid.Children.Add(cardBalanceLabel);

            var cardBalanceValue = new Label
            {
                Margin = new Thickness(16, 4, 16, 0),
                FontFamily = "Montserrat-Medium",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                Style = (Style)FindStaticResource("PriceLabelStyle"),
            };
            Grid.SetRow(cardBalanceValue, 3);
            Grid.SetColumn(cardBalanceValue, 1);
            cardBalanceValue.SetBinding(Label.TextProperty, new Binding("MemberCredits.SmartBal", stringFormat: "₹ {0}"));
            summaryGrid.Children.Add(cardBalanceValue);

            var secondSeparator = new BoxView
            {
                HeightRequest = 1,
                Style = (Style)FindStaticResource("BoxViewStyle"),
            };
            Grid.SetRow(secondSeparator, 4);
            Grid.SetColumnSpan(secondSeparator, 2);
            summaryGrid.Children.Add(secondSeparator);

            // Payment mode
            var paymentGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(GridLength.Star),
                },
            };
            Grid.SetRow(paymentGrid, 5);
            Grid.SetColumnSpan(paymentGrid, 2);

            var paymentModeLabel = new Label
            {
                Margin = new Thickness(16, 12, 16, 16),
                FontFamily = "Montserrat-SemiBold",
                FontSize = 16,
                LineHeight = 1.25,
                Style = (Style)FindStaticResource("PriceLabelStyle"),
                Text = "Payment Mode",
                HorizontalOptions = LayoutOptions.Start,
            };
            Grid.SetRow(paymentModeLabel, 0);
            Grid.SetColumn(paymentModeLabel, 0);
            paymentModeLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            paymentGrid.Children.Add(paymentModeLabel);

            var paymentTypeBorder = new Border
            {
                Margin = new Thickness(8),
                Padding = new Thickness(2, -2),
                Background = Brush.Transparent,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(8) },
            };
            Grid.SetRow(paymentTypeBorder, 0);
            Grid.SetColumn(paymentTypeBorder, 1);
            paymentTypeBorder.SetDynamicResource(Border.StrokeProperty, "Gray-700");

            DeliveryPaymentTypePicker = new SfComboBox
            {
                DisplayMemberPath = "PaymentName",
                Placeholder = "Select",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
            };
            DeliveryPaymentTypePicker.SetBinding(SfComboBox.ItemsSourceProperty, new Binding("PaymentTypes"));
            DeliveryPaymentTypePicker.SetBinding(SfComboBox.SelectedItemProperty, new Binding("PaymentMode", BindingMode.TwoWay));
            DeliveryPaymentTypePicker.SetDynamicResource(VisualElement.StyleProperty, "ComboBoxStyle");

            var dropDownIcon = new Label
            {
                Margin = new Thickness(0),
                FontSize = 25,
                WidthRequest = 30,
                HeightRequest = 30,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };
            dropDownIcon.SetDynamicResource(Label.FontFamilyProperty, "FontIcons");
            dropDownIcon.SetDynamicResource(Label.TextProperty, "DropDownButtonIcon");
            dropDownIcon.SetDynamicResource(Label.TextColorProperty, "Gray-600");
            DeliveryPaymentTypePicker.DropDownButtonSettings = new DropDownButtonSettings { View = dropDownIcon };

            paymentTypeBorder.Content = DeliveryPaymentTypePicker;
            paymentGrid.Children.Add(paymentTypeBorder);
            summaryGrid.Children.Add(paymentGrid);

            // Place order
            var placeOrderGrid = new Grid();
            Grid.SetRow(placeOrderGrid, 6);
            Grid.SetColumnSpan(placeOrderGrid, 2);

            var idiom = DeviceInfo.Idiom;
            var placeOrderButton = new SfButton
            {
                Margin = idiom == DeviceIdiom.Tablet ? new Thickness(24, 24, 16, 24) : new Thickness(24),
                CornerRadius = new CornerRadius(20),
                FontFamily = "Montserrat-SemiBold",
                HeightRequest = 40,
                HorizontalOptions = idiom == DeviceIdiom.Phone
                    ? LayoutOptions.CenterAndExpand
                    : idiom == DeviceIdiom.Tablet ? LayoutOptions.End : LayoutOptions.FillAndExpand,
                StrokeThickness = 1,
                Stroke = Brush.Gray,
                Text = "Place Order",
                WidthRequest = idiom == DeviceIdiom.Phone || idiom == DeviceIdiom.Tablet ? 240 : -1,
            };
            placeOrderButton.SetBinding(SfButton.CommandProperty, new Binding("PlaceDeliveryOrderCommand"));
            placeOrderButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "FoodMenuBg");
            placeOrderButton.SetDynamicResource(SfButton.TextColorProperty, "Gray-White");
            placeOrderGrid.Children.Add(placeOrderButton);
            summaryGrid.Children.Add(placeOrderGrid);

            rootGrid.Children.Add(summaryGrid);

            // Busy indicator
            var busyLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            Grid.SetRow(busyLayout, 0);
            Grid.SetRowSpan(busyLayout, 2);
            busyLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));

            loadingGif = new CachedImage
            {
                HeightRequest = 64,
                WidthRequest = 64,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            loadingGif.SetValue(CachedImage.SourceProperty, new FFImageLoading.Maui.ImageSourceConverter().ConvertFromInvariantString("loading.gif"));
            loadingGif.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            busyLayout.Children.Add(loadingGif);

            var waitLabel = new Label
            {
                Text = "Please wait....",
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
            };
            waitLabel.SetValue(Label.TextColorProperty, FindStaticResource("Primary"));
            waitLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            busyLayout.Children.Add(waitLabel);

            rootGrid.Children.Add(busyLayout);

            this.Content = rootGrid;

            object FindStaticResource(string key)
            {
                if (this.Resources.TryGetValue(key, out var value))
                    return value;
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                return null;
            }
        }
    }
}
