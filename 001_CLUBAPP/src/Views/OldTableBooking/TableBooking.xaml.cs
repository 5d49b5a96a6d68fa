/*
 * Table booking page for a restaurant, built from its id, name and allowed day count, which go
 * into a new view model set as the binding context. The date and slot pickers write the choice
 * into the view model, clear any stale seat availability and ask the view model to reload it. On
 * appearing, booking dates load only if none are loaded yet. Saving checks connectivity, date,
 * slot and party size against available seats, submits through the view model and leaves the page
 * only on confirmation.
 */
using CLUBAPP.Models.OldTableBooking;
using CLUBAPP.ViewModels.OldTableBooking;

namespace CLUBAPP.Views.OldTableBooking;

public partial class TableBooking : ContentPage
{
	TableBookingViewModel vm;
	/// <summary>
	/// Caches the binding context cast; if the cast yields null, nothing is cached and the cast is
	/// retried on the next access.
	/// </summary>
	TableBookingViewModel ViewModel => vm ?? (vm = BindingContext as TableBookingViewModel);
    public TableBooking(int RestId, string RestName, int AllowedDays)
    {
        InitializeComponent();
        BindingContext = new TableBookingViewModel(RestId, RestName, AllowedDays);
        // A new date clears the slot picker, SlotId and seats, so a slot chosen for the previous
        // date cannot be submitted.
        PickerBookingDate.SelectedIndexChanged += (object sender, EventArgs e) => { if (PickerBookingDate.SelectedIndex != -1) { if (!(PickerBookingDate.SelectedItem is TableBookingDates item)) { return; } ViewModel.BookedDate = item.Bookingdate; PickerTimeSlot.SelectedIndex = -1; ViewModel.SlotId = 0; ViewModel.AvailableSeats = new Models.OldTableBooking.SeatsAvailable(); ViewModel.LoadAvailableDetailsCommand.Execute(false); } };
        // A new slot keeps the date but replaces the seat figures before they are reloaded.
        PickerTimeSlot.SelectedIndexChanged += (object sender, EventArgs e) => { if (PickerTimeSlot.SelectedIndex != -1) { if (!(PickerTimeSlot.SelectedItem is RestaurantSlotsApp item)) { return; } ViewModel.SlotId = item.SlotId; ViewModel.AvailableSeats = new Models.OldTableBooking.SeatsAvailable(); ViewModel.LoadAvailableDetailsCommand.Execute(false); } };
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Returning to the page keeps already loaded dates instead of fetching them again.
        if (ViewModel.BookingDates.Count == 0)
        {
            ViewModel.LoadSlotDetailsCommand.Execute(null);
        }
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
    async void SaveBooking_ClickedAsync(object sender, EventArgs e)
    {
        try
        {
            if (isConnection())
            {
                int availseats = ViewModel.AvailableSeats.AvailableSeats;
                // Party size sums all three counts; for example 2 members, 1 dependent and 1 guest
                // need at least 4 available seats.
                int TotalMember = ViewModel.TotalMember + ViewModel.TotalDependent + ViewModel.TotalGuest;
                if (PickerBookingDate.SelectedIndex == (-1))
                {
                    await DisplayAlert("Alert", "Please Select Day for booking!", "Ok");
                    PickerBookingDate.Focus();
                    return;
                }
                else if (ViewModel.SlotId <= 0)
                {
                    await DisplayAlert("Alert", "Please Select Booking Slot!", "Ok");
                    PickerTimeSlot.Focus();
                    return;
                }
                else if (TotalMember <= 0)
                {
                    await DisplayAlert("Alert", "Please provide Pax detail!", "Ok");
                    EntryTotalMember.Focus();
                    return;
                }
                else if (availseats < TotalMember)
                {
                    await DisplayAlert("Alert", availseats + " seats are available!", "Ok");
                    return;
                }
                else
                {
                    // Cleared first so that a true value left from an earlier attempt cannot pop
                    // the page.
                    ViewModel.Confirmed = false;
                    await ViewModel.ExecuteSubmitMemDetAsync();
                    if(ViewModel.Confirmed == true)
                    {
                        PickerBookingDate.SelectedIndex = -1;
                        PickerTimeSlot.SelectedIndex = -1;
                        await Navigation.PopAsync();
                    }
                }
            }
            else
            {
                await DisplayAlert("Alert", "Please check your internet connection!", "Ok");
                return;
            }
        }
        catch (Exception ex)
        {
            var msg = ex.Message;
            return;
        }
    }

    public bool isConnection()
    {
        // Only full Internet access counts as connected; constrained or local-only access is
        // treated as offline.
        if (Microsoft.Maui.Networking.Connectivity.Current.NetworkAccess != Microsoft.Maui.Networking.NetworkAccess.Internet)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
