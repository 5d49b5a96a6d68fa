/*
 * Builds a member transaction ledger page in code, with date-range pickers and a pay-mode combo
 * box bound to a view model and a list whose tapped rows open a bill-detail popup. The constructor
 * creates the view model; the ViewModel property then reads it from BindingContext, so bindings
 * and handlers use one object.
 */
#pragma warning disable
using CLUBAPP.Controls;
using FFImageLoading.Maui;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.Popup;

namespace CLUBAPP.Views.HomeViews;

public partial class MemberAllTrans : global::Microsoft.Maui.Controls.ContentPage
{
	private MemberAllTrans memberalltransform;
	private AbsoluteLayout mainLayout;
	private SfPopup BillDetailPopup;
	private BorderlessDatePicker startDatePicker;
	private BorderlessDatePicker endDatePicker;
	private SfComboBox PayModeComboBox;
	private CachedImage loadingGif;

	CLUBAPP.ViewModels.MemberAllTransViewModel vm;
	/// <summary>
	/// Caches the first non-null cast and keeps returning it.
	/// </summary>
	CLUBAPP.ViewModels.MemberAllTransViewModel ViewModel => vm ??= BindingContext as CLUBAPP.ViewModels.MemberAllTransViewModel;

	public MemberAllTrans()
	{
		InitializeComponent();
		BindingContext = new CLUBAPP.ViewModels.MemberAllTransViewModel();
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();
		// Reloads only while the ledger is empty, so returning to the page keeps earlier results.
		if (ViewModel.MemLedgerAll.Count == 0)
		{
			ViewModel.LoadMemberLedgerCommand.Execute(false);
		}
	}

	/// <summary>
	/// Reloads the transactions for the new date range.
	/// </summary>
	void OnDateSelected(object sender, DateChangedEventArgs args)
	{
		// Both pickers raise this, so changing either date reloads.
		ViewModel.LoadMemberLedgerCommand.Execute(false);
	}

	/// <summary>
	/// Focusing the picker opens its date dialog.
	/// </summary>
	void OpenStartDate_Dialog(object sender, EventArgs e) => startDatePicker.Focus();

	void OpenEndDate_Dialog(object sender, EventArgs e) => endDatePicker.Focus();

	void PopupBillDetail_Closed(object sender, EventArgs e)
	{
		ViewModel.PopupBillDetailCloseCommand.Execute(null);
	}

	class BillDetailHeaderTemplateLoader
	{
		public MemberAllTrans root;
		public object LoadDataTemplate() => LedgerTemplates.BillDetailHeader(root);
	}

	class BillDetailContentTemplateLoader
	{
		public MemberAllTrans root;
		public object LoadDataTemplate() => LedgerTemplates.BillDetailContent(root);
	}

	class MemberLedgerItemTemplateLoader
	{
		public MemberAllTrans root;
		public object LoadDataTemplate() => LedgerTemplates.LedgerRow(root, "DESCRIPTION", "DispVoucherDate", "DispAmountString");
	}

	/// <summary>
	/// Each picker's Date bounds the other, keeping start no later than end; the list, empty-state
	/// and busy views share one grid cell and toggle on IsNotBusy, NoData and IsBusy.
	/// </summary>
	private void InitializeComponent()
	{
		memberalltransform = this;
		mainLayout = new AbsoluteLayout();
		BillDetailPopup = new SfPopup();
		startDatePicker = new BorderlessDatePicker();
		endDatePicker = new BorderlessDatePicker();
		startDatePicker.StyleId = "startDatePicker";
		endDatePicker.StyleId = "endDatePicker";
		PayModeComboBox = new SfComboBox();
		loadingGif = new CachedImage();

		SetValue(global::Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
		SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");
		this.SetBinding(Page.TitleProperty, "Title");

		mainLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
		mainLayout.VerticalOptions = LayoutOptions.FillAndExpand;

		BillDetailPopup.SetBinding(SfPopup.IsOpenProperty, "PopupBillDetail");
		BillDetailPopup.Closed += PopupBillDetail_Closed;
		BillDetailPopup.ShowCloseButton = false;
		BillDetailPopup.HeightRequest = 400d;
		BillDetailPopup.AppearanceMode = PopupButtonAppearanceMode.OneButton;
		BillDetailPopup.AcceptButtonText = " CLOSE ";
		BillDetailPopup.SetBinding(SfPopup.AcceptCommandProperty, "PopupBillDetailCloseCommand");
		var popupStyle = new PopupStyle();
		popupStyle.SetDynamicResource(PopupStyle.FooterBackgroundProperty, "Primary");
		popupStyle.AcceptButtonBackground = Brush.Transparent;
		popupStyle.SetDynamicResource(PopupStyle.AcceptButtonTextColorProperty, "TextOnPrimaryColor");
		BillDetailPopup.PopupStyle = popupStyle;
		BillDetailPopup.HeaderTemplate = new DataTemplate(new BillDetailHeaderTemplateLoader { root = this }.LoadDataTemplate);
		BillDetailPopup.ContentTemplate = new DataTemplate(new BillDetailContentTemplateLoader { root = this }.LoadDataTemplate);
		mainLayout.Children.Add(BillDetailPopup);

		var outerStack = new StackLayout();
		outerStack.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rect(0d, 0d, 1d, 1d));
		outerStack.SetValue(AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.All);
		outerStack.Padding = new Thickness(16d);

		var frame = new CustomShadowFrame();
		frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");
		frame.HasShadow = false;
		frame.CornerRadius = 0f;
		frame.Padding = new Thickness(10d, 10d, 10d, 0d);
		frame.VerticalOptions = LayoutOptions.FillAndExpand;
		frame.HorizontalOptions = LayoutOptions.FillAndExpand;

		var formGrid = new Grid();
		formGrid.VerticalOptions = LayoutOptions.FillAndExpand;
		formGrid.RowSpacing = 0d;
		formGrid.ColumnSpacing = 0d;
		formGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
		formGrid.RowDefinitions.Add(new RowDefinition(GridLength.Star));

		var filterGrid = new Grid();
		filterGrid.SetValue(Grid.RowProperty, 0);
		filterGrid.Margin = new Thickness(0d);
		filterGrid.Padding = new Thickness(0d);
		filterGrid.RowSpacing = 0d;
		filterGrid.ColumnSpacing = 0d;
		filterGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(8d, GridUnitType.Star)));
		filterGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(2d, GridUnitType.Star)));
		filterGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
		filterGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
		filterGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));

		var dateRangeGrid = new Grid();
		dateRangeGrid.SetValue(Grid.RowProperty, 0);
		dateRangeGrid.SetValue(Grid.ColumnProperty, 0);
		dateRangeGrid.SetValue(Grid.ColumnSpanProperty, 2);
		dateRangeGrid.RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto));
		dateRangeGrid.ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(new GridLength(5d, GridUnitType.Star)), new ColumnDefinition(new GridLength(5d, GridUnitType.Star)));
		dateRangeGrid.Margin = new Thickness(0d, 4d, 0d, 0d);
		dateRangeGrid.HeightRequest = 80d;
		dateRangeGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
		dateRangeGrid.ColumnSpacing = 0d;
		dateRangeGrid.RowSpacing = 0d;

		var startDateStack = new StackLayout();
		startDateStack.SetValue(Grid.RowProperty, 0);
		startDateStack.SetValue(Grid.ColumnProperty, 0);
		startDateStack.Orientation = StackOrientation.Vertical;
		startDateStack.Spacing = 4d;
		startDateStack.Padding = new Thickness(0d, 0d, 10d, 0d);

		var fromDateLabel = new Label();
		fromDateLabel.Text = "From Date";
		fromDateLabel.SetDynamicResource(VisualElement.StyleProperty, "BodyItemTextStyle");
		fromDateLabel.FontSize = 13d;
		fromDateLabel.VerticalOptions = LayoutOptions.Center;
		fromDateLabel.HorizontalOptions = LayoutOptions.Start;
		startDateStack.Children.Add(fromDateLabel);

		var startDateBorder = new Border();
		startDateBorder.SetDynamicResource(VisualElement.StyleProperty, "DataFormBorderlessEntryBorderStyle");
		startDateBorder.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(8d) };

		var startDateLayout = new Grid();
		startDateLayout.ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star));

		var startDateButton = new ImageButton();
		startDateButton.Source = ImageSource.FromFile("ic_dateblue.png");
		startDateButton.HeightRequest = 20d;
		startDateButton.SetValue(Grid.ColumnProperty, 0);
		startDateButton.Margin = new Thickness(8d, 0d);
		startDateButton.VerticalOptions = LayoutOptions.Center;
		startDateButton.HorizontalOptions = LayoutOptions.Start;
		startDateButton.BackgroundColor = Colors.Transparent;
		startDateButton.Clicked += OpenStartDate_Dialog;
		startDateLayout.Children.Add(startDateButton);

		startDatePicker.FontSize = 13d;
		startDatePicker.SetValue(Grid.ColumnProperty, 1);
		startDatePicker.HeightRequest = 40d;
		startDatePicker.HorizontalOptions = LayoutOptions.Start;
		startDatePicker.VerticalOptions = LayoutOptions.Center;
		startDatePicker.SetBinding(DatePicker.MinimumDateProperty, "MinDate");
		startDatePicker.Format = "dd-MMM-yyyy";
		startDatePicker.Margin = new Thickness(0d);
		startDatePicker.FontAttributes = FontAttributes.Bold;
		startDatePicker.SetBinding(DatePicker.MaximumDateProperty, new Binding("Date", source: endDatePicker));
		startDatePicker.SetBinding(DatePicker.DateProperty, "FromDate");
		startDatePicker.DateSelected += OnDateSelected;
		startDateLayout.Children.Add(startDatePicker);
		startDateBorder.Content = startDateLayout;
		startDateStack.Children.Add(startDateBorder);
		dateRangeGrid.Children.Add(startDateStack);

		var endDateStack = new StackLayout();
		endDateStack.SetValue(Grid.RowProperty, 0);
		endDateStack.SetValue(Grid.ColumnProperty, 1);
		endDateStack.Orientation = StackOrientation.Vertical;
		endDateStack.Spacing = 4d;

		var toDateLabel = new Label();
		toDateLabel.Text = "To Date";
		toDateLabel.SetDynamicResource(VisualElement.StyleProperty, "BodyItemTextStyle");
		toDateLabel.FontSize = 13d;
		toDateLabel.VerticalOptions = LayoutOptions.Center;
		toDateLabel.HorizontalOptions = LayoutOptions.Start;
		endDateStack.Children.Add(toDateLabel);

		var endDateBorder = new Border();
		endDateBorder.SetBinding(Border.StrokeProperty, new Binding(".", source: endDatePicker));
		endDateBorder.SetDynamicResource(VisualElement.StyleProperty, "DataFormBorderlessEntryBorderStyle");
		endDateBorder.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(8d) };

		var endDateLayout = new Grid();
		endDateLayout.ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star));

		var endDateButton = new ImageButton();
		endDateButton.Source = ImageSource.FromFile("ic_dateblue.png");
		endDateButton.HeightRequest = 20d;
		endDateButton.SetValue(Grid.ColumnProperty, 0);
		endDateButton.Margin = new Thickness(8d, 0d);
		endDateButton.VerticalOptions = LayoutOptions.Center;
		endDateButton.HorizontalOptions = LayoutOptions.Start;
		endDateButton.BackgroundColor = Colors.Transparent;
		endDateButton.Clicked += OpenEndDate_Dialog;
		endDateLayout.Children.Add(endDateButton);

		endDatePicker.SetValue(Grid.ColumnProperty, 1);
		endDatePicker.FontSize = 13d;
		endDatePicker.HeightRequest = 40d;
		endDatePicker.HorizontalOptions = LayoutOptions.Start;
		endDatePicker.VerticalOptions = LayoutOptions.Center;
		endDatePicker.SetBinding(DatePicker.MinimumDateProperty, new Binding("Date", source: startDatePicker));
		endDatePicker.Format = "dd-MMM-yyyy";
		endDatePicker.Margin = new Thickness(0d);
		endDatePicker.FontAttributes = FontAttributes.Bold;
		endDatePicker.SetBinding(DatePicker.DateProperty, "ToDate");
		endDatePicker.DateSelected += OnDateSelected;
		endDateLayout.Children.Add(endDatePicker);
		endDateBorder.Content = endDateLayout;
		endDateStack.Children.Add(endDateBorder);
		dateRangeGrid.Children.Add(endDateStack);
		filterGrid.Children.Add(dateRangeGrid);

		var comboBoxBorder = new Border();
		comboBoxBorder.SetValue(Grid.RowProperty, 1);
		comboBoxBorder.SetValue(Grid.ColumnSpanProperty, 2);
		comboBoxBorder.SetValue(Grid.ColumnProperty, 0);
		comboBoxBorder.Margin = new Thickness(0d);
		comboBoxBorder.Padding = new Thickness(0d);
		comboBoxBorder.SetDynamicResource(Border.StrokeProperty, "Gray-300");
		comboBoxBorder.HeightRequest = 40d;
		comboBoxBorder.HorizontalOptions = LayoutOptions.FillAndExpand;
		comboBoxBorder.VerticalOptions = LayoutOptions.FillAndExpand;
		comboBoxBorder.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(8d) };

		PayModeComboBox.SetDynamicResource(SfComboBox.StrokeProperty, "Gray-300");
		PayModeComboBox.SetBinding(SfComboBox.ItemsSourceProperty, "PayModes");
		PayModeComboBox.HorizontalOptions = LayoutOptions.FillAndExpand;
		PayModeComboBox.MaxDropDownHeight = 200d;
		PayModeComboBox.DisplayMemberPath = "DataDet";
		PayModeComboBox.SetBinding(SfComboBox.SelectedItemProperty, new Binding("SelectedFilter", BindingMode.TwoWay));
		PayModeComboBox.ShowBorder = false;
		PayModeComboBox.SetDynamicResource(SfComboBox.TextColorProperty, "Gray-900");
		comboBoxBorder.Content = PayModeComboBox;
		filterGrid.Children.Add(comboBoxBorder);

		var headerDivider = new HeaderDivider();
		headerDivider.SetValue(Grid.RowProperty, 2);
		headerDivider.SetValue(Grid.ColumnSpanProperty, 2);
		headerDivider.SetValue(Grid.ColumnProperty, 0);
		headerDivider.HeightRequest = 1d;
		headerDivider.Margin = new Thickness(0d, 8d);
		filterGrid.Children.Add(headerDivider);
		formGrid.Children.Add(filterGrid);

		var gridLayout = new Grid();
		gridLayout.SetValue(Grid.RowProperty, 1);
		gridLayout.RowSpacing = 0d;
		gridLayout.ColumnSpacing = 0d;
		gridLayout.VerticalOptions = LayoutOptions.FillAndExpand;
		gridLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
		gridLayout.RowDefinitions.Add(new RowDefinition(GridLength.Star));

		var memberAllData = new ListView();
		memberAllData.SetValue(Grid.RowProperty, 0);
		memberAllData.SetBinding(ListView.ItemsSourceProperty, "MemLedger");
		memberAllData.ItemTapped += (s, e) => ViewModel.ViewBillDetailCommand.Execute(e.Item);
		memberAllData.SetBinding(VisualElement.IsVisibleProperty, "IsNotBusy");
		memberAllData.VerticalOptions = LayoutOptions.FillAndExpand;
		memberAllData.HorizontalOptions = LayoutOptions.FillAndExpand;
		memberAllData.HasUnevenRows = true;
		memberAllData.SelectionMode = ListViewSelectionMode.None;
		memberAllData.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
		memberAllData.BackgroundColor = Colors.White;
		memberAllData.ItemTemplate = new DataTemplate(new MemberLedgerItemTemplateLoader { root = this }.LoadDataTemplate);
		gridLayout.Children.Add(memberAllData);

		var noRecordsFoundLayout = new StackLayout();
		noRecordsFoundLayout.SetValue(Grid.RowProperty, 0);
		noRecordsFoundLayout.SetBinding(VisualElement.IsVisibleProperty, "NoData");
		noRecordsFoundLayout.Spacing = 0d;
		noRecordsFoundLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
		noRecordsFoundLayout.VerticalOptions = LayoutOptions.FillAndExpand;

		var noRecordsFoundImage = new Image();
		noRecordsFoundImage.Source = ImageSource.FromFile("ic_nodata.png");
		noRecordsFoundImage.VerticalOptions = LayoutOptions.Center;
		noRecordsFoundImage.HorizontalOptions = LayoutOptions.FillAndExpand;
		noRecordsFoundImage.Aspect = Aspect.AspectFit;
		noRecordsFoundLayout.Children.Add(noRecordsFoundImage);

		var noRecordsFoundLabel = new Label();
		noRecordsFoundLabel.Text = "Transactions not found";
		noRecordsFoundLabel.SetDynamicResource(VisualElement.StyleProperty, "BodyItemTextStyle");
		noRecordsFoundLabel.FontSize = 20d;
		noRecordsFoundLabel.Margin = new Thickness(0d, 20d);
		noRecordsFoundLabel.VerticalOptions = LayoutOptions.Start;
		noRecordsFoundLabel.FontAttributes = FontAttributes.Bold;
		noRecordsFoundLabel.SetDynamicResource(Label.TextColorProperty, "FoodMenuBg");
		noRecordsFoundLabel.HorizontalOptions = LayoutOptions.Center;
		noRecordsFoundLayout.Children.Add(noRecordsFoundLabel);
		gridLayout.Children.Add(noRecordsFoundLayout);

		var busyLayout = new StackLayout();
		busyLayout.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
		busyLayout.SetValue(Grid.RowProperty, 0);
		busyLayout.HorizontalOptions = LayoutOptions.Center;
		busyLayout.VerticalOptions = LayoutOptions.Center;

		loadingGif.SetValue(CachedImage.SourceProperty, new global::FFImageLoading.Maui.ImageSourceConverter().ConvertFromInvariantString("loading.gif"));
		loadingGif.HeightRequest = 64d;
		loadingGif.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
		loadingGif.WidthRequest = 64d;
		loadingGif.HorizontalOptions = LayoutOptions.Center;
		loadingGif.VerticalOptions = LayoutOptions.Center;
		busyLayout.Children.Add(loadingGif);

		var busyLabel = new Label();
		busyLabel.Text = "Please wait....";
		busyLabel.SetValue(Label.TextColorProperty, Application.Current.Resources["Primary"]);
		busyLabel.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
		busyLabel.HorizontalTextAlignment = TextAlignment.Center;
#pragma warning disable CS0618
		busyLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
#pragma warning restore CS0618
		busyLayout.Children.Add(busyLabel);
		gridLayout.Children.Add(busyLayout);
		formGrid.Children.Add(gridLayout);

		frame.Content = formGrid;
		outerStack.Children.Add(frame);
		mainLayout.Children.Add(outerStack);
		Content = mainLayout;
	}
}
#pragma warning restore
