/*
 * Code-behind for a page that shows one earlier order, picked by the order number passed to the
 * constructor. The constructor creates the view model and wraps the page in a control template
 * built in code: a title bar with a back button and list/grid toggle buttons, above a
 * ContentPresenter for the page's own content. It also assigns the item templates. The order is
 * fetched when the page appears, but only while the view model's PrevOrderDet collection is still
 * empty.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using CLUBAPP.ViewModels.FoodOrder.ServiceLoc;

namespace CLUBAPP.Views.FoodOrder.MultiPosOrders;

public partial class PrevOrderDetailView_Loc : ContentPage
{
	/// <summary>
	/// Yields null when BindingContext holds any other type; every member below dereferences it
	/// without a check.
	/// </summary>
	PrevOrderDetailViewModelLoc ViewModel => BindingContext as PrevOrderDetailViewModelLoc;

	public PrevOrderDetailView_Loc(int orderNo)
	{
		InitializeComponent();
		// The title bar with the back and layout buttons frames the page content.
		ControlTemplate = new ControlTemplate(LoadOrderDetailTemplate);
		// Only the order number is handed over here; the order data itself is fetched later in
		// OnAppearing.
		BindingContext = new PrevOrderDetailViewModelLoc(orderNo);
		BindableLayout.SetItemTemplate(PrevOrderLayout, new DataTemplate(LoadDataTemplate));
		ItemListView.ItemTemplate = new DataTemplate(new GridItemTemplateLoader(this).LoadDataTemplate);
	}

	protected override async void OnAppearing()
	{
		base.OnAppearing();
		// The load runs only while the collection is empty, so returning to the page keeps loaded
		// data, but a load that produced no rows is retried on each appearance.
		if (ViewModel.PrevOrderDet.Count == 0)
		{
			await ViewModel.LoadOrderAsync();
		}
	}

	void SetItemListLayout(object sender, EventArgs e)
	{
		// Both flags are set together so that exactly one of the two layouts is flagged at a time.
		ViewModel.ItemList = true;
		ViewModel.ItemGrid = false;
	}

	void SetItemGridLayout(object sender, EventArgs e)
	{
		ViewModel.ItemList = false;
		ViewModel.ItemGrid = true;
	}

	private object LoadOrderDetailTemplate()
	{
		var pageRootOfPrevOrderDetailView_Loc = new StackLayout();
		// The template gets its own name scope, so the names registered below resolve inside the
		// template rather than in the page's scope.
		var nameScope = new NameScope();
		NameScope.SetNameScope(pageRootOfPrevOrderDetailView_Loc, nameScope);

		var prevOrderTitleView = new global::CLUBAPP.Controls.TitleView();
		var backButton = new global::Syncfusion.Maui.Buttons.SfButton();
		var stacklayoutOfPriceTotalSection = new StackLayout();
		var listLayout = new global::Syncfusion.Maui.Buttons.SfButton();
		var gridLayout = new global::Syncfusion.Maui.Buttons.SfButton();
		var containerOfPrevOrderDetail = new ContentPresenter();

		((INameScope)nameScope).RegisterName("PrevOrderTitleView", prevOrderTitleView);
		// StyleId falls back to the registered name only when nothing has set it already.
		if (prevOrderTitleView.StyleId == null)
			prevOrderTitleView.StyleId = "PrevOrderTitleView";
		((INameScope)nameScope).RegisterName("backButton", backButton);
		if (backButton.StyleId == null)
			backButton.StyleId = "backButton";
		((INameScope)nameScope).RegisterName("ListLayout", listLayout);
		if (listLayout.StyleId == null)
			listLayout.StyleId = "ListLayout";
		((INameScope)nameScope).RegisterName("GridLayout", gridLayout);
		if (gridLayout.StyleId == null)
			gridLayout.StyleId = "GridLayout";

		pageRootOfPrevOrderDetailView_Loc.SetValue(StackBase.SpacingProperty, 0.0);

		prevOrderTitleView.SetValue(global::CLUBAPP.Controls.TitleView.TitleProperty, "Order Detail");
		prevOrderTitleView.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");

		backButton.SetBinding(global::Syncfusion.Maui.Core.ButtonBase.CommandProperty,
			new Binding("BindingContext.BackButtonCommand", source: FindByName("orderDetail")));
		backButton.SetValue(global::Syncfusion.Maui.Core.ButtonBase.CommandParameterProperty, backButton);
		backButton.SetValue(global::Syncfusion.Maui.Buttons.SfButton.CornerRadiusProperty, new Microsoft.Maui.CornerRadius(4.0));
		backButton.SetValue(VisualElement.StyleProperty, FindStaticResource("IconButtonStyle"));
		backButton.SetValue(global::Syncfusion.Maui.Core.ButtonBase.TextProperty, FindStaticResource("Back"));
		prevOrderTitleView.SetValue(global::CLUBAPP.Controls.TitleView.LeadingViewProperty, backButton);

		stacklayoutOfPriceTotalSection.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
		stacklayoutOfPriceTotalSection.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);

		// Pointing the button's BindingContext at the title view makes the OneWay IsVisible
		// binding follow the title view's own visibility; the grid button is wired the same way.
		listLayout.SetValue(BindableObject.BindingContextProperty, prevOrderTitleView);
		listLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisible", BindingMode.OneWay));
		listLayout.SetValue(VisualElement.StyleProperty, FindStaticResource("IconButtonStyle"));
		listLayout.SetValue(global::Syncfusion.Maui.Core.ButtonBase.TextProperty, FindStaticResource("ListIcon"));
		listLayout.Clicked += new System.EventHandler<System.EventArgs>(SetItemListLayout);
		stacklayoutOfPriceTotalSection.Children.Add(listLayout);

		gridLayout.SetValue(BindableObject.BindingContextProperty, prevOrderTitleView);
		gridLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisible", BindingMode.OneWay));
		gridLayout.SetValue(VisualElement.StyleProperty, FindStaticResource("IconButtonStyle"));
		gridLayout.SetValue(global::Syncfusion.Maui.Core.ButtonBase.TextProperty, FindStaticResource("GridIcon"));
		gridLayout.Clicked += new System.EventHandler<System.EventArgs>(SetItemGridLayout);
		stacklayoutOfPriceTotalSection.Children.Add(gridLayout);

		prevOrderTitleView.SetValue(global::CLUBAPP.Controls.TitleView.TrailingViewProperty, stacklayoutOfPriceTotalSection);

		pageRootOfPrevOrderDetailView_Loc.Children.Add(prevOrderTitleView);
		// The ContentPresenter is where the page's XAML content appears, below the title bar.
		pageRootOfPrevOrderDetailView_Loc.Children.Add(containerOfPrevOrderDetail);
		return pageRootOfPrevOrderDetailView_Loc;
	}

	/// <summary>
	/// Page resources are checked before application resources. A key found in neither returns
	/// null, and that null is then stored as the Style or Text value.
	/// </summary>
	private object FindStaticResource(string key)
	{
		if (Resources != null && Resources.TryGetValue(key, out var value))
			return value;
		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
			return value;
		return null;
	}
}
