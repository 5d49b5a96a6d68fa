/*
 * Code-behind for a table booking page that hands nearly all work to a TableBookingViewModel,
 * which the constructor sets as BindingContext. UI events from restaurant radio buttons, the date
 * picker, the tab view, the search, cancel and back buttons and the terms popup become view model
 * property changes or command executions. The restaurant list loads on appearing, but only while
 * it is still empty. A secondary toolbar item opens the booking history page, and tapping a
 * booking image opens it in a full-screen modal.
 */
using CLUBAPP.Controls;
using CLUBAPP.Extensions;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.Pages;
using CLUBAPP.Services;
using CLUBAPP.ViewModels;
using FFImageLoading.Maui;
using Microsoft.Maui.Networking;
using Syncfusion.Maui.TabView;

namespace CLUBAPP.Views.HomeViews;

public partial class TableBookingLoc : ContentPage
{
    private TableBookingViewModel? vm;
    /// <summary>
    /// Casts BindingContext once and caches it; if the cast yields null, nothing is cached and the
    /// cast is retried on the next access.
    /// </summary>
    private TableBookingViewModel? ViewModel => vm ?? (vm = BindingContext as TableBookingViewModel);

    public TableBookingLoc()
    {
        InitializeComponent();
        BindingContext = new TableBookingViewModel();

        var myBookingsItem = new ToolbarItem { Text = "My Bookings", Order = ToolbarItemOrder.Secondary, Priority = 0 };
        ToolbarItems.Add(myBookingsItem);
        myBookingsItem.Clicked += OnToolBarItemClicked;
    }

    private async void OnToolBarItemClicked(object? sender, EventArgs e)
    {
        // The item is matched by its Text, so the label set in the constructor and this string
        // must stay identical.
        if ((sender as ToolbarItem)!.Text == "My Bookings")
        {
            await NavigationService.PushAsync(Navigation, new TableBookingLoc_History(), false);
        }
    }

    protected override bool OnBackButtonPressed()
    {
        Shell.Current.Navigation.PopAsync();
        // Returning true suppresses the default back handling, so the page is popped only through
        // the Shell navigation call above.
        return true;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Load data ONLY on first appearance if not already loaded
        if (ViewModel!.RestaurantList.Count == 0)
        {
            ViewModel.LoadRestaurantListCommand.Execute(null);
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

    }

    private async void ButTableSearch_Clicked(object sender, EventArgs e)
    {
        var cardCode = ViewModel!.UserCardCode;
        // Only card codes ending in "00" may search for a slot; for example, "12345600" proceeds
        // and "12345601" gets the dependents alert.
        if (cardCode.Substring(cardCode.Length - 2) == "00")
        {
            ViewModel.ValidateTableSlotCommand.Execute(null);
        }
        else
        {
            await DisplayAlert("Alert", "Dependents are not allowed to book tables!", "Ok");
        }
    }

    private void LocationSelection_Event(object sender, Syncfusion.Maui.Buttons.CheckedChangedEventArgs e)
    {
        if (e.CurrentItem is Syncfusion.Maui.Buttons.SfRadioButton rb)
        {
            var restaurant = rb.BindingContext as TableBookingLocationApp;

            if (restaurant == null) return;
            ViewModel!.SelectedRestaurant = restaurant;

        }
    }

    private void OnDateSelected(object sender, DateChangedEventArgs e)
    {
        // Clears the chosen slot, the seat availability and the slot list before reloading, so a
        // slot picked for the previous date cannot carry over to the new one.
        PickerTimeSlot.SelectedIndex = -1;
        ViewModel!.SlotId = 0;
        ViewModel.AvailableSeats = new SeatsAvailable();
        ViewModel.SlotList.Clear();
        ViewModel.LoadTimeSlotsCommand.Execute(false);
    }

    private void ButBookTableBack_Clicked(object sender, EventArgs e)
    {
        ViewModel!.IsTableSearch = true;
    }

    public bool isConnection()
    {
        var accessType = Connectivity.Current.NetworkAccess;
        if (accessType == NetworkAccess.Internet)
            return true;
        else
            return false;
    }

    private void Handle_TabSelectionChanged(object sender, TabSelectionChangedEventArgs e)
    {
        // Index 1 is the second tab, and previous bookings are reloaded every time it is selected.
        if (e.NewIndex == 1)
        {
            ViewModel!.LoadPreviousBookingsCommand.Execute(false);
        }
    }

    private void PaymentType_SelectionChanged(object sender, Syncfusion.Maui.Inputs.SelectionChangedEventArgs e)
    {

    }

    private void UpcomingBooking_Clicked(object sender, EventArgs e)
    {
        // The button's CommandParameter carries the booking to cancel; any other value returns
        // early without cancelling.
        var validationResult = ((ImageButton)sender).CommandParameter as TableBookingDetailLocApp;
        if (validationResult == null) return;
        ViewModel!.CancelBookingCommand.Execute(validationResult);
    }

    private async void ViewFullImage(object sender, TappedEventArgs e)
    {
        try
        {
            // Relies on the tapped Image having its TapGestureRecognizer first, with the booking
            // as its CommandParameter.
            var tap = (((sender as Image)!.GestureRecognizers[0]) as TapGestureRecognizer)!;
            var TBDetails = tap.CommandParameter as TableBookingDetailLocApp;
            if (TBDetails != null && TBDetails.RestImage != null)
            {
                //source already stored in the model as imagesource
                var imageSource = TBDetails.RestPhoto;
                var restName = TBDetails.RestName;
                await Application.Current!.MainPage!.Navigation.PushModalAsyncSingle(new ImageScreenNew(imageSource!, restName), false);
            }
        }
        catch
        {

        }
    }

    private async void CompletedBooking_Clicked(object sender, EventArgs e)
    {

    }

    private void PopupTermConditions_Closed(object sender, EventArgs e)
    {

        ViewModel!.CloseTermConditionsPopupCommand.Execute(null);
    }

    private async void CloseTermCondions_Clicked(object sender, EventArgs e)
    {
        ViewModel!.CloseTermConditionsPopupCommand.Execute(null);
        // Besides closing the popup, this leaves the booking page.
        await Navigation.PopAsync();
    }

    private void AcceptAndContinue_Clicked(object sender, EventArgs e)
    {
        // The popup closes only once the terms are accepted; otherwise the click does nothing.
        if (ViewModel!.TermsAccepted == true)
        {
            ViewModel!.CloseTermConditionsPopupCommand.Execute(null);
        }

    }
}
