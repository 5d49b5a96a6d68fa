/*
 * Lets a member request club rooms, either for themselves or for a guest. The constructor sets a
 * new RoomBookingModelView as binding context and selects the member segment. Room status is
 * reloaded each time the page appears and whenever a date changes. Choosing a room type resets the
 * requested count and works out how many rooms may be offered. The book button runs a chain of
 * checks, writes a request message and dates into the view model's MemRequest, and then executes
 * SendRoomBookingRequest.
 */
using CLUBAPP.ViewModels;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.Popup;
using CLUBAPP.Services;
using Microsoft.Maui.Platform;
using Syncfusion.Maui.Core;
using System.Runtime.CompilerServices;
using System.Linq;
using static CLUBAPP.Helpers.Settings;
using Microsoft.Maui.Networking;


namespace CLUBAPP.Views.HomeViews;

public partial class RoomBooking : ContentPage
{
    #region Fields
    /// <summary>
    /// Backing field for ViewModel; it is filled on first access from BindingContext.
    /// </summary>
    RoomBookingModelView vm;
    #endregion

    #region Properties
    RoomBookingModelView ViewModel
    {
        // Casts BindingContext once and caches the result, so it keeps returning the first
        // instance it cached even if BindingContext is replaced.
        get => vm ?? (vm = BindingContext as RoomBookingModelView);
    }
    #endregion
    #region Constructor
    public RoomBooking()
    {
        InitializeComponent();
        BindingContext = new RoomBookingModelView();
        // Index 0 is the member option; Segment_SelectionChanged maps index 1 to GUEST and every
        // other index to MEM.
        segmentedControl.SelectedIndex = 0;

        ButBookRoom.Clicked += ButBookRoom_Clicked;
       
    }
    #endregion
    #region backbtn
    protected override bool OnBackButtonPressed()
    {
        // Pops through Shell navigation and returns true, marking the back press as handled so the
        // default back behaviour does not also run.
        Shell.Current.Navigation.PopAsync();
        return true;
    }
    #endregion
    #region ButBookRoom_Clicked
    private async void ButBookRoom_Clicked(object sender, EventArgs e)
    {

        // Takes the last two characters of the card code; only suffixes "00" and "01" may book, so
        // a code ending "02" is rejected here.
        string uCode = ViewModel.UserCardCode.Substring(ViewModel.UserCardCode.Length - 2);
        if (uCode != "00" && uCode != "01")
        {
            await DisplayAlert("Alert", "Dependents are not allowed to book room!", "Ok");

            return;

        }
        // Each branch shows one alert and stops, so only the first failing check is reported.
        // Comparing .Date ignores the time part, so a FromDate of today passes.
        if (ViewModel.FromDate.Date < ViewModel.TodaysDate.Date)
        {
            await DisplayAlert("Alert", "From date can't be less than " + ViewModel.TodaysDate.ToString("dd-MMM-yyyy"), "Ok");
        }
        else if (ViewModel.ToDate.Date < ViewModel.FromDate.Date)
        {
            await DisplayAlert("Alert", "From date can't be less than to date!", "Ok");
        }
        else if (ViewModel.GuestTypeCode=="GUEST" && string.IsNullOrEmpty(ViewModel.GuestName) )
        {
            await DisplayAlert("Alert", "Please provide guest name!", "Ok");
        }
        else if (ViewModel.GuestTypeCode == "GUEST" && string.IsNullOrEmpty(ViewModel.GuestCity) )
        {
            await DisplayAlert("Alert", "Please provide city arriving from!", "Ok");
        }
        else if (ViewModel.GuestTypeCode == "GUEST" && string.IsNullOrEmpty(ViewModel.GuestCellNo))
        {
            await DisplayAlert("Alert", "Please provide contact no. of guest!", "Ok");
        }
        else if (ViewModel.GuestTypeCode == "GUEST" && ViewModel.GuestCellNo.Length<10)
        {
            await DisplayAlert("Alert", "Please provide valid 10 digit contact no. of guest!", "Ok");
        }
        else if (string.IsNullOrEmpty(ViewModel.RoomTypeCode))
        {
            await DisplayAlert("Alert", "Please select room type to book!", "Ok");
        }
        else if (ViewModel.TotBookedRooms <=0)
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
                RoomStatusRate roomData = comboBox.SelectedItem as RoomStatusRate;
                if (roomData == null)
                {
                    await DisplayAlert("Alert", "Please select room type!", "Ok");
                    return;
                }
                // A positive BookingAllowed is the limit and Available is then not consulted. With
                // BookingAllowed 2, Available 5 and 3 requested, "Only 2" is shown. With
                // BookingAllowed 0, Available 4 and 5 requested, "Only 4" is shown.
                if (roomData.BookingAllowed > 0)
                {
                    if (ViewModel.TotBookedRooms > roomData.BookingAllowed)
                    {
                        await DisplayAlert("Alert", "Only " + roomData.BookingAllowed + " rooms can be booked!", "Ok");
                        return;
                    }
                }
                else if (ViewModel.TotBookedRooms > roomData.Available)
                {
                    await DisplayAlert("Alert", "Only " + roomData.Available + " rooms can be booked!", "Ok");
                    return;
                }


                if (isConnection())
                {
                    string userCode = UserInfo.GetCardCode();
                    string mcode = UserInfo.GetMcode();
                    string GuestType = ViewModel.GuestTypeCode;
                    string GuestName = ViewModel.GuestName;
                    string GuestCity = ViewModel.GuestCity;
                    string GuestCell = ViewModel.GuestCellNo;
                    string roomType = roomData.RoomType;
                    string roomDesc = roomData.RoomTypeDesc;
                    string sDate = ViewModel.FromDate.ToString("yyyy-MM-dd");
                    string eDate = ViewModel.ToDate.ToString("yyyy-MM-dd");
                    int totBooked = ViewModel.TotBookedRooms;
                    string plural = totBooked > 1 ? " rooms " : " room ";
                    // For 2 rooms of a type described as "Deluxe" this starts "Please book 2
                    // Deluxe rooms ", and the guest or self clause with both yyyy-MM-dd dates is
                    // then appended.
                    string requestMsg = "Please book " + Convert.ToString(totBooked) + "  " + roomDesc + plural;


                    if (GuestType == "GUEST")
                    {
                        requestMsg = requestMsg + " for my guest " + GuestName + " from date " + sDate + " to date " + eDate + ". He will be coming from " + GuestCity + " his contact no. is " + GuestCell;
                    }
                    else
                    {
                        requestMsg = requestMsg + " for me from date " + sDate + " to date " + eDate;
                    }
                    // MemRequest is filled before SendRoomBookingRequest is executed, and the
                    // command is given a null parameter.
                    ViewModel.MemRequest.Msg = requestMsg;
                    ViewModel.MemRequest.NoOfRooms = totBooked;
                    ViewModel.MemRequest.FromDate = ViewModel.FromDate;
                    ViewModel.MemRequest.ToDate = ViewModel.ToDate;

                    ViewModel.SendRoomBookingRequest.Execute(null);
                }
                else
                {
                    await DisplayAlert("Alert", "Please check your internet connection!", "Ok");

                }
            }
            catch (Exception err)
            {
                // Any exception from the checks, message building or command is caught here, and
                // no alert is shown to the user.
                var str = err.Message;
            }

        }
    }
    #endregion


    #region OnRoomTYpeSelected
    private void RoomType_SelectionChanged(object sender, Syncfusion.Maui.Inputs.SelectionChangedEventArgs e)
    {
        RoomStatusRate roomData = comboBox.SelectedItem as RoomStatusRate;
        if (roomData == null)
        {
            return;
        }

        // Resets the count so a number chosen for the previous room type does not carry over.
        ViewModel.TotBookedRooms = 0;
        ViewModel.RoomTypeCode = roomData.RoomType;

        // TotRoomsAvailable becomes Available when BookingAllowed is zero or less, and otherwise
        // the smaller of the two values. With Available 5 and BookingAllowed 3 it becomes 3; with
        // Available 2 and BookingAllowed 3 it becomes 2.
        if (roomData.BookingAllowed<=0)
        {
            ViewModel.TotRoomsAvailable = roomData.Available;
        }
        else if (roomData.Available <= roomData.BookingAllowed)
        {
            ViewModel.TotRoomsAvailable = roomData.Available;
        }
        else
        {
            ViewModel.TotRoomsAvailable = roomData.BookingAllowed;
        }

    }
    #endregion


    #region ViewEvents
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Reloads room status on every appearance, passing false to the load command.
        ViewModel.LoadRoomStatusCommand.Execute(false);
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
    #endregion


    #region For segment selection change
    private void Segment_SelectionChanged(object sender, Syncfusion.Maui.Buttons.SelectionChangedEventArgs e)
    {
        // Index 1 is the guest segment, whose GUEST code turns on the guest-name, city and phone
        // checks in ButBookRoom_Clicked.
        if (e.NewIndex == 1)
        {
            ViewModel.GuestBooking = true;
            ViewModel.GuestTypeCode="GUEST";
        }
        else
        {
            ViewModel.GuestBooking = false;
            ViewModel.GuestTypeCode = "MEM";

        }
    }
    #endregion



    #region OnDateSelected
    private void OnDateSelected(object sender, DateChangedEventArgs args)
    {
        // Clears the old list first so room data from the previous dates is not kept. Until the
        // reload refills it, booking stops with "Room details not found".
        ViewModel.RoomStatusList.Clear();
        ViewModel.LoadRoomStatusCommand.Execute(false);

    }
    #endregion


    #region isConnection
    public bool isConnection()
    {
        // Only full Internet access counts, so constrained, local-only or unknown access all
        // return false.
        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
        {
            return false;
        }
        return true;
    }
    #endregion





    #region number of rooms updated
    private void BookedRooms_ValueChanged(object sender, NumericEntryValueChangedEventArgs e)
    {

    }
    #endregion
}
