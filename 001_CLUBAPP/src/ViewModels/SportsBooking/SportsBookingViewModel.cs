/*
 * Drives a sports booking screen: choosing a sport loads its courts and bookable dates from
 * App.ClubService, picks the first of each and fetches that court's online time slots. Changing
 * the court reloads slots, manual slots are fetched on demand into a popup, and proceeding
 * validates the selection before asking the server to hold the slot and opening SportsAddPlayers.
 * The loaders share the IsBusy and IsLoadingItems flags to drop overlapping requests, and each one
 * resets both flags in its finally block. Popups are plain boolean properties that the view binds
 * to and that the popup commands toggle.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.Models.SportsBooking;
using CLUBAPP.Views.SportsBooking;
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace CLUBAPP.ViewModels.SportsBooking
{
    public class SportsBookingViewModel : BaseViewModel
    {
        /// <summary>
        /// Created once and never touched by InitProperties, so the sport list survives sport
        /// changes; setSportsSelectedColor walks it on every selection.
        /// </summary>
        ObservableCollection<SportsTypeMaster> sportsTypeList = new ObservableCollection<SportsTypeMaster>();
        SportsTypeMaster selectedSports = new SportsTypeMaster();


        /// <summary>
        /// These fields are replaced with empty instances by InitProperties whenever a sport is
        /// chosen or courts are reloaded.
        /// </summary>
        ObservableCollection<SportsCourtMaster> courtlist;
        ObservableCollection<SportsBookingDates> bookingdates;
        ObservableCollection<SportsSlotMaster> sportsTimeSlots;
        /// <summary>
        /// Stays null until ExecuteLoadManualTimeSlotAsync assigns it; InitProperties does not
        /// create it.
        /// </summary>
        ObservableCollection<Sports_Manual_timing> manualTimeSlots;
        SportsCourtMaster selectedCourt;
        SportsBookingDates selectedDate;
        SportsSlotMaster selectedTimeSlot;
        bool isLoadingItems;
        bool popupCourt;
        bool popupDates;
        bool popupManualSlots;

        public ICommand CourtChangedCommand { get; set; }

        /// <summary>
        /// Starts true to mirror isLoadingItems starting false; the IsLoadingItems setter keeps the
        /// two opposite afterwards.
        /// </summary>
        bool isNotLoadingItems = true;


        /// <summary>
        /// Snapshot of the signed-in user taken in the constructor; booking itself reads
        /// App.UserAccount.UserId instead.
        /// </summary>
        public string MCode { get; set; }
        public string MName { get; set; }
        public string CardCode { get; set; }

        #region Init Properties
        /// <summary>
        /// Writes the backing fields directly, bypassing SetProperty, so no change notification is
        /// raised for these properties until their setters are used again.
        /// </summary>
        void InitProperties()
        {
            courtlist = new ObservableCollection<SportsCourtMaster>();
            bookingdates = new ObservableCollection<SportsBookingDates>();
            sportsTimeSlots = new ObservableCollection<SportsSlotMaster>();
            selectedCourt = new SportsCourtMaster();
            selectedDate = new SportsBookingDates();
            selectedTimeSlot = new SportsSlotMaster();
        }
        #endregion



        #region Constructor
        public SportsBookingViewModel()
        {
            // The command parameter is the tapped item as object; CourtSelectionChanged filters it
            // by type.
            CourtChangedCommand = new Command<object>(CourtSelectionChanged);
            MName = UserInfo.GetUserName();
            MCode = UserInfo.GetMcode();
            CardCode = UserInfo.GetCardCode();


            // Gives the collections non-null values up front so SportsTimeSlots.Clear() in
            // LoadOnlineSlotsAsync has something to clear before the first load.
            InitProperties();


        }
        #endregion


        #region Properties

        public ObservableCollection<SportsTypeMaster> SportsTypeList
        {
            get { return sportsTypeList; }
            set { SetProperty(ref sportsTypeList, value); }
        }

        public ObservableCollection<SportsCourtMaster> CourtList
        {
            get { return courtlist; }
            set { SetProperty(ref courtlist, value); }
        }
        public ObservableCollection<SportsBookingDates> BookingDates
        {
            get { return bookingdates; }
            set { SetProperty(ref bookingdates, value); }
        }

        public ObservableCollection<SportsSlotMaster> SportsTimeSlots
        {
            get { return sportsTimeSlots; }
            set { SetProperty(ref sportsTimeSlots, value); }
        }

        public ObservableCollection<Sports_Manual_timing> ManualTimeSlots
        {
            get { return manualTimeSlots; }
            set { SetProperty(ref manualTimeSlots, value); }
        }

        public SportsTypeMaster SelectedSports
        {
            get { return selectedSports; }
            // Order matters: store the sport, reset court, date and slot state, mark the chosen
            // list item, then start the load. Setting null only resets state and loads nothing.
            set
            {
                SetProperty(ref selectedSports, value);
                InitProperties();
                setSportsSelectedColor();
                if (selectedSports != null)
                {
                    if (isConnection())
                    {
                        // Execute returns as soon as the async lambda starts; if another load
                        // holds IsBusy, the request is dropped silently.
                        this.LoadCourtListAndBookingDatesCommand.Execute(true);
                    }
                    else
                    {
                        // A setter cannot await, so this alert's task is started but not awaited.
                        Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                    }


                }

            }
        }

        /// <summary>
        /// Marks items by SportId with the strings "YES" and "NO". For example, with SportIds 1, 2
        /// and 3 and sport 2 selected, item 2 gets "YES" and items 1 and 3 get "NO".
        /// </summary>
        private void setSportsSelectedColor()
        {
            if (SelectedSports != null)
            {
                foreach (SportsTypeMaster item in SportsTypeList)
                {
                    if (item.SportId == SelectedSports.SportId)
                    {
                        item.IsSelected = "YES";
                    }
                    else
                    {
                        item.IsSelected = "NO";
                    }
                }

            }
        }

        public SportsCourtMaster SelectedCourt
        {
            get { return selectedCourt; }
            set { SetProperty(ref selectedCourt, value); }
        }

        public SportsBookingDates SelectedDate
        {
            get { return selectedDate; }
            set { SetProperty(ref selectedDate, value); }
        }

        public SportsSlotMaster SelectedTimeSlot
        {
            get { return selectedTimeSlot; }
            set { SetProperty(ref selectedTimeSlot, value); }
        }
       
        public bool IsLoadingItems
        {
            get { return isLoadingItems; }
            // Also flips IsNotLoadingItems, so bindings can use either polarity without a
            // converter.
            set
            {
                SetProperty(ref isLoadingItems, value);
                IsNotLoadingItems = !isLoadingItems;
            }
        }


        /// <summary>
        /// Has its own public setter, so code that sets it directly can break the opposite pairing
        /// with IsLoadingItems.
        /// </summary>
        public bool IsNotLoadingItems
        {
            get { return isNotLoadingItems; }
            set { SetProperty(ref isNotLoadingItems, value); }
        }
        /// <summary>
        /// Bound flags that show or hide the court, date and manual-slot popups; only the Open and
        /// Close popup methods below change them.
        /// </summary>
        public bool PopupCourt { get => popupCourt; set => SetProperty(ref popupCourt, value); }
        public bool PopupDates { get => popupDates; set => SetProperty(ref popupDates, value); }
        public bool PopupManualSlots { get => popupManualSlots; set => SetProperty(ref popupManualSlots, value); }
        #endregion
        #region Command
        Command loadCourtListAndBookingDatesCommand;
        public Command LoadCourtListAndBookingDatesCommand
        {
            // Created lazily on first access; the bool passed to Execute is ignored by the lambda.
            get { return loadCourtListAndBookingDatesCommand ?? (loadCourtListAndBookingDatesCommand = new Command<bool>(async (f) => await LoadCourtListAndBookingDatesAsync())); }
        }

        Command poupCourtOpenCommand;
        public Command PoupCourtOpenCommand
        {
            get { return poupCourtOpenCommand ?? (poupCourtOpenCommand = new Command(OpenCourtPoup)); }
        }
        Command popupCourtCloseCommand;
        public Command PopupCourtCloseCommand
        {
            get { return popupCourtCloseCommand ?? (popupCourtCloseCommand = new Command(CloseCourtPoup)); }
        }

        Command poupDateOpenCommand;
        public Command PoupDateOpenCommand
        {
            get { return poupDateOpenCommand ?? (poupDateOpenCommand = new Command(OpenDatePoup)); }
        }
        Command popupDateCloseCommand;
        public Command PopupDateCloseCommand
        {
            get { return popupDateCloseCommand ?? (popupDateCloseCommand = new Command(CloseDatePopup)); }
        }

        Command loadOnlineSlotsCommand;
        public Command LoadOnlineSlotsCommand
        {
            get { return loadOnlineSlotsCommand ?? (loadOnlineSlotsCommand = new Command<bool>(async (f) => await LoadOnlineSlotsAsync())); }
        }

        Command loadManualTimeSlotCommand;
        public Command LoadManualTimeSlotCommand
        {
            get { return loadManualTimeSlotCommand ?? (loadManualTimeSlotCommand = new Command(async () => await ExecuteLoadManualTimeSlotAsync())); }
        }

        Command poupManualSlotOpenCommand;
        public Command PoupManualSlotOpenCommand
        {
            get { return poupManualSlotOpenCommand ?? (poupManualSlotOpenCommand = new Command(OpenManualSlotPoup)); }
        }

        Command popupManualSlotCloseCommand;
        public Command PopupManualSlotCloseCommand
        {
            get { return popupManualSlotCloseCommand ?? (popupManualSlotCloseCommand = new Command(CloseManualSlotPopup)); }
        }

        Command proceedBookingCommand;
        public Command ProceedBookingCommand
        {
            get { return proceedBookingCommand ?? (proceedBookingCommand = new Command(async () => await ExecuteProceedBookingAsync())); }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Ignores null, objects that are not SportsCourtMaster, and courts whose CourtId is not
        /// positive. Otherwise it keeps SelectedDate and reloads slots for the new court.
        /// </summary>
        public void CourtSelectionChanged(object obj)
        {
            if (obj != null)
            {
                if (obj is SportsCourtMaster)
                {
                    SportsCourtMaster selcourt = (SportsCourtMaster)obj;
                    if (selcourt.CourtId > 0)
                    {
                        SelectedCourt = selcourt;
                        this.LoadOnlineSlotsCommand.Execute(true);
                    }
                }

            }
        }
        /// <summary>
        /// Fetches courts and dates for SelectedSports, defaults to the first court and first date,
        /// then fetches online slots for that pair. It returns true on success, and also when no
        /// slot query was possible.
        /// </summary>
        async Task<bool> LoadCourtListAndBookingDatesAsync(bool force = false)
        {
            // Returns false with no message, so a second call while one is running just does
            // nothing.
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
                IsLoadingItems = true;
                // Clears previous results first, so a failed load leaves empty lists rather than
                // stale ones from another sport.
                InitProperties();
                SportsCourtDetail? courtDetail = await App.ClubService.GetSportsCourtAndBookingDates(SelectedSports.SportId);
                if (courtDetail != null)
                {
                    // If the service returns null for either list, the collection constructor
                    // throws, and the catch below shows the connection alert.
                    CourtList = new ObservableCollection<SportsCourtMaster>(courtDetail.courtlist);
                    BookingDates = new ObservableCollection<SportsBookingDates>(courtDetail.bookingdates);

                    if (CourtList != null && CourtList.Count > 0)
                    {
                        // Defaulting to the first entries lets slots appear without any user
                        // choice.
                        SelectedCourt = CourtList[0];
                    }
                    if (BookingDates != null && BookingDates.Count > 0)
                    {
                        SelectedDate = BookingDates[0];
                    }

                    // When the court list is empty, SelectedCourt keeps the placeholder from
                    // InitProperties, and this CourtId check decides whether slots are requested.
                    if (SelectedCourt != null && SelectedDate != null && SelectedCourt.CourtId > 0)
                    {
                        DateTime selDate = (DateTime)SelectedDate.BookingDate;
                        // The date goes to the service as a zero-padded year-month-day string.
                        List<SportsSlotMaster> sportsSlotMaster = await App.ClubService.GetSportsBookingOnLineSlotList(SelectedDate.BookingDate.ToString("yyyy-MM-dd"), SelectedSports.SportId, SelectedCourt.CourtId);
                        SportsTimeSlots = new ObservableCollection<SportsSlotMaster>(sportsSlotMaster); ;


                    }



                }
                else
                {
                    await Shell.Current.DisplayAlert("Data not found!", "Court details not found, or server may not be reachable at this time!", "OK");
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Catches every exception from the service calls or list construction and reports
                // it as a connection problem.
                await Shell.Current.DisplayAlert("Connection Issue", "There was some issue while connecting to server!", "OK");
                return false;
            }
            finally
            {
                // Runs on every exit from the try block, including the early returns, so the busy
                // flags never stay set.
                IsBusy = false;
                IsLoadingItems = false;
            }
            return true;
        }


        /// <summary>
        /// Load slots based on selected Date and Court.
        /// </summary>
        async Task<bool> LoadOnlineSlotsAsync(bool force = false)
        {
            // Because LoadCourtListAndBookingDatesAsync holds IsBusy for its whole run, a court
            // change made during that load loses its slot reload.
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
                IsLoadingItems = true;
                // Empties the list the view currently shows right away; the new collection from
                // the service replaces it below.
                SportsTimeSlots.Clear();
                // Drops any slot picked for the previous court or date, so it cannot be carried
                // into ExecuteProceedBookingAsync.
                SelectedTimeSlot = new SportsSlotMaster();

                // If there is no valid court or date, the method skips the query and still returns
                // true, leaving the slot list empty.
                if (SelectedCourt != null && SelectedDate != null && SelectedCourt.CourtId > 0)
                {
                    DateTime selDate = (DateTime)SelectedDate.BookingDate;
                    List<SportsSlotMaster> sportsSlotMaster = await App.ClubService.GetSportsBookingOnLineSlotList(SelectedDate.BookingDate.ToString("yyyy-MM-dd"), SelectedSports.SportId, SelectedCourt.CourtId);
                    SportsTimeSlots = new ObservableCollection<SportsSlotMaster>(sportsSlotMaster);

                    // An empty result leaves the empty collection bound, shows a not-found alert
                    // and returns false.
                    if (SportsTimeSlots == null || SportsTimeSlots.Count <= 0)
                    {
                        await Shell.Current.DisplayAlert("Data not found!", "Time Slot details not found, or server may not be reachable at this time!", "OK");
                        return false;
                    }

                }
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Connection Issue!", "There was some issue while connecting to server!", "OK");
                return false;
            }
            finally
            {
                IsBusy = false;
                IsLoadingItems = false;
            }
            return true;
        }


        /// <summary>
        /// Validates the current court and date, fetches manual slots for them and opens the
        /// manual-slot popup when any exist.
        /// </summary>
        async Task<bool> ExecuteLoadManualTimeSlotAsync()
        {
            if (IsBusy)
                return false;

            // This method sets only IsLoadingItems and not IsBusy, so loaders that check just
            // IsBusy are not blocked while it runs.
            if (this.IsLoadingItems == true)
                return false;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            // Validity is judged by CourtName and BookingDay text, not by ids.
            if (SelectedCourt == null || string.IsNullOrEmpty(SelectedCourt.CourtName))
            {
                await Shell.Current.DisplayAlert("Alert", "Court is not valid!", "OK");
                return false;
            }
            if (SelectedDate == null || string.IsNullOrEmpty(SelectedDate.BookingDay))
            {
                await Shell.Current.DisplayAlert("Alert", "Please provide Date to play!", "OK");
                return false;
            }

            try
            {
                IsLoadingItems = true;
                // Ids are sent as strings here, unlike the other service calls, and the final
                // argument is the literal "ALL" passed as is.
                List<Sports_Manual_timing> sports_manual = await App.ClubService.GetSportsManualSlotsAll(SelectedSports.SportId.ToString(), SelectedCourt.CourtId.ToString(), SelectedDate.BookingDate.ToString("yyyy-MM-dd"), "ALL");
                ManualTimeSlots = new ObservableCollection<Sports_Manual_timing>(sports_manual);
                if (ManualTimeSlots != null && ManualTimeSlots.Count > 0)
                {
                    // Goes through the command rather than setting PopupManualSlots directly; the
                    // effect is the same.
                    PoupManualSlotOpenCommand.Execute(null);
                }
                else
                {
                    await Shell.Current.DisplayAlert("Record not found!", "Offline Time slots does not exist or server may not be reachable at this time!", "OK");
                    return false;
                }
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Connection Issue", "There was some issue while connecting to server!", "OK");
                return false;
            }
            finally
            {
                this.IsLoadingItems = false;
            }
            return true;
        }

        /// <summary>
        /// Validates court, date and slot, rejects past dates, loads member details and asks the
        /// server to hold the slot. Only when the server answers "0" does it navigate to
        /// SportsAddPlayers in "ADD" mode.
        /// </summary>
        async Task<bool> ExecuteProceedBookingAsync()
        {
            if (IsBusy)
                return false;

            if (this.IsLoadingItems == true)
                return false;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            if (SelectedCourt == null || string.IsNullOrEmpty(SelectedCourt.CourtName))
            {
                await Shell.Current.DisplayAlert("Alert", "Court is not valid!", "OK");
                return false;
            }
            if (SelectedDate == null || string.IsNullOrEmpty(SelectedDate.BookingDay))
            {
                await Shell.Current.DisplayAlert("Alert", "Please provide Date to play!", "OK");
                return false;
            }
            // A slot without SLOT_TIME, such as the fresh object set when slots reload, stops the
            // booking here.
            if (SelectedTimeSlot == null || string.IsNullOrEmpty(SelectedTimeSlot.SLOT_TIME))
            {
                await Shell.Current.DisplayAlert("Alert", "Please provide Slot Time for playing!", "OK");
                return false;
            }

            try
            {
                IsLoadingItems = true;
                // Compares against the server's date rather than the device clock, and only the
                // date parts. A booking for the server's current day passes; one for the day
                // before is refused.
                DateTime todayDate = await App.ClubService.GetServerDate();
                DateTime selDate = Convert.ToDateTime(SelectedDate.BookingDate);
                if (selDate.Date < todayDate.Date)
                {
                    await Shell.Current.DisplayAlert("Alert", "Booking date is not valid!", "OK");
                    return false;
                }
                // The member is looked up by App.UserAccount.UserId, not by the MCode captured in
                // the constructor.
                string vmCode = App.UserAccount.UserId;
                SportsBookingMemberObj? memberobj = await App.ClubService.GetSportsBookingMemDetNew(vmCode);
                if (memberobj != null)
                {
                    // A member without a cell number cannot book.
                    if (string.IsNullOrEmpty(memberobj.CellNo))
                    {
                        await Shell.Current.DisplayAlert("Invalid Cell No.", "Member contact no. is not provided!", "OK");
                        return false;
                    }

                    // The server call uses the member's PrimaryCode returned by the lookup,
                    // together with the sport, date, court and slot ids and the slot time text.
                    KeyDescDetails resDetails = await App.ClubService.ValidateAndBlockSportsTempSlot(SelectedSports.SportId, SelectedDate.BookingDate.ToString("yyyy-MM-dd"), memberobj.PrimaryCode, SelectedCourt.CourtId, SelectedTimeSlot.SLOTID, SelectedTimeSlot.SLOT_TIME, "ADD");
                    if (resDetails != null && resDetails.DataKey != null)
                    {
                        // "0" is the only key that leads to the next page; any other key shows the
                        // server's DataDet text as the reason for refusal.
                        if (resDetails.DataKey == "0")
                        {
                            // Uses the main page's navigation stack rather than Shell, passing the
                            // server's DataDet text and null as the final argument to the next
                            // page.
                            await Application.Current.MainPage.Navigation.PushAsync(new SportsAddPlayers(SelectedSports, SelectedCourt, SelectedDate.BookingDate.ToString("yyyy-MM-dd"), SelectedTimeSlot.SLOT_TIME, SelectedTimeSlot.SLOTID.ToString(), "ADD", resDetails.DataDet, null));
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert("Booking not allowed!", resDetails.DataDet, "OK");
                            return false;
                        }

                    }
                    else
                    {
                        // A null response or a null key is treated as the server being
                        // unreachable.
                        await Shell.Current.DisplayAlert("Server not reachable!", "Server is not reachable, please try after some time.", "OK");
                        return false;
                    }

                }
                else
                {
                    await Shell.Current.DisplayAlert("Record not found!", "Member details not found or server may not be reachable at this time!", "OK");
                    return false;
                }



            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Connection Issue", "There was some issue while connecting to server!", "OK");
                return false;
            }
            finally
            {
                // Cleared only after the navigation push has finished, so the screen stays in
                // loading state until then.
                this.IsLoadingItems = false;
            }
            return true;
        }



        #endregion

        #region Popup Methods
        /// <summary>
        /// These six handlers ignore their command parameter and only set the matching popup flag.
        /// </summary>
        void OpenCourtPoup(object obj)
        {
            this.PopupCourt = true;
        }
        void CloseCourtPoup(object obj)
        {
            this.PopupCourt = false;
        }
        void OpenDatePoup(object obj)
        {
            this.PopupDates = true;
        }
        void CloseDatePopup(object obj)
        {
            this.PopupDates = false;
        }
        void OpenManualSlotPoup(object obj)
        {
            this.PopupManualSlots = true;
        }
        void CloseManualSlotPopup(object obj)
        {
            this.PopupManualSlots = false;
        }
        #endregion


        /// <summary>
        /// Returns true only when NetworkAccess is Internet; constrained, local-only and unknown
        /// access all count as offline.
        /// </summary>
        public bool isConnection()
        {
            bool check = false;
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                check = false;
            }
            else
            {
                check = true;
            }
            return check;
        }
    }
}
