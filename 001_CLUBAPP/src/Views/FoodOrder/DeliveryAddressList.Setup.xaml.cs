/*
 * Builds the page's title bar in code and keeps its address list current. The constructor binds
 * the page to the shared food-order view model, and each appearance reloads the addresses. Each
 * nested loader holds the page in root and builds one template from it on demand. The back
 * button's command is found through the page's binding context.
 */
using Microsoft.Maui.Controls.Internals;
using CLUBAPP.ViewModels.FoodOrder;
using View = Microsoft.Maui.Controls.View;
using Syncfusion.Maui.Buttons;
using CLUBAPP.Controls;

namespace CLUBAPP.Views.FoodOrder;

public partial class DeliveryAddressList : ContentPage
{
	DeliveryAddressList MyAdressPage;
	Syncfusion.Maui.ListView.SfListView myAddress;
	SfButton addCardButton;
	Syncfusion.Maui.Inputs.SfComboBox PaymentTypePicker;
	FFImageLoading.Maui.CachedImage loadingGif;

	public DeliveryAddressList()
	{
		InitializeComponent();
		// The view model is static and shared, so every instance of this page sees the same
		// address data.
		BindingContext = FoodOrderBaseModel.MainViewModel;
		Shell.SetBackButtonBehavior(this, new BackButtonBehavior
		{
			IsVisible = false, // Hides the default back button
		});
    }

	/// <summary>
	/// The list is reloaded each time the page shows, so an address added or edited on a page
	/// opened from here appears on return.
	/// </summary>
	protected override void OnAppearing()
	{
		base.OnAppearing();
		FoodOrderBaseModel.MainViewModel.LoadAddressCommand.Execute(false);
	}

	/// <summary>
	/// Loaders of the page's title bar, its address card and its selected address card.
	/// </summary>
	sealed class PageControlTemplateLoader
	{
		/// <summary>
		/// Root must be set before LoadDataTemplate runs, or the call throws a
		/// NullReferenceException.
		/// </summary>
		internal DeliveryAddressList root;
		internal object LoadDataTemplate() => root.CreateTitleTemplate().CreateContent();
	}

	sealed class AddressItemTemplateLoader
	{
		internal DeliveryAddressList root;
		internal object LoadDataTemplate() => root.LoadAddressItemTemplate();
	}

	sealed class SelectedAddressTemplateLoader
	{
		internal DeliveryAddressList root;
		/// <summary>
		/// The selected card reuses the address item template, with the page as its parent value
		/// and the page's name scope as its outermost scope.
		/// </summary>
		internal object LoadDataTemplate() =>
			new AddressItemTemplate { parentValues = new object[] { root }, _scope0 = NameScope.GetNameScope(root) }.LoadDataTemplate();
	}

	private sealed partial class AddressItemTemplate
	{
		internal object[] parentValues;
		internal INameScope _scope42, _scope26, _scope17, _scope11, _scope0;
	}

	private ControlTemplate CreateTitleTemplate()
	{
		return new ControlTemplate(() =>
		{
			var titleLayout = new StackLayout
			{
				StyleId = "titleLayout",
				Spacing = 0
			};

			var titleView = new TitleView();
			titleView.SetValue(TitleView.TitleProperty, "Select Address");

			var backButton = new SfButton
			{
				StyleId = "backButton"
			};
			// Because the binding's source is the page, the command follows any later change to
			// BindingContext.
			backButton.SetBinding(SfButton.CommandProperty, new Binding("BindingContext.BackButtonCommand", source: this));
			backButton.CommandParameter = backButton;

			object iconButtonStyle = null;
			// Page resources are searched first, then application resources; the == true
			// comparison treats a null Application.Current as not found.
			if (Resources.TryGetValue("IconButtonStyle", out iconButtonStyle)
				|| Microsoft.Maui.Controls.Application.Current?.Resources.TryGetValue("IconButtonStyle", out iconButtonStyle) == true)
			{
				// If the resource is not a Style, the cast yields null and the button has no
				// style.
				backButton.Style = iconButtonStyle as Style;
			}

			backButton.SetDynamicResource(SfButton.TextProperty, "Back");

			titleView.SetValue(TitleView.LeadingViewProperty, backButton);

			titleLayout.Children.Add(titleView);
			// The presenter places the page's own content below the title view.
			titleLayout.Children.Add(new ContentPresenter());

			return titleLayout;
		});
	}
}
