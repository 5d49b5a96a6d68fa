/*
 * Drives the room booking page for club members and their guests. It makes its own view model and
 * reloads room availability when the page appears, when the member/guest segment changes and when
 * a date is picked. The search button checks the dates, the guest details, the room type and the
 * requested room count against the chosen type's limit, then moves the view model out of search
 * mode. The book button runs the same checks plus payment mode and network access, then opens a
 * server payment URL in a web view page. Other handlers keep view model selections in step with
 * the combo boxes and open detail, cancellation and full-image pages for listed bookings.
 */
using System;
using System.Linq;
using FFImageLoading.Maui;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Syncfusion.Maui.Inputs;
using Microsoft.Maui.Networking;
using Syncfusion.Maui.ListView;

using CLUBAPP.ViewModels;
using CLUBAPP.Models;
using CLUBAPP.Views;
using CLUBAPP.Services;
using CLUBAPP.Extensions;
using CLUBAPP.Helpers;
using CLUBAPP.Pages;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.TabView;

namespace CLUBAPP.Views.RoomBooking;


[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class RoomBooking_Nw : ContentPage
{
    /// <summary>
    /// Holds the view model once it has been looked up, so the BindingContext cast runs only once.
    /// </summary>
    RoomBookingModelViewNw vm;
    /// <summary>
    /// Reads the view model from BindingContext on first use and keeps it. If BindingContext were
    /// replaced later, this would still return the first instance.
    /// </summary>
    private RoomBookingModelViewNw ViewModel => vm ??= BindingContext as RoomBookingModelViewNw;

    public RoomBooking_Nw()
    {
       
        InitializeComponent();
        // Set after InitializeComponent, so the XAML bindings and every handler below work against
        // this one instance.
        BindingContext = new RoomBookingModelViewNw();
        segmentedControl.SelectionChanged += Segment_SelectionChanged;
        // The toolbar entry is built in code. OnToolBarItemClicked recognises it by its Text, so a
        // change to the text must also be made in that comparison.
        ToolbarItem myBookings = new ToolbarItem
        {
            Text = "My Bookings",
            Order = ToolbarItemOrder.Primary,
            Priority = 0
        };
        ToolbarItems.Add(myBookings);
        myBookings.Clicked += OnToolBarItemClicked;
    }

    async void OnToolBarItemClicked(object sender, EventArgs e)
    {
        var menuitem = (ToolbarItem)sender;

        if (menuitem.Text == "My Bookings")
        {
            await Helpers.NavigationService.PushAsync(Navigation, new RoombookingHistory(), false);
        }
    }

    /// <summary>
    /// Pops through Shell and returns true, so the platform's default back handling does not pop a
    /// second time. The pop is not awaited.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        Shell.Current.Navigation.PopAsync();
        return true;
    }

    /// <summary>
    /// The checks run in order, and only the first one that fails shows an alert. For example, a
    /// From date before today stops at the first alert, even if guest details are also missing.
    /// </summary>
    private async void ButRoomSearch_Clicked(object sender, EventArgs e)
    {
        if (ViewModel.FromDate.Date < ViewModel.TodaysDate.Date)
        {
            await DisplayAlert("Alert", "From date can't be less than " + ViewModel.TodaysDate.ToString("dd-MMM-yyyy"), "Ok");
        }
        else if (ViewModel.ToDate.Date < ViewModel.FromDate.Date)
        {
            await DisplayAlert("Alert", "From date can't be less than to date!", "Ok");
        }
        else if (ViewModel.GuestTypeCode == "GUEST" && string.IsNullOrEmpty(ViewModel.GuestName))
        {
            await DisplayAlert("Alert", "Please provide guest name!", "Ok");
        }
        else if (ViewModel.GuestTypeCode == "GUEST" && string.IsNullOrEmpty(ViewModel.GuestCity))
        {
            await DisplayAlert("Alert", "Please provide city arriving from!", "Ok");
        }
        else if (ViewModel.GuestTypeCode == "GUEST" && string.IsNullOrEmpty(ViewModel.GuestCellNo))
        {
            await DisplayAlert("Alert", "Please provide contact no. of guest!", "Ok");
        }
        else if (ViewModel.GuestTypeCode == "GUEST" && ViewModel.GuestCellNo.Length < 10)
        {
            await DisplayAlert("Alert", "Please provide valid 10 digit contact no. of guest!", "Ok");
        }
        else if (string.IsNullOrEmpty(ViewModel.RoomTypeCode))
        {
            await DisplayAlert("Alert", "Please select room type to book!", "Ok");
        }
        else if (ViewModel.TotBookedRooms <= 0)
        {
            await DisplayAlert("Alert", "Invalid value for total booked rooms!", "Ok");
        }
        else if (ViewModel.RoomStatusList.Count <= 0)
        {
            await DisplayAlert("Alert", "Room details not found, please try again!", "Ok");
        }
        else
        {
            try
            {
                var selectedroom = ViewModel.SelectedRoomType;
                if (selectedroom == null)
                {
                    await DisplayAlert("Alert", "Please select room type!", "Ok");
                    return;
                }
                // A positive BookingAllowed is the cap; otherwise Available is. With
                // BookingAllowed 2, Available 5 and 3 requested, the alert reads "Only 2 rooms can
                // be booked!". With BookingAllowed 0, Available 4 and 5 requested, it reads "Only
                // 4".
                if (selectedroom.BookingAllowed > 0)
                {
                    if (ViewModel.TotBookedRooms > selectedroom.BookingAllowed)
                    {
                        await DisplayAlert("Alert", "Only " + selectedroom.BookingAllowed + " rooms can be booked!", "Ok");
                        return;
                    }
                }
                else
                {
                    if (ViewModel.TotBookedRooms > selectedroom.Available)
                    {
                        await DisplayAlert("Alert", "Only " + selectedroom.Available + " rooms can be booked!", "Ok");
                        return;
                    }
                }
                // Amounts are reset before leaving search mode, so the next view does not show
                // totals from an earlier search.
                ViewModel.ResetBookingAmounts();
                ViewModel.IsRoomSearch = false;
            }
            catch (Exception ex)
            {
                // The message is kept only in a local, so no alert is shown when this fails.
                string message = ex.Message;
            }
        }
    }

    private void ButBookRoomBack_Clicked(object sender, EventArgs e)
    {
        // Returns to search mode without clearing the entered details.
        ViewModel.IsRoomSearch = true;
    }

    /// <summary>
    /// Repeats the search checks and adds a payment-mode check before the room-count check. These
    /// must run again here because the values may have changed since the search.
    /// </summary>
    private async void ButBookRoom_Clicked(object sender, EventArgs e)
    {
        if (ViewModel.FromDate.Date < ViewModel.TodaysDate.Date)
        {
            await DisplayAlert("Alert", "From date can't be less than " + ViewModel.TodaysDate.ToString("dd-MMM-yyyy"), "Ok");
        }
        else if (ViewModel.ToDate.Date < ViewModel.FromDate.Date)
        {
            await DisplayAlert("Alert", "From date can't be less than to date!", "Ok");
        }
        else if (ViewModel.GuestTypeCode == "GUEST" && string.IsNullOrEmpty(ViewModel.GuestName))
        {
            await DisplayAlert("Alert", "Please provide guest name!", "Ok");
        }
        else if (ViewModel.GuestTypeCode == "GUEST" && string.IsNullOrEmpty(ViewModel.GuestCity))
        {
            await DisplayAlert("Alert", "Please provide city arriving from!", "Ok");
        }
        else if (ViewModel.GuestTypeCode == "GUEST" && string.IsNullOrEmpty(ViewModel.GuestCellNo))
        {
            await DisplayAlert("Alert", "Please provide contact no. of guest!", "Ok");
        }
        else if (ViewModel.GuestTypeCode == "GUEST" && ViewModel.GuestCellNo.Length < 10)
        {
            await DisplayAlert("Alert", "Please provide valid 10 digit contact no. of guest!", "Ok");
        }
        else if (string.IsNullOrEmpty(ViewModel.RoomTypeCode))
        {
            await DisplayAlert("Alert", "Please select room type to book!", "Ok");
        }
        else if (string.IsNullOrEmpty(ViewModel.SelectedPaymentType))
        {
            await DisplayAlert("Alert", "Please select payment mode to book!", "Ok");
        }
        else if (ViewModel.TotBookedRooms <= 0)
        {
            await DisplayAlert("Alert", "Invalid value for total booked rooms!", "Ok");
        }
        else if (ViewModel.RoomStatusList.Count <= 0)
        {
            await DisplayAlert("Alert", "Room details not found, please try again!", "Ok");
        }
        else
        {
            try
            {
                var selectedroom = ViewModel.SelectedRoomType;
                if (selectedroom == null)
                {
                    await DisplayAlert("Alert", "Please select room type!", "Ok");
                    return;
                }
                if (selectedroom.BookingAllowed > 0)
                {
                    if (ViewModel.TotBookedRooms > selectedroom.BookingAllowed)
                    {
                        await DisplayAlert("Alert", "Only " + selectedroom.BookingAllowed + " rooms can be booked!", "Ok");
                        return;
                    }
                }
                else
                {
                    if (ViewModel.TotBookedRooms > selectedroom.Available)
                    {
                        await DisplayAlert("Alert", "Only " + selectedroom.Available + " rooms can be booked!", "Ok");
                        return;
                    }
                }

                // Without internet access, nothing is sent and the user only gets an alert.
                if (isConnection())
                {
                    // The member identifiers come from stored user info, not from the page.
                    string cardcode = UserInfo.GetCardCode();
                    string mcode = UserInfo.GetMcode();
                    string GuestTypeCode = ViewModel.GuestTypeCode;
                    string GuestName = ViewModel.GuestName;
                    string GuestCity = ViewModel.GuestCity;
                    string GuestCellNo = ViewModel.GuestCellNo;
                    string RoomTypeCode = selectedroom.RoomType;
                    // Both dates are sent as yyyy-MM-dd, regardless of how they are shown on the
                    // page.
                    string strFromDate = ViewModel.FromDate.ToString("yyyy-MM-dd");
                    string strtoDate = ViewModel.ToDate.ToString("yyyy-MM-dd");
                    int totBookedRooms = ViewModel.TotBookedRooms;
                    string paymode = ViewModel.SelectedPaymentType;

                    // The guest's typed values are escaped, so a name or city containing '&', '#'
                    // or spaces does not change how the server splits the parameters.
                    var URL = GlobalSetting.HostId +
                              "/Mobile/RoomBookingApp/CreatePay?cardcode=" + cardcode + "&mcode=" + mcode +
                              "&guestType=" + GuestTypeCode + "&guestname=" + Uri.EscapeDataString(GuestName ?? "") + "&guestcity=" + Uri.EscapeDataString(GuestCity ?? "") +
                              "&guestcontact=" + Uri.EscapeDataString(GuestCellNo ?? "") + "&roomtypecode=" + RoomTypeCode +
                              "&fromdate=" + strFromDate + "&todate=" + strtoDate + "&totbookedrooms=" + totBookedRooms + "&paymode=" + paymode;

                    // Once the web view page has been pushed, the page goes back to search mode.
                    // OnAppearing reloads availability when the user returns.
                    await Helpers.NavigationService.PushAsync(Navigation, new NewWebVeiwPage(URL, "Room Booking"), true);
                    ViewModel.IsRoomSearch = true;
                }
                else
                {
                    await DisplayAlert("Alert", "Please check your internet connection!", "Ok");
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message;
            }
        }        
    }

    /// <summary>
    /// Each row's button carries its booking in CommandParameter. The action sheet returns the
    /// chosen title, or "Close", and only the two listed titles lead anywhere.
    /// </summary>
    private async void UpcomingBooking_Clicked(object sender, EventArgs e)
	{
        ImageButton button = (ImageButton)sender;
        RoomBookingHistory data = button.CommandParameter as RoomBookingHistory;
        if (data == null) return;
		string viewdetails = "View Details";
        string cancelbooking = "Cancel Booking";
        string action = await DisplayActionSheet("", "Close", null, viewdetails, cancelbooking);
        if (action == viewdetails)
        {
            await Helpers.NavigationService.PushAsync(Navigation, new RoomBooking_Info(data), true);
        }
        else if (action == cancelbooking)
        {
            await Helpers.NavigationService.PushAsync(Navigation, new RoomBooking_Cancellation(data), true);
        }
	}

	/// <summary>
	/// Completed bookings offer only viewing, with no cancellation.
	/// </summary>
	private async void CompletedBooking_Clicked(object sender, EventArgs e)
	{
        ImageButton button = (ImageButton)sender;
        RoomBookingHistory data = button.CommandParameter as RoomBookingHistory;
        if (data == null) return;
		string viewdetails = "View Details";
        string action = await DisplayActionSheet("", "Close", null, viewdetails);
        if (action == viewdetails)
        {
            await Helpers.NavigationService.PushAsync(Navigation, new RoomBooking_Info(data), true);
        }
	}

    private void Handle_TabSelectionChanged(object sender, TabSelectionChangedEventArgs e)
    {
        // Tab 1 holds the booking history, which is loaded only when that tab is selected.
        if (e.NewIndex == 1)
        {
            ViewModel.LoadPreviousBookingsCommand.Execute(false);
        }
    }

    private void RoomType_SelectionChanged(object sender, Syncfusion.Maui.Inputs.SelectionChangedEventArgs e)
    {
        SfComboBox combobox = sender as SfComboBox;
        RoomStatusRate selectedItem = combobox.SelectedItem as RoomStatusRate;
        if (selectedItem == null) return;
        // The count is reset so a number chosen for the previous room type is not kept for the new
        // one.
        ViewModel.TotBookedRooms = 0;
        ViewModel.RoomTypeCode = selectedItem.RoomType;
        // The tariff and occupancy follow the chosen type, as the first type's do on loading.
        ViewModel.SelectedRoomType = selectedItem;
        // Occupancy is offered as a choice only when the type allows both. In that case OCTypeCode
        // stays null until the user picks one; otherwise it is fixed to the one allowed code.
        ViewModel.ViewOCSelection = selectedItem.IsSingleOccupancy && selectedItem.IsDoubleOccupancy;
        ViewModel.OCTypeCode = ViewModel.ViewOCSelection ? null : selectedItem.IsDoubleOccupancy ? RoomBookingModelViewNw.OCDOUBLECODE : RoomBookingModelViewNw.OCSINGLECODE;
        // The stepper limit is the smaller of Available and a positive BookingAllowed. For
        // example, Available 5 with BookingAllowed 2 gives 2, and Available 1 with BookingAllowed
        // 2 gives 1. A BookingAllowed of 0 leaves Available as the limit.
        if (selectedItem.BookingAllowed > 0)
        {
            if(selectedItem.Available <= selectedItem.BookingAllowed)
            {
                ViewModel.TotRoomsAvailable = selectedItem.Available;
            }
            else
            {
                ViewModel.TotRoomsAvailable = selectedItem.BookingAllowed;
            }
        }
        else
        {
            ViewModel.TotRoomsAvailable = selectedItem.Available;
        }        
    }

    private void PaymentType_SelectionChanged(object sender, Syncfusion.Maui.Inputs.SelectionChangedEventArgs e)
    {
        SfComboBox combobox = sender as SfComboBox;
        KeyDescDetails selectedItem = combobox.SelectedItem as KeyDescDetails;
        if (selectedItem == null) return;
        // Only the key is stored, and ButBookRoom_Clicked sends it as paymode.
        ViewModel.SelectedPaymentType = selectedItem.DataKey;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Runs on every appearance, including the return from the web view or the history page, so
        // availability is refreshed after a booking.
        ViewModel.LoadRoomStatusCommand.Execute(false);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    void Segment_SelectionChanged(object sender, Syncfusion.Maui.Buttons.SelectionChangedEventArgs e)
    {
        // Segment 1 is the guest booking and any other index is the member booking. GuestTypeCode
        // drives the guest-only checks in both button handlers.
        if (e.NewIndex == 1)
        {
            ViewModel.GuestBooking = true;
            ViewModel.GuestTypeCode = "GUEST";
        }
        else
        {
            ViewModel.GuestBooking = false;
            ViewModel.GuestTypeCode = "MEM";
        }
        // Availability and rates are loaded for the guest type chosen.
        ViewModel.LoadRoomStatusCommand.Execute(false);
    }


    void OnDateSelected(object sender, DateChangedEventArgs args)
    {
        // The list is cleared before reloading, so rows for the old dates are not shown and the
        // booking checks fail until fresh data arrives.
        ViewModel.RoomStatusList.Clear();
        ViewModel.LoadRoomStatusCommand.Execute(false);
    }

    /// <summary>
    /// The booking is read from the first gesture recognizer on the tapped Image. Any failure here,
    /// such as a missing recognizer, is silently ignored.
    /// </summary>
    private async void ViewFullImage(object sender, TappedEventArgs e)
    {
        try
        {
            var image = (Image)sender;
            var tapGestureRecognizer = (TapGestureRecognizer)image.GestureRecognizers[0];
            RoomBookingHistory model = tapGestureRecognizer.CommandParameter as RoomBookingHistory;
            if (model != null && model.RoomImage != null)
            {
                var imageSource = model.RoomImage;
                string tittle= model.RoomTypeDesc;
                // The modal is pushed from the application's main page, not from this page's
                // Navigation.
                await Application.Current.MainPage.Navigation.PushModalAsyncSingle(new ImageScreenNew(imageSource, tittle), false);
            }
        }
        catch
        {

        }
    }

    public bool isConnection()
    {
        // Only NetworkAccess.Internet counts as connected. Constrained, local-only or unknown
        // access are all treated as offline.
        var current = Connectivity.NetworkAccess;
        if (current != NetworkAccess.Internet)
        {
            // Connection to internet is not available
            return false;
        }
        return true;
    }

    private void BookedRooms_ValueChanged(object sender, NumericEntryValueChangedEventArgs e)
    {
    }

}
