using CLUBAPP.ViewModels.FoodOrder;

namespace CLUBAPP.Views.FoodOrder.MultiPosOrders;

/// <summary>
/// Filter page of the home-delivery menu: ticks the item filters of its shared view model;
/// closing it reloads the items with the ticked filters.
/// </summary>
public partial class FoodMenu_ItemFilter_Loc : ContentPage
{
    public FoodMenu_ItemFilter_Loc()
    {
        InitializeComponent();
        BindingContext = FoodMenuHomeDeliveryLoc.MainViewModel;
        NavigationPage.SetHasNavigationBar(this, false);
    }
}
