/*
 * Backs a page where the signed-in member builds the player list for a sports court slot and
 * submits the booking to App.ClubService. The sport, court, slot, date, time, session length,
 * temporary booking number, TransType and SportsType are set from outside; each command checks the
 * ones it needs and shows an alert when one is missing. Loading member detail creates one HDR
 * record and a first DET row for the member. For a new booking it also starts a countdown that
 * releases the temporary booking and leaves the page when it runs out. Players join BookingDet
 * from the friend list or from a member, dependant or guest search, each addition counted against
 * the sport's per-slot limits, and submission numbers the rows and sends header and details
 * together. IsBusy and IsLoadingItems are guards checked at the start of the load, lookup and
 * submit commands, and ClearAllAndExitForm resets the shared state on success, expiry or cancel.
 */
using CLUBAPP.Models;
using CLUBAPP.Models.SportsBooking;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Timers;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;

namespace CLUBAPP.ViewModels.SportsBooking
{
    public class SportsAddPlayersViewModel : BaseViewModelNew
    {
        /// <summary>
        /// IsBusy and IsLoadingItems are the two guards the commands test before starting work.
        /// IsBusy wraps the member-detail loads; IsLoadingItems wraps searches, lookups, validation
        /// and submission. Each has a negated twin that its setter keeps in step.
        /// </summary>
        bool isBusy;
        bool isNotBusy = true;
        bool isLoadingItems;
        bool isNotLoadingItems = true;
        bool isNewBooking;
        bool isEditBooking;
        /// <summary>
        /// Each popup flag only stores and notifies a visibility value; the open and close handlers
        /// further down are what flip them.
        /// </summary>
        bool popupFriendList = false;
        bool popupPlayerSearch = false;
        /// <summary>
        /// Starts true; ClearSearchPlayerPoupFields recomputes it from the selected player type,
        /// true for MEMBER and DEPENDANT and false for GUEST.
        /// </summary>
        bool readOnlyPlayerDet = true;
        string term;
        string transtype;
        string sportid;
        string sportname;
        string courtid;
        string courtname;
        string slotid;
        /// <summary>
        /// Length of the booking session in minutes: StartSessionTimer turns it into the countdown
        /// with new TimeSpan(0, SessionTime, 0), so 5 starts the clock at 05:00.
        /// </summary>
        int sessionTime;
        string bookingdate;
        string bookingday;
        string bookingtime;
        DateTime todaysDate;
        TimeSpan totSessionTime;
        string stopwatchText;
        /// <summary>
        /// Created by StartSessionTimer only for a new booking; ClearAllAndExitForm stops it and
        /// sets it back to null.
        /// </summary>
        System.Timers.Timer timer;
        /// <summary>
        /// Copied into the header and the first detail row, and is the number CancelTempBooking
        /// releases on cancel or expiry.
        /// </summary>
        string tempbookingno;
        string prevbookingno;
        SportsBookingMemberObj memdet;
        KeyDescDetails selectedColur;
        SportsBookingMemberObj selectedPlayer;
        /// <summary>
        /// Holds the three player types from GetColorList. DataKey picks the search call and the
        /// read-only flag; DataDet becomes the PLAYERTYPE of a player added from the search.
        /// </summary>
        ObservableCollection<KeyDescDetails> colurList;
        ObservableCollection<SportsBookingFriendObj> friendList;
        /// <summary>
        /// BookingHdr is the single HDR record and BookingDet holds the DET rows, one per player;
        /// submission sends the header first, followed by every detail row.
        /// </summary>
        SportsBookingObj bookingHdr;
        ObservableCollection<SportsBookingObj> bookingDet;
        ObservableCollection<SportsBookingMemberObj> playerSearchList;
        ObservableCollection<SportsCoachMaster> availableCoach;
        ObservableCollection<SportsMarkerMaster> availableMarker;
        /// <summary>
        /// Items are typed as object, but every path that reads them casts with
        /// Cast&lt;SportsBookingFriendObj&gt;(), which throws InvalidCastException for any other
        /// item type.
        /// </summary>
        ObservableCollection<object> selectedfriendList;
        Command poupPlayerSearchOpenCommand;
        Command popupPlayerSearchCloseCommand;
        Command poupFriendListOpenCommand;
        Command popupFriendListCloseCommand;
        Command clearSearchPlayerCommand;

        bool _IsAutoSelected = false;
        bool popupCoach;
        bool popupMarker;
        
        SportsMarkerMaster selectedMarker;
        SportsCoachMaster selectedCoach;
        /// <summary>
        /// Starts as an empty instance rather than null; the player-count checks read its per-slot
        /// limits and stop with an alert while SportName is null or empty.
        /// </summary>
        SportsTypeMaster sportsType = new SportsTypeMaster();
        Command loadMemberDetailCommand;
        Command loadFriendListCommand;
        Command bookTeeTimeCommand;
        Command addFromFriendListCommand;
        Command addAsFriendCommand;
        Command popupMarkerCloseCommand;
        Command popupMarkerOpenCommand;
        Command popupCoachCloseCommand;
        Command popupCoachOpenCommand;
        Command clearSelectedMarkerCommand;
        Command clearSelectedCoachCommand;
        Command addSearchPlayerToListCommand;
        Command removePlayerFromListCommand;
        Command cancelBookingCommand;
        Command loadEditDetailCommand;
        public SportsAddPlayersViewModel()
        {
            SelectedFriendList = new ObservableCollection<object>();
            // ColurList must be filled before index 0 is read. Setting SelectedColur also runs
            // ClearSearchPlayerPoupFields, which needs selectedColur already assigned and relies
            // on the Term setter's search leaving at its empty-term check.
            ColurList = new ObservableCollection<KeyDescDetails>(GetColorList());
            SelectedColur = ColurList[0];
        }

        #region Getter and setter
        /// <summary>
        /// Every write also sets IsNotBusy to the negation, so the pair stays consistent as long as
        /// IsNotBusy is not written on its own.
        /// </summary>
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                IsNotBusy = !isBusy;
                NotifyPropertyChanged("IsBusy");
            }
        }
        public bool IsNotBusy
        {
            get { return isNotBusy; }
            set
            {
                isNotBusy = value;
                NotifyPropertyChanged("IsNotBusy");
            }
        }
        /// <summary>
        /// IsEditBooking is always set to the negation here; TransType is what sets this property
        /// within the class.
        /// </summary>
        public bool IsNewBooking
        {
            get { return isNewBooking; }
            set
            {
                isNewBooking = value;
                IsEditBooking = !isNewBooking;
                NotifyPropertyChanged("IsNewBooking");
            }
        }
        public bool IsEditBooking
        {
            get { return isEditBooking; }
            set
            {
                isEditBooking = value;
                NotifyPropertyChanged("IsEditBooking");
            }
        }
        public bool IsAutoSelected
        {
            get { return _IsAutoSelected; }
            set
            {
                _IsAutoSelected = value;
                NotifyPropertyChanged("IsAutoSelected");
            }
        }
        /// <summary>
        /// Same mirroring as IsBusy: IsNotLoadingItems follows the negation of every write.
        /// </summary>
        public bool IsLoadingItems
        {
            get { return isLoadingItems; }
            set
            {
                isLoadingItems = value;
                IsNotLoadingItems = !isLoadingItems;
                NotifyPropertyChanged("IsLoadingItems");
            }
        }
        public bool IsNotLoadingItems
        {
            get { return isNotLoadingItems; }
            set
            {
                isNotLoadingItems = value;
                NotifyPropertyChanged("IsNotLoadingItems");
            }
        }
        public bool PopupCoach
        {
            get { return popupCoach; }
            set
            {
                popupCoach = value;
                NotifyPropertyChanged("PopupCoach");
            }
        }
        public bool PopupMarker
        {
            get { return popupMarker; }
            set
            {
                popupMarker = value;
                NotifyPropertyChanged("PopupMarker");
            }
        }
        public bool PopupFriendList
        {
            get { return popupFriendList; }
            set
            {
                popupFriendList = value;
                NotifyPropertyChanged("PopupFriendList");
            }
        }
        public bool PopupPlayerSearch
        {
            get { return popupPlayerSearch; }
            set
            {
                popupPlayerSearch = value;
                NotifyPropertyChanged("PopupPlayerSearch");
            }
        }
        public bool ReadOnlyPlayerDet
        {
            get { return readOnlyPlayerDet; }
            set
            {
                readOnlyPlayerDet = value;
                NotifyPropertyChanged("ReadOnlyPlayerDet");
            }
        }
        /// <summary>
        /// GetPlayerSearchList runs before the change is raised, so every edit of the text starts a
        /// search, including the resets to empty or null done by the clear methods. Empty and null
        /// values leave at the search's first check without touching the results.
        /// </summary>
        public string Term
        {
            get { return term; }
            set
            {
                term = value;
                GetPlayerSearchList();
                NotifyPropertyChanged("Term");
            }
        }
        public DateTime TodaysDate
        {
            get { return todaysDate; }
            set
            {
                todaysDate = value;
                NotifyPropertyChanged("TodaysDate");
            }
        }
        public TimeSpan TotSessionTime
        {
            get { return totSessionTime; }
            set
            {
                totSessionTime = value;
                NotifyPropertyChanged("TotSessionTime");
            }
        }
        /// <summary>
        /// Writes of an unchanged value are dropped without a change notification.
        /// </summary>
        public string StopwatchText
        {
            get => stopwatchText;
            set
            {
                if (stopwatchText == value) return;

                stopwatchText = value;
                NotifyPropertyChanged("StopwatchText");
            }
        }
        /// <summary>
        /// Plain property without change notification; only StartSessionTimer, Timer_Tick and
        /// ClearAllAndExitForm use it.
        /// </summary>
        public System.Timers.Timer Timer
        {
            get { return timer; }
            set
            {
                timer = value;
            }
        }
        /// <summary>
        /// Only "ADD" marks a new booking; any other value, null included, makes IsNewBooking false
        /// and IsEditBooking true. A repeated write of the same value returns early, so
        /// IsNewBooking is not re-derived then.
        /// </summary>
        public string TransType
        {
            get { return transtype; }
            set
            {
                if (transtype == value) return;
                transtype = value;
                IsNewBooking = transtype == "ADD" ? true : false;
                NotifyPropertyChanged("TransType");
            }
        }
        public string SportId
        {
            get { return sportid; }
            set
            {
                if (sportid == value) return;
                sportid = value;
                NotifyPropertyChanged("SportId");
            }
        }
        public string SportName
        {
            get { return sportname; }
            set
            {
                sportname = value;
                NotifyPropertyChanged("SportName");
            }
        }
        public string CourtId
        {
            get { return courtid; }
            set
            {
                courtid = value;
                NotifyPropertyChanged("CourtId");
            }
        }
        public string CourtName
        {
            get { return courtname; }
            set
            {
                courtname = value;
                NotifyPropertyChanged("CourtName");
            }
        }
        public string SlotId
        {
            get { return slotid; }
            set
            {
                slotid = value;
                NotifyPropertyChanged("SlotId");
            }
        }
        public int SessionTime
        {
            get { return sessionTime; }
            set
            {
                sessionTime = value;
                NotifyPropertyChanged("SessionTime");
            }
        }
        public string BookingDate
        {
            get { return bookingdate; }
            set
            {
                bookingdate = value;
                NotifyPropertyChanged("BookingDate");
            }
        }
        public string BookingDay
        {
            get { return bookingday; }
            set
            {
                bookingday = value;
                NotifyPropertyChanged("BookingDay");
            }
        }
        public string BookingTime
        {
            get { return bookingtime; }
            set
            {
                bookingtime = value;
                NotifyPropertyChanged("BookingTime");
            }
        }
        public string TempBookingNo
        {
            get { return tempbookingno; }
            set
            {
                tempbookingno = value;
                NotifyPropertyChanged("TempBookingNo");
            }
        }
        public string PrevBookingNo
        {
            get { return prevbookingno; }
            set
            {
                prevbookingno = value;
                NotifyPropertyChanged("PrevBookingNo");
            }
        }

        public SportsMarkerMaster SelectedMarker
        {
            get { return selectedMarker; }
            set
            {
                selectedMarker = value;
                NotifyPropertyChanged("SelectedMarker");
            }
        }
        public SportsCoachMaster SelectedCoach
        {
            get { return selectedCoach; }
            set
            {
                selectedCoach = value;
                NotifyPropertyChanged("SelectedCoach");
            }
        }

        public SportsTypeMaster SportsType
        {
            get { return sportsType; }
            set
            {
                sportsType = value;
                NotifyPropertyChanged("SportsType");
            }
        }
        /// <summary>
        /// Null writes are ignored, so once a member is loaded MemDet keeps a value: a null reload
        /// result or the reset in ClearAllAndExitForm leaves the earlier member in place.
        /// </summary>
        public SportsBookingMemberObj MemDet
        {
            get { return memdet; }
            set
            {
                if (value == null || memdet == value) return;
                memdet = value;
                NotifyPropertyChanged("MemDet");
            }
        }
        /// <summary>
        /// Changing the player type clears the search term and selected player and recomputes
        /// ReadOnlyPlayerDet, so a search made under one type is not carried into another. Null and
        /// the current value are ignored.
        /// </summary>
        public KeyDescDetails SelectedColur
        {
            get { return selectedColur; }
            set
            {
                if (value == null || selectedColur == value) return;
                selectedColur = value;
                ClearSearchPlayerPoupFields(null);
                NotifyPropertyChanged("SelectedColur");
            }
        }
        public ObservableCollection<KeyDescDetails> ColurList
        {
            get
            {
                return colurList;
            }
            set
            {
                if (value == null || colurList == value) return;
                colurList = value;
                NotifyPropertyChanged("ColurList");
            }
        }
        public ObservableCollection<SportsBookingFriendObj> FriendList
        {
            get
            {
                return friendList;
            }
            set
            {
                if (friendList == value) return;
                friendList = value;
                NotifyPropertyChanged("FriendList");
            }
        }
        public ObservableCollection<object> SelectedFriendList
        {
            get
            {
                return selectedfriendList;
            }
            set
            {
                if (selectedfriendList == value) return;
                selectedfriendList = value;
                NotifyPropertyChanged("SelectedFriendList");
            }
        }
        public ObservableCollection<SportsBookingMemberObj> PlayerSearchList
        {
            get
            {
                return playerSearchList;
            }
            set
            {
                if (playerSearchList == value) return;
                playerSearchList = value;
                NotifyPropertyChanged("PlayerSearchList");
            }
        }
        public SportsBookingMemberObj SelectedPlayer
        {
            get { return selectedPlayer; }
            set
            {
                if (selectedPlayer == value) return;
                selectedPlayer = value;
                NotifyPropertyChanged("SelectedPlayer");
            }
        }
        /// <summary>
        /// Like MemDet, null writes are ignored, so the reset in ClearAllAndExitForm leaves the
        /// last header in place.
        /// </summary>
        public SportsBookingObj BookingHdr
        {
            get { return bookingHdr; }
            set
            {
                if (value == null || bookingHdr == value) return;
                bookingHdr = value;
                NotifyPropertyChanged("BookingHdr");
            }
        }

        public ObservableCollection<SportsCoachMaster> AvailableCoach
        {
            get { return availableCoach; }
            set
            {
                availableCoach = value;
                NotifyPropertyChanged("AvailableCoach");
            }
        }
        public ObservableCollection<SportsMarkerMaster> AvailableMarker
        {
            get { return availableMarker; }
            set
            {
                availableMarker = value;
                NotifyPropertyChanged("AvailableMarker");
            }
        }
        public ObservableCollection<SportsBookingObj> BookingDet
        {
            get { return bookingDet; }
            set
            {
                if (bookingDet == value) return;
                bookingDet = value;
                NotifyPropertyChanged("BookingDet");
            }
        }

        #endregion

        #region Button Commands

        /// <summary>
        /// The bool parameter of this Command&lt;bool&gt; is ignored: the load runs with force
        /// false, and the method does not read force either.
        /// </summary>
        public Command LoadMemberDetailCommand
        {
            get => loadMemberDetailCommand ?? (loadMemberDetailCommand = new Command<bool>(async (f) => await ExecuteGetTempBookingDetAsync(false)));
        }
        public Command LoadFriendListCommand
        {
            get => loadFriendListCommand ?? (loadFriendListCommand = new Command(async () => await ExecuteGetFriendListAsync()));
        }
        public Command BookTeeTimeCommand
        {
            // Submits through SportsBookingClicked; like every command here, the object is created
            // on first read and reused afterwards.
            get => bookTeeTimeCommand ?? (bookTeeTimeCommand = new Command(SportsBookingClicked));
        }
        public Command AddFromFriendListCommand
        {
            get => addFromFriendListCommand ?? (addFromFriendListCommand = new Command(AddFriendListPlayersToList));
        }
        public Command AddAsFriendCommand
        {
            get => addAsFriendCommand ?? (addAsFriendCommand = new Command(AddToFriendList));
        }
        public Command PopupMarkerCloseCommand
        {
            get => popupMarkerCloseCommand ?? (popupMarkerCloseCommand = new Command(CloseMarkerPoup));
        }
        public Command PopupMarkerOpenCommand
        {
            get => popupMarkerOpenCommand ?? (popupMarkerOpenCommand = new Command(OpenMarkerPoup));
        }
        public Command PopupCoachCloseCommand
        {
            get => popupCoachCloseCommand ?? (popupCoachCloseCommand = new Command(CloseCoachPoup));
        }
        public Command PopupCoachOpenCommand
        {
            get => popupCoachOpenCommand ?? (popupCoachOpenCommand = new Command(OpenCoachPoup));
        }
        public Command ClearSelectedMarkerCommand
        {
            get => clearSelectedMarkerCommand ?? (clearSelectedMarkerCommand = new Command(ClearSelectedMarker));
        }
        public Command ClearSelectedCoachCommand
        {
            get => clearSelectedCoachCommand ?? (clearSelectedCoachCommand = new Command(ClearSelectedCoach));
        }
        public Command PoupPlayerSearchOpenCommand
        {
            get => poupPlayerSearchOpenCommand ?? (poupPlayerSearchOpenCommand = new Command(OpenPlayerSearchPoup));
        }
        public Command PopupPlayerSearchCloseCommand
        {
            get => popupPlayerSearchCloseCommand ?? (popupPlayerSearchCloseCommand = new Command(ClosePlayerSearchPopup));
        }
        public Command PoupFriendListOpenCommand
        {
            get => poupFriendListOpenCommand ?? (poupFriendListOpenCommand = new Command(OpenFriendListPoup));
        }
        /// <summary>
        /// The backing field and handler are the friend-list close ones, so this closes the
        /// friend-list popup. AddFriendListPlayersToList calls the field directly, and the field
        /// holds a command only after this getter has been read once.
        /// </summary>
        public Command PopupManualSlotCloseCommand
        {
            get => popupFriendListCloseCommand ?? (popupFriendListCloseCommand = new Command(CloseFriendListPopup));
        }
        public Command ClearSearchPlayerCommand
        {
            get => clearSearchPlayerCommand ?? (clearSearchPlayerCommand = new Command(ClearSearchPlayerPoupFields));
        }
        public Command AddSearchPlayerToListCommand
        {
            get => addSearchPlayerToListCommand ?? (addSearchPlayerToListCommand = new Command(AddSearchPlayerToListAsync));
        }
        public Command RemovePlayerFromListCommand
        {
            get => removePlayerFromListCommand ?? (removePlayerFromListCommand = new Command(RemovePlayerFromList));
        }
        public Command CancelBookingCommand
        {
            get => cancelBookingCommand ?? (cancelBookingCommand = new Command(CancelBooking));
        }
        public Command LoadEditDetailCommand
        {
            // As with LoadMemberDetailCommand, the command parameter is ignored.
            get => loadEditDetailCommand ?? (loadEditDetailCommand = new Command<bool>(async (f) => await ExecuteEditBookingDetAsync(false)));
        }
        #endregion

        #region Functions

        /// <summary>
        /// Loads the signed-in member, seeds the booking with one HDR record and one DET row for
        /// that member, then starts the countdown. The checks before the try return false with an
        /// alert and start no timer. Once inside the try, the finally starts the countdown even
        /// when the member lookup fails or throws.
        /// </summary>
        async Task<bool> ExecuteGetTempBookingDetAsync(bool force = false)
        {
            // Returns false without an alert while another member load runs, so a repeated trigger
            // does not overlap it.
            if (IsBusy) return false;
            if (!isConnection())
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }
            if (SportId == null || string.IsNullOrEmpty(SportId))
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Sports detail is not valid!", "OK");
                return false;
            }
            if (CourtId == null || string.IsNullOrEmpty(CourtId))
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Court detail is not valid!", "OK");
                return false;
            }
            if (BookingDate == null || string.IsNullOrEmpty(BookingDate))
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Booking Date is not valid!", "OK");
                return false;
            }
            if (BookingTime == null || string.IsNullOrEmpty(BookingTime))
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Booking Time is not valid!", "OK");
                return false;
            }
            try
            {
                IsBusy = true;
                // App.UserAccount.UserId identifies the signed-in member whose record becomes the
                // primary player.
                MemDet = await App.ClubService.GetSportsBookingMemDetNew(App.UserAccount.UserId);
                // Because the MemDet setter ignores null, a null response keeps the previous
                // member. This branch is therefore reached only when no member was loaded before,
                // and a null reload rebuilds the rows from the earlier member.
                if (MemDet != null)
                {
                    // The header takes PLAYERTYPE from the member record while the matching detail
                    // row is marked SELF. Both start as player 1 with FRIENDID set to the member
                    // code, which the duplicate checks compare new players against.
                    // Convert.ToInt32 turns a null id into 0, and non-numeric text throws into the
                    // catch.
                    BookingHdr = new SportsBookingObj
                    {
                        RECORDTYPE = "HDR",
                        SPORTID = Convert.ToInt32(SportId),
                        COURTID = Convert.ToInt32(CourtId),
                        SLOTID = Convert.ToInt32(SlotId),
                        BOOKINGDATE = BookingDate,
                        SLOT_TIME = BookingTime,
                        BOOKINGNO = "",
                        PRIMARYMCODE = MemDet.Mcode,
                        PRIMARYMNAME = MemDet.Mname,
                        PRIMARYMEMAIL = MemDet.Email,
                        PRIMARYMOBILE = MemDet.CellNo,
                        TEMPBKNO = TempBookingNo,
                        PLAYERTYPE = MemDet.Type,
                        PLAYERNAME = MemDet.Mname,
                        EMAIL = MemDet.Email,
                        MOBILE = MemDet.CellNo,
                        PLAYERNO = "1",
                        FRIENDID = MemDet.Mcode,
                        ENROLLNO = "",
                        ADDUSER = MemDet.Mcode,
                        UDF1 = "",
                        UDF2 = "",
                        UDF3 = "",
                        UDF4 = "",
                        UDF5 = ""
                    };
                    // This row becomes the first entry of BookingDet, the primary player that the
                    // add and submit paths require before they do anything else.
                    BookingDet = new ObservableCollection<SportsBookingObj>()
                    {
                        (new SportsBookingObj
                        {
                            RECORDTYPE = "DET",
                            SPORTID = Convert.ToInt32(SportId),
                            COURTID = Convert.ToInt32(CourtId),
                            SLOTID = Convert.ToInt32(SlotId),
                            BOOKINGDATE = BookingDate,
                            SLOT_TIME = BookingTime,
                            BOOKINGNO = "",
                            PRIMARYMCODE = MemDet.Mcode,
                            PRIMARYMNAME = MemDet.Mname,
                            PRIMARYMEMAIL = MemDet.Email,
                            PRIMARYMOBILE = MemDet.CellNo,
                            TEMPBKNO = TempBookingNo,
                            PLAYERTYPE = "SELF",
                            PLAYERNAME = MemDet.Mname,
                            EMAIL = MemDet.Email,
                            MOBILE = MemDet.CellNo,
                            PLAYERNO = "1",
                            FRIENDID = MemDet.Mcode,
                            ENROLLNO = "",
                            ADDUSER = MemDet.Mcode,
                            UDF1 = "",
                            UDF2 = "",
                            UDF3 = "",
                            UDF4 = "",
                            UDF5 = ""
                        })
                    };
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Record not found!",
                        "Member details not found, server may not be reachable at this time!", "OK");
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any failure inside the try, including a conversion of the ids, is reported here
                // as a connection issue.
                await Application.Current.MainPage.DisplayAlert("Connection Issue",
                    "There was some issue while connecting to server!", "OK");
                return false;
            }
            finally
            {
                IsBusy = false;
                // Runs on every path through the try, so the countdown starts after a failed load
                // too; StartSessionTimer itself does nothing for an edit or while a timer is
                // already running.
                StartSessionTimer();
            }
            return true;
        }
        /// <summary>
        /// Fetches the friend list for the current sport once and reuses it, so a list that already
        /// holds items is shown again without a new request. An empty result opens no popup and
        /// shows "Friend list not found!".
        /// </summary>
        async Task<bool> ExecuteGetFriendListAsync()
        {
            if (IsBusy) return false;
            // Both guards apply, so a member load or any other list work blocks the friend fetch.
            if (IsLoadingItems) return false;
            if (!isConnection())
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }
            if (SportId == null || string.IsNullOrEmpty(SportId))
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Sport details is not valid!", "OK");
                return false;
            }
            try
            {
                IsLoadingItems = true;
                // Only a null or empty list triggers a request, so server changes are not seen
                // until ClearAllAndExitForm sets FriendList back to null.
                if (FriendList == null || FriendList.Count == 0)
                {
                    string mcode=  App.UserAccount.UserId;
                    List<SportsBookingFriendObj> fl;
                    fl = await App.ClubService.GetSportsBookingFriendList(mcode, SportId);
                    // The ObservableCollection constructor throws ArgumentNullException for a null
                    // list, which lands in the catch as a connection issue.
                    FriendList = new ObservableCollection<SportsBookingFriendObj>(fl);
                }
                if (FriendList != null && FriendList.Count > 0)
                {
                    // The popup opens for a cached list as well, so opening it again costs no
                    // request.
                    PopupFriendList = true;
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Record not found!",
                        "Friend list not found!", "OK");
                    return false;
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Connection Issue!", "There was some issue while connecting to server!", "OK");
                return false;
            }
            finally
            {
                IsLoadingItems = false;
            }
            return true;
        }
        /// <summary>
        /// Submits the booking: it validates the inputs and player counts, checks the date against
        /// the server date, numbers the players, then sends the header and detail rows in one call.
        /// Being async void, it handles failures inside, and the catch shows the exception message.
        /// </summary>
        async void SportsBookingClicked(object obj)
        {
            if (IsBusy) return;
            if (IsLoadingItems) return;
            if (SportId == null || string.IsNullOrEmpty(SportId))
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Sports detail is not valid!", "OK");
                return;
            }
            if (CourtId == null || string.IsNullOrEmpty(CourtId))
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Court detail is not valid!", "OK");
                return;
            }
            if (BookingDate == null || string.IsNullOrEmpty(BookingDate))
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Booking Date is not valid!", "OK");
                return;
            }
            if (BookingTime == null || string.IsNullOrEmpty(BookingTime))
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Booking Time is not valid!", "OK");
                return;
            }
            if (BookingDet == null || BookingDet.Count <= 0)
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Golfer details not found!", "OK");
                return;
            }
            // This is the only check that enforces the minimum player count; it shows its own
            // alert, and this method just returns when it fails.
            if (!validatePlayerCountOnSubmit()) return;
            try
            {
                // The server date, not the device clock, decides what is past: an earlier day is
                // refused, and the same day passes because only the Date parts are compared.
                // Convert.ToDateTime parses BookingDate with the current culture; text that does
                // not parse throws into the catch.
                TodaysDate = await App.ClubService.GetServerDate();
                if (Convert.ToDateTime(BookingDate).Date < TodaysDate.Date)
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Booking date is not valid!", "OK");
                    return;
                }
                // Fill player no
                int serialno = 1;
                // Renumbers every detail row from 1 in list order, replacing the "1" or "0" set
                // when the rows were added. With the member plus two friends the rows become 1, 2
                // and 3, and a gap left by a removed row is closed.
                foreach (var item in BookingDet)
                {
                    item.PLAYERNO = serialno.ToString();
                    serialno += 1;
                }
                // Order matters for the request: the header first, then the detail rows in their
                // numbered order.
                List<SportsBookingObj> hdrdet = new List<SportsBookingObj>();
                hdrdet.Add(BookingHdr);
                hdrdet.AddRange(BookingDet);

                if (isConnection())
                {
                    // Raised only around the send; the finally lowers it on every path, including
                    // the early returns above.
                    IsLoadingItems = true;
                    KeyDescDetails obj1;
                    obj1 = await App.ClubService.AddSportsBooking(hdrdet);
                    if (obj1 != null)
                    {
                        // Success is matched case-insensitively after trimming, so " Success "
                        // counts. The form is cleared and the page popped before the alert, which
                        // shows DataDet as the booking number; any other DataKey becomes the alert
                        // title with DataDet as the message.
                        if (obj1.DataKey.ToLower().Trim() == "success")
                        {
                            ClearAllAndExitForm();
                            await Application.Current.MainPage.DisplayAlert(obj1.DataKey, "Booking Successful! Your booking no. is " + obj1.DataDet, "OK");
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert(obj1.DataKey, obj1.DataDet, "OK");
                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Something went wrong!", "OK");
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                IsLoadingItems = false;
            }
        }
        /// <summary>
        /// Runs on each Term change and replaces PlayerSearchList with matches for the selected
        /// player type. MEMBER searches with its own key, DEPENDANT with "MD", and GUEST or any
        /// other type gets an empty list, so guests are not looked up. Each search also replaces
        /// SelectedPlayer with an empty object, dropping a pick made from earlier results.
        /// </summary>
        public async void GetPlayerSearchList()
        {
            try
            {
                // An empty or null term returns without changing the result list.
                if (string.IsNullOrEmpty(Term)) return;
                IsLoadingItems = true;
                SelectedPlayer = new SportsBookingMemberObj();
                // SelectedColur is read without a null check; its setter rejects null and the
                // constructor assigns it, so it holds a value here.
                if (!string.IsNullOrEmpty(Term) && !string.IsNullOrEmpty(SelectedColur.DataDet))
                {
                    List<SportsBookingMemberObj> mem;
                    if (SelectedColur.DataKey == "MEMBER")
                    {
                        mem = await App.ClubService.GetSportsBookingMemDetAutoFill(Term, SelectedColur.DataKey);
                        PlayerSearchList = new ObservableCollection<SportsBookingMemberObj>(mem);
                    }
                    else if (SelectedColur.DataKey == "DEPENDANT")
                    {
                        mem = await App.ClubService.GetSportsBookingMemDetAutoFill(Term, "MD");
                        PlayerSearchList = new ObservableCollection<SportsBookingMemberObj>(mem);

                    }
                    else
                    {
                        PlayerSearchList = new ObservableCollection<SportsBookingMemberObj>();
                    }
                }
                else
                {
                    PlayerSearchList = new ObservableCollection<SportsBookingMemberObj>();
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                IsLoadingItems = false;
            }
        }
        /// <summary>
        /// Returns a result marked "failed" unless the service call finishes; an exception from the
        /// service is shown here and also gives "failed", so the caller still leaves the form.
        /// </summary>
        public async Task<KeyDescDetails> CancelTempBooking(string tempid)
        {
            KeyDescDetails resultdet = new KeyDescDetails()
            {
                DataDet = "failed",
                DataKey = "failed"
            };
            try
            {
                IsLoadingItems = true;
                // The service result replaces the default as it comes, so a null return reaches
                // the caller as null rather than as "failed".
                resultdet = await App.ClubService.CancelSportsTempBookingNo(tempid);
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                IsLoadingItems = false;
            }
            return resultdet;
        }
        /// <summary>
        /// Saves one player to the signed-in member's friend list for the current sport. It writes
        /// SportId and Mcode onto the object it was given and then sends it. Offline it does
        /// nothing, and any exception is swallowed, so the add-player flow that starts it is not
        /// interrupted.
        /// </summary>
        async void AddToFriendList(object obj)
        {
            try
            {
                var frnd = obj as SportsBookingFriendObj;
                if (frnd == null) return;
                var mcode = App.UserAccount.UserId;
                if (isConnection())
                {
                    frnd.SportId = SportId;
                    frnd.Mcode = mcode;
                    await App.ClubService.AddUpdateSportsFriendList(frnd);
                }
            }
            catch (Exception ex)
            {
                
            }
            finally
            {
                // Sets IsBusy false on every exit, including the early return for an argument that
                // is not a friend object.
                IsBusy = false;
            }
        }
        /// <summary>
        /// Prepares the form for editing an existing booking: it reloads the member, resets the
        /// player type to the first entry and requires SportsType. Unlike the new-booking load, it
        /// builds no header or detail rows and starts no countdown.
        /// </summary>
        async Task<bool> ExecuteEditBookingDetAsync(bool force = false)
        {
            if (IsBusy) return false;
            if (!isConnection())
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }
            if (SportId == null || string.IsNullOrEmpty(SportId))
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Sports detail is not valid!", "OK");
                return false;
            }
            if (CourtId == null || string.IsNullOrEmpty(CourtId))
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Court detail is not valid!", "OK");
                return false;
            }
            if (BookingDate == null || string.IsNullOrEmpty(BookingDate))
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Booking Date is not valid!", "OK");
                return false;
            }
            if (BookingTime == null || string.IsNullOrEmpty(BookingTime))
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Booking Time is not valid!", "OK");
                return false;
            }
            try
            {
                IsBusy = true;
                SportsBookingMemberObj memdetnew;
                memdetnew = await App.ClubService.GetSportsBookingMemDetNew(App.UserAccount.UserId);
                // The MemDet setter drops a null result, so the previous member stays.
                MemDet = memdetnew;
                if (ColurList != null && ColurList.Count > 0)
                {
                    // Selecting the first type also clears the search term and selected player
                    // through the SelectedColur setter, unless that type was already selected.
                    SelectedColur = ColurList[0];
                }

                // SportsType holds the limits the count checks need. ClearAllAndExitForm sets it
                // to null, so a form loaded after a clear stops here until SportsType is assigned
                // again.
                if (SportsType == null)
                {
                    await Application.Current.MainPage.DisplayAlert("Record not found!",
                        "Sports detail not found, server may not be reachable at this time!", "OK");
                    return false;
                }
            }
            catch (Exception ex)
            {

                await Application.Current.MainPage.DisplayAlert("Connection Issue",
                    "There was some issue while connecting to server!", "OK");
                return false;
            }
            finally
            {
                IsBusy = false;
            }
            return true;
        }
        async void CancelBooking(object obj)
        {
            // Only a new booking holds a temporary number to release. This runs while the page is
            // already leaving, so the form is cleared without popping again.
            if (IsNewBooking)
            {
                // Cancel and expire the temporary booking number
                await CancelTempBooking(TempBookingNo);
            }
            ClearAllAndExitForm(false);
        }
        #endregion

        #region Common Functions

        /// <summary>
        /// Starts a per-second countdown from SessionTime minutes, for new bookings only. A timer
        /// that is still enabled keeps running, so repeated loads do not reset the clock; a missing
        /// or stopped timer is replaced by a fresh one.
        /// </summary>
        public void StartSessionTimer()
        {
            if (IsNewBooking)
            {
                if (Timer != null && Timer.Enabled) return;
                Timer = new System.Timers.Timer();
                Timer.Interval = 1000;
                Timer.Elapsed += Timer_Tick;
                TotSessionTime = new TimeSpan(0, SessionTime, 0);
                // The mm\:ss format shows only the minutes and seconds components, each from 00 to
                // 59; 5 minutes shows as 05:00.
                StopwatchText = TotSessionTime.ToString(@"mm\:ss");
                Timer.Enabled = true;
                Timer.Start();
            }
        }
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so this subtraction and the
        /// text update run off the UI thread; only the expiry steps are moved onto the main thread.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            TotSessionTime = TotSessionTime.Subtract(new TimeSpan(0, 0, 1));
            StopwatchText = TotSessionTime.ToString(@"mm\:ss");
            // True once the remaining time drops below one second, which with whole-second steps
            // means zero. With SessionTime 5 there are 300 ticks: the 299th shows 00:01, and the
            // 300th shows 00:00 and ends the session.
            if (TotSessionTime.TotalMilliseconds < 0 || TotSessionTime.TotalMilliseconds < 1000)
            {
                // Stopping before the main-thread work is queued keeps later ticks from queueing
                // another cancel while it runs.
                Timer.Stop();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // On expiry the steps run in order: release the temporary booking, show "Time
                    // Up!", tell the user, then clear the form and pop the page.
                    await CancelTempBooking(TempBookingNo);
                    StopwatchText = "Time Up!";
                    await Application.Current.MainPage.DisplayAlert("Time Up!", "Sorry, Booking session expired!", "Ok");
                    ClearAllAndExitForm();
                });
            }
        }
        /// <summary>
        /// Replaces the selection with an empty marker and clears the header's marker id;
        /// BookingHdr must already exist from the member load, since it is dereferenced without a
        /// check.
        /// </summary>
        void ClearSelectedMarker(object obj)
        {
            SelectedMarker = new SportsMarkerMaster();
            BookingHdr.MARKERID = null;
        }
        /// <summary>
        /// Coach counterpart of ClearSelectedMarker, with the same need for an existing BookingHdr.
        /// </summary>
        void ClearSelectedCoach(object obj)
        {
            SelectedCoach = new SportsCoachMaster();
            BookingHdr.COACHID = null;
        }
        /// <summary>
        /// Loads the coaches free for this date, slot, time and sport, and opens the coach popup
        /// only when at least one comes back. The checks run in order (connection, date, slot,
        /// time, sport), and each stops with its own alert. SlotId and SportId must parse as
        /// integers, or the conversion throws into the catch.
        /// </summary>
        async void OpenCoachPoup(object obj)
        {
            if (IsBusy) return;
            if (IsLoadingItems) return;
            if (!isConnection())
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return;
            }
            if (BookingDate == null || string.IsNullOrEmpty(BookingDate))
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Booking date is not valid!", "OK");
                return;
            }
            if (SlotId == null || string.IsNullOrEmpty(SlotId))
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Time slot is not valid!", "OK");
                return;
            }
            if (BookingTime == null || string.IsNullOrEmpty(BookingTime))
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Booking Time-slot is not valid!", "OK");
                return;
            }
            if (SportId == null || string.IsNullOrEmpty(SportId))
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Sports detail is not valid!", "OK");
                return;
            }

           

            try
            {
                IsLoadingItems = true;
                List<SportsCoachMaster> avl;
                avl = await App.ClubService.GetSportsAvailableCoaches(BookingDate, Convert.ToInt32(SlotId), BookingTime, Convert.ToInt32(SportId));
                // A null list from the service throws in the ObservableCollection constructor and
                // is reported by the catch; an empty one reaches the not-found alert.
                AvailableCoach = new ObservableCollection<SportsCoachMaster>(avl);
                if (AvailableCoach != null && AvailableCoach.Count > 0)
                {
                    PopupCoach = true;
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Record not found!",
                        "Coach is not available or server may not be reachable at this time!", "OK");
                    return;
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Connection Issue",
                    "There was some issue while connecting to server!", "OK");
            }
            finally
            {
                IsLoadingItems = false;
            }
        }
        /// <summary>
        /// Same flow as OpenCoachPoup but for markers: the same checks in the same order, a lookup
        /// of available markers, and the marker popup opened only for a non-empty result.
        /// </summary>
        async void OpenMarkerPoup(object obj)
        {
            if (IsBusy) return;
            if (IsLoadingItems) return;
            if (!isConnection())
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return;
            }
            if (BookingDate == null || string.IsNullOrEmpty(BookingDate))
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Booking date is not valid!", "OK");
                return;
            }
            if (SlotId == null || string.IsNullOrEmpty(SlotId))
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Time slot is not valid!", "OK");
                return;
            }
            if (BookingTime == null || string.IsNullOrEmpty(BookingTime))
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Booking Time-slot is not valid!", "OK");
                return;
            }
            if (SportId == null || string.IsNullOrEmpty(SportId))
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Sports detail is not valid!", "OK");
                return;
            }
            try
            {
                IsLoadingItems = true;
                List<SportsMarkerMaster> avl;
                avl = await App.ClubService.GetSportsAvailableMarker(BookingDate,Convert.ToInt32(SlotId),BookingTime, Convert.ToInt32(SportId));
                AvailableMarker = new ObservableCollection<SportsMarkerMaster>(avl);
                if (AvailableMarker != null && AvailableMarker.Count > 0)
                {
                    PopupMarker = true;
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Record not found!",
                        "Marker is not available or server may not be reachable at this time!", "OK");
                    return;
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Connection Issue",
                    "There was some issue while connecting to server!", "OK");
            }
            finally
            {
                IsLoadingItems = false;
            }
        }
        void CloseMarkerPoup(object obj)
        {
            PopupMarker = false;
        }
        void CloseCoachPoup(object obj)
        {
            PopupCoach = false;
        }
        void OpenPlayerSearchPoup(object obj)
        {
            PopupPlayerSearch = true;
        }
        void ClosePlayerSearchPopup(object obj)
        {
            // Clearing first means the search popup opens again with no term or selected player
            // left from the last use.
            ClearSearchPlayerPoupFields(null);
            PopupPlayerSearch = false;
        }
        void OpenFriendListPoup(object obj)
        {
            PopupFriendList = true;
        }
        void CloseFriendListPopup(object obj)
        {
            PopupFriendList = false;
        }
        
        /// <summary>
        /// Resets the search to its starting state for the current player type. Setting Term to
        /// empty runs the search, which returns at once, so PlayerSearchList keeps its earlier
        /// results. It reads the field selectedColur, which must be non-null when this runs.
        /// </summary>
        void ClearSearchPlayerPoupFields(object obj)
        {
            Term = string.Empty;
            SelectedPlayer = new SportsBookingMemberObj();
            ReadOnlyPlayerDet = (selectedColur.DataKey == "MEMBER" || selectedColur.DataKey == "DEPENDANT") ? true : false;
        }
        /// <summary>
        /// Removes a detail row after a Yes answer. Any row can be removed this way; the PLAYERNO
        /// gaps left behind are closed by the renumbering at submit.
        /// </summary>
        async void RemovePlayerFromList(object obj)
        {
            var player = obj as SportsBookingObj;
            if (player != null)
            {
                bool answer = await Application.Current.MainPage.DisplayAlert("Confirm!", "Would you like to remove player?", "Yes", "No");
                if (answer)
                {
                    BookingDet.Remove(player);
                }
            }
        }
        /// <summary>
        /// Adds the friends selected in the popup as detail rows, all or nothing: the new rows are
        /// counted together with the existing ones, and if any limit is exceeded none are added.
        /// Duplicates are screened by validateFriendListPlayerSelectionAsync, not here. The alerts
        /// are not awaited, so the method returns while they show.
        /// </summary>
        void AddFriendListPlayersToList(object obj)
        {
            if (BookingDet == null || BookingDet.Count <= 0)
            {
                Application.Current.MainPage.DisplayAlert("Alert", "Primary member details not found!", "OK");
                return;
            }
            if (SportsType == null || string.IsNullOrEmpty(SportsType.SportName))
            {
                Application.Current.MainPage.DisplayAlert("Alert", "Sports configuration details not found!", "OK");
                return;
            }
            if (SelectedFriendList == null || SelectedFriendList.Count == 0)
            {
                Application.Current.MainPage.DisplayAlert("Alert", "Players not selected from friend list!", "OK");
                return;
            }
            int maxplayerpersession = SportsType.MAX_PLAYER_PER_SLOT;
            int minplayerpersession = SportsType.MIN_PLAYER_PER_SLOT;
            int nomemberpersession = SportsType.NoOfMemberPerSlot;
            int noguestpersession = SportsType.NoOfGuestPerSlot;
            List<SportsBookingObj> playerdet = new List<SportsBookingObj>();
            List<SportsBookingObj> totaldet = new List<SportsBookingObj>();
            SportsBookingObj obj1;
            // Each new row takes PLAYERTYPE from the friend's Type and PLAYERNO "0" until submit
            // renumbers it.
            List<SportsBookingFriendObj> frndlist = SelectedFriendList.Cast<SportsBookingFriendObj>().ToList();
            totaldet.AddRange(BookingDet);
            foreach (var item in frndlist)
            {
                obj1 = new SportsBookingObj
                {
                    RECORDTYPE = "DET",
                    SPORTID = Convert.ToInt32(SportId),
                    COURTID = Convert.ToInt32(CourtId),
                    SLOTID = Convert.ToInt32(SlotId),
                    BOOKINGDATE = BookingDate,
                    SLOT_TIME = BookingTime,
                    PLAYERTYPE = item.Type,
                    PLAYERNAME = item.FriendName,
                    EMAIL = item.FriendEmail,
                    MOBILE = item.FriendCell,
                    PLAYERNO = "0",
                    FRIENDID = item.FriendId,
                    ENROLLNO = "0",

                };
                playerdet.Add(obj1);
            }
            totaldet.AddRange(playerdet);
            // Every row not typed GUEST counts as a member, so SELF, MEMBER and SPOUSE rows all go
            // into cnt1. The total is checked first; the member cap applies when NoOfMemberPerSlot
            // is above zero, otherwise the guest cap when NoOfGuestPerSlot is above zero. Example:
            // max 4 and member cap 3, with self plus one guest booked: two member friends give 3 +
            // 1 = 4 and pass, while three give 5 and are refused.
            int cnt1 = totaldet.Where(x => x.PLAYERTYPE != "GUEST").Count();
            int cnt2 = totaldet.Where(x => x.PLAYERTYPE == "GUEST").Count();
            if (cnt1 + cnt2 > maxplayerpersession)
            {
                Application.Current.MainPage.DisplayAlert("Alert", "Total players can't be more than " + maxplayerpersession.ToString(), "OK");
                return;
            }
            else
            {
                if (nomemberpersession > 0)
                {
                    if (cnt1 > nomemberpersession)
                    {
                        Application.Current.MainPage.DisplayAlert("Alert", "Total MEMBERS can't be more than " + nomemberpersession.ToString(), "OK");
                        return;
                    }
                }
                else if (noguestpersession > 0)
                {
                    if (cnt2 > noguestpersession)
                    {
                        Application.Current.MainPage.DisplayAlert("Alert", "Total GUEST can't be more than " + noguestpersession.ToString(), "OK");
                        return;
                    }
                }
            }

            // Rows are appended only after every check has passed.
            foreach (var item in playerdet)
            {
                BookingDet.Add(item);
            }

            // Closes the friend-list popup through the lazily created close command;
            // SelectedFriendList is left unchanged.
            popupFriendListCloseCommand.Execute(null);


        }
        /// <summary>
        /// Checks the current friend selection, which already contains selectedfriend, and takes
        /// selectedfriend back out when a rule is broken. It returns false only when every check
        /// passes. True also covers a null argument or list, a missing primary row or sport
        /// configuration, and an exception, so true alone does not mean the friend was removed.
        /// </summary>
        public bool validateFriendListPlayerSelectionAsync(object selectedfriend)
        {
            if (selectedfriend == null) return true;
            if (SelectedFriendList == null) return true;
            if (BookingDet == null || BookingDet.Count <= 0)
            {
                Application.Current.MainPage.DisplayAlert("Alert", "Primary member details not found!", "OK");
                return true;
            }
            if (SportsType == null || string.IsNullOrEmpty(SportsType.SportName))
            {
                Application.Current.MainPage.DisplayAlert("Alert", "Sports configuration details not found!", "OK");
                return true;
            }
            try
            {
                IsLoadingItems = true;
                List<SportsBookingFriendObj> frndlist = SelectedFriendList.Cast<SportsBookingFriendObj>().ToList();
                foreach (SportsBookingFriendObj frnd in frndlist)
                {
                    if (!string.IsNullOrEmpty(frnd.FriendId))
                    {
                        // A friend counts as a duplicate when its FriendId equals the FRIENDID of
                        // an existing detail row. The primary row carries the member's own code,
                        // so the member cannot be added again. Friends with an empty FriendId are
                        // not checked, and whichever friend matches, the one removed is
                        // selectedfriend.
                        List<SportsBookingObj> exists = BookingDet.Where(x => !string.IsNullOrEmpty(x.FRIENDID) && x.FRIENDID == frnd.FriendId).ToList();
                        if (exists != null && exists.Count > 0)
                        {
                            SelectedFriendList.Remove(selectedfriend);
                            Application.Current.MainPage.DisplayAlert("Alert", exists[0].PLAYERNAME + " already exists in your list!", "OK");
                            return true;
                        }
                    }
                }

                int maxplayerpersession = SportsType.MAX_PLAYER_PER_SLOT;
                int minplayerpersession = SportsType.MIN_PLAYER_PER_SLOT;
                int nomemberpersession = SportsType.NoOfMemberPerSlot;
                int noguestpersession = SportsType.NoOfGuestPerSlot;
                List<SportsBookingObj> playerdet = new List<SportsBookingObj>();
                List<SportsBookingObj> totaldet = new List<SportsBookingObj>();
                SportsBookingObj obj1;
                totaldet.AddRange(BookingDet);

                // The whole selection is counted, not just the new pick, so the totals match what
                // AddFriendListPlayersToList would add. With max 4 and two booked rows, a second
                // selected friend makes 4 and passes, while a third makes 5 and is removed again.
                foreach (var item in frndlist)
                {
                    obj1 = new SportsBookingObj
                    {
                        RECORDTYPE = "DET",
                        SPORTID = Convert.ToInt32(SportId),
                        COURTID = Convert.ToInt32(CourtId),
                        SLOTID = Convert.ToInt32(SlotId),
                        BOOKINGDATE = BookingDate,
                        SLOT_TIME = BookingTime,
                        PLAYERTYPE = item.Type,
                        PLAYERNAME = item.FriendName,
                        EMAIL = item.FriendEmail,
                        MOBILE = item.FriendCell,
                        PLAYERNO = "0",
                        FRIENDID = item.FriendId,
                        ENROLLNO = "0",

                    };
                    totaldet.Add(obj1);
                }

                int cnt1 = totaldet.Where(x => x.PLAYERTYPE != "GUEST").Count();
                int cnt2 = totaldet.Where(x => x.PLAYERTYPE == "GUEST").Count();
                if (cnt1 + cnt2 > maxplayerpersession)
                {
                    SelectedFriendList.Remove(selectedfriend);
                    Application.Current.MainPage.DisplayAlert("Alert", "Total players can't be more than " + maxplayerpersession.ToString(), "OK");
                    return true;
                }
                else
                {
                    if (nomemberpersession > 0)
                    {
                        if (cnt1 > nomemberpersession)
                        {
                            SelectedFriendList.Remove(selectedfriend);
                            Application.Current.MainPage.DisplayAlert("Alert", "Total MEMBERS can't be more than " + nomemberpersession.ToString(), "OK");
                            return true;
                        }
                    }
                    else if (noguestpersession > 0)
                    {
                        if (cnt2 > noguestpersession)
                        {
                            SelectedFriendList.Remove(selectedfriend);
                            Application.Current.MainPage.DisplayAlert("Alert", "Total GUEST can't be more than " + noguestpersession.ToString(), "OK");
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {

                Application.Current.MainPage.DisplayAlert("Error", "Issue detail:" + ex.Message, "OK");
                return true;
            }
            finally
            {
                IsLoadingItems = false;
            }
        }

        /// <summary>
        /// Adds the player picked in the search popup as one detail row after the same limit checks
        /// the friend path uses, then saves the player as a friend when asked and clears the
        /// search. The alerts here are shown without being awaited.
        /// </summary>
        void AddSearchPlayerToListAsync(object obj)
        {
            if (SelectedPlayer == null || string.IsNullOrEmpty(SelectedPlayer.Mname))
            {
                Application.Current.MainPage.DisplayAlert("Alert", "Player detail not found!", "OK");
                return;
            }
            if (SelectedColur == null || string.IsNullOrEmpty(SelectedColur.DataDet))
            {
                Application.Current.MainPage.DisplayAlert("Alert", "Player type not found!", "OK");
                return;
            }
            if (BookingDet == null || BookingDet.Count <= 0)
            {
                Application.Current.MainPage.DisplayAlert("Alert", "Primary member details not found!", "OK");
                return;
            }
            if (SportsType == null || string.IsNullOrEmpty(SportsType.SportName))
            {
                Application.Current.MainPage.DisplayAlert("Alert", "Sports configuration details not found!", "OK");
                return;
            }
            try
            {
                IsLoadingItems = true;
                // A player with a member code is checked against the existing FRIENDID values; an
                // empty code skips the duplicate check.
                if (!string.IsNullOrEmpty(SelectedPlayer.Mcode))
                {
                    List<SportsBookingObj> exists = BookingDet.Where(x => !string.IsNullOrEmpty(x.FRIENDID) && x.FRIENDID == SelectedPlayer.Mcode).ToList();
                    if (exists != null && exists.Count > 0)
                    {
                        Application.Current.MainPage.DisplayAlert("Alert", exists[0].PLAYERNAME + " already exists in your list!", "OK");
                        return;
                    }
                }

                int maxplayerpersession = SportsType.MAX_PLAYER_PER_SLOT;
                int minplayerpersession = SportsType.MIN_PLAYER_PER_SLOT;
                int nomemberpersession = SportsType.NoOfMemberPerSlot;
                int noguestpersession = SportsType.NoOfGuestPerSlot;
                List<SportsBookingObj> totaldet = new List<SportsBookingObj>();
                SportsBookingObj obj1;
                // PLAYERTYPE is the type's DataDet, so a dependant is stored as SPOUSE and counts
                // toward the member cap; GUEST is the only type counted as a guest.
                obj1 = new SportsBookingObj
                {
                    RECORDTYPE = "DET",
                    SPORTID = Convert.ToInt32(SportId),
                    COURTID = Convert.ToInt32(CourtId),
                    SLOTID = Convert.ToInt32(SlotId),
                    BOOKINGDATE = BookingDate,
                    SLOT_TIME = BookingTime,
                    PLAYERTYPE = SelectedColur.DataDet,
                    PLAYERNAME = SelectedPlayer.Mname,
                    EMAIL = SelectedPlayer.Email,
                    MOBILE = SelectedPlayer.CellNo,
                    PLAYERNO = "0",
                    FRIENDID = SelectedPlayer.Mcode,
                    ENROLLNO = "0",

                };
                totaldet.AddRange(BookingDet);
                totaldet.Add(obj1);
                int cnt1 = totaldet.Where(x => x.PLAYERTYPE != "GUEST").Count();
                int cnt2 = totaldet.Where(x => x.PLAYERTYPE == "GUEST").Count();
                if (cnt1 + cnt2 > maxplayerpersession)
                {
                    Application.Current.MainPage.DisplayAlert("Alert", "Total players can't be more than " + maxplayerpersession.ToString(), "OK");
                    return;
                }
                else
                {
                    if (nomemberpersession > 0)
                    {
                        if (cnt1 > nomemberpersession)
                        {
                            Application.Current.MainPage.DisplayAlert("Alert", "Total MEMBERS can't be more than " + nomemberpersession.ToString(), "OK");
                            return;
                        }
                    }
                    else if (noguestpersession > 0)
                    {
                        if (cnt2 > noguestpersession)
                        {
                            Application.Current.MainPage.DisplayAlert("Alert", "Total GUEST can't be more than " + noguestpersession.ToString(), "OK");
                            return;
                        }
                    }
                }

                // The row is added before the friend save starts. AddAsFriendCommand runs
                // AddToFriendList without waiting and swallows its failures, so the row stays even
                // if the save fails.
                BookingDet.Add(obj1);
                if (SelectedPlayer.AddToFriendList)
                {
                    AddAsFriendCommand.Execute(new SportsBookingFriendObj { FriendId = SelectedPlayer.Mcode, FriendName = SelectedPlayer.Mname, FriendEmail = SelectedPlayer.Email, FriendCell = SelectedPlayer.CellNo, Type = obj1.PLAYERTYPE });
                }
                // Resets the term and selected player for the next search; the popup stays open.
                ClearSearchPlayerPoupFields(null);
            }
            catch (Exception ex)
            {

                Application.Current.MainPage.DisplayAlert("Error", "Issue detail:" + ex.Message, "OK");
                return;
            }
            finally
            {
                IsLoadingItems = false;
            }
        }
        /// <summary>
        /// Final count check on the rows actually in BookingDet, run by SportsBookingClicked before
        /// sending. It is the only check that also applies MIN_PLAYER_PER_SLOT: with a minimum of 2
        /// and only the member's own row, 1 &lt; 2 fails. Each failure shows an alert that is not
        /// awaited and returns false.
        /// </summary>
        public bool validatePlayerCountOnSubmit()
        {
            if (BookingDet == null || BookingDet.Count <= 0)
            {
                Application.Current.MainPage.DisplayAlert("Alert", "Primary member detail not found!", "OK");
                return false;
            }
            if (SportsType == null || string.IsNullOrEmpty(SportsType.SportName))
            {
                Application.Current.MainPage.DisplayAlert("Alert", "Sport configuration details not found!", "OK");
                return false;
            }
            int maxplayerpersession = SportsType.MAX_PLAYER_PER_SLOT;
            int minplayerpersession = SportsType.MIN_PLAYER_PER_SLOT;
            int nomemberpersession = SportsType.NoOfMemberPerSlot;
            int noguestpersession = SportsType.NoOfGuestPerSlot;




            // cnt1 and cnt2 split the rows by whether PLAYERTYPE is GUEST, so together they equal
            // BookingDet.Count.
            int cnt1 = BookingDet.Where(x => x.PLAYERTYPE != "GUEST").Count();
            int cnt2 = BookingDet.Where(x => x.PLAYERTYPE == "GUEST").Count();
            if (cnt1 + cnt2 > maxplayerpersession)
            {
                Application.Current.MainPage.DisplayAlert("Alert", "Total players can't be more than " + maxplayerpersession.ToString(), "OK");
                return false;
            }
            if (cnt1 + cnt2 < minplayerpersession)
            {
                Application.Current.MainPage.DisplayAlert("Alert", "Total players can't be less than " + minplayerpersession.ToString(), "OK");
                return false;
            }

            // As in the add paths, a positive member cap excludes the guest cap; the guest cap is
            // tested only when NoOfMemberPerSlot is zero or less.
            if (nomemberpersession > 0)
            {
                if (cnt1 > nomemberpersession)
                {
                    Application.Current.MainPage.DisplayAlert("Alert", "Total MEMBERS can't be more than " + nomemberpersession.ToString(), "OK");
                    return false;
                }
            }
            else if (noguestpersession > 0)
            {
                if (cnt2 > noguestpersession)
                {
                    Application.Current.MainPage.DisplayAlert("Alert", "Total GUEST can't be more than " + noguestpersession.ToString(), "OK");
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Resets the booking state and, unless exit is false, pops the current page without
        /// awaiting it. Within this class it runs on success, on expiry and, with exit false, from
        /// CancelBooking. A null TransType turns the form into an edit form until it is set again,
        /// and a null Term hits the search's early return. The null guards on MemDet and BookingHdr
        /// keep those two values.
        /// </summary>
        public void ClearAllAndExitForm(bool exit = true)
        {
            SportsType = null;
            CourtId = null;
            CourtName = null;
            SportId = null;
            SportName = null;
            PopupFriendList = false;
            PopupPlayerSearch = false;
            Term = null;
            TransType = null;
            BookingDate = null;
            BookingDay = null;
            BookingTime = null;
            TempBookingNo = null;
            MemDet = null;
            FriendList = null;
            PlayerSearchList = null;
            SelectedPlayer = null;
            BookingHdr = null;
            BookingDet = null;
            // The countdown is stopped so it cannot expire after the form is gone.
            Timer?.Stop();
            Timer = null;
            if (exit)
                Application.Current.MainPage.Navigation.PopAsync();
        }
        /// <summary>
        /// Returns the three player types, and its first entry, MEMBER, is the default chosen by
        /// the constructor and by the edit load. DataKey selects the search and read-only
        /// behaviour; DataDet is the value stored as PLAYERTYPE.
        /// </summary>
        public List<KeyDescDetails> GetColorList()
        {
            List<KeyDescDetails> retlist = new List<KeyDescDetails>()
            {
                new KeyDescDetails
                {
                    DataKey = "MEMBER",
                    DataDet = "MEMBER"
                },
                new KeyDescDetails
                {
                    DataKey = "DEPENDANT",
                    DataDet = "SPOUSE"
                },
                new KeyDescDetails
                {
                    DataKey = "GUEST",
                    DataDet = "GUEST"
                }
            };
            return retlist;
        }
        /// <summary>
        /// True only when Connectivity reports NetworkAccess.Internet; ConstrainedInternet, Local,
        /// None and Unknown all count as offline.
        /// </summary>
        public bool isConnection()
        {
            return Connectivity.NetworkAccess != NetworkAccess.Internet ? false : true;
        }

        #endregion
    }

}
