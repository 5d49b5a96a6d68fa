/*
 * Prepares the shared location wishlist view model for a new order and lets the user pick a POS
 * category. The constructor binds to the static MainViewModel, fills in the order details, clears
 * any earlier wishlist and shows or hides the pickup-time and table fields by order type. Tapping
 * a category marks it selected and opens the wishlist page modally.
 */
using CLUBAPP.Controls;
using CLUBAPP.ViewModels.FoodOrder;
using CLUBAPP.ViewModels.FoodOrder.ServiceLoc;
using Microsoft.Maui.Controls.Xaml;

namespace CLUBAPP.Views.FoodOrder.MultiPosOrders;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class FoodCategoryList_Loc : ContentPage
{
    WishlistViewModelLoc vm;
    private WishlistViewModelLoc ViewModel => vm ??= BindingContext as WishlistViewModelLoc;
    public FoodCategoryList_Loc(string loccode, string locname, string tableno, string ordertype, string deliverytype)
    {
        InitializeComponent();
        // The model is a static shared instance, so values set here stay in place across pages.
        BindingContext = FoodOrderBaseModelLoc.MainViewModel;
        ViewModel.LocCode = loccode;
        ViewModel.LocDesc = locname;
        ViewModel.TableNo = tableno;
        ViewModel.OrderType = ordertype;
        ViewModel.DeliveryType = deliverytype;
        try
        {
            ViewModel.WishlistDetails.Clear();
            ViewModel.UpdatePrice();

            if (ordertype == "Takeaway")
                ViewModel.ViewCustomPickupTime = true;
            else
            {
                ViewModel.ViewCustomPickupTime = false;
                // Resets a custom pickup time that an earlier Takeaway order may have left on the
                // shared model.
                ViewModel.IsCustomPickupTime = false;
            }
            // Exact, case-sensitive match.
            if (ordertype == "In Campus")
                ViewModel.ViewTableNo = true;
            else
                ViewModel.ViewTableNo = false;
        }
        catch (Exception ex)
        {

        }
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true stops the default back handling; the pop is not awaited.
        Shell.Current.Navigation.PopAsync();
        return true;
    }

    private async void MenuItem_Tapped(object sender, TappedEventArgs e)
    {
        Frame tappedFrame = (Frame)sender;
        if (tappedFrame != null)
        {
            var selectedMenuCategory = tappedFrame.BindingContext as Models.FoodOrder.FoodMenuAccordion.AccordionMenuPos;
            if (selectedMenuCategory == null) return;

            ViewModel.SelectedPos = selectedMenuCategory;
            ViewModel.SelectedPoscode = selectedMenuCategory.PosCode;
            // Highlight the selected category
            foreach (var item in ViewModel.CategoryMenulist)
            {
                // Only the tapped category stays selected.
                item.IsSelected = item.PosCode == selectedMenuCategory.PosCode;
            }

            var loccode = ViewModel.LocCode;
            var locname = ViewModel.LocDesc;
            var deliverytype = ViewModel.DeliveryType;
            var ordertype = ViewModel.OrderType;
            var tableno = ViewModel.TableNo;
            // The final false pushes the page without animation.
            await Application.Current.MainPage.Navigation.PushModalAsync(new OrderWishList_Loc(loccode, locname, tableno, ordertype, "", "", DateTime.Now.Date, "", "", deliverytype), false);
        }
    }
}
