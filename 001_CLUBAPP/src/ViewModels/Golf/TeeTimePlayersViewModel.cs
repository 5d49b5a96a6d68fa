/*
 * Drives the player list of a tee-time booking. It keeps one header row (BookingHdr) and one
 * detail row per golfer (BookingDet), lets the user add golfers from a saved friend list or a
 * member search, checks the counts against the course configuration, and sends the rows through
 * App.ClubService. For TransType ADD or PARTIALEDIT, the load command first asks the server to
 * hold the slot, keeps the returned number in TempBookingNo, and starts a three-minute countdown
 * that cancels the hold and leaves the page when it runs out. For other TransType values, the edit
 * load only fetches configuration and member data, so BookingHdr and BookingDet must already hold
 * the booking before ModifyTeeTimeCommand sends it. Successful submits, cancel and the countdown
 * all leave through ClearAllAndExitForm, which resets the state and pops the page.
 */
using CLUBAPP.Dependency;
using CLUBAPP.Models;
using CLUBAPP.Services;
using CLUBAPP.Views.Golf;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;

namespace CLUBAPP.ViewModels.Golf
{
    /// <summary>
    /// Every setter raises NotifyPropertyChanged from BaseViewModelNew with the property name as a
    /// string literal. Renaming a property means changing that literal too, or bound controls stop
    /// updating.
    /// </summary>
    public class TeeTimePlayersViewModel : BaseViewModelNew
    {
        #region private fields & Constructor

        /// <summary>
        /// These start true to match isBusy and isLoadingItems, which start false. After that, only
        /// the IsBusy and IsLoadingItems setters keep each pair opposite; setting IsNotBusy or
        /// IsNotLoadingItems directly does not update its partner.
        /// </summary>
        private bool isNotBusy = true;
        private bool isNotLoadingItems = true;
        /// <summary>
        /// Starts true. ClearSearchPlayerPoupFields recomputes it from the selected player type
        /// each time the type changes or the search is cleared.
        /// </summary>
        private bool readOnlyPlayerDet = true;
        private bool isBusy;
        private bool isLoadingItems;
        private bool isNewBooking;
        private bool isEditBooking;
        private bool popupFriendList;
        private bool popupPlayerSearch;
        /// <summary>
        /// Search text for the member lookup. Every assignment through Term starts a new search in
        /// GetPlayerSearchList.
        /// </summary>
        private string term;
        /// <summary>
        /// Compared case-sensitively: only "ADD" and "PARTIALEDIT" mark a new booking, and any
        /// other value, including null, is treated as an edit.
        /// </summary>
        private string transtype;
        private string courseid;
        private string starterpoint;
        private string holesplaying;
        /// <summary>
        /// Date and time stay strings. They are parsed with Convert.ToDateTime only when the
        /// booking is loaded or submitted, so an unparsable date surfaces there as an exception.
        /// </summary>
        private string bookingdate;
        private string bookingday;
        private string bookingtime;
        private DateTime todaysDate;
        /// <summary>
        /// Remaining time on the server-side slot hold. StartSessionTimer sets it to three minutes
        /// and Timer_Tick lowers it by one second per tick.
        /// </summary>
        private TimeSpan totSessionTime;
        private string stopwatchText;
        /// <summary>
        /// A System.Timers.Timer, so its Elapsed handler runs on a thread-pool thread, not on the
        /// UI thread.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// tempbookingno holds the hold number returned by BlockTempSlotAsync, which
        /// CancelTempBooking later sends back to release the slot. prevbookingno and colurDet are
        /// only stored, notified and cleared in this class.
        /// </summary>
        private string colurDet, tempbookingno, prevbookingno;
        /// <summary>
        /// Course rules read by the count checks: MaxPlayers, MinPlayers, NoOfMembers and
        /// NoOfGuest.
        /// </summary>
        private TeeBookingCourseConfig coursedet;
        private TeeBookingMemberObj memdet;
        /// <summary>
        /// The chosen player type. Its DataDet is compared with "MEMBER", "DEPENDANT" and "GUEST"
        /// throughout the search and count logic.
        /// </summary>
        private KeyDescDetails selectedColur;
        private TeeBookingMemberObj selectedPlayer;
        private ObservableCollection<KeyDescDetails> colurList;
        private ObservableCollection<TeeBookingFriendObj> friendList;
        /// <summary>
        /// The header row, with RECORDTYPE "HDR". Submits always send it first, ahead of the detail
        /// rows.
        /// </summary>
        private TeeSlotBookingObj bookingHdr;
        private ObservableCollection<TeeSlotBookingObj> bookingDet;
        private ObservableCollection<TeeBookingMemberObj> playerSearchList;
        /// <summary>
        /// Typed as object because it holds the items picked in the friend list. Callers cast each
        /// item to TeeBookingFriendObj with Cast, which throws InvalidCastException if any item is
        /// of another type.
        /// </summary>
        private ObservableCollection<object> selectedfriendList;
        /// <summary>
        /// The command backing fields are created lazily by their public getters on first read and
        /// reused afterwards.
        /// </summary>
        private Command poupPlayerSearchOpenCommand;
        private Command popupPlayerSearchCloseCommand;
        private Command poupFriendListOpenCommand;
        private Command popupFriendListCloseCommand;
        private Command clearSearchPlayerCommand;
        private Command bookTeeTimeCommand;
        private Command addFromFriendListCommand;
        private Command addAsFriendCommand;
        private Command addSearchPlayerToListCommand;
        private Command removePlayerFromListCommand;
        private Command cancelBookingCommand;

        /// <summary>
        /// Supplies the installed version number sent with a new booking, and opens the store page
        /// when the server rejects the app version.
        /// </summary>
        private ILatestVersion _latestversion;
        /// <summary>
        /// SelectedFriendList is created here so the friend-list methods never meet a null
        /// collection on first use. The service lookup runs through the first window's page
        /// handler, so a window with an attached page must exist when this view model is
        /// constructed.
        /// </summary>
        public TeeTimePlayersViewModel()
        {
            SelectedFriendList = new ObservableCollection<object>();
            _latestversion = Microsoft.Maui.Controls.Application.Current.Windows[0].Page.Handler.MauiContext.Services.GetService<ILatestVersion>();
        }
        #endregion

        #region Public Properties:

        /// <summary>
        /// Also sets IsNotBusy to the opposite value. That notification is raised before the one
        /// for IsBusy.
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
        /// <summary>
        /// Setting this always writes the opposite into IsEditBooking, so once TransType has been
        /// assigned, exactly one of the two is true. Before that, both fields are false.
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
        /// Mirrors IsBusy: also sets IsNotLoadingItems to the opposite value. This flag blocks the
        /// friend-list load and both submits while a search, duplicate check or submit is in
        /// flight.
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
        /// The search starts before Term is notified. Because GetPlayerSearchList is async void,
        /// the setter returns before the results arrive. An empty or null value makes the search
        /// replace PlayerSearchList with an empty list.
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
        /// The equality guard skips the notification when the text has not changed. Timer_Tick
        /// writes this property from the timer thread.
        /// </summary>
        public string StopwatchText
        {
            get => stopwatchText;
            set
            {
                if (stopwatchText == value)
                {
                    return;
                }

                stopwatchText = value;
                NotifyPropertyChanged("StopwatchText");
            }
        }
        /// <summary>
        /// A plain property with no change notification. ClearAllAndExitForm stops the timer and
        /// sets this to null.
        /// </summary>
        public Timer Timer
        {
            get { return this.timer; }
            set { timer = value; }
        }

        /// <summary>
        /// Maps the mode to the booking flags. For example, "PARTIALEDIT" gives IsNewBooking true,
        /// while "EDIT" gives IsNewBooking false and IsEditBooking true. Assigning the current
        /// value returns early, so the flags are not recomputed.
        /// </summary>
        public string TransType
        {
            get => transtype;
            set
            {
                if (transtype == value)
                {
                    return;
                }

                transtype = value;
                IsNewBooking = (transtype == "ADD" || transtype == "PARTIALEDIT");
                NotifyPropertyChanged("TransType");
            }
        }
        public string CourseId
        {
            get { return courseid; }
            set
            {
                if (courseid == value)
                {
                    return;
                }

                courseid = value;
                NotifyPropertyChanged("CourseId");
            }
        }
        public string StarterPoint
        {
            get { return starterpoint; }
            set
            {
                starterpoint = value;
                NotifyPropertyChanged("StarterPoint");
            }
        }
        public string HolesPlaying
        {
            get { return holesplaying; }
            set
            {
                holesplaying = value;
                NotifyPropertyChanged("HolesPlaying");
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

        public string ColurDet
        {
            get { return colurDet; }
            set
            {
                colurDet = value;
                NotifyPropertyChanged("ColurDet");
            }
        }
        /// <summary>
        /// Like MemDet, SelectedColur, ColurList and BookingHdr, this setter ignores null.
        /// Assigning null, as ClearAllAndExitForm does, leaves the previous object in place.
        /// </summary>
        public TeeBookingCourseConfig Coursedet
        {
            get { return coursedet; }
            set
            {
                if (value == null || coursedet == value)
                {
                    return;
                }

                coursedet = value;
                NotifyPropertyChanged("Coursedet");
            }
        }
        public TeeBookingMemberObj MemDet
        {
            get { return this.memdet; }
            set
            {
                if (value == null || memdet == value)
                {
                    return;
                }

                memdet = value;
                NotifyPropertyChanged("MemDet");
            }
        }
        /// <summary>
        /// The field is assigned before ClearSearchPlayerPoupFields runs, because that method reads
        /// selectedColur to decide ReadOnlyPlayerDet. Picking a type therefore also empties the
        /// search text and the selected player.
        /// </summary>
        public KeyDescDetails SelectedColur
        {
            get { return this.selectedColur; }
            set
            {
                if (value == null || selectedColur == value)
                {
                    return;
                }

                selectedColur = value;
                ClearSearchPlayerPoupFields(null);
                NotifyPropertyChanged("SelectedColur");
            }
        }
        public ObservableCollection<KeyDescDetails> ColurList
        {
            get { return colurList; }
            set
            {
                if (value == null || colurList == value)
                {
                    return;
                }

                colurList = value;
                NotifyPropertyChanged("ColurList");
            }
        }
        /// <summary>
        /// Unlike the setters that ignore null, this one accepts null. After ClearAllAndExitForm,
        /// the next friend-list open therefore fetches the list again.
        /// </summary>
        public ObservableCollection<TeeBookingFriendObj> FriendList
        {
            get { return friendList; }
            set
            {
                if (friendList == value)
                {
                    return;
                }

                friendList = value;
                NotifyPropertyChanged("FriendList");
            }
        }
        public ObservableCollection<object> SelectedFriendList
        {
            get { return this.selectedfriendList; }
            set
            {
                if (selectedfriendList == value)
                {
                    return;
                }

                selectedfriendList = value;
                NotifyPropertyChanged("SelectedFriendList");
            }
        }
        public ObservableCollection<TeeBookingMemberObj> PlayerSearchList
        {
            get { return playerSearchList; }
            set
            {
                if (playerSearchList == value)
                {
                    return;
                }

                playerSearchList = value;
                NotifyPropertyChanged("PlayerSearchList");
            }
        }
        /// <summary>
        /// Has no equality guard, so every assignment notifies, including the reset to a new empty
        /// object in ClearSearchPlayerPoupFields.
        /// </summary>
        public TeeBookingMemberObj SelectedPlayer
        {
            get { return this.selectedPlayer; }
            set
            {
                selectedPlayer = value;
                NotifyPropertyChanged("SelectedPlayer");
            }
        }
        /// <summary>
        /// Ignores null and the same instance. The PARTIALEDIT branch of the temp-booking load
        /// edits the existing header in place rather than assigning a new one.
        /// </summary>
        public TeeSlotBookingObj BookingHdr
        {
            get { return bookingHdr; }
            set
            {
                if (value == null || bookingHdr == value)
                {
                    return;
                }

                bookingHdr = value;
                NotifyPropertyChanged("BookingHdr");
            }
        }
        public ObservableCollection<TeeSlotBookingObj> BookingDet
        {
            get { return this.bookingDet; }
            set
            {
                if (bookingDet == value)
                {
                    return;
                }

                bookingDet = value;
                NotifyPropertyChanged("BookingDet");
            }
        }

        #endregion

        #region commands:

        /// <summary>
        /// The bool parameter of the command is ignored and false is passed on. The bool result of
        /// the load is discarded, so a failed load is reported only by its alert.
        /// </summary>
        public Command LoadMemberDetailCommand => loadMemberDetailCommand ?? (loadMemberDetailCommand = new Command<bool>(async (force) => await ExecuteGetTempBookingDetAsync(false)));
        /// <summary>
        /// Opens the friend-list popup after loading. The list is cached, so later opens in the
        /// same session skip the server call.
        /// </summary>
        public Command LoadFriendListCommand => loadFriendListCommand ?? (loadFriendListCommand = new Command(async () => await ExecuteGetFriendListAsync()));
        public Command BookTeeTimeCommand => bookTeeTimeCommand ?? (bookTeeTimeCommand = new Command(BookTeeTimeClicked));
        public Command AddFromFriendListCommand => addFromFriendListCommand ?? (addFromFriendListCommand = new Command(AddFriendListPlayersToList));
        public Command AddAsFriendCommand => addAsFriendCommand ?? (addAsFriendCommand = new Command(AddToFriendList));

        public Command PoupPlayerSearchOpenCommand => this.poupPlayerSearchOpenCommand ?? (this.poupPlayerSearchOpenCommand = new Command(OpenPlayerSearchPoup));
        public Command PopupPlayerSearchCloseCommand => this.popupPlayerSearchCloseCommand ?? (this.popupPlayerSearchCloseCommand = new Command(ClosePlayerSearchPopup));
        public Command PoupFriendListOpenCommand => this.poupFriendListOpenCommand ?? (this.poupFriendListOpenCommand = new Command(OpenFriendListPoup));
        /// <summary>
        /// Despite its name, this closes the friend-list popup and is stored in
        /// popupFriendListCloseCommand. AddFriendListPlayersToList executes that backing field
        /// directly, so this getter must have been read before that method runs.
        /// </summary>
        public Command PopupManualSlotCloseCommand => this.popupFriendListCloseCommand ?? (this.popupFriendListCloseCommand = new Command(CloseFriendListPopup));
        public Command ClearSearchPlayerCommand => this.clearSearchPlayerCommand ?? (this.clearSearchPlayerCommand = new Command(ClearSearchPlayerPoupFields));
        /// <summary>
        /// Despite the Async suffix, the target is an async void method, so the command returns
        /// before the duplicate check and add finish.
        /// </summary>
        public Command AddSearchPlayerToListCommand => this.addSearchPlayerToListCommand ?? (this.addSearchPlayerToListCommand = new Command(AddSearchPlayerToListAsync));
        public Command RemovePlayerFromListCommand => this.removePlayerFromListCommand ?? (this.removePlayerFromListCommand = new Command(RemovePlayerFromList));
        public Command CancelBookingCommand => this.cancelBookingCommand ?? (this.cancelBookingCommand = new Command(CancelBooking));

        /// <summary>
        /// Same pattern as LoadMemberDetailCommand: the parameter is ignored and the result is
        /// discarded.
        /// </summary>
        public Command LoadEditDetailCommand => loadEditDetailCommand ?? (loadEditDetailCommand = new Command<bool>(async (force) => await ExecuteEditBookingDetAsync(false)));
        public Command ModifyTeeTimeCommand => modifyTeeTimeCommand ?? (modifyTeeTimeCommand = new Command(ModifyTeeTimeBooking));

        #endregion

        #region executing events

        private Command loadMemberDetailCommand;

        /// <summary>
        /// Loads a new or partially edited booking. It checks that the five slot fields are
        /// non-empty, asks the server to hold the slot, loads course configuration, member details
        /// and player types, then builds or extends the rows. It returns true only if every step
        /// succeeds. The first failing check shows its alert and returns false.
        /// </summary>
        private async Task<bool> ExecuteGetTempBookingDetAsync(bool force = false)
        {
            // A load already in progress makes a second call return false silently, without an
            // alert.
            if (IsBusy)
            {
                return false;
            }

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            if (this.CourseId == null || string.IsNullOrEmpty(this.CourseId))
            {
                await Shell.Current.DisplayAlert("Alert", "Course ID is not valid!", "OK");
                return false;
            }
            if (this.StarterPoint == null || string.IsNullOrEmpty(this.StarterPoint))
            {
                await Shell.Current.DisplayAlert("Alert", "Starter Point is not valid!", "OK");
                return false;
            }
            if (this.BookingDate == null || string.IsNullOrEmpty(this.BookingDate))
            {
                await Shell.Current.DisplayAlert("Alert", "Booking Date is not valid!", "OK");
                return false;
            }
            if (this.BookingTime == null || string.IsNullOrEmpty(this.BookingTime))
            {
                await Shell.Current.DisplayAlert("Alert", "Booking Time is not valid!", "OK");
                return false;
            }
            if (this.HolesPlaying == null || string.IsNullOrEmpty(this.HolesPlaying))
            {
                await Shell.Current.DisplayAlert("Alert", "Total holes to play is not provided!", "OK");
                return false;
            }

            try
            {
                // IsBusy is raised only after the checks pass, and the finally below always lowers
                // it again.
                IsBusy = true;
                // An unparsable BookingDate throws here, so the catch reports it before any slot
                // hold is requested.
                DateTime tempdt = Convert.ToDateTime(this.bookingdate);
                // The signed-in user id serves both as the holder of the slot and as the key for
                // the member lookup.
                string userid = App.UserAccount.UserId;
                // A hold counts as granted only when DataKey equals "success" ignoring case and
                // surrounding spaces, and DataDet is non-empty. DataDet then becomes
                // TempBookingNo.
                var responsetempdet = await App.ClubService.BlockTempSlotAsync(this.CourseId, this.BookingDate, this.StarterPoint, this.BookingTime, userid);
                if (responsetempdet != null && !string.IsNullOrEmpty(responsetempdet.DataKey))
                {
                    if (responsetempdet.DataKey.ToLower().Trim() == "success" && !string.IsNullOrEmpty(responsetempdet.DataDet))
                    {
                        this.TempBookingNo = responsetempdet.DataDet;
                        // The three lookups run one after another. An exception in any of them
                        // ends in the catch, with TempBookingNo already set.
                        TeeBookingCourseSetup coursesetup = await App.ClubService.TeeBookingCourseConfigAsync(this.CourseId);
                        this.MemDet = await App.ClubService.GetTeeBookingMemDet(userid);
                        List<KeyDescDetails> coluraccesslist = await App.ClubService.GetColorList();
                        this.ColurList = new ObservableCollection<KeyDescDetails>(coluraccesslist);
                        if (ColurList != null && ColurList.Count > 0)
                        {
                            // Selecting the first type runs the SelectedColur setter, which clears
                            // the search fields and sets ReadOnlyPlayerDet for that type.
                            SelectedColur = ColurList[0];
                        }

                        if (this.MemDet != null)
                        {
                            string latestversionno;
                            // latestversionno is not a number but a store tag chosen by platform:
                            // iOS gets "APPSTORE" and every other platform "PLAYSTORE". Both
                            // values reach the server in the header's UDF1 and UDF2.
                            string installedversionno = _latestversion.InstalledVersionNumber;
                            if (Microsoft.Maui.Devices.DeviceInfo.Current.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS)
                            {
                                latestversionno = "APPSTORE";
                            }
                            else
                            {
                                latestversionno = "PLAYSTORE";
                            }
                            // PARTIALEDIT keeps the header that was passed in and overwrites its
                            // primary member, contact details and TEMPBKNO with the current
                            // user's. It then appends a SELF row to the existing BookingDet under
                            // the header's booking number. If BookingHdr is null, nothing is
                            // added.
                            if (TransType == "PARTIALEDIT")
                            {
                                if (this.BookingHdr != null)
                                {
                                    string tempbookinno = this.BookingHdr.BOOKINGNO;
                                    this.BookingHdr.PRIMARYMCODE = this.MemDet.Mcode;
                                    this.BookingHdr.PRIMARYMNAME = this.MemDet.Mname;
                                    this.BookingHdr.PRIMARYMEMAIL = this.MemDet.Email;
                                    this.BookingHdr.PRIMARYMOBILE = this.MemDet.CellNo;
                                    this.BookingHdr.TEMPBKNO = this.TempBookingNo;
                                    this.BookingHdr.UDF1 = latestversionno;
                                    this.BookingHdr.UDF2 = installedversionno;

                                    // PLAYERNO "0" is a placeholder; the submit renumbers all
                                    // rows. IsPartialEditable false keeps RemovePlayerFromList
                                    // from removing this row.
                                    TeeSlotBookingObj dtl = new TeeSlotBookingObj
                                    {
                                        RECORDTYPE = "DET",
                                        COURSEID = this.CourseId,
                                        HOLENO = this.HolesPlaying,
                                        STARTER_POINT = this.StarterPoint,
                                        BOOKINGDATE = this.BookingDate,
                                        SLOT_TIME = this.BookingTime,
                                        BOOKINGNO = tempbookinno,
                                        PRIMARYMCODE = this.MemDet.Mcode,
                                        PRIMARYMNAME = this.MemDet.Mname,
                                        PRIMARYMEMAIL = this.MemDet.Email,
                                        PRIMARYMOBILE = this.MemDet.CellNo,
                                        TEMPBKNO = this.TempBookingNo,
                                        PLAYERTYPE = "SELF",
                                        PLAYERNAME = this.MemDet.Mname,
                                        EMAIL = this.MemDet.Email,
                                        MOBILE = this.MemDet.CellNo,
                                        PLAYERNO = "0",
                                        FRIENDID = this.MemDet.Mcode,
                                        ENROLLNO = "",
                                        ADDUSER = this.MemDet.Mcode,
                                        UDF1 = "",
                                        UDF2 = "",
                                        UDF3 = this.MemDet.Mcode,
                                        UDF4 = "",
                                        UDF5 = "",
                                        IsPartialEditable = false,
                                    };
                                    // Appends to the existing collection, so BookingDet must
                                    // already be non-null for PARTIALEDIT.
                                    BookingDet.Add(dtl);
                                }
                            }
                            else
                            {
                                // A new booking gets a fresh header with an empty BOOKINGNO and
                                // PLAYERNO "1". Its PLAYERTYPE is the member's own type, while the
                                // matching detail row below uses "SELF".
                                this.BookingHdr = new TeeSlotBookingObj
                                {
                                    RECORDTYPE = "HDR",
                                    COURSEID = this.CourseId,
                                    HOLENO = this.HolesPlaying,
                                    STARTER_POINT = this.StarterPoint,
                                    BOOKINGDATE = this.BookingDate,
                                    SLOT_TIME = this.BookingTime,
                                    BOOKINGNO = "",
                                    PRIMARYMCODE = this.MemDet.Mcode,
                                    PRIMARYMNAME = this.MemDet.Mname,
                                    PRIMARYMEMAIL = this.MemDet.Email,
                                    PRIMARYMOBILE = this.MemDet.CellNo,
                                    TEMPBKNO = this.TempBookingNo,
                                    PLAYERTYPE = this.MemDet.Type,
                                    PLAYERNAME = this.MemDet.Mname,
                                    EMAIL = this.MemDet.Email,
                                    MOBILE = this.MemDet.CellNo,
                                    PLAYERNO = "1",
                                    FRIENDID = this.MemDet.Mcode,
                                    ENROLLNO = "",
                                    ADDUSER = this.MemDet.Mcode,
                                    UDF1 = latestversionno,
                                    UDF2 = installedversionno,
                                    UDF3 = "",
                                    UDF4 = "",
                                    UDF5 = "",
                                };
                                // Replacing the collection drops any rows from an earlier load,
                                // leaving only the current member as player 1.
                                this.BookingDet = new ObservableCollection<TeeSlotBookingObj>
                                {
                                    new TeeSlotBookingObj
                                    {
                                        RECORDTYPE = "DET",
                                        COURSEID = this.CourseId,
                                        HOLENO = this.HolesPlaying,
                                        STARTER_POINT = this.StarterPoint,
                                        BOOKINGDATE = this.BookingDate,
                                        SLOT_TIME = this.BookingTime,
                                        BOOKINGNO = "",
                                        PRIMARYMCODE = this.MemDet.Mcode,
                                        PRIMARYMNAME = this.MemDet.Mname,
                                        PRIMARYMEMAIL = this.MemDet.Email,
                                        PRIMARYMOBILE = this.MemDet.CellNo,
                                        TEMPBKNO = this.TempBookingNo,
                                        PLAYERTYPE = "SELF",
                                        PLAYERNAME = this.MemDet.Mname,
                                        EMAIL = this.MemDet.Email,
                                        MOBILE = this.MemDet.CellNo,
                                        PLAYERNO = "1",
                                        FRIENDID = this.MemDet.Mcode,
                                        ENROLLNO = "",
                                        ADDUSER = this.MemDet.Mcode,
                                        UDF1 = "",
                                        UDF2 = "",
                                        UDF3 = this.MemDet.Mcode,
                                        UDF4 = "",
                                        UDF5 = "",
                                    }
                                };
                            }
                        }
                        else
                        {
                            // Reached when MemDet is null. Because the MemDet setter ignores null,
                            // a value left over from an earlier load would pass this check
                            // instead.
                            await Shell.Current.DisplayAlert("Record not found!", "Member details not found, server may not be reachable at this time!", "OK");
                            return false;
                        }
                        // The course configuration is checked only after the rows are built, so a
                        // missing configuration returns false with the rows already in place.
                        if (coursesetup != null)
                        {
                            this.Coursedet = coursesetup.coursedet;
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert("Record not found!", "Course details not found, server may not be reachable at this time!", "OK");
                            return false;
                        }


                    }
                    else
                    {
                        // A refused hold shows the server's own key as the title and its detail
                        // text as the message.
                        await Shell.Current.DisplayAlert(responsetempdet.DataKey, responsetempdet.DataDet, "OK");
                        return false;
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("Communication Failed!", "Server may not be reachable at this time, please try later.", "OK");
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the parse, the hold or the lookups lands here with one
                // generic message. The exception itself is not shown.
                await Shell.Current.DisplayAlert("Communication Failed!", "There was some issue while connecting to server!", "OK");
                return false;
            }
            finally
            {
                IsBusy = false;
                // The countdown runs once a hold is taken, whatever failed after it, so that it
                // releases the hold. StartSessionTimer itself does nothing unless the form is a new booking.
                if (!string.IsNullOrEmpty(this.TempBookingNo))
                    StartSessionTimer();
            }

            return true;
        }

        private Command loadFriendListCommand;
        /// <summary>
        /// Opens the friend-list popup and fetches the list only when it is null or empty, reusing
        /// it otherwise. It returns true only when the popup opens.
        /// </summary>
        private async Task<bool> ExecuteGetFriendListAsync()
        {
            if (IsBusy)
            {
                return false;
            }

            // Also returns silently while a search, submit or duplicate check holds
            // IsLoadingItems.
            if (IsLoadingItems)
            {
                return false;
            }

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }
            if (this.CourseId == null || string.IsNullOrEmpty(this.CourseId))
            {
                await Shell.Current.DisplayAlert("Alert", "Course ID is not valid!", "OK");
                return false;
            }

            try
            {
                IsLoadingItems = true;
                if (FriendList == null || FriendList.Count == 0)
                {
                    string userid = App.UserAccount.UserId;
                    var list = await App.ClubService.GetTeeBookingFriendListAsync(userid, this.CourseId);
                    // If the service returns null, building the collection throws
                    // ArgumentNullException, which the catch reports as a connection issue.
                    this.FriendList = new ObservableCollection<TeeBookingFriendObj>(list);
                }
                if (FriendList != null && FriendList.Count > 0)
                {
                    PopupFriendList = true;
                }
                else
                {
                    // An empty server result is left in FriendList, so the next open asks the
                    // server again.
                    await Shell.Current.DisplayAlert("Record not found!", "Friend list not found!", "OK");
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
                IsLoadingItems = false;
            }
            return true;
        }

        /// <summary>
        /// Submits a new or partial-edit booking. It repeats the slot field checks, requires at
        /// least one golfer row and a loaded course configuration, and enforces the count rules
        /// before any server call.
        /// </summary>
        private async void BookTeeTimeClicked(object obj)
        {
            if (IsBusy)
            {
                return;
            }

            if (IsLoadingItems)
            {
                return;
            }
            if (this.CourseId == null || string.IsNullOrEmpty(this.CourseId))
            {
                await Shell.Current.DisplayAlert("Alert", "Course ID is not valid!", "OK");
                return;
            }
            if (this.StarterPoint == null || string.IsNullOrEmpty(this.StarterPoint))
            {
                await Shell.Current.DisplayAlert("Alert", "Starter Point is not valid!", "OK");
                return;
            }
            if (this.BookingDate == null || string.IsNullOrEmpty(this.BookingDate))
            {
                await Shell.Current.DisplayAlert("Alert", "Booking Date is not valid!", "OK");
                return;
            }
            if (this.BookingTime == null || string.IsNullOrEmpty(this.BookingTime))
            {
                await Shell.Current.DisplayAlert("Alert", "Booking Time is not valid!", "OK");
                return;
            }
            if (this.HolesPlaying == null || string.IsNullOrEmpty(this.HolesPlaying))
            {
                await Shell.Current.DisplayAlert("Alert", "Total holes to play is not provided!", "OK");
                return;
            }
            // In practice this holds the current member's SELF row, so an empty list means the
            // load step did not complete.
            if (BookingDet == null || BookingDet.Count <= 0)
            {
                await Shell.Current.DisplayAlert("Alert", "Golfer details not found!", "OK");
                return;
            }
            if (this.Coursedet == null || string.IsNullOrEmpty(this.Coursedet.CourseId))
            {
                await Shell.Current.DisplayAlert("Alert", "Course configuration details not found!", "OK");
                return;
            }
            // validatePlayerCountOnSubmit shows its own alert, so this branch only returns.
            if (!validatePlayerCountOnSubmit())
            {
                return;
            }
            string userid = App.UserAccount.UserId;
            try
            {
                // The server's date is used instead of the device clock. A booking dated before
                // the server's day is refused, while one for the same day is allowed.
                TodaysDate = await App.ClubService.GetServerDate();
                DateTime bookingdt = Convert.ToDateTime(this.BookingDate);
                if (bookingdt.Date < TodaysDate.Date)
                {
                    await Shell.Current.DisplayAlert("Alert", "Booking date is not valid!", "OK");
                    return;
                }

                // Rows are renumbered in their list order. For example, rows holding "1", "0", "0"
                // become "1", "2", "3". The header keeps its own PLAYERNO.
                int serialno = 1;
                foreach (TeeSlotBookingObj dtl in BookingDet)
                {
                    dtl.PLAYERNO = serialno.ToString();
                    serialno += 1;
                }
                // The server receives the header first, followed by the detail rows in their new
                // order.
                List<TeeSlotBookingObj> bookingobj = new List<TeeSlotBookingObj>();
                bookingobj.Add(BookingHdr);
                bookingobj.AddRange(BookingDet);
                if (isConnection())
                {
                    IsLoadingItems = true;
                    KeyDescDetails response = null;
                    // PARTIALEDIT goes to the partial endpoint and every other mode goes to the
                    // add endpoint.
                    if (TransType == "PARTIALEDIT")
                    {
                        response = await App.ClubService.TeeBookTeeTimePartial(bookingobj);
                    }
                    else
                    {
                        response = await App.ClubService.AddTeeTimeBookingAsync(bookingobj);
                    }
                    if (response != null)
                    {
                        // The form is cleared and popped before the success alert. That also stops
                        // the countdown, so a confirmed booking's hold is not cancelled by the
                        // timer.
                        if (response.DataKey.ToLower().Trim() == "success")
                        {
                            this.ClearAllAndExitForm();
                            await Shell.Current.DisplayAlert(response.DataKey, "Booking Successful! Your booking no. is " + response.DataDet, "OK");
                        }
                        else if (response.DataKey.ToUpper().Trim() == "OLD APP VERSION")
                        {
                            await Shell.Current.DisplayAlert(response.DataKey, response.DataDet, "OK");
                            this.ClearAllAndExitForm();
                            // On iOS the store page opens through the MAUI Launcher with a fixed
                            // address. Other platforms open it through
                            // ILatestVersion.OpenAppInStore.
                            if (Microsoft.Maui.Devices.DeviceInfo.Current.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS)
                            {
                                if (!string.IsNullOrEmpty("https://itunes.apple.com/us/app/golf-booking/id0000000000#?platform=iphone"))
                                {
                                    await Microsoft.Maui.ApplicationModel.Launcher.OpenAsync(new Uri("https://itunes.apple.com/us/app/golf-booking/id0000000000#?platform=iphone"));
                                }
                                else
                                {
                                    await _latestversion.OpenAppInStore();
                                }
                            }
                            else
                            {
                                await _latestversion.OpenAppInStore();
                            }
                        }
                        else
                        {
                            // Any other reply leaves the form and the running countdown as they
                            // are, so the user can adjust the players and submit again before the
                            // hold expires.
                            await Shell.Current.DisplayAlert(response.DataKey, response.DataDet, "OK");
                        }
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Alert", "Something went wrong!", "OK");
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                }
            }
            catch (Exception tee)
            {
                // A date parse failure or service exception shows its raw message.
                await Shell.Current.DisplayAlert("Error", tee.Message, "OK");
            }
            finally
            {
                IsLoadingItems = false;
            }
        }

        /// <summary>
        /// Runs on every Term change. An empty term gives an empty list. With a term, "MEMBER"
        /// searches with that code, "DEPENDANT" searches with "MD", and any other type such as
        /// "GUEST" gets an empty list. A non-empty term requires SelectedColur to be set, since its
        /// DataDet is read.
        /// </summary>
        public async void GetPlayerSearchList()
        {
            try
            {
                // Set even for an empty term, so the submit methods stay blocked while a search
                // request is out.
                IsLoadingItems = true;
                if (!string.IsNullOrEmpty(this.Term) && !string.IsNullOrEmpty(SelectedColur.DataDet))
                {
                    List<TeeBookingMemberObj> playerList;
                    if (SelectedColur.DataDet == "MEMBER")
                    {
                        playerList = await App.ClubService.GetTeeBookingMemDetAutoFillAsync(this.Term, SelectedColur.DataDet);
                        this.PlayerSearchList = new ObservableCollection<TeeBookingMemberObj>(playerList);
                    }
                    else if (SelectedColur.DataDet == "DEPENDANT")
                    {
                        playerList = await App.ClubService.GetTeeBookingMemDetAutoFillAsync(this.Term, "MD");
                        this.PlayerSearchList = new ObservableCollection<TeeBookingMemberObj>(playerList);
                    }
                    else
                    {
                        this.PlayerSearchList = new ObservableCollection<TeeBookingMemberObj>();
                    }

                }
                else
                {
                    this.PlayerSearchList = new ObservableCollection<TeeBookingMemberObj>();
                }
            }
            catch (Exception tee)
            {
                await Shell.Current.DisplayAlert("Error", tee.Message, "OK");
            }
            finally
            {
                IsLoadingItems = false;
            }
        }
        public async Task<string> CancelTempBooking(string tempid)
        {
            // "failed" is returned only if the service call does not assign a status. A failed call
            // is shown and returns "failed", so the caller still leaves the form.
            string status = "failed";
            try
            {
                IsLoadingItems = true;
                status = await App.ClubService.CancelTempBooking(tempid);
            }
            catch (Exception tee)
            {
                await Shell.Current.DisplayAlert("Error", tee.Message, "OK");
            }
            finally
            {
                IsLoadingItems = false;
            }

            return status;
        }
        /// <summary>
        /// Saves a searched player as a friend of the signed-in member for the current course,
        /// sending an empty FriendId. It runs only when online. A failed save, or being offline, is
        /// dropped without a message, and the booking row added by the caller stays.
        /// </summary>
        private async void AddToFriendList(object obj)
        {
            try
            {
                TeeBookingMemberObj memberfriend = obj as TeeBookingMemberObj;
                if (memberfriend == null)
                {
                    return;
                }
                string userid = App.UserAccount.UserId;
                if (isConnection())
                {
                    TeeBookingFriendObj frnd = new TeeBookingFriendObj();
                    frnd.AutoId = memberfriend.AutoId;
                    frnd.FriendId = "";
                    frnd.FriendName = memberfriend.Mname;
                    frnd.FriendEmail = memberfriend.Email;
                    frnd.FriendCell = memberfriend.CellNo;
                    frnd.Relation = memberfriend.Relation;
                    frnd.Type = memberfriend.Type;
                    frnd.CourseId = CourseId;
                    frnd.Mcode = userid;
                    await App.ClubService.AddUpdateFriendListAsync(frnd);
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                // Sets IsBusy to false when done, whatever its value was before.
                IsBusy = false;
            }
        }

        private Command loadEditDetailCommand;

        /// <summary>
        /// Prepares the edit screen. It runs the same slot field checks, then loads course
        /// configuration, member details and player types. It neither holds a slot nor starts the
        /// countdown, and it does not touch BookingHdr or BookingDet, which ModifyTeeTimeBooking
        /// needs to have been filled already.
        /// </summary>
        private async Task<bool> ExecuteEditBookingDetAsync(bool force = false)
        {
            if (IsBusy)
            {
                return false;
            }

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            if (this.CourseId == null || string.IsNullOrEmpty(this.CourseId))
            {
                await Shell.Current.DisplayAlert("Alert", "Course ID is not valid!", "OK");
                return false;
            }
            if (this.StarterPoint == null || string.IsNullOrEmpty(this.StarterPoint))
            {
                await Shell.Current.DisplayAlert("Alert", "Starter Point is not valid!", "OK");
                return false;
            }
            if (this.BookingDate == null || string.IsNullOrEmpty(this.BookingDate))
            {
                await Shell.Current.DisplayAlert("Alert", "Booking Date is not valid!", "OK");
                return false;
            }
            if (this.BookingTime == null || string.IsNullOrEmpty(this.BookingTime))
            {
                await Shell.Current.DisplayAlert("Alert", "Booking Time is not valid!", "OK");
                return false;
            }
            if (this.HolesPlaying == null || string.IsNullOrEmpty(this.HolesPlaying))
            {
                await Shell.Current.DisplayAlert("Alert", "Total holes to play is not provided!", "OK");
                return false;
            }

            try
            {
                IsBusy = true;
                string userid = App.UserAccount.UserId;
                TeeBookingCourseSetup coursesetup = await App.ClubService.TeeBookingCourseConfigAsync(this.CourseId);
                this.MemDet = await App.ClubService.GetTeeBookingMemDet_ZALNEVEX(userid); //for displaying member details in the page.
                List<KeyDescDetails> coluraccesslist = await App.ClubService.GetColorList();
                this.ColurList = new ObservableCollection<KeyDescDetails>(coluraccesslist);  //for player type
                if (ColurList != null && ColurList.Count > 0)
                {
                    // As in the new-booking load, selecting the first type also clears the search
                    // fields.
                    SelectedColur = ColurList[0];
                }
                if (coursesetup != null)  //for course set up configuration
                {
                    this.Coursedet = coursesetup.coursedet;
                }
                else
                {
                    await Shell.Current.DisplayAlert("Record not found!", "Course details not found, server may not be reachable at this time!", "OK");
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
                IsBusy = false;
            }

            return true;
        }

        private Command modifyTeeTimeCommand;

        /// <summary>
        /// Sends changes to an existing booking. It needs a header with a non-empty BOOKINGNO, at
        /// least one golfer row, and counts that pass validatePlayerCountOnSubmit, which also
        /// rejects a missing course configuration.
        /// </summary>
        private async void ModifyTeeTimeBooking(object obj)
        {
            if (IsBusy)
            {
                return;
            }

            if (IsLoadingItems)
            {
                return;
            }
            if (this.CourseId == null || string.IsNullOrEmpty(this.CourseId))
            {
                await Shell.Current.DisplayAlert("Alert", "Course ID is not valid!", "OK");
                return;
            }
            if (this.StarterPoint == null || string.IsNullOrEmpty(this.StarterPoint))
            {
                await Shell.Current.DisplayAlert("Alert", "Starter Point is not valid!", "OK");
                return;
            }
            if (this.BookingDate == null || string.IsNullOrEmpty(this.BookingDate))
            {
                await Shell.Current.DisplayAlert("Alert", "Booking Date is not valid!", "OK");
                return;
            }
            if (this.BookingTime == null || string.IsNullOrEmpty(this.BookingTime))
            {
                await Shell.Current.DisplayAlert("Alert", "Booking Time is not valid!", "OK");
                return;
            }
            if (this.HolesPlaying == null || string.IsNullOrEmpty(this.HolesPlaying))
            {
                await Shell.Current.DisplayAlert("Alert", "Total holes to play is not provided!", "OK");
                return;
            }
            if (BookingHdr == null || string.IsNullOrEmpty(BookingHdr.BOOKINGNO))
            {
                await Shell.Current.DisplayAlert("Alert", "Booking No. can't be empty!", "OK");
                return;
            }
            if (BookingDet == null || BookingDet.Count <= 0)
            {
                await Shell.Current.DisplayAlert("Alert", "Golfer details not found!", "OK");
                return;
            }
            if (CourseId == null || string.IsNullOrEmpty(CourseId))
            {
                await Shell.Current.DisplayAlert("Alert", "Course details not found!", "OK");
                return;
            }
            if (!validatePlayerCountOnSubmit())
            {
                return;
            }
            string userid = App.UserAccount.UserId;
            try
            {
                TodaysDate = await App.ClubService.GetServerDate();
                DateTime bookingdt = Convert.ToDateTime(this.BookingDate);
                // Stricter than the new-booking check: a booking for the server's current day is
                // refused here, and only later days can be modified.
                if (bookingdt.Date <= TodaysDate.Date)
                {
                    await Shell.Current.DisplayAlert("Alert", "Modification is allowed only for upcoming days!", "OK");
                    return;
                }

                int serialno = 1;
                foreach (TeeSlotBookingObj dtl in this.BookingDet)
                {
                    dtl.PLAYERNO = serialno.ToString();
                    serialno += 1;
                }
                List<TeeSlotBookingObj> bookingobj = new List<TeeSlotBookingObj>();
                bookingobj.Add(this.BookingHdr);
                bookingobj.AddRange(this.BookingDet);
                if (isConnection())
                {
                    IsLoadingItems = true;
                    // Uses the same header-then-details list as the submit, renumbered the same
                    // way.
                    KeyDescDetails response = await App.ClubService.EditTeeTimeBooking(bookingobj);
                    if (response != null)
                    {
                        // On success the form is cleared and popped first, then the server's
                        // detail text is shown as the message.
                        if (response.DataKey.ToLower().Trim() == "success")
                        {
                            this.ClearAllAndExitForm();
                            await Shell.Current.DisplayAlert(response.DataKey, response.DataDet, "OK");
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert(response.DataKey, response.DataDet, "OK");
                        }
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Alert", "Something went wrong!", "OK");
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                }
            }
            catch (Exception tee)
            {
                await Shell.Current.DisplayAlert("Error", tee.Message, "OK");
            }
            finally
            {
                IsLoadingItems = false;
            }
        }
        /// <summary>
        /// For a new booking, the slot hold is released first and the call is awaited, but its
        /// status is ignored. The form then closes even if the release failed. For an edit there is
        /// no hold to release.
        /// </summary>
        private async void CancelBooking(object obj)
        {
            if (IsNewBooking)
            {
                await this.CancelTempBooking(this.TempBookingNo);
            }
            this.ClearAllAndExitForm();
        }
        #endregion

        #region Timer
        /// <summary>
        /// Only a new booking gets a countdown. While a running timer exists the call does nothing,
        /// so a repeated load does not reset the remaining time. Otherwise it builds a new
        /// one-second timer starting at 03:00.
        /// </summary>
        public void StartSessionTimer()
        {
            if (IsNewBooking)
            {
                if (this.Timer != null && this.Timer.Enabled)
                {
                    return;
                }
                this.Timer = new Timer();
                this.Timer.Interval = 1000; // 1000=1sec
                this.Timer.Elapsed += Timer_Tick;
                this.TotSessionTime = new TimeSpan(0, 3, 0); // theor. start parameter
                this.StopwatchText = TotSessionTime.ToString(@"mm\:ss");
                this.Timer.Enabled = true;
                this.Timer.Start();
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread. Each tick takes one second off, so 03:00 reaches 00:00
        /// after 180 ticks. At that point under one second remains, the timer stops, and the expiry
        /// work is marshalled to the main thread.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            this.TotSessionTime = this.TotSessionTime.Subtract(new TimeSpan(0, 0, 1));
            this.StopwatchText = this.TotSessionTime.ToString(@"mm\:ss");
            if (this.TotSessionTime.TotalMilliseconds < 0 || this.TotSessionTime.TotalMilliseconds < 1000)
            {
                this.Timer.Stop();
                Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(async () =>
                {
                    // The hold is released before the alert. The returned status is not checked,
                    // and the form closes regardless.
                    string response = await this.CancelTempBooking(this.TempBookingNo);

                    this.StopwatchText = "Time Up!";
                    // Uses Application.Current.MainPage rather than Shell.Current, unlike most
                    // alerts in this class.
                    await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("Time Up!", "Sorry, Booking session expired!", "Ok");
                    this.ClearAllAndExitForm();
                });
            }

        }
        #endregion timer

        #region toggle

        private void OpenPlayerSearchPoup(object obj)
        {
            PopupPlayerSearch = true;
        }
        /// <summary>
        /// Clears the search text, selected player and read-only flag before hiding the popup, so
        /// the next open starts empty.
        /// </summary>
        private void ClosePlayerSearchPopup(object obj)
        {
            this.ClearSearchPlayerPoupFields(null);
            PopupPlayerSearch = false;
        }
        private void OpenFriendListPoup(object obj)
        {
            PopupFriendList = true;
        }
        /// <summary>
        /// Only hides the popup. The picked friends stay in SelectedFriendList.
        /// </summary>
        private void CloseFriendListPopup(object obj)
        {
            PopupFriendList = false;
        }

        /// <summary>
        /// Reads the selectedColur field directly, so it must not be null when this runs. The
        /// SelectedColur setter calls this only after assigning a non-null value.
        /// </summary>
        private void ClearSearchPlayerPoupFields(object obj)
        {
            this.Term = string.Empty;
            // Replaced with a new empty TeeBookingMemberObj rather than null.
            this.SelectedPlayer = new TeeBookingMemberObj();
            // MEMBER and DEPENDANT players come from the server search, so the detail fields are
            // read-only for them. Every other type sets the flag false.
            this.ReadOnlyPlayerDet = (selectedColur.DataDet == "MEMBER" || selectedColur.DataDet == "DEPENDANT") ? true : false;
        }
        #endregion

        #region Misccellaneous

        /// <summary>
        /// Only rows with IsPartialEditable true can be removed, and only after the user confirms.
        /// Rows added from the search or friend list set the flag true, while the SELF row added
        /// for PARTIALEDIT sets it false.
        /// </summary>
        private async void RemovePlayerFromList(object obj)
        {
            var player = obj as TeeSlotBookingObj;
            if (player != null && player.IsPartialEditable == true)
            {
                var result = await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("Confirm!", "Would you like to remove player?", "Yes", "No");
                if (result)
                {
                    BookingDet.Remove(player);
                }
            }
        }
        /// <summary>
        /// Adds all selected friends as golfer rows, or none of them. It counts the existing rows
        /// plus every selection against the course caps before adding anything. Duplicate checks
        /// are done in validateFriendListPlayerSelectionAsync; this method checks only counts.
        /// </summary>
        private async void AddFriendListPlayersToList(object obj)
        {
            if (BookingDet == null || BookingDet.Count <= 0)
            {
                await Shell.Current.DisplayAlert("Alert", "Primary member details not found!", "OK");
                return;
            }
            if (this.Coursedet == null || string.IsNullOrEmpty(this.Coursedet.CourseId))
            {
                await Shell.Current.DisplayAlert("Alert", "Course configuration details not found!", "OK");
                return;
            }

            if (SelectedFriendList == null || SelectedFriendList.Count == 0)
            {
                await Shell.Current.DisplayAlert("Alert", "Players not selected from friend list!", "OK");
                return;
            }

            int maxplayers = Coursedet.MaxPlayers;
            int minplayers = Coursedet.MinPlayers;
            int noofmembers = Coursedet.NoOfMembers;
            int noofguests = Coursedet.NoOfGuest;
            int minplayerspeak = Coursedet.MinPlayersPeakTime;
            List<TeeSlotBookingObj> newlyAdded = new List<TeeSlotBookingObj>();
            List<TeeSlotBookingObj> bookeddet = new List<TeeSlotBookingObj>();
            TeeSlotBookingObj det;
            // Throws InvalidCastException if the selection holds anything other than
            // TeeBookingFriendObj items.
            List<TeeBookingFriendObj> selectedplayers = SelectedFriendList.Cast<TeeBookingFriendObj>().ToList();
            bookeddet.AddRange(BookingDet);
            foreach (TeeBookingFriendObj friend in selectedplayers)
            {
                // PLAYERNO "0" is replaced when the booking is submitted. IsPartialEditable true
                // lets the user remove the row later.
                det = new TeeSlotBookingObj
                {
                    RECORDTYPE = "DET",
                    COURSEID = this.CourseId,
                    HOLENO = this.HolesPlaying,
                    STARTER_POINT = this.StarterPoint,
                    BOOKINGDATE = this.BookingDate,
                    SLOT_TIME = this.BookingTime,
                    PLAYERTYPE = friend.Type,
                    PLAYERNAME = friend.FriendName,
                    EMAIL = friend.FriendEmail,
                    MOBILE = friend.FriendCell,
                    PLAYERNO = "0",
                    FRIENDID = friend.FriendId,
                    ENROLLNO = "0",
                    PRIMARYMCODE = this.MemDet.Mcode,
                    PRIMARYMNAME = this.MemDet.Mname,
                    PRIMARYMEMAIL = this.MemDet.Email,
                    PRIMARYMOBILE = this.MemDet.CellNo,
                    ADDUSER = this.MemDet.Mcode,
                    UDF3 = friend.Mcode,
                    IsPartialEditable = true,
                };
                newlyAdded.Add(det);
            }
            bookeddet.AddRange(newlyAdded);
            // Any type other than "GUEST" counts as a member, including SELF, MEMBER and
            // DEPENDANT.
            int totmember = bookeddet.Where(x => x.PLAYERTYPE != "GUEST").Count();
            int totguest = bookeddet.Where(x => x.PLAYERTYPE == "GUEST").Count();
            // For example, with MaxPlayers 4, a SELF row plus three selected friends makes 4 and
            // passes, while a fourth friend would make 5 and is refused.
            if ((totmember + totguest) > maxplayers)
            {
                await Shell.Current.DisplayAlert("Alert", "Total players can't be more than " + maxplayers, "OK");
                return;
            }
            // Only one cap applies at a time. NoOfMembers above 0 caps members and ignores guests;
            // otherwise NoOfGuest above 0 caps guests. For example, with NoOfMembers 0 and
            // NoOfGuest 2, a SELF row plus three guests is refused, since 3 guests exceed 2.
            if (noofmembers > 0)
            {
                if (totmember > noofmembers)
                {
                    await Shell.Current.DisplayAlert("Alert", "Total MEMBERS can't be more than " + noofmembers, "OK");
                    return;
                }
            }
            else
            {
                if (noofguests > 0)
                {
                    if (totguest > noofguests)
                    {
                        await Shell.Current.DisplayAlert("Alert", "Total GUEST can't be more than " + noofguests, "OK");
                        return;
                    }
                }
            }
            // Reached only when every check passed, so a refused selection adds no rows at all.
            foreach (TeeSlotBookingObj dtl in newlyAdded)
            {
                BookingDet.Add(dtl);
            }
            // Runs the stored close command. The backing field is filled only after
            // PopupManualSlotCloseCommand has been read.
            this.popupFriendListCloseCommand.Execute(null);
        }
        /// <summary>
        /// Checks a friend selection and returns false only when every check passes. Every early
        /// exit returns true, including a null argument or list. The alerts are started without
        /// being awaited, so the method returns at once.
        /// </summary>
        public bool validateFriendListPlayerSelectionAsync(object selectedfriend)
        {
            if (selectedfriend == null)
            {
                return true;
            }
            if (SelectedFriendList == null)
            {
                return true;
            }
            if (BookingDet == null || BookingDet.Count <= 0)
            {
                Shell.Current.DisplayAlert("Alert", "Primary member details not found!", "OK");
                return true;
            }
            if (this.Coursedet == null || string.IsNullOrEmpty(this.Coursedet.CourseId))
            {
                Shell.Current.DisplayAlert("Alert", "Course configuration details not found!", "OK");
                return true;
            }
            try
            {
                IsLoadingItems = true;
                List<TeeBookingFriendObj> selectedplayers = SelectedFriendList.Cast<TeeBookingFriendObj>().ToList();
                foreach (TeeBookingFriendObj frnd in selectedplayers)
                {
                    if (!string.IsNullOrEmpty(frnd.FriendId))
                    {
                        // Compares friend IDs with the FRIENDID of existing rows. The current
                        // member's own row uses their member code as FRIENDID.
                        var filteredplayer = BookingDet.Where(x => !string.IsNullOrEmpty(x.FRIENDID) && x.FRIENDID == frnd.FriendId).ToList();
                        if (filteredplayer != null && filteredplayer.Count > 0)
                        {
                            Shell.Current.DisplayAlert("Alert", filteredplayer[0].PLAYERNAME + " already exists in your list!", "OK");
                            return true;
                        }
                    }
                    if (!string.IsNullOrEmpty(frnd.FriendCell) && !string.IsNullOrEmpty(frnd.FriendName))
                    {
                        // The server duplicate check is run through Task.Run and read with Result,
                        // so this synchronous method blocks until the service replies.
                        var responsecheckduplicacy = Task.Run(async () => await App.ClubService.CheckPlayerDuplicacy(frnd.FriendCell, frnd.FriendName, this.CourseId, this.BookingDate, this.BookingTime)).Result;
                        // A first entry with ApiStatus "ok" means the golfer already holds this
                        // slot. The alert shows that booking's number, date, time and booker.
                        if (responsecheckduplicacy != null && responsecheckduplicacy.Count > 0 && responsecheckduplicacy[0].ApiStatus == "ok")
                        {
                            Shell.Current.DisplayAlert("Slot Already Booked!", "Slot is already booked for Golfer\nBooking No. " + responsecheckduplicacy[0].BOOKINGNO + "\nBooking Date:" + responsecheckduplicacy[0].BOOKINGDATE + "\nTime:" + responsecheckduplicacy[0].SLOT_TIME + "\nBooked By:" + responsecheckduplicacy[0].PRIMARYMNAME, "OK");
                            return true;
                        }
                    }
                }

                int maxplayers = Coursedet.MaxPlayers;
                int minplayers = Coursedet.MinPlayers;
                int noofmembers = Coursedet.NoOfMembers;
                int noofguests = Coursedet.NoOfGuest;
                int minplayerspeak = Coursedet.MinPlayersPeakTime;
                List<TeeSlotBookingObj> bookeddet = new List<TeeSlotBookingObj>();
                TeeSlotBookingObj det;
                bookeddet.AddRange(BookingDet);
                // Counts the existing rows plus every currently selected friend, not just the
                // newly picked one.
                foreach (TeeBookingFriendObj friend in selectedplayers)
                {
                    det = new TeeSlotBookingObj
                    {
                        RECORDTYPE = "DET",
                        COURSEID = this.CourseId,
                        HOLENO = this.HolesPlaying,
                        STARTER_POINT = this.StarterPoint,
                        BOOKINGDATE = this.BookingDate,
                        SLOT_TIME = this.BookingTime,
                        PLAYERTYPE = friend.Type,
                        PLAYERNAME = friend.FriendName,
                        EMAIL = friend.FriendEmail,
                        MOBILE = friend.FriendCell,
                        PLAYERNO = "0",
                        FRIENDID = friend.FriendId,
                        ENROLLNO = "0",
                        PRIMARYMCODE = this.MemDet.Mcode,
                        PRIMARYMNAME = this.MemDet.Mname,
                        PRIMARYMEMAIL = this.MemDet.Email,
                        PRIMARYMOBILE = this.MemDet.CellNo,
                        ADDUSER = this.MemDet.Mcode,
                        UDF3 = friend.Mcode,
                    };
                    bookeddet.Add(det);
                }

                int totmember = bookeddet.Where(x => x.PLAYERTYPE != "GUEST").Count();
                int totguest = bookeddet.Where(x => x.PLAYERTYPE == "GUEST").Count();
                if ((totmember + totguest) > maxplayers)
                {
                    // Only a count breach removes the newly picked friend from the selection. A
                    // duplicate leaves the selection unchanged.
                    SelectedFriendList.Remove(selectedfriend);
                    Shell.Current.DisplayAlert("Alert", "Total players can't be more than " + maxplayers, "OK");
                    return true;
                }
                if (noofmembers > 0)
                {
                    if (totmember > noofmembers)
                    {
                        SelectedFriendList.Remove(selectedfriend);
                        Shell.Current.DisplayAlert("Alert", "Total MEMBERS can't be more than " + noofmembers, "OK");
                        return true;
                    }
                }
                else
                {
                    if (noofguests > 0)
                    {
                        if (totguest > noofguests)
                        {
                            SelectedFriendList.Remove(selectedfriend);
                            Shell.Current.DisplayAlert("Alert", "Total GUEST can't be more than " + noofguests, "OK");
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Shell.Current.DisplayAlert("Alert", "Issue detail:" + ex.Message, "OK");
                return true;
            }
            finally
            {
                IsLoadingItems = false;
            }
            return false;
        }
        /// <summary>
        /// Adds the player chosen in the search popup as a golfer row. It first checks the picked
        /// player and type, the primary row and the configuration, then duplicates locally and on
        /// the server, then the caps. Only after all of that is the row added.
        /// </summary>
        private async void AddSearchPlayerToListAsync(object obj)
        {
            if (SelectedPlayer == null || string.IsNullOrEmpty(SelectedPlayer.Mname))
            {
                await Shell.Current.DisplayAlert("Alert", "Golfer detail not found!", "OK");
                return;
            }
            if (SelectedColur == null || string.IsNullOrEmpty(SelectedColur.DataDet))
            {
                await Shell.Current.DisplayAlert("Alert", "Golfer type not found!", "OK");
                return;
            }
            if (BookingDet == null || BookingDet.Count <= 0)
            {
                await Shell.Current.DisplayAlert("Alert", "Primary member details not found!", "OK");
                return;
            }
            if (this.Coursedet == null || string.IsNullOrEmpty(this.Coursedet.CourseId))
            {
                await Shell.Current.DisplayAlert("Alert", "Course configuration details not found!", "OK");
                return;
            }
            try
            {
                IsLoadingItems = true;

                if (!string.IsNullOrEmpty(SelectedPlayer.Mcode))
                {
                    // Matches the player's member code against FRIENDID, which also finds the
                    // current member themselves and players added earlier from the friend list.
                    var doublecheckplayer = BookingDet.Where(x => !string.IsNullOrEmpty(x.FRIENDID) && x.FRIENDID == SelectedPlayer.Mcode).ToList();
                    if (doublecheckplayer != null && doublecheckplayer.Count > 0)
                    {
                        await Shell.Current.DisplayAlert("Alert", doublecheckplayer[0].PLAYERNAME + " already exists in your list!", "OK");
                        return;
                    }
                }

                if (!string.IsNullOrEmpty(SelectedPlayer.CellNo) && !string.IsNullOrEmpty(SelectedPlayer.Mname))
                {
                    // Asks the server whether a golfer with this mobile number and name already
                    // holds the same course, date and time.
                    var responsecheckduplicacy = await App.ClubService.CheckPlayerDuplicacy(SelectedPlayer.CellNo, SelectedPlayer.Mname, CourseId, BookingDate, BookingTime);
                    if (responsecheckduplicacy != null && responsecheckduplicacy.Count > 0 && responsecheckduplicacy[0].ApiStatus == "ok")
                    {
                        await Shell.Current.DisplayAlert("Slot Already Booked!", "Slot is already booked for Golfer\nBooking No. " + responsecheckduplicacy[0].BOOKINGNO + "\nBooking Date:" + responsecheckduplicacy[0].BOOKINGDATE + "\nTime:" + responsecheckduplicacy[0].SLOT_TIME + "\nBooked By:" + responsecheckduplicacy[0].PRIMARYMNAME, "OK");
                        return;
                    }
                }
                int maxplayers = Coursedet.MaxPlayers;
                int minplayers = Coursedet.MinPlayers;
                int noofmembers = Coursedet.NoOfMembers;
                int noofguests = Coursedet.NoOfGuest;
                int minplayerspeak = Coursedet.MinPlayersPeakTime;
                List<TeeSlotBookingObj> total = new List<TeeSlotBookingObj>();
                // PLAYERTYPE comes from the chosen type, so a GUEST pick counts toward the guest
                // cap.
                TeeSlotBookingObj det = new TeeSlotBookingObj
                {
                    RECORDTYPE = "DET",
                    COURSEID = this.CourseId,
                    HOLENO = this.HolesPlaying,
                    STARTER_POINT = this.StarterPoint,
                    BOOKINGDATE = this.BookingDate,
                    SLOT_TIME = this.BookingTime,
                    PLAYERTYPE = SelectedColur.DataDet,
                    PLAYERNAME = SelectedPlayer.Mname,
                    EMAIL = SelectedPlayer.Email,
                    MOBILE = SelectedPlayer.CellNo,
                    PLAYERNO = "0",
                    FRIENDID = SelectedPlayer.Mcode,
                    ENROLLNO = "0",
                    PRIMARYMCODE = this.MemDet.Mcode,
                    PRIMARYMNAME = this.MemDet.Mname,
                    PRIMARYMEMAIL = this.MemDet.Email,
                    PRIMARYMOBILE = this.MemDet.CellNo,
                    ADDUSER = this.MemDet.Mcode,
                    UDF3 = SelectedPlayer.Mcode,
                    IsPartialEditable = true,
                };
                // The counts run on a copy made of the existing rows plus the new one, and
                // BookingDet changes only after the caps pass.
                total.AddRange(BookingDet);
                total.Add(det);
                int totmember = total.Where(x => x.PLAYERTYPE != "GUEST").Count();
                int totguest = total.Where(x => x.PLAYERTYPE == "GUEST").Count();
                if ((totmember + totguest) > maxplayers)
                {
                    await Shell.Current.DisplayAlert("Alert", "Total players can't be more than " + maxplayers, "OK");
                    return;
                }
                if (noofmembers > 0)
                {
                    if (totmember > noofmembers)
                    {
                        await Shell.Current.DisplayAlert("Alert", "Total MEMBERS can't be more than " + noofmembers, "OK");
                        return;
                    }
                }
                else
                {
                    if (noofguests > 0)
                    {
                        if (totguest > noofguests)
                        {
                            await Shell.Current.DisplayAlert("Alert", "Total GUEST can't be more than " + noofguests, "OK");
                            return;
                        }
                    }
                }

                BookingDet.Add(det);
                // Type is copied from the chosen player type first so the friend is saved with it.
                // Because AddToFriendList is async void, the save runs on without being awaited.
                if (SelectedPlayer.AddToFriendList)
                {
                    SelectedPlayer.Type = SelectedColur.DataDet;
                    this.AddAsFriendCommand.Execute(SelectedPlayer);
                }
                // Clears the popup fields for the next pick. The popup itself stays open.
                this.ClearSearchPlayerPoupFields(null);
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Alert", "Issue detail:" + ex.Message, "OK");
                return;
            }
            finally
            {
                IsLoadingItems = false;
            }
        }
        /// <summary>
        /// The final count check before a submit. It is the only check that also enforces
        /// MinPlayers; for example, with MinPlayers 2 and only the SELF row, the submit is refused.
        /// Its alerts are not awaited.
        /// </summary>
        public bool validatePlayerCountOnSubmit()
        {
            if (BookingDet == null || BookingDet.Count <= 0)
            {
                Shell.Current.DisplayAlert("Alert", "Primary member detail not found!", "OK");
                return false;
            }
            if (this.Coursedet == null || string.IsNullOrEmpty(this.Coursedet.CourseId))
            {
                Shell.Current.DisplayAlert("Alert", "Course configuration details not found!", "OK");
                return false;
            }
            int maxplayers = Coursedet.MaxPlayers;
            int minplayers = Coursedet.MinPlayers;
            int noofmembers = Coursedet.NoOfMembers;
            int noofguests = Coursedet.NoOfGuest;
            int minplayerspeak = Coursedet.MinPlayersPeakTime;

            int totmember = BookingDet.Where(x => x.PLAYERTYPE != "GUEST").Count();
            int totguest = BookingDet.Where(x => x.PLAYERTYPE == "GUEST").Count();
            if ((totmember + totguest) > maxplayers)
            {
                Shell.Current.DisplayAlert("Alert", "Total players can't be more than " + maxplayers, "OK");
                return false;
            }

            if ((totmember + totguest) < minplayers)
            {
                Shell.Current.DisplayAlert("Alert", "Total players can't be less than " + minplayers, "OK");
                return false;
            }

            if (noofmembers > 0)
            {
                if (totmember > noofmembers)
                {
                    Shell.Current.DisplayAlert("Alert", "Total MEMBERS can't be more than " + noofmembers, "OK");
                    return false;
                }
            }
            else
            {
                if (noofguests > 0)
                {
                    if (totguest > noofguests)
                    {
                        Shell.Current.DisplayAlert("Alert", "Total GUEST can't be more than " + noofguests, "OK");
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Resets the page state, stops the countdown and leaves the page. It does not release the
        /// slot hold: CancelBooking and Timer_Tick release it before calling this, and after a
        /// successful submit there is nothing to release.
        /// </summary>
        public void ClearAllAndExitForm()
        {
            this.PopupFriendList = false;
            this.PopupPlayerSearch = false;
            this.Term = null;
            // Moving TransType from a value to null also sets IsNewBooking false and IsEditBooking
            // true.
            this.TransType = null;
            this.CourseId = null;
            this.StarterPoint = null;
            this.HolesPlaying = null;
            this.BookingDate = null;
            this.BookingDay = null;
            this.BookingTime = null;
            this.TempBookingNo = null;
            this.ColurDet = null;
            // Coursedet, MemDet, SelectedColur, ColurList and BookingHdr ignore null, so these
            // assignments leave their previous objects in place.
            this.Coursedet = null;
            this.MemDet = null;
            this.SelectedColur = null;
            this.ColurList = null;
            this.FriendList = null;
            this.PlayerSearchList = null;
            this.SelectedPlayer = null;
            this.BookingHdr = null;
            this.BookingDet = null;
            // The timer is stopped before the field is cleared, so no further ticks fire on the
            // discarded instance.
            this.Timer?.Stop();
            this.Timer = null;
            // Pops only while this page is still on top: after Back (OnDisappearing) it is gone already.
            var navigation = Microsoft.Maui.Controls.Application.Current.MainPage.Navigation;
            if (navigation.NavigationStack.LastOrDefault() is TeeTimePlayers)
                navigation.PopAsync();
        }
        /// <summary>
        /// Only NetworkAccess.Internet counts as connected. Constrained or local-only access is
        /// treated as offline.
        /// </summary>
        public bool isConnection()
        {
            var current = Microsoft.Maui.Networking.Connectivity.NetworkAccess;
            if (current != Microsoft.Maui.Networking.NetworkAccess.Internet)
            {
                return false;
            }
            return true;
        }
        #endregion

    }
}
