/*
 * Prepares a shared wishlist view model for a food order at one location and lets the user pick a
 * menu category. The constructor binds MainViewModel, copies the location, table and order details
 * into it, empties the wishlist, refreshes the price and sets pickup-time and table-number
 * visibility by order type. Tapping a category marks the matching entries as selected and runs the
 * command that loads items for the chosen category.
 */
using CLUBAPP.Models.FoodOrder.FoodMenuAccordion;

using CLUBAPP.ViewModels.FoodOrder.FoodOrderAccordian;
using static CLUBAPP.ViewModels.FoodOrder.FoodOrderBaseModelAccordion;

namespace CLUBAPP.Views.FoodOrder.FoodOrderAccordian;

public partial class FoodCategoryList : ContentPage
{
    private WishlistViewModelAccordion vm;
    /// <summary>
    /// The cast is cached on first use, so the first read must come after BindingContext is
    /// assigned in the constructor.
    /// </summary>
    private WishlistViewModelAccordion ViewModel => vm ??= BindingContext as WishlistViewModelAccordion;
    public FoodCategoryList(string loccode, string locname, string tableno, string ordertype, string deliverytype)
    {
        InitializeComponent();
        BindingContext = MainViewModel;
        ViewModel.LocCode = loccode;
        ViewModel.LocDesc = locname;
        ViewModel.TableNo = tableno;
        ViewModel.OrderType = ordertype;
        ViewModel.DeliveryType = deliverytype;

        try
        {
            // Clearing comes before UpdatePrice so the price is refreshed from an empty wishlist.
            ViewModel.WishlistDetails.Clear();
            ViewModel.UpdatePrice();

            if (ordertype == "Takeaway")
            {
                ViewModel.ViewCustomPickupTime = true;
            }
            else
            {
                ViewModel.ViewCustomPickupTime = false;
                // Non-takeaway orders also reset IsCustomPickupTime so an earlier custom choice
                // does not carry into this order.
                ViewModel.IsCustomPickupTime = false;
            }

            if (ordertype == "In Campus")
            {
                ViewModel.ViewTableNo = true;
            }
            else
            {
                ViewModel.ViewTableNo = false;
            }
        }
        catch(Exception ex)
        {

        }
    }

    private void MenuItem_Tapped(object sender, TappedEventArgs e)
    {

        var tappedItem = (StackLayout)sender;

        if (tappedItem != null)
        {
            var tappedStack = tappedItem.BindingContext as AccordionMenuPos;
            if (tappedStack == null)
            {
                return;
            }

            ViewModel.SelectedPos = tappedStack;

            foreach (var item in ViewModel.CategoryMenulist)
            {
                // An empty PosCode on the tapped entry deselects every item, even items whose
                // PosCode is also empty.
                if (!string.IsNullOrEmpty(ViewModel.SelectedPos.PosCode) && item.PosCode == ViewModel.SelectedPos.PosCode)
                {
                    item.IsSelected = true;
                }
                else
                {
                    item.IsSelected = false;
                }
            }
            ViewModel.LoadItemFromCategoryFormCommand.Execute(false);
        }
    }
}
