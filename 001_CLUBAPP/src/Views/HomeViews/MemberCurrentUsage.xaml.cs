/*
 * Builds the member current-usage page in code and binds it to a MemberCurrentUsageViewModel
 * created in the constructor. A seven-row summary grid sits above a ledger list; a no-data panel
 * and a busy indicator share the list's cell, and the view model's IsNotBusy, NoData and IsBusy
 * flags decide which is shown. Tapping a ledger row asks the view model for bill detail, which
 * opens a bound popup.
 */
using CLUBAPP.Controls;
using FFImageLoading.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Popup;

namespace CLUBAPP.Views.HomeViews;

public partial class MemberCurrentUsage : ContentPage
{
	private MemberCurrentUsage membercurrentusageform;
	private AbsoluteLayout mainLayout;
	private SfPopup BillDetailPopup;
	private CachedImage loadingGif;

	CLUBAPP.ViewModels.MemberCurrentUsageViewModel vm;
	/// <summary>
	/// Casts BindingContext once and caches it, so a later BindingContext change is not picked up.
	/// </summary>
	CLUBAPP.ViewModels.MemberCurrentUsageViewModel ViewModel => vm ??= BindingContext as CLUBAPP.ViewModels.MemberCurrentUsageViewModel;

	public MemberCurrentUsage()
	{
		InitializeComponent();
		BindingContext = new CLUBAPP.ViewModels.MemberCurrentUsageViewModel();
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();
		// Loads only while the ledger is empty, so coming back to the page keeps rows already
		// fetched.
		if (ViewModel.MemLedger.Count == 0)
		{
			ViewModel.LoadMemberLedgerCommand.Execute(false);
		}
	}

    /// <summary>
    /// Runs whenever the popup closes, so the view model's close logic runs however it is
    /// dismissed.
    /// </summary>
    private void PopupBillDetail_Closed(object sender, EventArgs e)
    {
        ViewModel.PopupBillDetailCloseCommand.Execute(null);
    }

    private object CreateBillDetailHeader() => LedgerTemplates.BillDetailHeader(this);

    private object CreateBillDetailContent() => LedgerTemplates.BillDetailContent(this);

    private object CreateLedgerItem() => LedgerTemplates.LedgerRow(this, "DESCRIPTION", "VOUCHERDATE", "DRAMOUNT");

    private void InitializeComponent()
    {
        membercurrentusageform = this;
        StyleId = "membercurrentusageform";

        SetValue(Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
        SetDynamicResource(BackgroundColorProperty, "Gray-100");
        this.SetBinding(TitleProperty, "Title");

        mainLayout = new AbsoluteLayout
        {
            StyleId = "mainLayout",
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };

        BillDetailPopup = new SfPopup
        {
            StyleId = "BillDetailPopup",
            ShowCloseButton = false,
            HeightRequest = 400,
            AppearanceMode = PopupButtonAppearanceMode.OneButton,
            AcceptButtonText = " CLOSE ",
            HeaderTemplate = new DataTemplate(CreateBillDetailHeader),
            ContentTemplate = new DataTemplate(CreateBillDetailContent)
        };
        BillDetailPopup.SetBinding(SfPopup.IsOpenProperty, "PopupBillDetail");
        BillDetailPopup.Closed += PopupBillDetail_Closed;
        BillDetailPopup.SetBinding(SfPopup.AcceptCommandProperty, "PopupBillDetailCloseCommand");
        mainLayout.Children.Add(BillDetailPopup);

        var outerStack = new StackLayout
        {
            Padding = new Thickness(16)
        };
        AbsoluteLayout.SetLayoutBounds(outerStack, new Rect(0, 0, 1, 1));
        AbsoluteLayout.SetLayoutFlags(outerStack, AbsoluteLayoutFlags.All);

        var frame = new CustomShadowFrame
        {
            HasShadow = true,
            CornerRadius = 10,
            Padding = new Thickness(10, 16, 10, 0),
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        frame.SetDynamicResource(BackgroundColorProperty, "WhiteColor");

        var contentGrid = new Grid
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            RowSpacing = 0,
            ColumnSpacing = 0,
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star) },
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star)
            }
        };

        var summaryGrid = new Grid
        {
            Margin = new Thickness(0),
            Padding = new Thickness(0),
            RowSpacing = 0,
            ColumnSpacing = 0,
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(5, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(5, GridUnitType.Star))
            },
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            }
        };
        Grid.SetRow(summaryGrid, 0);
        Grid.SetColumn(summaryGrid, 0);

        var mucDivider = CreateDivider(0);
        mucDivider.SetBinding(IsVisibleProperty, "HasMUC");
        summaryGrid.Children.Add(mucDivider);

        var mucStack = CreateSummaryStack(LayoutOptions.Start);
        Grid.SetRow(mucStack, 1);
        Grid.SetColumn(mucStack, 0);
        mucStack.SetBinding(IsVisibleProperty, "HasMUC");
        var mucDescLabel = CreateTitleLabel();
        mucDescLabel.SetBinding(Label.TextProperty, "_MucDet.MucDesc");
        mucStack.Children.Add(mucDescLabel);
        var mucAmountLabel = CreateValueLabel();
        mucAmountLabel.SetBinding(Label.TextProperty, "_MucDet.Amount");
        mucStack.Children.Add(mucAmountLabel);
        summaryGrid.Children.Add(mucStack);

        var usageStack = CreateSummaryStack(LayoutOptions.CenterAndExpand);
        Grid.SetRow(usageStack, 1);
        Grid.SetColumn(usageStack, 1);
        usageStack.SetBinding(IsVisibleProperty, "HasMUC");
        var usageTitleLabel = CreateTitleLabel();
        usageTitleLabel.Text = "Usage Till Date";
        usageStack.Children.Add(usageTitleLabel);
        var payAmountLabel = CreateValueLabel();
        payAmountLabel.SetBinding(Label.TextProperty, new Binding("PayAmount", stringFormat: " ₹ {0}"));
        usageStack.Children.Add(payAmountLabel);
        summaryGrid.Children.Add(usageStack);

        var cudDivider = CreateDivider(2);
        cudDivider.SetBinding(IsVisibleProperty, "HasCUD");
        summaryGrid.Children.Add(cudDivider);

        var currentUsageStack = CreateSummaryStack(LayoutOptions.Start);
        Grid.SetRow(currentUsageStack, 3);
        Grid.SetColumn(currentUsageStack, 0);
        Grid.SetColumnSpan(currentUsageStack, 2);
        currentUsageStack.SetBinding(IsVisibleProperty, "HasCUD");
        currentUsageStack.HeightRequest = 50;
        var usageTypeLabel = CreateTitleLabel();
        usageTypeLabel.SetBinding(Label.TextProperty, "_CurrentUsageDet.UsageType");
        currentUsageStack.Children.Add(usageTypeLabel);
        var usageAmountLabel = CreateValueLabel();
        usageAmountLabel.SetBinding(Label.TextProperty, new Binding("_CurrentUsageDet.Usage_Amount", stringFormat: " ₹ {0}"));
        currentUsageStack.Children.Add(usageAmountLabel);
        summaryGrid.Children.Add(currentUsageStack);

        summaryGrid.Children.Add(CreateDivider(4));

        var monthStack = new StackLayout
        {
            Padding = new Thickness(8, 10),
            Spacing = 0,
            HeightRequest = 30,
            Orientation = StackOrientation.Vertical,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(monthStack, 5);
        Grid.SetColumn(monthStack, 0);
        Grid.SetColumnSpan(monthStack, 2);
        monthStack.SetDynamicResource(BackgroundColorProperty, "Gray-100");
        var monthLabel = CreateTitleLabel();
        monthLabel.Text = "Current Month Usage";
        monthLabel.HorizontalOptions = LayoutOptions.Start;
        monthLabel.HorizontalTextAlignment = TextAlignment.Start;
        monthStack.Children.Add(monthLabel);
        summaryGrid.Children.Add(monthStack);

        summaryGrid.Children.Add(CreateDivider(6));

        contentGrid.Children.Add(summaryGrid);

        var listGrid = new Grid
        {
            RowSpacing = 0,
            ColumnSpacing = 0,
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            RowDefinitions = { new RowDefinition(GridLength.Star) }
        };
        Grid.SetRow(listGrid, 1);

        var ledgerList = new ListView
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalScrollBarVisibility = ScrollBarVisibility.Never,
            HasUnevenRows = true,
            SelectionMode = ListViewSelectionMode.None,
            BackgroundColor = Colors.White,
            ItemTemplate = new DataTemplate(CreateLedgerItem)
        };
        Grid.SetRow(ledgerList, 0);
        ledgerList.SetBinding(ListView.ItemsSourceProperty, "MemLedger");
        ledgerList.ItemTapped += (s, e) => ViewModel.ViewBillDetailCommand.Execute(e.Item);
        ledgerList.SetBinding(IsVisibleProperty, "IsNotBusy");
        listGrid.Children.Add(ledgerList);

        var noDataStack = new StackLayout
        {
            Spacing = 0,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };
        Grid.SetRow(noDataStack, 0);
        noDataStack.SetBinding(IsVisibleProperty, "NoData");
        noDataStack.Children.Add(new Image
        {
            Source = ImageSource.FromFile("ic_nodata.png"),
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Aspect = Aspect.AspectFit
        });
        var noDataLabel = new Label
        {
            Text = "Transactions not found",
            FontSize = 20,
            Margin = new Thickness(0, 20),
            VerticalOptions = LayoutOptions.Start,
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.Center
        };
        noDataLabel.SetDynamicResource(StyleProperty, "BodyItemTextStyle");
        noDataLabel.SetDynamicResource(Label.TextColorProperty, "FoodMenuBg");
        noDataStack.Children.Add(noDataLabel);
        listGrid.Children.Add(noDataStack);

        var busyStack = new StackLayout
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        busyStack.SetBinding(IsVisibleProperty, "IsBusy");
        Grid.SetRow(busyStack, 0);

        loadingGif = new CachedImage
        {
            StyleId = "loadingGif",
            HeightRequest = 64,
            WidthRequest = 64,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        loadingGif.SetValue(CachedImage.SourceProperty, new FFImageLoading.Maui.ImageSourceConverter().ConvertFromInvariantString("loading.gif"));
        loadingGif.SetBinding(IsVisibleProperty, "IsBusy");
        busyStack.Children.Add(loadingGif);

        var waitLabel = new Label
        {
            Text = "Please wait....",
            HorizontalTextAlignment = TextAlignment.Center
        };
        if (Application.Current != null && Application.Current.Resources.TryGetValue("Primary", out var primaryColor))
        {
            waitLabel.SetValue(Label.TextColorProperty, primaryColor);
        }
        waitLabel.SetBinding(IsVisibleProperty, "IsBusy");
        waitLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
        busyStack.Children.Add(waitLabel);
        listGrid.Children.Add(busyStack);

        contentGrid.Children.Add(listGrid);
        frame.Content = contentGrid;
        outerStack.Children.Add(frame);
        mainLayout.Children.Add(outerStack);

        Content = mainLayout;
    }

    /// <summary>
    /// Dividers go in summary rows 0, 2, 4 and 6 and span both columns, separating the content rows
    /// between them.
    /// </summary>
    private static HeaderDivider CreateDivider(int row)
    {
        var divider = new HeaderDivider
        {
            HeightRequest = 1,
            Margin = new Thickness(0),
            VerticalOptions = LayoutOptions.Start
        };
        Grid.SetRow(divider, row);
        Grid.SetColumn(divider, 0);
        Grid.SetColumnSpan(divider, 2);
        return divider;
    }

    private static StackLayout CreateSummaryStack(LayoutOptions verticalOptions)
    {
        return new StackLayout
        {
            Spacing = 0,
            Padding = new Thickness(4, 8),
            Orientation = StackOrientation.Vertical,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = verticalOptions
        };
    }

    private static Label CreateTitleLabel()
    {
        var label = new Label
        {
            FontSize = 15,
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.Center,
            HorizontalTextAlignment = TextAlignment.Center
        };
        label.SetDynamicResource(StyleProperty, "BodyItemTextStyle");
        label.SetDynamicResource(Label.TextColorProperty, "Gray-900");
        return label;
    }

    private static Label CreateValueLabel()
    {
        var label = new Label
        {
            FontSize = 14,
            Margin = new Thickness(0, 8, 0, 0),
            FontAttributes = FontAttributes.None,
            HorizontalOptions = LayoutOptions.Center,
            HorizontalTextAlignment = TextAlignment.Center
        };
        label.SetDynamicResource(StyleProperty, "BodyItemTextStyle");
        label.SetDynamicResource(Label.TextColorProperty, "Gray-700");
        return label;
    }
}
