/*
 * Shows a MAUI page of food-order choices and routes each tap by comparing the tapped label's text
 * with strings held on its view model. The constructor creates that view model as the binding
 * context, and a lazily cached property reads it back. On appearing, the page asks the view model
 * to load the order setup if none is loaded yet. Every navigation path first checks for internet
 * access and shows an alert when there is none.
 */
using CLUBAPP.ViewModels.FoodOrder.ServiceLoc;
using CLUBAPP.Views.FoodOrder.MultiPosOrders;
using FFImageLoading;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;

namespace CLUBAPP.Views.FoodOrder.FoodOrderAccordian;

public partial class FoodOrderMainMenu_Accordion : ContentPage
{

    public FoodOrderMainMenu_Accordion()
    {
        InitializeComponent();
        BindingContext = new FoodOrderMainMenuViewModelLoc();
    }
    FoodOrderMainMenuViewModelLoc vm;

    FoodOrderMainMenuViewModelLoc ViewModel
    {
        // Caches the cast on first read; if BindingContext is not this view model type, vm stays
        // null and the cast is tried again on the next read.
        get { return vm ?? (vm = BindingContext as FoodOrderMainMenuViewModelLoc); }
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Runs the load command only while no setup is held, so showing the page again does not
        // reload it.
        if (ViewModel.OrderSetup == null)
        {
            ViewModel.LoadFoodOrderSetupCommand.Execute(false);
        }

    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    /// <summary>
    /// Navigate to pages
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>

    async void ViewBookingList(object sender, EventArgs e)
    {
        // Any exception from navigation or the alert is swallowed, leaving the user on this page
        // with no message.
        try
        {

            if (isConnection())
            {
                await Application.Current.MainPage.Navigation.PushModalAsync(new PrevOrderList_Loc());
            }
            else
            {
                await DisplayAlert("Alert", "Internet connection is not available!", "OK");
            }
        }
        catch
        {

        }
    }


    async void FoodMenu_Clicked(Object sender, TappedEventArgs e)
    {
        StackLayout currBtn = sender as StackLayout;
        if (currBtn != null)
        {

            // Expects the tapped StackLayout to hold a Label as its second child; that label's
            // text, not the sender, picks the branch.
            var cuGR = currBtn.Children[1] as Label;
            string CuGText = cuGR.Text;
            if (isConnection())
            {
                if (CuGText == ViewModel.TakeAwayLoc)
                {
                    if (ViewModel.OrderSetup != null && !string.IsNullOrEmpty(ViewModel.OrderSetup.OrderType))
                    {
                        var OType = ViewModel.OrderSetup.OrderType;
                    }
                    // A known takeaway location name leads to loading the POS list; without one,
                    // the setup is loaded again instead.
                    if (ViewModel.TakeawayLocation != null && !string.IsNullOrEmpty(ViewModel.TakeawayLocation.LocName))
                    {
                        ViewModel.LoadFoodOrderAccordionPosCommand.Execute(false);
                    }
                    else
                    {
                        ViewModel.LoadFoodOrderSetupCommand.Execute(false);
                    }
                }
                else if (CuGText == ViewModel.InCampusLoc)
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new TableQrCodeReader_Accordion());
                }
                else if (CuGText == ViewModel.PreviousOrder)
                {
                    // Wrapping in a NavigationPage gives the modal its own navigation stack,
                    // whereas ViewBookingList pushes the same list page unwrapped.
                    NavigationPage nv = new NavigationPage(new PrevOrderList_Loc());
                    await Application.Current.MainPage.Navigation.PushModalAsync(nv);
                }
                else if (CuGText == ViewModel.FoodMenu)
                {
                    NavigationPage nv = new NavigationPage(new Views.HomeViews.ClubFoodMenuPdf());
                    await Application.Current.MainPage.Navigation.PushModalAsync(nv);
                }
            }
            else
            {
                await DisplayAlert("Alert", "Internet connection is not available!", "OK");
            }
        }

    }
    public bool isConnection()
    {

        // Only NetworkAccess.Internet counts as connected; ConstrainedInternet, Local, None and
        // Unknown all return false.
        if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return false; }
        else
            return true;
    }
}
