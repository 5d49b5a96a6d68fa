/*
 * Code-behind for an address selection page. The constructor binds the page to the static main
 * food-order view model, and each appearance reloads its addresses. The nested loader classes keep
 * a reference to the page as root. The title bar loader calls back into the page to build a layout
 * with a titled bar, a back button and the page content beneath it.
 */
namespace CLUBAPP.Views.FoodOrder.MultiPosOrders;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Syncfusion.Maui.Buttons;
using CLUBAPP.Controls;

public partial class DeliveryAddressList_Loc
{
    DeliveryAddressList_Loc MyAdressPage;
    Syncfusion.Maui.ListView.SfListView myAddress;
    SfButton addCardButton;
    Syncfusion.Maui.Inputs.SfComboBox PaymentTypePicker;
    FFImageLoading.Maui.CachedImage loadingGif;

    public DeliveryAddressList_Loc()
    {
        InitializeComponent();
        // The page binds to this static model rather than to a new instance, so state set on that
        // same model elsewhere shows up here.
        BindingContext = ViewModels.FoodOrder.FoodOrderBaseModelLoc.MainViewModel;
    }

    /// <summary>
    /// The list is reloaded each time the page shows, so an address added or edited on a page
    /// opened from here appears on return.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();
        ViewModels.FoodOrder.FoodOrderBaseModelLoc.MainViewModel.LoadAddressCommand.Execute(false);
    }

    /// <summary>
    /// Loader of the page's control template: the title bar above the page content.
    /// </summary>
    private sealed class TitleBarTemplateLoader
    {
        internal object[] parentValues;
        internal DeliveryAddressList_Loc root;

        /// <summary>
        /// Each call builds a fresh title layout through the owning page.
        /// </summary>
        internal object LoadDataTemplate() => root.CreateTitleLayout();
    }

    private sealed partial class AddressCardTemplateLoader
    {
        internal object[] parentValues;
        internal DeliveryAddressList_Loc root;
        INameScope _scope0, _scope12, _scope18, _scope27, _scope43;
    }

    private sealed partial class SelectedAddressCardTemplateLoader
    {
        internal object[] parentValues;
        internal DeliveryAddressList_Loc root;
    }

    private View CreateTitleLayout()
    {
        var titleLayout = new StackLayout
        {
            StyleId = "titleLayout",
            Spacing = 0d,
        };
        var nameScope = new NameScope();
        // The layout gets its own name scope, so names registered here resolve within the
        // template.
        NameScope.SetNameScope(titleLayout, nameScope);
        ((INameScope)nameScope).RegisterName("titleLayout", titleLayout);

        var backButton = new SfButton
        {
            StyleId = "backButton",
        };
        ((INameScope)nameScope).RegisterName("backButton", backButton);

        // The command is read from the BindingContext of the element named MyAdressPage, and the
        // button passes itself as the parameter.
        backButton.SetBinding(SfButton.CommandProperty, new Binding("BindingContext.BackButtonCommand", source: this.FindByName("MyAdressPage")));
        backButton.CommandParameter = backButton;

        object iconButtonStyle;
        // Page resources are searched first, then application resources. If neither holds the key,
        // the 'as' cast leaves Style null.
        if (!Resources.TryGetValue("IconButtonStyle", out iconButtonStyle))
        {
            Application.Current.Resources.TryGetValue("IconButtonStyle", out iconButtonStyle);
        }

        backButton.Style = iconButtonStyle as Style;
        backButton.SetDynamicResource(SfButton.TextProperty, "Back");

        var titleView = new TitleView();
        titleView.SetValue(TitleView.TitleProperty, "Select Address");
        titleView.SetValue(TitleView.LeadingViewProperty, backButton);

        titleLayout.Children.Add(titleView);
        // Marks where the page's own content appears, below the title bar.
        titleLayout.Children.Add(new ContentPresenter());
        return titleLayout;
    }
}
