/*
 * Builds the ledger page's control tree in code: a bill-detail popup opened through the
 * PopupBillDetail binding, a header with card picker, balance, recharge amount and date range, and
 * a ledger list that hides while IsBusy shows a loading indicator. All bindings resolve against
 * the page's binding context. The two date pickers bind each other's Date as MaximumDate and
 * MinimumDate, so the range cannot invert. Tapping a ledger row runs
 * ViewModel.ViewBillDetailCommand with the tapped item.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;

namespace CLUBAPP.Views.HomeViews
{
    public partial class SmartCardLedgerNew : ContentPage
    {
        private SmartCardLedgerNew smledgernewform;
        private AbsoluteLayout mainLayout;
        private Syncfusion.Maui.Popup.SfPopup BillDetailPopup;
        private CLUBAPP.Controls.BorderlessPicker PickerMemberCards;
        private CLUBAPP.Controls.BorderlessEntry AmountEntry;
        private CLUBAPP.Controls.BorderlessDatePicker startDatePicker;
        private CLUBAPP.Controls.BorderlessDatePicker endDatePicker;
        private FFImageLoading.Maui.CachedImage loadingGif;

        /// <summary>
        /// Holds the page so DataTemplate gets a parameterless factory that forwards it to
        /// LedgerTemplates.
        /// </summary>
        class BillDetailHeaderTemplate
        {
            public SmartCardLedgerNew root;
            public object LoadDataTemplate() => LedgerTemplates.BillDetailHeader(root);
        }

        class BillDetailContentTemplate
        {
            public SmartCardLedgerNew root;
            public object LoadDataTemplate() => LedgerTemplates.BillDetailContent(root);
        }

        class LedgerItemTemplate
        {
            public SmartCardLedgerNew root;
            /// <summary>
            /// Names the ledger item properties each row shows.
            /// </summary>
            public object LoadDataTemplate() => LedgerTemplates.LedgerRow(root, "CombinedTransNo", "TransDate", "DispAmountString");
        }

        /// <summary>
        /// Tells nullable analysis that every listed field is non-null after this method runs.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.MemberNotNull("smledgernewform")]
        [System.Diagnostics.CodeAnalysis.MemberNotNull("mainLayout")]
        [System.Diagnostics.CodeAnalysis.MemberNotNull("BillDetailPopup")]
        [System.Diagnostics.CodeAnalysis.MemberNotNull("PickerMemberCards")]
        [System.Diagnostics.CodeAnalysis.MemberNotNull("AmountEntry")]
        [System.Diagnostics.CodeAnalysis.MemberNotNull("startDatePicker")]
        [System.Diagnostics.CodeAnalysis.MemberNotNull("endDatePicker")]
        [System.Diagnostics.CodeAnalysis.MemberNotNull("loadingGif")]
        private void InitializeComponent()
        {
            smledgernewform = this;
            mainLayout = new AbsoluteLayout();
            BillDetailPopup = new Syncfusion.Maui.Popup.SfPopup();
            PickerMemberCards = new CLUBAPP.Controls.BorderlessPicker();
            AmountEntry = new CLUBAPP.Controls.BorderlessEntry();
            startDatePicker = new CLUBAPP.Controls.BorderlessDatePicker();
            endDatePicker = new CLUBAPP.Controls.BorderlessDatePicker();
            startDatePicker.StyleId = "startDatePicker";
            endDatePicker.StyleId = "endDatePicker";
            loadingGif = new FFImageLoading.Maui.CachedImage();

            SetValue(Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-100");
            Title = "Smart Card Ledger";

            mainLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            mainLayout.VerticalOptions = LayoutOptions.FillAndExpand;

            // Bill detail popup
            BillDetailPopup.SetBinding(Syncfusion.Maui.Popup.SfPopup.IsOpenProperty, "PopupBillDetail");
            BillDetailPopup.Closed += PopupBillDetail_Closed;
            BillDetailPopup.ShowCloseButton = false;
            BillDetailPopup.HeightRequest = 400;
            BillDetailPopup.AppearanceMode = Syncfusion.Maui.Popup.PopupButtonAppearanceMode.OneButton;
            BillDetailPopup.AcceptButtonText = " CLOSE ";
            BillDetailPopup.SetBinding(Syncfusion.Maui.Popup.SfPopup.AcceptCommandProperty, "PopupBillDetailCloseCommand");
            BillDetailPopup.HeaderTemplate = new DataTemplate(new BillDetailHeaderTemplate { root = this }.LoadDataTemplate);
            BillDetailPopup.ContentTemplate = new DataTemplate(new BillDetailContentTemplate { root = this }.LoadDataTemplate);
            mainLayout.Children.Add(BillDetailPopup);

            var contentHost = new StackLayout
            {
                Padding = new Thickness(16)
            };
            AbsoluteLayout.SetLayoutBounds(contentHost, new Rect(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(contentHost, AbsoluteLayoutFlags.All);

            var shadowFrame = new CLUBAPP.Controls.CustomShadowFrame
            {
                HasShadow = true,
                CornerRadius = 10,
                Padding = new Thickness(10, 16, 10, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            shadowFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

            var rootGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(250) },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            // Header: title, card selection, recharge and date range
            var headerGrid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.Start,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(headerGrid, 0);

            var titleGrid = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                Padding = new Thickness(0, 0, 0, 8),
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(titleGrid, 0);
            Grid.SetColumn(titleGrid, 0);
            Grid.SetColumnSpan(titleGrid, 2);

            var titleLabel = new Label
            {
                Text = "Transaction History & Recharge",
                FontSize = 18,
                FontAutoScalingEnabled = false,
                Padding = new Thickness(0),
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 0);
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "LargeTextHeadBlack");
            titleLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            titleGrid.Children.Add(titleLabel);
            headerGrid.Children.Add(titleGrid);

            var cardGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0, 4),
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(cardGrid, 1);
            Grid.SetColumn(cardGrid, 0);
            Grid.SetColumnSpan(cardGrid, 2);

            var cardIdLabel = new Label
            {
                Text = "Card ID",
                FontSize = 16,
                FontAutoScalingEnabled = false,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(cardIdLabel, 0);
            Grid.SetColumn(cardIdLabel, 0);
            cardIdLabel.SetDynamicResource(VisualElement.StyleProperty, "BodyItemTextStyle");
            cardGrid.Children.Add(cardIdLabel);

            PickerMemberCards.Margin = new Thickness(0);
            Grid.SetRow(PickerMemberCards, 1);
            Grid.SetColumn(PickerMemberCards, 0);
            PickerMemberCards.MinimumWidthRequest = 300;
            PickerMemberCards.VerticalOptions = LayoutOptions.Center;
            PickerMemberCards.HorizontalOptions = LayoutOptions.FillAndExpand;
            PickerMemberCards.SetDynamicResource(Picker.TextColorProperty, "Gray-700");
            PickerMemberCards.Title = "Select Card";
            PickerMemberCards.FontSize = 14;
            PickerMemberCards.FontAutoScalingEnabled = false;
            PickerMemberCards.SetBinding(Picker.ItemsSourceProperty, "MemCards");
            PickerMemberCards.ItemDisplayBinding = new Binding("CombinedName");
            PickerMemberCards.SetBinding(Picker.SelectedItemProperty, "SelectedCard", BindingMode.TwoWay);
            cardGrid.Children.Add(PickerMemberCards);

            var syncButton = new ImageButton
            {
                Source = ImageSource.FromFile("ic_sync.png"),
                WidthRequest = 24,
                HeightRequest = 24,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Colors.Transparent
            };
            Grid.SetRow(syncButton, 1);
            Grid.SetColumn(syncButton, 1);
            syncButton.Clicked += SyncButton_Clicked;
            cardGrid.Children.Add(syncButton);

            var cardDivider = new BoxView
            {
                HeightRequest = 3,
                WidthRequest = 44,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0)
            };
            cardDivider.SetDynamicResource(VisualElement.BackgroundColorProperty, "Primary");
            Grid.SetRow(cardDivider, 2);
            Grid.SetColumn(cardDivider, 0);
            cardGrid.Children.Add(cardDivider);
            headerGrid.Children.Add(cardGrid);

            // Recharge
            var rechargeStack = new StackLayout
            {
                Margin = new Thickness(0),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(rechargeStack, 2);
            Grid.SetColumn(rechargeStack, 0);
            Grid.SetColumnSpan(rechargeStack, 2);

            var balanceRow = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var rechargeLabel = new Label
            {
                Text = "Recharge your card",
                FontSize = 16,
                FontAutoScalingEnabled = false,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            rechargeLabel.SetDynamicResource(VisualElement.StyleProperty, "BodyItemTextStyle");
            balanceRow.Children.Add(rechargeLabel);

            var balanceLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                FontAutoScalingEnabled = false,
                Padding = new Thickness(0, 0, 8, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.End
            };
            balanceLabel.SetBinding(Label.TextProperty, "SmartBal", stringFormat: "Card Bal. ₹ {0}");
            balanceLabel.SetDynamicResource(VisualElement.StyleProperty, "BodyItemTextStyle");
            balanceRow.Children.Add(balanceLabel);
            rechargeStack.Children.Add(balanceRow);

            var rechargeBorder = new Border
            {
                StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = new CornerRadius(8) }
            };
            rechargeBorder.SetDynamicResource(Border.StrokeProperty, "Gray-700");
            rechargeBorder.SetDynamicResource(VisualElement.StyleProperty, "DataFormBorderlessEntryBorderStyle");

            var rechargeGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(100) }
                }
            };

            var rupeeImage = new Image
            {
                Source = ImageSource.FromFile("ic_rupee.png"),
                HeightRequest = 24,
                Margin = new Thickness(8, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = Colors.Transparent
            };
            Grid.SetColumn(rupeeImage, 0);
            rechargeGrid.Children.Add(rupeeImage);

            Grid.SetColumn(AmountEntry, 1);
            AmountEntry.Margin = new Thickness(8, 0);
            AmountEntry.HeightRequest = 40;
            AmountEntry.MaxLength = 8;
            AmountEntry.Style = (Style)Application.Current.Resources["BorderlessEntryStyle"];
            AmountEntry.SetBinding(Entry.TextProperty, "RechargeAmount");
            AmountEntry.Placeholder = "0.00";
            AmountEntry.SetDynamicResource(Entry.PlaceholderColorProperty, "Gray-300");
            AmountEntry.Keyboard = Keyboard.Numeric;
            AmountEntry.TextColor = (Color)Application.Current.Resources["Gray-700"];
            AmountEntry.FontSize = 18;
            AmountEntry.FontAutoScalingEnabled = false;
            AmountEntry.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            AmountEntry.HorizontalTextAlignment = TextAlignment.Start;
            AmountEntry.VerticalTextAlignment = TextAlignment.Center;
            AmountEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            AmountEntry.VerticalOptions = LayoutOptions.Center;
            rechargeGrid.Children.Add(AmountEntry);

            var rechargeButton = new Button
            {
                Text = "Recharge",
                FontSize = 16,
                FontAutoScalingEnabled = false,
                TextTransform = TextTransform.None,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(-5)
            };
            Grid.SetColumn(rechargeButton, 2);
            rechargeButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "DeepRed");
            rechargeButton.SetDynamicResource(Button.TextColorProperty, "TextOnPrimaryColor");
            rechargeButton.Clicked += ButCardRecharge_Clicked;
            rechargeGrid.Children.Add(rechargeButton);

            rechargeBorder.Content = rechargeGrid;
            rechargeStack.Children.Add(rechargeBorder);
            headerGrid.Children.Add(rechargeStack);

            // Date range
            var dateGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) }
                },
                Margin = new Thickness(0, 16),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            Grid.SetRow(dateGrid, 3);
            Grid.SetColumn(dateGrid, 0);
            Grid.SetColumnSpan(dateGrid, 2);

            var fromDateStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 0, 10, 0)
            };
            Grid.SetRow(fromDateStack, 0);
            Grid.SetColumn(fromDateStack, 0);

            var fromDateLabel = new Label
            {
                Text = "From Date",
                FontSize = 14,
                FontAutoScalingEnabled = false,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            fromDateLabel.SetDynamicResource(VisualElement.StyleProperty, "BodyItemTextStyle");
            fromDateStack.Children.Add(fromDateLabel);

            var fromDateBorder = new Border
            {
                StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = new CornerRadius(8) }
            };
            fromDateBorder.SetDynamicResource(VisualElement.StyleProperty, "DataFormBorderlessEntryBorderStyle");

            var fromDateGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var openStartDateButton = new ImageButton
            {
                Source = ImageSource.FromFile("ic_dateblue.png"),
                HeightRequest = 20,
                Margin = new Thickness(8, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = Colors.Transparent
            };
            Grid.SetColumn(openStartDateButton, 0);
            openStartDateButton.Clicked += OpenStartDate_Dialog;
            fromDateGrid.Children.Add(openStartDateButton);

            startDatePicker.FontSize = 15;
            startDatePicker.FontAutoScalingEnabled = false;
            Grid.SetColumn(startDatePicker, 1);
            startDatePicker.HeightRequest = 40;
            startDatePicker.HorizontalOptions = LayoutOptions.CenterAndExpand;
            startDatePicker.VerticalOptions = LayoutOptions.Center;
            startDatePicker.Format = "dd-MMM-yyyy";
            startDatePicker.Margin = new Thickness(0);
            startDatePicker.SetBinding(DatePicker.MaximumDateProperty, new Binding("Date", source: endDatePicker));
            startDatePicker.SetBinding(DatePicker.DateProperty, "FromDate");
            startDatePicker.SetDynamicResource(DatePicker.TextColorProperty, "Gray-600");
            startDatePicker.DateSelected += OnDateSelected;
            fromDateGrid.Children.Add(startDatePicker);

            fromDateBorder.Content = fromDateGrid;
            fromDateStack.Children.Add(fromDateBorder);
            dateGrid.Children.Add(fromDateStack);

            var toDateStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical
            };
            Grid.SetRow(toDateStack, 0);
            Grid.SetColumn(toDateStack, 1);

            var toDateLabel = new Label
            {
                Text = "To Date",
                FontSize = 14,
                FontAutoScalingEnabled = false,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            toDateLabel.SetDynamicResource(VisualElement.StyleProperty, "BodyItemTextStyle");
            toDateStack.Children.Add(toDateLabel);

            var toDateBorder = new Border
            {
                StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = new CornerRadius(8) }
            };
            toDateBorder.SetBinding(Border.StrokeProperty, new Binding(".", source: endDatePicker));
            toDateBorder.SetDynamicResource(VisualElement.StyleProperty, "DataFormBorderlessEntryBorderStyle");

            var toDateGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var openEndDateButton = new ImageButton
            {
                Source = ImageSource.FromFile("ic_dateblue.png"),
                HeightRequest = 20,
                Margin = new Thickness(8, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = Colors.Transparent
            };
            Grid.SetColumn(openEndDateButton, 0);
            openEndDateButton.Clicked += OpenEndDate_Dialog;
            toDateGrid.Children.Add(openEndDateButton);

            Grid.SetColumn(endDatePicker, 1);
            endDatePicker.FontSize = 15;
            endDatePicker.FontAutoScalingEnabled = false;
            endDatePicker.HeightRequest = 40;
            endDatePicker.HorizontalOptions = LayoutOptions.CenterAndExpand;
            endDatePicker.VerticalOptions = LayoutOptions.Center;
            endDatePicker.SetBinding(DatePicker.MinimumDateProperty, new Binding("Date", source: startDatePicker));
            endDatePicker.Format = "dd-MMM-yyyy";
            endDatePicker.Margin = new Thickness(0);
            endDatePicker.SetBinding(DatePicker.DateProperty, "ToDate");
            endDatePicker.SetDynamicResource(DatePicker.TextColorProperty, "Gray-600");
            endDatePicker.DateSelected += OnDateSelected;
            toDateGrid.Children.Add(endDatePicker);

            toDateBorder.Content = toDateGrid;
            toDateStack.Children.Add(toDateBorder);
            dateGrid.Children.Add(toDateStack);
            headerGrid.Children.Add(dateGrid);

            var headerDivider = new CLUBAPP.Controls.HeaderDivider
            {
                HeightRequest = 1,
                Margin = new Thickness(0, 2)
            };
            Grid.SetRow(headerDivider, 4);
            Grid.SetColumnSpan(headerDivider, 2);
            Grid.SetColumn(headerDivider, 0);
            headerGrid.Children.Add(headerDivider);
            rootGrid.Children.Add(headerGrid);

            // Ledger history
            var ledgerGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = { new RowDefinition { Height = GridLength.Star } }
            };
            Grid.SetRow(ledgerGrid, 1);

            var ledgerList = new ListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.None,
                ItemTemplate = new DataTemplate(new LedgerItemTemplate { root = this }.LoadDataTemplate)
            };
            Grid.SetRow(ledgerList, 0);
            ledgerList.SetBinding(ListView.ItemsSourceProperty, "CardLedger");
            ledgerList.ItemTapped += (s, e) => ViewModel.ViewBillDetailCommand.Execute(e.Item);
            ledgerList.SetBinding(VisualElement.IsVisibleProperty, "IsNotBusy");
            ledgerGrid.Children.Add(ledgerList);

            var busyStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            busyStack.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            Grid.SetRow(busyStack, 0);

            loadingGif.Source = ImageSource.FromFile("loading.gif");
            loadingGif.HeightRequest = 64;
            loadingGif.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            loadingGif.WidthRequest = 64;
            loadingGif.HorizontalOptions = LayoutOptions.Center;
            loadingGif.VerticalOptions = LayoutOptions.Center;
            busyStack.Children.Add(loadingGif);

            var busyLabel = new Label
            {
                Text = "Please wait....",
                TextColor = (Color)Application.Current.Resources["Primary"],
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };
            busyLabel.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            busyStack.Children.Add(busyLabel);
            ledgerGrid.Children.Add(busyStack);
            rootGrid.Children.Add(ledgerGrid);

            shadowFrame.Content = rootGrid;
            contentHost.Children.Add(shadowFrame);
            mainLayout.Children.Add(contentHost);
            Content = mainLayout;
        }
    }
}
