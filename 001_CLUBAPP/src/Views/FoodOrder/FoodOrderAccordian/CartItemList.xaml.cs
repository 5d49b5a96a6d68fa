using CLUBAPP.ViewModels.FoodOrder;

namespace CLUBAPP.Views.FoodOrder.FoodOrderAccordian;

public partial class CartItemList : ContentPage
{
    private sealed partial class sv
    {
        /// <summary>
        /// Empty constructor: creating an sv sets no state and runs nothing.
        /// </summary>
        public sv()
        {
        }
    }

    /// <summary>
    /// Shows the shared cart of the outlet menu and brings its totals up to date.
    /// </summary>
    private Task LoadCartData()
    {
        BindingContext = FoodOrderBaseModelAccordion.MainViewModel;
        FoodOrderBaseModelAccordion.MainViewModel.UpdatePrice();
        return Task.CompletedTask;
    }
}
