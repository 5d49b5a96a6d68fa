using CLUBAPP.ViewModels.FoodOrder;

namespace CLUBAPP.Views.FoodOrder.MultiPosOrders;

/// <summary>
/// The cart of the outlet order flow: the lines of the shared order view model, their totals, the
/// pickup time and payment mode, and the place-order choices.
/// </summary>
public partial class CartPage_LocNew : ContentPage
{
    public CartPage_LocNew()
    {
        InitializeComponent();
        BindingContext = FoodOrderBaseModelLoc.MainViewModel;
        NavigationPage.SetHasNavigationBar(this, false);
    }
}
