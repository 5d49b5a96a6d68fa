/*
 * Backs a food menu page that binds to a shared main view model, hides the navigation bar, and
 * sends user input into that view model. A category tap, from the list or from a tapped layout,
 * sets SelectedPos, updates the selection flags in CategoryMenulist and reruns LoadItemCommand.
 * The veg and non-veg switches set their filter flag and reload in the same way. The cart buttons
 * open a modal cart page or run the view model's popup commands.
 */
using CLUBAPP.ViewModels.FoodOrder.FoodOrderAccordian;
using CLUBAPP.Models.FoodOrder.FoodMenuAccordion;
using CLUBAPP.ViewModels.FoodOrder;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.ListView;
using CLUBAPP.Models.FoodOrder;

namespace CLUBAPP.Views.FoodOrder.FoodOrderAccordian;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class FoodItemsList : ContentPage
{
    WishlistViewModelAccordion vm;
    /// <summary>
    /// Casts BindingContext on first access and caches the result, so a later BindingContext change
    /// is not seen; a failed cast leaves vm null and is retried on the next access.
    /// </summary>
    WishlistViewModelAccordion ViewModel => vm ?? (vm = (BindingContext as WishlistViewModelAccordion));
    
    public FoodItemsList()
    {
        InitializeComponent();
        var baseVM = FoodOrderBaseModelAccordion.MainViewModel;
        this.BindingContext = baseVM;
        NavigationPage.SetHasNavigationBar(this, false);
    }

    private void SfLVCategoryList_ItemTapped(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
    {
        AccordionMenuPos selectedItem = e.DataItem as AccordionMenuPos;
        if (selectedItem == null)
            return;

        ViewModel.SelectedPos = selectedItem;
        // Marks each entry whose PosCode matches as selected and clears the rest; an empty
        // SelectedPos PosCode leaves every entry cleared.
        foreach (var item in ViewModel.CategoryMenulist)
        {
            if (!string.IsNullOrEmpty(ViewModel.SelectedPos.PosCode) && item.PosCode == ViewModel.SelectedPos.PosCode)
            {
                item.IsSelected = true;
            }
            else
            {
                item.IsSelected = false;
            }
        }
        // The item list is reloaded only after the selection flags are set.
        ViewModel.LoadItemCommand.Execute(false);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    private void VegSfSwitch_StateChanged(object sender, SwitchStateChangedEventArgs e)
    {
        ViewModel.IsVeg = e.NewValue.Value;
        ViewModel.LoadItemCommand.Execute(false);
    }

    private void NonVegSfSwitch_StateChanged(object sender, SwitchStateChangedEventArgs e)
    {
        ViewModel.IsNonVeg = e.NewValue.Value;
        ViewModel.LoadItemCommand.Execute(false);
    }

    void MenuItem_Tapped(object sender, TappedEventArgs e)
    {
        // The direct cast throws for a sender that is not a StackLayout, so the null check covers
        // only a null sender.
        var layout = (StackLayout)sender;

        if (layout != null)
        {
            var selectedPos = (layout.BindingContext as AccordionMenuPos);
            if (selectedPos == null)
                return;

            ViewModel.SelectedPos = selectedPos;
            foreach (var item in ViewModel.CategoryMenulist)
            {
                if (!string.IsNullOrEmpty(ViewModel.SelectedPos.PosCode) && item.PosCode == ViewModel.SelectedPos.PosCode)
                {
                    item.IsSelected = true;
                }
                else
                {
                    item.IsSelected = false;
                }
            }
            ViewModel.LoadItemCommand.Execute(false);
        }
    }

    private async void OpenCart_Clicked(object sender, EventArgs e)
    {
        // The cart page is pushed modally on the application's main page rather than on this
        // page's own navigation.
        await App.Current.MainPage.Navigation.PushModalAsync(new CartItemList());
    }

    private void PopupCartDetail_Closed(object sender, EventArgs e)
    {
        ViewModel.PopupCartDetailCloseCommand.Execute(null);
    }

    private void OpenCartItemPopup_Clicked(object sender, TappedEventArgs e)
    {
        ViewModel.ViewPopupCartDetailCommand.Execute(null);
    }
}
