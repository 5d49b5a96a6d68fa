/*
 * Builds the member ledger page in code: a bill-detail popup that opens through the
 * PopupBillDetail binding, a pay row with an amount entry and a PAY button, a from/to date range
 * and the MemLedger list. The list, the no-data view and the loader show or hide through
 * IsNotBusy, NoData and IsBusy. Tapping a row runs ViewBillDetailCommand with that row's item.
 */
namespace CLUBAPP.Views.HomeViews;

public partial class MemberLedgerOthr : global::Microsoft.Maui.Controls.ContentPage
{
    private MemberLedgerOthr memledgernewform;
    private global::Microsoft.Maui.Controls.AbsoluteLayout mainLayout;
    private global::Syncfusion.Maui.Popup.SfPopup BillDetailPopup;
    private global::CLUBAPP.Controls.BorderlessEntry AmountEntry;
    private global::CLUBAPP.Controls.BorderlessDatePicker startDatePicker;
    private global::CLUBAPP.Controls.BorderlessDatePicker endDatePicker;
    private global::FFImageLoading.Maui.CachedImage loadingGif;

    private object LoadBillDetailHeaderTemplate() => LedgerTemplates.BillDetailHeader(this);

    private object LoadBillDetailContentTemplate() => LedgerTemplates.BillDetailContent(this);

    /// <summary>
    /// Passes the names of the three item properties that each ledger row shows.
    /// </summary>
    private object LoadLedgerItemTemplate() => LedgerTemplates.LedgerRow(this, "DetailTextString", "DispVoucherDate", "DispAmountString");

    /// <summary>
    /// The start picker's maximum is bound to the end picker's Date, and the end picker's minimum
    /// to the start picker's Date. This keeps the start date from passing the end date.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.MemberNotNullAttribute("memledgernewform")]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNullAttribute("mainLayout")]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNullAttribute("BillDetailPopup")]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNullAttribute("AmountEntry")]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNullAttribute("startDatePicker")]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNullAttribute("endDatePicker")]
    [global::System.Diagnostics.CodeAnalysis.MemberNotNullAttribute("loadingGif")]
    private void InitializeComponent() {
        memledgernewform = this;
        mainLayout = new global::Microsoft.Maui.Controls.AbsoluteLayout();
        BillDetailPopup = new global::Syncfusion.Maui.Popup.SfPopup();
        AmountEntry = new global::CLUBAPP.Controls.BorderlessEntry();
        startDatePicker = new global::CLUBAPP.Controls.BorderlessDatePicker();
        endDatePicker = new global::CLUBAPP.Controls.BorderlessDatePicker();
        startDatePicker.StyleId = "startDatePicker";
        endDatePicker.StyleId = "endDatePicker";
        loadingGif = new global::FFImageLoading.Maui.CachedImage();

        global::Microsoft.Maui.Controls.StackLayout overlay = new global::Microsoft.Maui.Controls.StackLayout();
        global::CLUBAPP.Controls.CustomShadowFrame content = new global::CLUBAPP.Controls.CustomShadowFrame();
        global::Microsoft.Maui.Controls.Grid pageGrid = new global::Microsoft.Maui.Controls.Grid();
        global::Microsoft.Maui.Controls.Grid headerGrid = new global::Microsoft.Maui.Controls.Grid();
        global::Microsoft.Maui.Controls.StackLayout payStack = new global::Microsoft.Maui.Controls.StackLayout();
        global::Microsoft.Maui.Controls.StackLayout outstandingStack = new global::Microsoft.Maui.Controls.StackLayout();
        global::Microsoft.Maui.Controls.Label outstandingLabel = new global::Microsoft.Maui.Controls.Label();
        global::Microsoft.Maui.Controls.Label closingAmountLabel = new global::Microsoft.Maui.Controls.Label();
        global::Microsoft.Maui.Controls.Border amountBorder = new global::Microsoft.Maui.Controls.Border();
        global::Microsoft.Maui.Controls.Grid amountGrid = new global::Microsoft.Maui.Controls.Grid();
        global::Microsoft.Maui.Controls.Image rupeeImage = new global::Microsoft.Maui.Controls.Image();
        global::Microsoft.Maui.Controls.Button ButCardMoney = new global::Microsoft.Maui.Controls.Button();
        global::CLUBAPP.Controls.HeaderDivider headerline = new global::CLUBAPP.Controls.HeaderDivider();
        global::Microsoft.Maui.Controls.Grid dateGrid = new global::Microsoft.Maui.Controls.Grid();
        global::Microsoft.Maui.Controls.Label ledgerTitleLabel = new global::Microsoft.Maui.Controls.Label();
        global::Microsoft.Maui.Controls.StackLayout fromDateStack = new global::Microsoft.Maui.Controls.StackLayout();
        global::Microsoft.Maui.Controls.Label fromDateLabel = new global::Microsoft.Maui.Controls.Label();
        global::Microsoft.Maui.Controls.Border border_begindate = new global::Microsoft.Maui.Controls.Border();
        global::Microsoft.Maui.Controls.Grid fromDateGrid = new global::Microsoft.Maui.Controls.Grid();
        global::Microsoft.Maui.Controls.ImageButton ButBeginDate = new global::Microsoft.Maui.Controls.ImageButton();
        global::Microsoft.Maui.Controls.StackLayout toDateStack = new global::Microsoft.Maui.Controls.StackLayout();
        global::Microsoft.Maui.Controls.Label toDateLabel = new global::Microsoft.Maui.Controls.Label();
        global::Microsoft.Maui.Controls.Border border_enddate = new global::Microsoft.Maui.Controls.Border();
        global::Microsoft.Maui.Controls.Grid toDateGrid = new global::Microsoft.Maui.Controls.Grid();
        global::Microsoft.Maui.Controls.ImageButton ButEndDate = new global::Microsoft.Maui.Controls.ImageButton();
        global::CLUBAPP.Controls.HeaderDivider headerDivider = new global::CLUBAPP.Controls.HeaderDivider();
        global::Microsoft.Maui.Controls.Grid listGrid = new global::Microsoft.Maui.Controls.Grid();
        global::Microsoft.Maui.Controls.ListView MemLedgerLV = new global::Microsoft.Maui.Controls.ListView();
        global::Microsoft.Maui.Controls.StackLayout NoDataLayout = new global::Microsoft.Maui.Controls.StackLayout();
        global::Microsoft.Maui.Controls.Image NoDataIcon = new global::Microsoft.Maui.Controls.Image();
        global::Microsoft.Maui.Controls.Label noDataLabel = new global::Microsoft.Maui.Controls.Label();
        global::Microsoft.Maui.Controls.StackLayout LoaderLayout = new global::Microsoft.Maui.Controls.StackLayout();
        global::Microsoft.Maui.Controls.Label loadingLabel = new global::Microsoft.Maui.Controls.Label();

        SetDynamicResource(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, "Gray-100");
        SetBinding(global::Microsoft.Maui.Controls.Page.TitleProperty, new global::Microsoft.Maui.Controls.Binding("Title"));
        mainLayout.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand);
        mainLayout.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand);

        BillDetailPopup.SetBinding(global::Syncfusion.Maui.Popup.SfPopup.IsOpenProperty, new global::Microsoft.Maui.Controls.Binding("PopupBillDetail"));
        BillDetailPopup.Closed += this.PopupBillDetail_Closed;
        BillDetailPopup.SetValue(global::Syncfusion.Maui.Popup.SfPopup.ShowCloseButtonProperty, false);
        BillDetailPopup.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 400d);
        BillDetailPopup.SetValue(global::Syncfusion.Maui.Popup.SfPopup.AppearanceModeProperty, global::Syncfusion.Maui.Popup.PopupButtonAppearanceMode.OneButton);
        BillDetailPopup.SetValue(global::Syncfusion.Maui.Popup.SfPopup.AcceptButtonTextProperty, " CLOSE ");
        BillDetailPopup.SetBinding(global::Syncfusion.Maui.Popup.SfPopup.AcceptCommandProperty, new global::Microsoft.Maui.Controls.Binding("PopupBillDetailCloseCommand"));
        global::Microsoft.Maui.Controls.DataTemplate headerTemplate = new global::Microsoft.Maui.Controls.DataTemplate();
        headerTemplate.LoadTemplate = new global::System.Func<object>(LoadBillDetailHeaderTemplate);
        BillDetailPopup.SetValue(global::Syncfusion.Maui.Popup.SfPopup.HeaderTemplateProperty, headerTemplate);
        global::Microsoft.Maui.Controls.DataTemplate contentTemplate = new global::Microsoft.Maui.Controls.DataTemplate();
        contentTemplate.LoadTemplate = new global::System.Func<object>(LoadBillDetailContentTemplate);
        BillDetailPopup.SetValue(global::Syncfusion.Maui.Popup.SfPopup.ContentTemplateProperty, contentTemplate);
        mainLayout.Children.Add(BillDetailPopup);

        overlay.SetValue(global::Microsoft.Maui.Controls.AbsoluteLayout.LayoutBoundsProperty, new global::Microsoft.Maui.Graphics.Rect(0, 0, 1, 1));
        overlay.SetValue(global::Microsoft.Maui.Controls.AbsoluteLayout.LayoutFlagsProperty, global::Microsoft.Maui.Layouts.AbsoluteLayoutFlags.All);
        overlay.SetValue(global::Microsoft.Maui.Controls.Layout.PaddingProperty, new global::Microsoft.Maui.Thickness(16));

        content.SetDynamicResource(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, "WhiteColor");
        content.SetValue(global::Microsoft.Maui.Controls.Frame.HasShadowProperty, true);
        content.SetValue(global::Microsoft.Maui.Controls.Frame.CornerRadiusProperty, 10f);
        content.SetValue(global::Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new global::Microsoft.Maui.Thickness(10, 10, 10, 0));
        content.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand);
        content.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand);

        pageGrid.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand);
        pageGrid.SetValue(global::Microsoft.Maui.Controls.Grid.RowSpacingProperty, 0d);
        pageGrid.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnSpacingProperty, 0d);
        pageGrid.RowDefinitions.Add(new global::Microsoft.Maui.Controls.RowDefinition(global::Microsoft.Maui.GridLength.Auto));
        pageGrid.RowDefinitions.Add(new global::Microsoft.Maui.Controls.RowDefinition(global::Microsoft.Maui.GridLength.Star));

        headerGrid.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
        headerGrid.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0));
        headerGrid.SetValue(global::Microsoft.Maui.Controls.Layout.PaddingProperty, new global::Microsoft.Maui.Thickness(0));
        headerGrid.SetValue(global::Microsoft.Maui.Controls.Grid.RowSpacingProperty, 0d);
        headerGrid.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnSpacingProperty, 0d);
        headerGrid.ColumnDefinitions.Add(new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(8, global::Microsoft.Maui.GridUnitType.Star)));
        headerGrid.ColumnDefinitions.Add(new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(2, global::Microsoft.Maui.GridUnitType.Star)));
        headerGrid.RowDefinitions.Add(new global::Microsoft.Maui.Controls.RowDefinition(global::Microsoft.Maui.GridLength.Auto));
        headerGrid.RowDefinitions.Add(new global::Microsoft.Maui.Controls.RowDefinition(global::Microsoft.Maui.GridLength.Auto));
        headerGrid.RowDefinitions.Add(new global::Microsoft.Maui.Controls.RowDefinition(global::Microsoft.Maui.GridLength.Auto));
        headerGrid.RowDefinitions.Add(new global::Microsoft.Maui.Controls.RowDefinition(global::Microsoft.Maui.GridLength.Auto));

        payStack.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
        payStack.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 0);
        payStack.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnSpanProperty, 2);
        payStack.SetValue(global::Microsoft.Maui.Controls.StackBase.SpacingProperty, 4d);
        payStack.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0, 0, 0, 4));
        payStack.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 80d);
        payStack.SetValue(global::Microsoft.Maui.Controls.StackLayout.OrientationProperty, global::Microsoft.Maui.Controls.StackOrientation.Vertical);
        payStack.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand);
        payStack.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.StartAndExpand);

        outstandingStack.SetValue(global::Microsoft.Maui.Controls.StackLayout.OrientationProperty, global::Microsoft.Maui.Controls.StackOrientation.Horizontal);
        outstandingStack.SetValue(global::Microsoft.Maui.Controls.StackBase.SpacingProperty, 0d);
        outstandingStack.SetValue(global::Microsoft.Maui.Controls.Layout.PaddingProperty, new global::Microsoft.Maui.Thickness(0));
        outstandingStack.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Start);
        outstandingStack.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand);

        outstandingLabel.SetValue(global::Microsoft.Maui.Controls.Label.TextProperty, "Pay your Outstanding");
        outstandingLabel.SetDynamicResource(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, "BodyItemTextStyle");
        outstandingLabel.SetValue(global::Microsoft.Maui.Controls.Label.FontSizeProperty, 18d);
        outstandingLabel.SetValue(global::Microsoft.Maui.Controls.Label.FontAutoScalingEnabledProperty, false);
        outstandingLabel.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
        outstandingLabel.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Start);
        outstandingStack.Children.Add(outstandingLabel);

        closingAmountLabel.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, new global::Microsoft.Maui.Controls.Binding("ClosingAmount"));
        closingAmountLabel.SetDynamicResource(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, "BodyItemTextStyle");
        closingAmountLabel.SetDynamicResource(global::Microsoft.Maui.Controls.Label.TextColorProperty, "Primary");
        closingAmountLabel.SetValue(global::Microsoft.Maui.Controls.Label.FontSizeProperty, 18d);
        closingAmountLabel.SetValue(global::Microsoft.Maui.Controls.Label.FontAutoScalingEnabledProperty, false);
        closingAmountLabel.SetValue(global::Microsoft.Maui.Controls.Label.FontAttributesProperty, global::Microsoft.Maui.Controls.FontAttributes.Bold);
        closingAmountLabel.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
        closingAmountLabel.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.EndAndExpand);
        closingAmountLabel.SetValue(global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty, global::Microsoft.Maui.TextAlignment.End);
        outstandingStack.Children.Add(closingAmountLabel);
        payStack.Children.Add(outstandingStack);

        amountBorder.SetDynamicResource(global::Microsoft.Maui.Controls.Border.StrokeProperty, "Gray-700");
        amountBorder.SetDynamicResource(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, "DataFormBorderlessEntryBorderStyle");
        global::Microsoft.Maui.Controls.Shapes.RoundRectangle amountShape = new global::Microsoft.Maui.Controls.Shapes.RoundRectangle();
        amountShape.SetValue(global::Microsoft.Maui.Controls.Shapes.RoundRectangle.CornerRadiusProperty, new global::Microsoft.Maui.CornerRadius(8d));
        amountBorder.SetValue(global::Microsoft.Maui.Controls.Border.StrokeShapeProperty, amountShape);
        amountGrid.ColumnDefinitions.Add(new global::Microsoft.Maui.Controls.ColumnDefinition(global::Microsoft.Maui.GridLength.Auto));
        amountGrid.ColumnDefinitions.Add(new global::Microsoft.Maui.Controls.ColumnDefinition(global::Microsoft.Maui.GridLength.Star));
        amountGrid.ColumnDefinitions.Add(new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(100d)));

        rupeeImage.SetValue(global::Microsoft.Maui.Controls.Image.SourceProperty, global::Microsoft.Maui.Controls.ImageSource.FromFile("ic_rupee.png"));
        rupeeImage.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 24d);
        rupeeImage.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 0);
        rupeeImage.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(8, 0));
        rupeeImage.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
        rupeeImage.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Start);
        rupeeImage.SetValue(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, global::Microsoft.Maui.Graphics.Colors.Transparent);
        amountGrid.Children.Add(rupeeImage);

        AmountEntry.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 1);
        AmountEntry.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(8, 0));
        AmountEntry.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 40d);
        AmountEntry.SetValue(global::Microsoft.Maui.Controls.InputView.MaxLengthProperty, 13);
        AmountEntry.SetValue(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, global::Microsoft.Maui.Controls.Application.Current.Resources["BorderlessEntryStyle"]);
        AmountEntry.SetBinding(global::Microsoft.Maui.Controls.Entry.TextProperty, new global::Microsoft.Maui.Controls.Binding("PayAmount"));
        AmountEntry.SetValue(global::Microsoft.Maui.Controls.Entry.PlaceholderProperty, "0.00");
        AmountEntry.SetDynamicResource(global::Microsoft.Maui.Controls.Entry.PlaceholderColorProperty, "Gray-300");
        AmountEntry.SetValue(global::Microsoft.Maui.Controls.Entry.KeyboardProperty, (global::Microsoft.Maui.Keyboard)new global::Microsoft.Maui.Converters.KeyboardTypeConverter().ConvertFromInvariantString("Numeric"));
        AmountEntry.SetValue(global::Microsoft.Maui.Controls.Entry.TextColorProperty, global::Microsoft.Maui.Controls.Application.Current.Resources["Gray-700"]);
        AmountEntry.SetValue(global::Microsoft.Maui.Controls.Entry.FontSizeProperty, 18d);
        AmountEntry.SetValue(global::Microsoft.Maui.Controls.Entry.FontAutoScalingEnabledProperty, false);
        AmountEntry.SetDynamicResource(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, "WhiteColor");
        AmountEntry.SetValue(global::Microsoft.Maui.Controls.Entry.HorizontalTextAlignmentProperty, global::Microsoft.Maui.TextAlignment.Start);
        AmountEntry.SetValue(global::Microsoft.Maui.Controls.Entry.VerticalTextAlignmentProperty, global::Microsoft.Maui.TextAlignment.Center);
        AmountEntry.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand);
        AmountEntry.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
        amountGrid.Children.Add(AmountEntry);

        ButCardMoney.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 2);
        ButCardMoney.SetValue(global::Microsoft.Maui.Controls.Button.TextProperty, "PAY");
        ButCardMoney.SetValue(global::Microsoft.Maui.Controls.Button.FontAutoScalingEnabledProperty, false);
        ButCardMoney.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand);
        ButCardMoney.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand);
        ButCardMoney.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(-5));
        ButCardMoney.SetDynamicResource(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, "Primary");
        ButCardMoney.SetDynamicResource(global::Microsoft.Maui.Controls.Button.TextColorProperty, "TextOnPrimaryColor");
        ButCardMoney.Clicked += this.ButCardRecharge_Clicked;
        amountGrid.Children.Add(ButCardMoney);
        amountBorder.SetValue(global::Microsoft.Maui.Controls.Border.ContentProperty, amountGrid);
        payStack.Children.Add(amountBorder);
        headerGrid.Children.Add(payStack);

        headerline.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 1);
        headerline.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnSpanProperty, 2);
        headerline.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 0);
        headerline.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 1d);
        headerline.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0d));
        headerGrid.Children.Add(headerline);

        dateGrid.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 2);
        dateGrid.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 0);
        dateGrid.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnSpanProperty, 2);
        dateGrid.RowDefinitions.Add(new global::Microsoft.Maui.Controls.RowDefinition(global::Microsoft.Maui.GridLength.Auto));
        dateGrid.RowDefinitions.Add(new global::Microsoft.Maui.Controls.RowDefinition(global::Microsoft.Maui.GridLength.Auto));
        dateGrid.ColumnDefinitions.Add(new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(5, global::Microsoft.Maui.GridUnitType.Star)));
        dateGrid.ColumnDefinitions.Add(new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(5, global::Microsoft.Maui.GridUnitType.Star)));
        dateGrid.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0, 4, 0, 0));
        dateGrid.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 94d);
        dateGrid.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand);
        dateGrid.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnSpacingProperty, 0d);
        dateGrid.SetValue(global::Microsoft.Maui.Controls.Grid.RowSpacingProperty, 0d);

        ledgerTitleLabel.SetValue(global::Microsoft.Maui.Controls.Label.TextProperty, "Account Ledger");
        ledgerTitleLabel.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
        ledgerTitleLabel.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 0);
        ledgerTitleLabel.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnSpanProperty, 2);
        ledgerTitleLabel.SetDynamicResource(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, "BodyItemTextStyle");
        ledgerTitleLabel.SetValue(global::Microsoft.Maui.Controls.Label.FontSizeProperty, 18d);
        ledgerTitleLabel.SetValue(global::Microsoft.Maui.Controls.Label.FontAutoScalingEnabledProperty, false);
        ledgerTitleLabel.SetValue(global::Microsoft.Maui.Controls.Label.PaddingProperty, new global::Microsoft.Maui.Thickness(0d));
        ledgerTitleLabel.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0, 0, 0, 8));
        ledgerTitleLabel.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Start);
        ledgerTitleLabel.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Start);
        dateGrid.Children.Add(ledgerTitleLabel);

        fromDateStack.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 1);
        fromDateStack.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 0);
        fromDateStack.SetValue(global::Microsoft.Maui.Controls.StackLayout.OrientationProperty, global::Microsoft.Maui.Controls.StackOrientation.Vertical);
        fromDateStack.SetValue(global::Microsoft.Maui.Controls.StackBase.SpacingProperty, 4d);
        fromDateStack.SetValue(global::Microsoft.Maui.Controls.Layout.PaddingProperty, new global::Microsoft.Maui.Thickness(0, 0, 10, 0));
        fromDateLabel.SetValue(global::Microsoft.Maui.Controls.Label.TextProperty, "From Date");
        fromDateLabel.SetDynamicResource(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, "BodyItemTextStyle");
        fromDateLabel.SetValue(global::Microsoft.Maui.Controls.Label.FontSizeProperty, 14d);
        fromDateLabel.SetValue(global::Microsoft.Maui.Controls.Label.FontAttributesProperty, global::Microsoft.Maui.Controls.FontAttributes.Bold);
        fromDateLabel.SetValue(global::Microsoft.Maui.Controls.Label.FontAutoScalingEnabledProperty, false);
        fromDateLabel.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
        fromDateLabel.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Start);
        fromDateStack.Children.Add(fromDateLabel);

        border_begindate.SetDynamicResource(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, "DataFormBorderlessEntryBorderStyle");
        global::Microsoft.Maui.Controls.Shapes.RoundRectangle beginDateShape = new global::Microsoft.Maui.Controls.Shapes.RoundRectangle();
        beginDateShape.SetValue(global::Microsoft.Maui.Controls.Shapes.RoundRectangle.CornerRadiusProperty, new global::Microsoft.Maui.CornerRadius(8d));
        border_begindate.SetValue(global::Microsoft.Maui.Controls.Border.StrokeShapeProperty, beginDateShape);
        fromDateGrid.ColumnDefinitions.Add(new global::Microsoft.Maui.Controls.ColumnDefinition(global::Microsoft.Maui.GridLength.Auto));
        fromDateGrid.ColumnDefinitions.Add(new global::Microsoft.Maui.Controls.ColumnDefinition(global::Microsoft.Maui.GridLength.Star));
        ButBeginDate.SetValue(global::Microsoft.Maui.Controls.ImageButton.SourceProperty, global::Microsoft.Maui.Controls.ImageSource.FromFile("ic_dateblue.png"));
        ButBeginDate.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 20d);
        ButBeginDate.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 0);
        ButBeginDate.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(4, 0));
        ButBeginDate.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
        ButBeginDate.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Start);
        ButBeginDate.SetValue(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, global::Microsoft.Maui.Graphics.Colors.Transparent);
        ButBeginDate.Clicked += this.OpenStartDate_Dialog;
        fromDateGrid.Children.Add(ButBeginDate);

        startDatePicker.SetValue(global::Microsoft.Maui.Controls.DatePicker.FontSizeProperty, 14d);
        startDatePicker.SetValue(global::Microsoft.Maui.Controls.DatePicker.FontAutoScalingEnabledProperty, false);
        startDatePicker.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 1);
        startDatePicker.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 40d);
        startDatePicker.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Start);
        startDatePicker.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
        startDatePicker.SetBinding(global::Microsoft.Maui.Controls.DatePicker.MinimumDateProperty, new global::Microsoft.Maui.Controls.Binding("MinDate"));
        startDatePicker.SetValue(global::Microsoft.Maui.Controls.DatePicker.FormatProperty, "dd-MMM-yyyy");
        startDatePicker.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0));
        startDatePicker.SetBinding(global::Microsoft.Maui.Controls.DatePicker.MaximumDateProperty, new global::Microsoft.Maui.Controls.Binding("Date", source: endDatePicker));
        startDatePicker.SetBinding(global::Microsoft.Maui.Controls.DatePicker.DateProperty, new global::Microsoft.Maui.Controls.Binding("FromDate"));
        startDatePicker.SetDynamicResource(global::Microsoft.Maui.Controls.DatePicker.TextColorProperty, "Gray-900");
        startDatePicker.DateSelected += this.OnDateSelected;
        fromDateGrid.Children.Add(startDatePicker);
        border_begindate.SetValue(global::Microsoft.Maui.Controls.Border.ContentProperty, fromDateGrid);
        fromDateStack.Children.Add(border_begindate);
        dateGrid.Children.Add(fromDateStack);

        toDateStack.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 1);
        toDateStack.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 1);
        toDateStack.SetValue(global::Microsoft.Maui.Controls.StackLayout.OrientationProperty, global::Microsoft.Maui.Controls.StackOrientation.Vertical);
        toDateStack.SetValue(global::Microsoft.Maui.Controls.StackBase.SpacingProperty, 4d);
        toDateLabel.SetValue(global::Microsoft.Maui.Controls.Label.TextProperty, "To Date");
        toDateLabel.SetDynamicResource(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, "BodyItemTextStyle");
        toDateLabel.SetValue(global::Microsoft.Maui.Controls.Label.FontSizeProperty, 14d);
        toDateLabel.SetValue(global::Microsoft.Maui.Controls.Label.FontAttributesProperty, global::Microsoft.Maui.Controls.FontAttributes.Bold);
        toDateLabel.SetValue(global::Microsoft.Maui.Controls.Label.FontAutoScalingEnabledProperty, false);
        toDateLabel.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
        toDateLabel.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Start);
        toDateStack.Children.Add(toDateLabel);

        border_enddate.SetBinding(global::Microsoft.Maui.Controls.Border.StrokeProperty, new global::Microsoft.Maui.Controls.Binding(".", source: endDatePicker));
        border_enddate.SetDynamicResource(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, "DataFormBorderlessEntryBorderStyle");
        global::Microsoft.Maui.Controls.Shapes.RoundRectangle endDateShape = new global::Microsoft.Maui.Controls.Shapes.RoundRectangle();
        endDateShape.SetValue(global::Microsoft.Maui.Controls.Shapes.RoundRectangle.CornerRadiusProperty, new global::Microsoft.Maui.CornerRadius(8d));
        border_enddate.SetValue(global::Microsoft.Maui.Controls.Border.StrokeShapeProperty, endDateShape);
        toDateGrid.ColumnDefinitions.Add(new global::Microsoft.Maui.Controls.ColumnDefinition(global::Microsoft.Maui.GridLength.Auto));
        toDateGrid.ColumnDefinitions.Add(new global::Microsoft.Maui.Controls.ColumnDefinition(global::Microsoft.Maui.GridLength.Star));
        ButEndDate.SetValue(global::Microsoft.Maui.Controls.ImageButton.SourceProperty, global::Microsoft.Maui.Controls.ImageSource.FromFile("ic_dateblue.png"));
        ButEndDate.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 20d);
        ButEndDate.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 0);
        ButEndDate.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(4, 0));
        ButEndDate.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
        ButEndDate.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Start);
        ButEndDate.SetValue(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, global::Microsoft.Maui.Graphics.Colors.Transparent);
        ButEndDate.Clicked += this.OpenEndDate_Dialog;
        toDateGrid.Children.Add(ButEndDate);

        endDatePicker.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 1);
        endDatePicker.SetValue(global::Microsoft.Maui.Controls.DatePicker.FontSizeProperty, 14d);
        endDatePicker.SetValue(global::Microsoft.Maui.Controls.DatePicker.FontAutoScalingEnabledProperty, false);
        endDatePicker.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 40d);
        endDatePicker.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Start);
        endDatePicker.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
        endDatePicker.SetBinding(global::Microsoft.Maui.Controls.DatePicker.MinimumDateProperty, new global::Microsoft.Maui.Controls.Binding("Date", source: startDatePicker));
        endDatePicker.SetValue(global::Microsoft.Maui.Controls.DatePicker.FormatProperty, "dd-MMM-yyyy");
        endDatePicker.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0));
        endDatePicker.SetBinding(global::Microsoft.Maui.Controls.DatePicker.DateProperty, new global::Microsoft.Maui.Controls.Binding("ToDate"));
        endDatePicker.SetDynamicResource(global::Microsoft.Maui.Controls.DatePicker.TextColorProperty, "Gray-900");
        endDatePicker.DateSelected += this.OnDateSelected;
        toDateGrid.Children.Add(endDatePicker);
        border_enddate.SetValue(global::Microsoft.Maui.Controls.Border.ContentProperty, toDateGrid);
        toDateStack.Children.Add(border_enddate);
        dateGrid.Children.Add(toDateStack);
        headerGrid.Children.Add(dateGrid);

        headerDivider.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 3);
        headerDivider.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnSpanProperty, 2);
        headerDivider.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 0);
        headerDivider.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 1d);
        headerDivider.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0, 8));
        headerGrid.Children.Add(headerDivider);
        pageGrid.Children.Add(headerGrid);

        listGrid.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 1);
        listGrid.SetValue(global::Microsoft.Maui.Controls.Grid.RowSpacingProperty, 0d);
        listGrid.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnSpacingProperty, 0d);
        listGrid.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand);
        listGrid.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand);
        listGrid.RowDefinitions.Add(new global::Microsoft.Maui.Controls.RowDefinition(global::Microsoft.Maui.GridLength.Star));

        MemLedgerLV.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
        MemLedgerLV.SetBinding(global::Microsoft.Maui.Controls.ItemsView<global::Microsoft.Maui.Controls.Cell>.ItemsSourceProperty, new global::Microsoft.Maui.Controls.Binding("MemLedger"));
        MemLedgerLV.ItemTapped += (s, e) => ViewModel.ViewBillDetailCommand.Execute(e.Item);
        MemLedgerLV.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, new global::Microsoft.Maui.Controls.Binding("IsNotBusy"));
        MemLedgerLV.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand);
        MemLedgerLV.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand);
        MemLedgerLV.SetValue(global::Microsoft.Maui.Controls.ListView.VerticalScrollBarVisibilityProperty, global::Microsoft.Maui.ScrollBarVisibility.Never);
        MemLedgerLV.SetValue(global::Microsoft.Maui.Controls.ListView.HasUnevenRowsProperty, true);
        MemLedgerLV.SetValue(global::Microsoft.Maui.Controls.ListView.SelectionModeProperty, global::Microsoft.Maui.Controls.ListViewSelectionMode.None);
        MemLedgerLV.SetValue(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, global::Microsoft.Maui.Graphics.Colors.White);
        global::Microsoft.Maui.Controls.DataTemplate ledgerItemTemplate = new global::Microsoft.Maui.Controls.DataTemplate();
        ledgerItemTemplate.LoadTemplate = new global::System.Func<object>(LoadLedgerItemTemplate);
        MemLedgerLV.SetValue(global::Microsoft.Maui.Controls.ItemsView<global::Microsoft.Maui.Controls.Cell>.ItemTemplateProperty, ledgerItemTemplate);
        listGrid.Children.Add(MemLedgerLV);

        NoDataLayout.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
        NoDataLayout.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, new global::Microsoft.Maui.Controls.Binding("NoData"));
        NoDataLayout.SetValue(global::Microsoft.Maui.Controls.StackBase.SpacingProperty, 0d);
        NoDataLayout.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand);
        NoDataLayout.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand);
        NoDataIcon.SetValue(global::Microsoft.Maui.Controls.Image.SourceProperty, global::Microsoft.Maui.Controls.ImageSource.FromFile("ic_nodata.png"));
        NoDataIcon.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
        NoDataIcon.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand);
        NoDataIcon.SetValue(global::Microsoft.Maui.Controls.Image.AspectProperty, global::Microsoft.Maui.Aspect.AspectFit);
        NoDataLayout.Children.Add(NoDataIcon);
        noDataLabel.SetValue(global::Microsoft.Maui.Controls.Label.TextProperty, "Transactions not found");
        noDataLabel.SetDynamicResource(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, "BodyItemTextStyle");
        noDataLabel.SetValue(global::Microsoft.Maui.Controls.Label.FontSizeProperty, 20d);
        noDataLabel.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0, 20));
        noDataLabel.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Start);
        noDataLabel.SetValue(global::Microsoft.Maui.Controls.Label.FontAttributesProperty, global::Microsoft.Maui.Controls.FontAttributes.Bold);
        noDataLabel.SetDynamicResource(global::Microsoft.Maui.Controls.Label.TextColorProperty, "FoodMenuBg");
        noDataLabel.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
        NoDataLayout.Children.Add(noDataLabel);
        listGrid.Children.Add(NoDataLayout);

        LoaderLayout.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, new global::Microsoft.Maui.Controls.Binding("IsBusy"));
        LoaderLayout.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
        LoaderLayout.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
        LoaderLayout.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
        loadingGif.SetValue(global::FFImageLoading.Maui.CachedImage.SourceProperty, new global::FFImageLoading.Maui.ImageSourceConverter().ConvertFromInvariantString("loading.gif"));
        loadingGif.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 64d);
        loadingGif.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, new global::Microsoft.Maui.Controls.Binding("IsBusy"));
        loadingGif.SetValue(global::Microsoft.Maui.Controls.VisualElement.WidthRequestProperty, 64d);
        loadingGif.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
        loadingGif.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
        LoaderLayout.Children.Add(loadingGif);
        loadingLabel.SetValue(global::Microsoft.Maui.Controls.Label.TextProperty, "Please wait....");
        loadingLabel.SetValue(global::Microsoft.Maui.Controls.Label.TextColorProperty, global::Microsoft.Maui.Controls.Application.Current.Resources["Primary"]);
        loadingLabel.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, new global::Microsoft.Maui.Controls.Binding("IsBusy"));
        loadingLabel.SetValue(global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty, global::Microsoft.Maui.TextAlignment.Center);
        loadingLabel.SetValue(global::Microsoft.Maui.Controls.Label.FontSizeProperty, global::Microsoft.Maui.Controls.Device.GetNamedSize(global::Microsoft.Maui.Controls.NamedSize.Small, typeof(global::Microsoft.Maui.Controls.Label)));
        LoaderLayout.Children.Add(loadingLabel);
        listGrid.Children.Add(LoaderLayout);
        pageGrid.Children.Add(listGrid);

        content.SetValue(global::Microsoft.Maui.Controls.ContentView.ContentProperty, pageGrid);
        overlay.Children.Add(content);
        mainLayout.Children.Add(overlay);
        SetValue(global::Microsoft.Maui.Controls.ContentPage.ContentProperty, mainLayout);
    }
}
