using CLUBAPP.ViewModels.FoodOrder;

namespace CLUBAPP.Views.FoodOrder.MultiPosOrders;

/// <summary>
/// Filter page of the outlet item list: ticks the item filters of the shared order view model;
/// closing it reloads the items with the ticked filters.
/// </summary>
public partial class WishlistItemFilterLoc : ContentPage
{
    public WishlistItemFilterLoc()
    {
        InitializeComponent();
        BindingContext = FoodOrderBaseModelLoc.MainViewModel;
        NavigationPage.SetHasNavigationBar(this, false);
    }

    /// <summary>Tapping a filter's row ticks or unticks it.</summary>
    void Filter_Tapped(object sender, TappedEventArgs e)
    {
        if (((BindableObject)sender).BindingContext is Models.FoodOrder.ServiceLoc.ItemFilterModel filter)
            filter.IsSelected = !filter.IsSelected;
    }
}
