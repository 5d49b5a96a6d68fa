/*
 * Drives a room-booking screen: it holds the member's identity, the chosen dates, room type,
 * occupancy and payment choice, fetches availability and booking history from App.ClubService, and
 * works out booking totals. The constructor seeds defaults and the user's details, then the two
 * commands call the private loaders, which share IsBusy so only one load runs at a time. Loading
 * availability preselects the first returned room type, caps the bookable count and sets the
 * occupancy code. ResetBookingAmounts then turns the selected type, occupancy, room count and
 * dates into tariff, tax and total. Booking history is split into upcoming and completed lists,
 * with a flag for each that the view can use.
 */
using CLUBAPP.Data;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmHelpers;
using System.Collections.ObjectModel;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace CLUBAPP.ViewModels
{
    public class RoomBookingModelViewNw : BaseViewModel
    {
        #region Properties


        /// <summary>
        /// Filled by ExecuteLoadRoomStatusDetail with the room types returned for the chosen guest
        /// type and dates; its first item becomes SelectedRoomType.
        /// </summary>
        public ObservableRangeCollection<RoomStatusRate> RoomStatusList { get; } = new ObservableRangeCollection<RoomStatusRate>();

        /// <summary>
        /// Both history lists are refilled only when the history call returns at least one record;
        /// rows whose UPCO reads "UPCOMING" in any letter case go here, all others go to
        /// CompletedBookings.
        /// </summary>
        public ObservableRangeCollection<RoomBookingHistory> UpcomingBookings { get; } = new ObservableRangeCollection<RoomBookingHistory>();
        public ObservableRangeCollection<RoomBookingHistory> CompletedBookings { get; } = new ObservableRangeCollection<RoomBookingHistory>();

        private RoomStatusRate selectedRoomType;
        public const string PAYLATER = "Pay Later";
        /// <summary>
        /// Used as both key and label of the single entry PopulatePaymentMenu builds, so it is also
        /// the starting SelectedPaymentType.
        /// </summary>
        public const string PAYONLINE = "Online";
        /// <summary>
        /// Of the two occupancy codes, only OCDOUBLECODE switches ResetBookingAmounts to the
        /// double-occupancy rates; any other value, null included, is priced as single.
        /// </summary>
        public const string OCSINGLECODE = "SGL";
        public const string OCDOUBLECODE = "DBL";
        private string _SelectedPaymentType;
        private KeyDescDetails selectedPayment;
        private ObservableRangeCollection<KeyDescDetails> paymentMenulist;
        private string _UserCardCode;
        private bool _GuestBooking;
        private bool _MemBooking;
        private bool _IsRoomSearch;
        private bool _IsRoomBooking;
        private string _GuestTypeCode;
        private string _MemName;
        private string _Mcode;
        private string _GuestName;
        private string _GuestCity;
        private string _GuestCellNo;
        private string _RoomTypeCode;
        private int _TotBookedRooms;
        private int _TotRoomsAvailable;
        private DateTime _FromDate;
        private DateTime _ToDate;
        private DateTime _TodaysDate;
        private DateTime _MaxDate;
        private bool _HasUpcomingBookingData;
        private bool _HasPrevBookingData;
        private double _RoomTarrif;
        private double _TotRoomTarrif;
        private double _TotRoomTax;
        private double _TotRoomTarrifWithTax;
        private string _OCTypeCode;
        private bool _ViewOCSelection;

        /// <summary>
        /// Choices shown when a room type offers both occupancies (ViewOCSelection true); each
        /// DataKey matches a code that ResetBookingAmounts compares against.
        /// </summary>
        public ObservableCollection<KeyDescDetails> OCTYPES { get; } = new ObservableCollection<KeyDescDetails>()
        {

            new KeyDescDetails()
            {
                DataKey = OCSINGLECODE,
                DataDet = "Single"
            },


            new KeyDescDetails()
            {
                DataKey = OCDOUBLECODE,
                DataDet = "Double"
            }

};

        public RoomBookingModelViewNw()
        {
            Title = "Book Rooms";
            // Setting GuestBooking to false also sets MemBooking to true through its setter, and
            // IsRoomSearch true sets IsRoomBooking false, so the screen opens in member mode on
            // the search step.
            GuestBooking = false;
            GuestTypeCode = "MEM";
            IsRoomSearch = true;
            // Dates start from the device's local date: FromDate today, ToDate tomorrow (one
            // night) and MaxDate six months ahead; ExecuteLoadRoomStatusDetail later replaces
            // TodaysDate and MaxDate using the server date.
            TodaysDate = DateTime.Now.Date;
            MaxDate = TodaysDate.AddMonths(6);
            ToDate = TodaysDate.AddDays(1);
            FromDate = TodaysDate;
            RoomTypeCode = "";
            TotBookedRooms = 0;
            TotRoomsAvailable = 0;
            // Card code, name and Mcode are read from the UserInfo helper once, at construction;
            // Mcode is the value the booking-history request sends.
            UserCardCode = CLUBAPP.Helpers.UserInfo.GetCardCode();
            MemName = CLUBAPP.Helpers.UserInfo.GetUserName();
            Mcode = CLUBAPP.Helpers.UserInfo.GetMcode();
            PopulatePaymentMenu();
        }

        public string SelectedPaymentType
        {
            get { return _SelectedPaymentType; }
            set { SetProperty(ref _SelectedPaymentType, value); }
        }

        public KeyDescDetails SelectedPayment
        {
            get { return selectedPayment; }
            set { SetProperty(ref selectedPayment, value); }
        }

        public ObservableRangeCollection<KeyDescDetails> PaymentMenuList
        {
            get { return paymentMenulist; }
            set { SetProperty(ref paymentMenulist, value); }
        }



        /// <summary>
        /// Builds a menu with one online entry and selects index 0, so SelectedPayment is not null
        /// after construction and SelectedPaymentType starts as "Online".
        /// </summary>
        private void PopulatePaymentMenu()
        {

            ObservableRangeCollection<KeyDescDetails> paytypes = new ObservableRangeCollection<KeyDescDetails>();

            paytypes.Add(new KeyDescDetails()
            {
                DataKey = PAYONLINE,
                DataDet = PAYONLINE
            });



            PaymentMenuList = paytypes;

            SelectedPayment = PaymentMenuList[0];
            SelectedPaymentType = SelectedPayment.DataKey;


        }

        public string UserCardCode
        {
            get { return _UserCardCode; }
            set { SetProperty(ref _UserCardCode, value); }
        }



        /// <summary>
        /// Setting this also sets MemBooking to the opposite value, but MemBooking's own setter
        /// does not touch GuestBooking, so switch modes through this property to keep the two in
        /// step.
        /// </summary>
        public bool GuestBooking
        {
            get { return _GuestBooking; }
            set
            {
                SetProperty(ref _GuestBooking, value);
                MemBooking = !_GuestBooking;
            }
        }

        public bool MemBooking
        {
            get { return _MemBooking; }
            set
            {
                SetProperty(ref _MemBooking, value);
            }
        }

        /// <summary>
        /// The same one-way pairing applies here: setting IsRoomSearch sets IsRoomBooking to its
        /// opposite, while setting IsRoomBooking alone leaves IsRoomSearch unchanged.
        /// </summary>
        public bool IsRoomSearch
        {
            get { return _IsRoomSearch; }
            set
            {
                SetProperty(ref _IsRoomSearch, value);
                IsRoomBooking = !_IsRoomSearch;
            }
        }

        public bool IsRoomBooking
        {
            get { return _IsRoomBooking; }
            set
            {
                SetProperty(ref _IsRoomBooking, value);
            }
        }

        public string GuestTypeCode
        {
            get { return _GuestTypeCode; }
            set { SetProperty(ref _GuestTypeCode, value); }
        }

        public string MemName
        {
            get { return _MemName; }
            set
            {
                SetProperty(ref _MemName, value);

            }
        }

        public string Mcode
        {
            get { return _Mcode; }
            set { SetProperty(ref _Mcode, value); }
        }

        public string GuestName
        {
            get { return _GuestName; }
            set { SetProperty(ref _GuestName, value); }
        }

        public string GuestCity
        {
            get { return _GuestCity; }
            set { SetProperty(ref _GuestCity, value); }
        }

        public string GuestCellNo
        {
            get { return _GuestCellNo; }
            set { SetProperty(ref _GuestCellNo, value); }
        }



        public string RoomTypeCode
        {
            get { return _RoomTypeCode; }
            set { SetProperty(ref _RoomTypeCode, value); }
        }

        public int TotBookedRooms
        {
            get { return _TotBookedRooms; }
            set { SetProperty(ref _TotBookedRooms, value); }
        }

        public int TotRoomsAvailable
        {
            get { return _TotRoomsAvailable; }
            set { SetProperty(ref _TotRoomsAvailable, value); }
        }

        /// <summary>
        /// FromDate and ToDate are sent as yyyy-MM-dd strings to the availability call, and their
        /// date parts give the night count in ResetBookingAmounts; setting them does not reload or
        /// recompute anything by itself.
        /// </summary>
        public DateTime FromDate
        {
            get { return _FromDate; }
            set { SetProperty(ref _FromDate, value); }
        }

        public DateTime ToDate
        {
            get { return _ToDate; }
            set { SetProperty(ref _ToDate, value); }
        }

        public DateTime TodaysDate
        {
            get { return _TodaysDate; }
            set { SetProperty(ref _TodaysDate, value); }
        }

        public DateTime MaxDate
        {
            get { return _MaxDate; }
            set { SetProperty(ref _MaxDate, value); }
        }

        public RoomStatusRate SelectedRoomType
        {
            get { return selectedRoomType; }
            set { SetProperty(ref selectedRoomType, value); }
        }

        public bool HasUpcomingBookingData
        {
            get { return _HasUpcomingBookingData; }
            set { SetProperty(ref _HasUpcomingBookingData, value); }
        }

        public bool HasPrevBookingData
        {
            get { return _HasPrevBookingData; }
            set { SetProperty(ref _HasPrevBookingData, value); }
        }

        public double RoomTarrif
        {
            get { return _RoomTarrif; }
            set { SetProperty(ref _RoomTarrif, value); }
        }

        public double TotRoomTarrif
        {
            get { return _TotRoomTarrif; }
            set { SetProperty(ref _TotRoomTarrif, value); }
        }

        public double TotRoomTax
        {
            get { return _TotRoomTax; }
            set { SetProperty(ref _TotRoomTax, value); }
        }

        public double TotRoomTarrifWithTax
        {
            get { return _TotRoomTarrifWithTax; }
            set { SetProperty(ref _TotRoomTarrifWithTax, value); }
        }

        public string OCTypeCode
        {
            get { return _OCTypeCode; }
            set { SetProperty(ref _OCTypeCode, value); }
        }

        public bool ViewOCSelection
        {
            get { return _ViewOCSelection; }
            set { SetProperty(ref _ViewOCSelection, value); }
        }




        /// <summary>
        /// Recomputes the displayed amounts from SelectedRoomType, OCTypeCode, TotBookedRooms and
        /// the dates. With no selected type or zero rooms it returns without changing them, so the
        /// previous figures stay.
        /// </summary>
        public void ResetBookingAmounts()
        {
            if (SelectedRoomType != null && TotBookedRooms > 0)
            {
                DateTime fromDate = FromDate.Date;
                DateTime toDate = ToDate.Date;
                // A same-day stay counts as one night: equal FromDate and ToDate give totdays 1
                // rather than 0.
                if (fromDate == toDate)
                {
                    toDate = toDate.AddDays(1);
                }
                int totdays = (toDate.Date - fromDate.Date).Days;

                // Double occupancy uses DORate as the pre-tax rate and DORoomRent as the taxed
                // rate; the early return stops the single-occupancy lines below from overwriting
                // these results.
                if (!string.IsNullOrEmpty(OCTypeCode) && OCTypeCode == OCDOUBLECODE)
                {
                    RoomTarrif = SelectedRoomType.DORoomRent;
                    TotRoomTarrif = SelectedRoomType.DORate * TotBookedRooms * totdays;
                    TotRoomTarrifWithTax = SelectedRoomType.DORoomRent * TotBookedRooms * totdays;
                    TotRoomTax = TotRoomTarrifWithTax - TotRoomTarrif;
                    return;
                }

                // Example, single occupancy: Rate 1000, RoomRent 1180, 2 rooms, three nights gives
                // RoomTarrif 1180, TotRoomTarrif 1000*2*3 = 6000, TotRoomTarrifWithTax 1180*2*3 =
                // 7080 and TotRoomTax 1080. Tax is not read from the room type; it is derived as
                // the difference between the two totals.
                RoomTarrif = SelectedRoomType.RoomRent;
                TotRoomTarrif = SelectedRoomType.Rate * TotBookedRooms * totdays;
                TotRoomTarrifWithTax = SelectedRoomType.RoomRent * TotBookedRooms * totdays;
                TotRoomTax = TotRoomTarrifWithTax - TotRoomTarrif;
            }


        }

        #endregion


        #region Command Properties
        /// <summary>
        /// Each command is created on first read and then cached; the bool parameter it receives is
        /// ignored, and false is passed to the loader.
        /// </summary>
        private ICommand loadRoomStatusCommand;
        private ICommand loadPreviousBookingsCommand;
        public ICommand LoadRoomStatusCommand => loadRoomStatusCommand ?? (loadRoomStatusCommand = new Command<bool>(async (bool f) => await ExecuteLoadRoomStatusDetail(false)));
        public ICommand LoadPreviousBookingsCommand => loadPreviousBookingsCommand ?? (loadPreviousBookingsCommand = new Command<bool>(async (bool f) => await ExecuteLoadPreviousBookings(false)));


        #endregion


        #region Helper methods
        private async Task<bool> ExecuteLoadRoomStatusDetail(bool force = false)
        {
            // Both loaders share IsBusy, so a load already running in either one makes this return
            // false at once. IsBusy is set only inside try, so these early returns cannot leave it
            // stuck.
            if (IsBusy)
                return false;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                return false;
            }

            try
            {
                IsBusy = true;
                // Queries availability for the current GuestTypeCode and date range. It then
                // replaces TodaysDate and MaxDate with the server's date, so the six-month limit
                // follows server time rather than the device clock.
                RoomStatusList.ReplaceRange(await App.ClubService.GetRoomStatusDet(GuestTypeCode, FromDate.ToString("yyyy-MM-dd"), ToDate.ToString("yyyy-MM-dd")));
                TodaysDate = await App.ClubService.GetServerDate();
                MaxDate = TodaysDate.AddMonths(6);
                // An empty result leaves SelectedRoomType, TotRoomsAvailable and OCTypeCode as
                // they were after any earlier load.
                if (RoomStatusList != null && RoomStatusList.Count > 0)
                {
                    // The first room type is preselected and the booked-room count reset to 0, so
                    // ResetBookingAmounts changes nothing until a count is chosen again.
                    SelectedRoomType = RoomStatusList[0];
                    TotBookedRooms = 0;
                    RoomTypeCode = SelectedRoomType.RoomType;
                    // A positive BookingAllowed caps the bookable count at the smaller of
                    // Available and BookingAllowed, never below 0: Available 5 with BookingAllowed
                    // 2 gives 2, and Available -1 with BookingAllowed 2 gives 0. Without a
                    // positive cap, Available is used as it stands, and a value of 0 or less
                    // triggers the alert below.
                    if (SelectedRoomType.BookingAllowed > 0)
                    {
                        if (SelectedRoomType.Available <= SelectedRoomType.BookingAllowed)
                        {
                            TotRoomsAvailable = SelectedRoomType.Available >= 0 ? SelectedRoomType.Available : 0;
                        }
                        else
                        {
                            TotRoomsAvailable = SelectedRoomType.BookingAllowed >= 0 ? SelectedRoomType.BookingAllowed : 0;

                        }
                    }
                    else
                    {
                        TotRoomsAvailable = SelectedRoomType.Available;
                    }

                    // When both occupancies are offered, the user must choose one, so the code is
                    // cleared (null, which also clears the occupancy buttons). Otherwise the only offered occupancy is set automatically, with
                    // single as the default when neither flag is set.
                    if (SelectedRoomType.IsSingleOccupancy && SelectedRoomType.IsDoubleOccupancy)
                    {
                        ViewOCSelection = true;
                        OCTypeCode = null;
                    }
                    else
                    {
                        ViewOCSelection = false;
                        if (SelectedRoomType.IsDoubleOccupancy)
                        {
                            OCTypeCode = OCDOUBLECODE;
                        }
                        else
                        {
                            OCTypeCode = OCSINGLECODE;
                        }
                    }

                    if (TotRoomsAvailable <= 0)
                    {
                        await Shell.Current.DisplayAlert("Alert", "Room is not available between selected dates!", "OK");
                    }
                }
            }
            catch (Exception ex)
            {
                // Clearing the list and the availability on failure keeps the view from showing
                // results for the previous dates; the method then reports false.
                RoomStatusList.Clear();
                TotRoomsAvailable = 0;
                await Shell.Current.DisplayAlert("Alert", "Unable to load room availability. Please try again.", "OK");
                return false;
            }
            finally
            {
                // Runs on both the success and failure paths, after any alert awaited in try or
                // catch has been dismissed.
                IsBusy = false;
            }

            return true;

        }


        private async Task<bool> ExecuteLoadPreviousBookings(bool force = false)
        {
            if (IsBusy)
                return false;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            try
            {
                IsBusy = true;
                // History is requested by the member's Mcode, not by the card code.
                List<RoomBookingHistory> BookingHistory = await App.ClubService.GetMemberRoomBookingHistory(Mcode);

                // A null or empty history leaves both lists with their earlier contents, and the
                // flags below are then set from those lists. A record with a null UPCO throws here
                // and ends in the catch alert.
                if (BookingHistory != null && BookingHistory.Count > 0)
                {
                    UpcomingBookings.ReplaceRange(BookingHistory.Where(x => x.UPCO.ToUpper() == "UPCOMING").ToList());
                    CompletedBookings.ReplaceRange(BookingHistory.Where(x => x.UPCO.ToUpper() != "UPCOMING").ToList());
                }

                // Each flag mirrors whether its list has rows; the null checks always pass,
                // because both lists are created with the view model and cannot be reassigned.
                if (UpcomingBookings != null && UpcomingBookings.Count > 0)
                {
                    HasUpcomingBookingData = true;
                }
                else
                {
                    HasUpcomingBookingData = false;
                }

                if (CompletedBookings != null && CompletedBookings.Count > 0)
                {
                    HasPrevBookingData = true;
                }
                else
                {
                    HasPrevBookingData = false;
                }



            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Alert", "Unable to load booking history. Please try again.", "OK");
                return false;
            }
            finally
            {
                IsBusy = false;
            }

            return true;

        }


        /// <summary>
        /// Reports a connection only when NetworkAccess is Internet; ConstrainedInternet, Local,
        /// None and Unknown all count as offline.
        /// </summary>
        public bool isConnection()
        {
            if (Microsoft.Maui.Networking.Connectivity.NetworkAccess != Microsoft.Maui.Networking.NetworkAccess.Internet)
            {
                return false;
            }

            return true;
        }
        #endregion
    }
}
