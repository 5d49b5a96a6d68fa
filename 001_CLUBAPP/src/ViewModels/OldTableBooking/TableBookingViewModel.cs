/*
 * Drives booking a table at one restaurant: it loads the restaurant's time slots and a run of
 * bookable dates, asks the server how many seats are free for a chosen slot and date, and submits
 * a booking. LoadSlotDetailsCommand fills SlotList and BookingDates, starting the dates from the
 * server's day. LoadAvailableDetailsCommand fills AvailableSeats for RestId, SlotId and
 * BookedDate. SubmitBookingDetailCommand checks the pax total against those seats and posts a
 * header with one detail line per guest type. Each of these handlers returns at once while IsBusy
 * is set, and a successful submit clears the slot, seats and pax counts.
 */
using CLUBAPP.Extensions;
using CLUBAPP.Models;
using CLUBAPP.Models.OldTableBooking;
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Controls;

using CLUBAPP.Services;
using System.Threading.Tasks;
using System.Linq;

namespace CLUBAPP.ViewModels.OldTableBooking
{
    public class TableBookingViewModel : BaseViewModel
    {
        /// <summary>
        /// Time slots for RestId; each booking-date load clears this list and refills it from the
        /// service.
        /// </summary>
        public ObservableRangeCollection<CLUBAPP.Models.OldTableBooking.RestaurantSlotsApp> SlotList { get; }
        = new ObservableRangeCollection<CLUBAPP.Models.OldTableBooking.RestaurantSlotsApp>();

        public ObservableRangeCollection<TableBookingDates> BookingDates { get; }
            = new ObservableRangeCollection<TableBookingDates>();

        /// <summary>
        /// allowedDays sets how many dates GetBookingDates builds. TodaysDate holds the device
        /// clock until a booking-date load replaces it with the server date.
        /// </summary>
        public TableBookingViewModel(int restId, string restName, int allowedDays)
        {
            Title = "Booking Details";
            RestId = restId;
            RestName = restName;
            AdvDaysAllowed = allowedDays;
            TodaysDate = DateTime.Now; // Checked in Constructor because this view model can be called from Restaurants and Member model
            // A fresh object rather than null, so submit can read AvailableSeats.AvailableSeats
            // before any seat query has run.
            AvailableSeats = new CLUBAPP.Models.OldTableBooking.SeatsAvailable();

            // Built once here, unlike the other commands, which are created lazily on first read.
            LoadSlotDetailsCommand = new Command(async () => await ExecuteLoadBookingDates());
        }

        /// <summary>
        /// Result of the last seat query. Submit compares the pax total against its AvailableSeats,
        /// and a successful booking swaps in a new empty object.
        /// </summary>
        private CLUBAPP.Models.OldTableBooking.SeatsAvailable _AvailableSeats;
        public CLUBAPP.Models.OldTableBooking.SeatsAvailable AvailableSeats
        {
            get => _AvailableSeats;
            set => SetProperty(ref _AvailableSeats, value);
        }

        public ICommand LoadSlotDetailsCommand { get; }

        private DateTime _TodaysDate;
        public DateTime TodaysDate
        {
            get => _TodaysDate;
            set => SetProperty(ref _TodaysDate, value);
        }

        private int _RestId;
        public int RestId
        {
            get => _RestId;
            set => SetProperty(ref _RestId, value);
        }

        private String _RestName;
        public String RestName
        {
            get => _RestName;
            set => SetProperty(ref _RestName, value);
        }

        private int _AdvDaysAllowed;
        public int AdvDaysAllowed
        {
            get => _AdvDaysAllowed;
            set => SetProperty(ref _AdvDaysAllowed, value);
        }

        /// <summary>
        /// Sent to the server as text in the "dd-MMM-yyyy" pattern: two-digit day, abbreviated
        /// month name, four-digit year.
        /// </summary>
        private DateTime _BookedDate;
        public DateTime BookedDate
        {
            get => _BookedDate;
            set => SetProperty(ref _BookedDate, value);
        }

        /// <summary>
        /// The seat query and submit both refuse a value of zero or below.
        /// </summary>
        private int _SlotId;
        public int SlotId
        {
            get => _SlotId;
            set => SetProperty(ref _SlotId, value);
        }

        /// <summary>
        /// TotalMember, TotalDependent and TotalGuest are summed into the pax figure that submit
        /// checks.
        /// </summary>
        private int _TotalMember;
        public int TotalMember
        {
            get => _TotalMember;
            set => SetProperty(ref _TotalMember, value);
        }

        private int _TotalDependent;
        public int TotalDependent
        {
            get => _TotalDependent;
            set => SetProperty(ref _TotalDependent, value);
        }

        private int _TotalGuest;
        public int TotalGuest
        {
            get => _TotalGuest;
            set => SetProperty(ref _TotalGuest, value);
        }

        /// <summary>
        /// Submit clears this at the start of each attempt, and only a server reply of success sets
        /// it true.
        /// </summary>
        private bool _Confirmed;
        public bool Confirmed
        {
            get => _Confirmed;
            set => SetProperty(ref _Confirmed, value);
        }

        /// <summary>
        /// Created on first read and reused after that, so bindings always get the same instance.
        /// </summary>
        private ICommand loadAvailableDetailsCommand;
        public ICommand LoadAvailableDetailsCommand =>
            loadAvailableDetailsCommand ?? (loadAvailableDetailsCommand = new
                Command<bool>(async (bool f) => await ExecuteLoadSeatAvailablityAsync(f)));

        /// <summary>
        /// Returns false without calling the server when busy, offline, or when RestId or SlotId is
        /// not positive. These exits come before IsBusy is set, so they leave it untouched.
        /// </summary>
        private async Task<bool> ExecuteLoadSeatAvailablityAsync(bool force = false)
        {
            // Returns boolean true if no error occurred during the process

            if (IsBusy) // Already processing, nothing to do
                return false;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                return false;
            }

            if (RestId <= 0)
            {
                return false;
            }

            if (SlotId <= 0)
            {
                return false;
            }

            try
            {
                // Set inside the try so the finally clears it even when the service call throws.
                IsBusy = true;

                var _result = await App.ClubService.GetAvailableSeatsOld(RestId, SlotId,
                    BookedDate.ToString("dd-MMM-yyyy"));
                // Assigning through SetProperty raises the change notification, so bound seat
                // counts refresh.
                AvailableSeats = _result;

            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Error!", ex.Message, "OK");
            }
            finally
            {
                IsBusy = false;
            }

            return true;
        }

        /// <summary>
        /// Loads slots first, then takes the server date, then rebuilds the date list. An exception
        /// ends the load quietly, and SlotList may already be empty because it was cleared before
        /// the await.
        /// </summary>
        public async Task ExecuteLoadBookingDates()
        {
            // we are still loading the older data, why again?

            if (IsBusy)
                return;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Error!", "Please check Internet connection!", "OK");
                return;
            }

            try
            {

                IsBusy = true;
                SlotList.Clear();
                SlotList.AddRange(await App.ClubService.GetRestaurantSlotsOld(RestId));

                // The first bookable day follows the server's clock rather than the device's.
                TodaysDate = await App.ClubService.GetServerDate();
                // Must come after the server date is assigned, because GetBookingDates starts from
                // TodaysDate.
                GetBookingDates(AdvDaysAllowed);

            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }

        }

        /// <summary>
        /// Builds Days consecutive entries starting at TodaysDate's day. For example, Days = 3 and
        /// a TodaysDate at 14:30 on a Monday give Monday, Tuesday and Wednesday, each at midnight.
        /// Days of zero or less leaves the list empty.
        /// </summary>
        public void GetBookingDates(int Days)
        {

            int DateLoopCounter = 1;

            // .Date drops the time of day, so every entry sits at midnight.
            DateTime StartingDate = TodaysDate.Date;

            BookingDates.Clear();

            while (DateLoopCounter <= Days)
            {
                var _Bookings = new TableBookingDates()
                {
                    Bookingdate = StartingDate.Date,
                    ShortName = StartingDate.GetSortName()
                };

                BookingDates.Add(_Bookings);

                StartingDate = StartingDate.Date.AddDays(1);
                DateLoopCounter++;
            }

        }

        /// <summary>
        /// Created lazily and then reused, like the other lazy commands.
        /// </summary>
        private ICommand submitBookingDetailCommand;
        public ICommand SubmitBookingDetailCommand =>
            submitBookingDetailCommand ?? (submitBookingDetailCommand = new
                Command(async () => await ExecuteSubmitMemDetAsync()));

        /// <summary>
        /// Checks run in this order: pax total, seat count, slot, restaurant, connectivity. Each
        /// failure shows an alert and returns. For example, 2 members, 1 dependent and 2 guests
        /// make 5 pax, and with AvailableSeats at 4 the alert reads "4 seats are available!".
        /// </summary>
        public async Task ExecuteSubmitMemDetAsync()
        {
            
            if (IsBusy)
                return;

            try
            {
                int CurrentSeats = AvailableSeats.AvailableSeats;
                int SelectedPax = (TotalMember + TotalDependent + TotalGuest);

                // Cleared before validation, so a rejected attempt leaves Confirmed false.
                Confirmed = false;

                if (SelectedPax <= 0)
                {
                    await Shell.Current.DisplayAlert("Error!", "Please provide pax detail!", "OK");
                    return;
                }
                else if (CurrentSeats < SelectedPax)
                {
                    await Shell.Current.DisplayAlert("Alert!", CurrentSeats.ToString() + " seats are available!", "OK");
                    return;
                }
                else if (SlotId <= 0)
                {
                    await Shell.Current.DisplayAlert("Alert!", "Invalid Time Slot!", "OK");
                    return;
                }
                else if (RestId <= 0)
                {
                    await Shell.Current.DisplayAlert("Alert!", "Invalid Restaurant Details!", "OK");
                    return;
                }
                else
                {
                    if (isConnection())
                    {
                        // Set only after validation passes. The earlier returns inside the try
                        // still run the finally, which writes IsBusy false.
                        IsBusy = true;

                        KeyDescDetails _result = new KeyDescDetails();

                        TableBookingHdrApp banq = new TableBookingHdrApp();

                        // The logged-in user's id fills both the member code and AddUserId on the
                        // header and on every detail line.
                        banq.Mcode = App.UserAccount.UserId;
                        banq.RestId = RestId;
                        banq.RestName = RestName;
                        banq.SlotId = SlotId;
                        // Uses the same date text format as the seat query, so both refer to the
                        // same day.
                        banq.BookingDate = BookedDate.ToString("dd-MMM-yyyy");
                        banq.BookingStatus = "Booked";
                        banq.CancelFlag = "N";
                        banq.Void = "N";
                        banq.AddUserId = banq.Mcode;

                        // Binding Details Bill

                        List<TableBookingDetApp> _SelectedBookingDetails = new List<TableBookingDetApp>();

                        // Adds a detail line only for a guest type with a positive count. Because
                        // the total is above zero, the list holds one to three lines.
                        if (TotalMember > 0)
                        {
                            TableBookingDetApp book1 = new TableBookingDetApp();
                            book1.GuestType = "Member";
                            book1.Pax = TotalMember;
                            book1.Void = "N";
                            book1.AddUserId = banq.Mcode;
                            _SelectedBookingDetails.Add(book1);
                        }

                        if (TotalDependent > 0)
                        {
                            TableBookingDetApp book = new TableBookingDetApp();
                            book.GuestType = "Dependent";
                            book.Pax = TotalDependent;
                            book.Void = "N";
                            book.AddUserId = banq.Mcode;
                            _SelectedBookingDetails.Add(book);
                        }

                        if (TotalGuest > 0)
                        {
                            TableBookingDetApp book = new TableBookingDetApp();
                            book.GuestType = "Guest";
                            book.Pax = TotalGuest;
                            book.Void = "N";
                            book.AddUserId = banq.Mcode;
                            _SelectedBookingDetails.Add(book);
                        }

                        TableBookingApp _Selectedbooking = new TableBookingApp()
                        {
                            bookinghdr = banq,
                            bookingdet = _SelectedBookingDetails
                        };

                        // A null reply is treated as the server being unreachable.
                        _result = await App.ClubService.SaveTableBookingOld(_Selectedbooking);

                        if (_result != null)
                        {

                            // DataKey is compared to "success" ignoring case. The server's DataDet
                            // text is shown whether or not it succeeded.
                            if (_result.DataKey.ToLower() == "success")
                            {

                                // Clearing the slot, seats and counts forces a new slot choice and
                                // seat query before another booking. RestId, RestName and
                                // BookedDate are kept.
                                SlotId = 0;
                                AvailableSeats = new CLUBAPP.Models.OldTableBooking.SeatsAvailable();

                                TotalDependent = 0;
                                TotalMember = 0;
                                TotalGuest = 0;
                                Confirmed = true;
                                
                                await Shell.Current.DisplayAlert("Success!", _result.DataDet, "OK");

                            }
                            else
                            {
                                await Shell.Current.DisplayAlert("Alert!", _result.DataDet, "OK");
                            }

                        }
                        else
                        {
                            await Shell.Current.DisplayAlert("Alert!", "Server is not reachable, please try again!", "OK");
                        }

                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Alert!", "Please check Internet connection!", "OK");
                    }

                }

            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Error!", ex.Message, "OK");
            }
            finally
            {
                IsBusy = false;
            }

        }

        /// <summary>
        /// True only when network access is full Internet; any other NetworkAccess value counts as
        /// offline.
        /// </summary>
        public bool isConnection()
        {
            var current = Connectivity.NetworkAccess;

            return current == NetworkAccess.Internet;
        }

    }

}
