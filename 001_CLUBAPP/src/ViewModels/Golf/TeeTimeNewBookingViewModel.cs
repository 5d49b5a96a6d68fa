/*
 * Drives a tee-time booking form. It loads the club's courses and the first course's setup, then
 * lets the user choose course, starter point, holes, date and time. It fetches online or manual
 * slot lists into popups, and it either opens the players page for a new booking or, for an
 * existing booking picked from the online slots, requests an OTP and opens the OTP popup. Two
 * flags act as guards: IsBusy covers course loading and OTP resend, and IsLoadingItems covers the
 * slot, proceed, partial and resend paths. BookingType and MemDet are written by the proceed and
 * partial flows and read later by ResendOtP, so a resend only works after one of those flows has
 * run.
 */
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using CLUBAPP.Models;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using CLUBAPP.Views.Golf;
using Syncfusion.Maui.Buttons;
namespace CLUBAPP.ViewModels.Golf
{
    /// <summary>
    /// View model behind the new tee-time booking screen; every bindable property below raises its
    /// change notification through NotifyPropertyChanged, using the property's own name as a
    /// string, so renaming a property means updating that string too.
    /// </summary>
    public class TeeTimeNewBookingViewModel : BaseViewModelNew
    {
        /// <summary>
        /// Starts with an empty course list so bindings have a collection before the first load.
        /// TodaysDate holds the device clock until a proceed or partial flow replaces it with the
        /// server date. The OTP failure counter starts at zero, and BookingType starts in the
        /// new-booking mode.
        /// </summary>
        public TeeTimeNewBookingViewModel()
        {
            // The command passes the raw selection event object straight through;
            // CourseSelectionChanged does the cast itself.
            CourseChangedCommand = new Command<object>(CourseSelectionChanged);
            CourseList = new ObservableCollection<TeeBookingCourseMaster>();
            TodaysDate = DateTime.Now;
            WrongOtpCnt = 0;
            BookingType = "ADD";
        }

        private bool isOpen;
        public bool PopupOpen
        {
            get => isOpen;
            set
            {
                isOpen = value;
                NotifyPropertyChanged("PopupOpen");
            }
        }

        private bool isBusy = false;
        /// <summary>
        /// The setter keeps IsNotBusy as the exact inverse, so the view can bind to either one.
        /// Assigning IsNotBusy directly would break that pairing until IsBusy is set again.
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

        bool isNotBusy = true;
        public bool IsNotBusy
        {
            get => isNotBusy;
            set
            {
                isNotBusy = value;
                NotifyPropertyChanged("IsNotBusy");
            }
        }

        private bool isLoadingItems = false;
        /// <summary>
        /// Mirrors IsBusy for item-loading work. The setter keeps IsNotLoadingItems in step. Slot
        /// loading, proceed, partial booking and OTP resend all refuse to start while this is true.
        /// </summary>
        public bool IsLoadingItems
        {
            get => isLoadingItems;
            set
            {
                isLoadingItems = value;
                IsNotLoadingItems = !isLoadingItems;
                NotifyPropertyChanged("IsLoadingItems");
            }
        }

        bool isNotLoadingItems = true;
        public bool IsNotLoadingItems
        {
            get => isNotLoadingItems;
            set
            {
                isNotLoadingItems = value;
                NotifyPropertyChanged("IsNotLoadingItems");
            }
        }

        /// <summary>
        /// Visibility of the date picker popup, switched by PoupDateOpenCommand and
        /// PopupDateCloseCommand.
        /// </summary>
        private bool popupDates;
        public bool PopupDates
        {
            get => popupDates;
            set
            {
                popupDates = value;
                NotifyPropertyChanged("PopupDates");
            }
        }

        /// <summary>
        /// Visibility of the online slot popup. ExecuteLoadOnlineTimeSlotAsync opens it after a
        /// non-empty load, and ExecutePartialBookingAsync closes it before its checks start.
        /// </summary>
        private bool popupOnlineSlots;
        public bool PopupOnlineSlots
        {
            get => popupOnlineSlots;
            set
            {
                popupOnlineSlots = value;
                NotifyPropertyChanged("PopupOnlineSlots");
            }
        }

        /// <summary>
        /// Visibility of the manual slot popup, opened after ExecuteLoadManualTimeSlotAsync gets at
        /// least one slot.
        /// </summary>
        private bool popupManualSlots;
        public bool PopupManualSlots
        {
            get => popupManualSlots;
            set
            {
                popupManualSlots = value;
                NotifyPropertyChanged("PopupManualSlots");
            }
        }

        private string term;
        public string Term
        {
            get => term;
            set
            {
                term = value;
                NotifyPropertyChanged("Term");
            }
        }

        /// <summary>
        /// Compared by date only against the parsed booking date. Because it is overwritten with
        /// the server's date before each check, the device's own clock does not decide whether a
        /// date is in the past.
        /// </summary>
        private DateTime todaysDate;
        public DateTime TodaysDate
        {
            get => todaysDate;
            set
            {
                todaysDate = value;
                NotifyPropertyChanged("TodaysDate");
            }
        }

        /// <summary>
        /// Must be non-empty for slot loading, proceed and partial booking. It is set from the
        /// first course on load, or from the selected course when the course changes.
        /// </summary>
        string courseid;
        public string CourseId
        {
            get => courseid;
            set
            {
                courseid = value;
                NotifyPropertyChanged("CourseId");
            }
        }

        string courseName;
        public string CourseName
        {
            get => courseName;
            set
            {
                courseName = value;
                NotifyPropertyChanged("CourseName");
            }
        }

        /// <summary>
        /// Kept as text and parsed with Convert.ToDateTime under the current culture in the proceed
        /// and partial flows. Text that does not parse throws there, and the general catch shows
        /// the connection-issue alert.
        /// </summary>
        string bookingdate;
        public string BookingDate
        {
            get => bookingdate;
            set
            {
                bookingdate = value;
                NotifyPropertyChanged("BookingDate");
            }
        }

        string bookingday;
        public string BookingDay
        {
            get => bookingday;
            set
            {
                bookingday = value;
                NotifyPropertyChanged("BookingDay");
            }
        }

        string bookingtime;
        public string BookingTime
        {
            get => bookingtime;
            set
            {
                bookingtime = value;
                NotifyPropertyChanged("BookingTime");
            }
        }

        /// <summary>
        /// Either "ADD" (set by the constructor and by proceed) or "PARTIALEDIT" (set by the
        /// partial flow). ResendOtP uses it to choose whose slot details go into the OTP request.
        /// </summary>
        string bookingType;
        public string BookingType
        {
            get => bookingType;
            set
            {
                bookingType = value;
                NotifyPropertyChanged("BookingType");
            }
        }

        ObservableCollection<TeeBookingCourseMaster> courseList;
        public ObservableCollection<TeeBookingCourseMaster> CourseList
        {
            get => courseList;
            set
            {
                courseList = value;
                NotifyPropertyChanged("CourseList");
            }
        }
        private TeeBookingCourseMaster selectedCourse;
        public TeeBookingCourseMaster SelectedCourse
        {
            get => selectedCourse;
            set
            {
                selectedCourse = value;
                NotifyPropertyChanged("SelectedCourse");
            }
        }

        /// <summary>
        /// Assigning the same instance does nothing. Unlike the starter and holes lists, null is
        /// accepted here.
        /// </summary>
        private ObservableCollection<TeeBookingDates> bookingDates;
        public ObservableCollection<TeeBookingDates> BookingDates
        {
            get => bookingDates;
            set
            {
                if (bookingDates == value)
                    return;

                bookingDates = value;
                NotifyPropertyChanged("BookingDates");
            }
        }

        /// <summary>
        /// Null is ignored, so assigning null leaves the previous list in place. Clearing the list
        /// needs an empty collection, as ResetCourseSelection does.
        /// </summary>
        private ObservableCollection<KeyDescDetails> starterPoints;
        public ObservableCollection<KeyDescDetails> StarterPoints
        {
            get => starterPoints;
            set
            {
                if (value == null || starterPoints == value)
                    return;

                starterPoints = value;
                NotifyPropertyChanged("StarterPoints");
            }
        }

        /// <summary>
        /// Replaced only by SetHoles, which always builds a non-empty list, so it has at least one
        /// option once any course config has been applied.
        /// </summary>
        private ObservableCollection<KeyDescDetails> holesList;
        public ObservableCollection<KeyDescDetails> HolesList
        {
            get => holesList;
            set
            {
                if (value == null || holesList == value)
                    return;

                holesList = value;
                NotifyPropertyChanged("HolesList");
            }
        }


        private ObservableCollection<TeeBookingSlotStatus> onlineTimeSlots;
        public ObservableCollection<TeeBookingSlotStatus> OnlineTimeSlots
        {
            get => onlineTimeSlots;
            set
            {
                onlineTimeSlots = value;
                NotifyPropertyChanged("OnlineTimeSlots");
            }
        }

        private ObservableCollection<Manual_timing> manualTimeSlots;
        public ObservableCollection<Manual_timing> ManualTimeSlots
        {
            get => manualTimeSlots;
            set
            {
                manualTimeSlots = value;
                NotifyPropertyChanged("ManualTimeSlots");
            }
        }

        /// <summary>
        /// Ignores null and the same instance. Any other assignment rebuilds HolesList and
        /// SelectedHole from TotalHoles before notifying, so hole options always follow the current
        /// course config. A blank config, as set by ResetCourseSelection, yields the 9-hole-only
        /// list unless its TotalHoles is 18.
        /// </summary>
        private TeeBookingCourseConfig coursedet;
        public TeeBookingCourseConfig Coursedet
        {
            get => coursedet;
            set
            {
                if (value == null || coursedet == value)
                    return;

                coursedet = value;
                SetHoles(coursedet.TotalHoles);
                NotifyPropertyChanged("Coursedet");
            }
        }

        /// <summary>
        /// Null is ignored, so the selection cannot be cleared by assigning null. It changes only
        /// when SetHoles picks the first entry of a new list.
        /// </summary>
        private KeyDescDetails selectedHole;
        public KeyDescDetails SelectedHole
        {
            get => selectedHole;
            set
            {
                if (value == null || selectedHole == value)
                    return;

                selectedHole = value;
                NotifyPropertyChanged("SelectedHole");
            }
        }

        /// <summary>
        /// Null is ignored. Emptying StarterPoints therefore leaves the previous selection in place
        /// until a new config selects its first starter point.
        /// </summary>
        private KeyDescDetails selectedStarterPoint;
        public KeyDescDetails SelectedStarterPoint
        {
            get => selectedStarterPoint;
            set
            {
                if (value == null || selectedStarterPoint == value)
                    return;

                selectedStarterPoint = value;
                NotifyPropertyChanged("SelectedStarterPoint");
            }
        }
        public ICommand CourseChangedCommand { get; set; }

        /// <summary>
        /// Assigning the same instance skips the notification; the holes segment collection below
        /// follows the same rule.
        /// </summary>
        ObservableCollection<SfSegmentItem> starterPointSegment;
        public ObservableCollection<SfSegmentItem> StarterPointSegment
        {
            get => starterPointSegment;
            set
            {
                if (starterPointSegment == value)
                    return;

                starterPointSegment = value;
                NotifyPropertyChanged("StarterPointSegment");
            }
        }

        ObservableCollection<SfSegmentItem> holesSegment;
        public ObservableCollection<SfSegmentItem> HolesSegment
        {
            get => holesSegment;
            set
            {
                if (holesSegment == value)
                    return;

                holesSegment = value;
                NotifyPropertyChanged("HolesSegment");
            }
        }

        /// <summary>
        /// Loaded by the proceed and partial flows. ResendOtP reads its Email and CellNo, so it has
        /// to be filled before a resend is attempted.
        /// </summary>
        TeeBookingMemberObj memDet;
        public TeeBookingMemberObj MemDet
        {
            get => memDet;
            set
            {
                memDet = value;
                NotifyPropertyChanged("MemDet");
            }
        }

        Command loadCourseListCommand;
        /// <summary>
        /// Created lazily on first access. The handler ignores its bool argument and always passes
        /// false. ResetForm(0) executes it with a bool so the generic command accepts the
        /// parameter.
        /// </summary>
        public Command LoadCourseListCommand => loadCourseListCommand ?? (loadCourseListCommand = new Command<bool>(async (f) => await ExecuteLoadCourseListAsync(false)));

        Command loadOnlineTimeSlotCommand;
        /// <summary>
        /// Lazily created, with no parameter. The task is awaited inside the lambda, so its result
        /// is not seen by the caller.
        /// </summary>
        public Command LoadOnlineTimeSlotCommand => loadOnlineTimeSlotCommand ?? (loadOnlineTimeSlotCommand = new Command(async () => await ExecuteLoadOnlineTimeSlotAsync()));

        Command loadManualTimeSlotCommand;
        public Command LoadManualTimeSlotCommand => loadManualTimeSlotCommand ?? (loadManualTimeSlotCommand = new Command(async () => await ExecuteLoadManualTimeSlotAsync()));
        /// <summary>
        /// Clears the date, day and time, then loads the courses and makes the first one current.
        /// It then fetches that course's config, applies the course setup, starter points and
        /// dates, and selects the first starter point. Every failure shows an alert and returns
        /// false. This path checks only IsBusy, not IsLoadingItems.
        /// </summary>
        async Task<bool> ExecuteLoadCourseListAsync(bool force = false)
        {
            if (IsBusy)
                return false;

            // Connectivity is checked before the busy flag is raised, so this early return leaves
            // no flag to reset.
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                return false;
            }

            try
            {
                // Raised inside the try so that the finally clears it on every exit, including the
                // early returns for a missing config or course list.
                IsBusy = true;

                BookingDate = "";
                BookingDay = "";
                BookingTime = "";

                // The result is wrapped in a new collection. A failure in the call or in wrapping
                // ends in the catch with the connection-issue alert.
                var res = await App.ClubService.GetCourseList();
                CourseList = new ObservableCollection<TeeBookingCourseMaster>(res);
                if (CourseList != null && CourseList.Count > 0)
                {
                    // Defaults to the first course returned. CourseSelectionChanged replaces both
                    // values when the user picks another one.
                    CourseId = CourseList[0].CourseId;
                    CourseName = CourseList[0].CourseName;
                    var cres = await App.ClubService.TeeBookingCourseConfigAsync(CourseId);
                    if (cres != null)
                    {
                        // Coursedet is assigned before the lists. Its setter rebuilds HolesList
                        // and SelectedHole, so the hole options match this course before any slot
                        // lookup.
                        Coursedet = cres.coursedet;
                        StarterPoints = new ObservableCollection<KeyDescDetails>(cres.startergpoints);
                        BookingDates = new ObservableCollection<TeeBookingDates>(cres.bookingdates);
                        // Selecting the first starter point lets a slot lookup pass its
                        // starter-point check without the user touching that control.
                        if (StarterPoints != null && StarterPoints.Count > 0)
                            SelectedStarterPoint = StarterPoints[0];
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Record not found!", "Tee-Time details not found, server may not be reachable at this time!", "OK");
                        return false;
                    }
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

        /// <summary>
        /// Takes the first added item of a Syncfusion selection event, makes it the current course
        /// and reloads its config, starter points and dates (clearing date and time).
        /// </summary>
        public async void CourseSelectionChanged(object obj)
        {
            // The argument is expected to be the Syncfusion input selection event args. The first
            // entry of AddedItems becomes the course, and its id and name are copied into the form
            // fields.
            var cs = obj as Syncfusion.Maui.Inputs.SelectionChangedEventArgs;
            SelectedCourse = cs.AddedItems[0] as TeeBookingCourseMaster;
            CourseId = SelectedCourse.CourseId;
            CourseName = SelectedCourse.CourseName;
            // Empties dates and starter points and swaps in a blank config, which resets the
            // holes, before the await. The previous course's dates and slots are then not on
            // screen while the new config loads.
            ResetCourseSelection();
            BookingDay = "";
            // If the server returns null, the form keeps the empty lists from the reset and no
            // alert is shown.
            var cres = await App.ClubService.TeeBookingCourseConfigAsync(CourseId);
            if (cres != null)
            {
                Coursedet = cres.coursedet;
                StarterPoints = new ObservableCollection<KeyDescDetails>(cres.startergpoints);
                BookingDates = new ObservableCollection<TeeBookingDates>(cres.bookingdates);
                if (StarterPoints.Count > 0)
                    SelectedStarterPoint = StarterPoints[0];
            }
        }

        /// <summary>
        /// Clears date and time but not BookingDay; callers that need the day cleared do it
        /// themselves, as CourseSelectionChanged does just after calling this.
        /// </summary>
        public void ResetCourseSelection()
        {
            BookingDates = new ObservableCollection<TeeBookingDates>();
            StarterPoints = new ObservableCollection<KeyDescDetails>();
            Coursedet = new TeeBookingCourseConfig();
            BookingDate = "";
            BookingTime = "";
        }
        /// <summary>
        /// Clears fields in stages. Stage 0 clears the search term, date, day and time and reloads
        /// courses. Stage 1 clears date, day and time. Stage 2 clears only the time. Any other
        /// value changes nothing.
        /// </summary>
        public void ResetForm(int stage)
        {
            switch (stage)
            {
                case 0:
                    Term = "";
                    BookingDate = "";
                    BookingDay = "";
                    BookingTime = "";
                    // Runs through the command, so ResetForm returns before the course list
                    // arrives. The load itself clears date, day and time again.
                    LoadCourseListCommand.Execute(false);
                    break;
                case 1:
                    BookingDate = "";
                    BookingDay = "";
                    BookingTime = "";
                    break;
                case 2:
                    BookingTime = "";
                    break;
            }
        }

        /// <summary>
        /// Checks the flags, the connection, course, starter point, holes and date, in that order,
        /// and shows the first failing check as an alert. A time is not required here. On success
        /// it fills OnlineTimeSlots and opens the online slot popup.
        /// </summary>
        async Task<bool> ExecuteLoadOnlineTimeSlotAsync()
        {
            if (IsBusy)
                return false;

            if (IsLoadingItems)
                return false;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            // The null test is covered by IsNullOrEmpty as well; either way a missing or empty id
            // stops the lookup.
            if (CourseId == null || string.IsNullOrEmpty(CourseId))
            {
                await Shell.Current.DisplayAlert("Alert", "Course ID is not valid!", "OK");
                return false;
            }

            if (SelectedStarterPoint == null || string.IsNullOrEmpty(SelectedStarterPoint.DataDet))
            {
                await Shell.Current.DisplayAlert("Alert", "Please provide Starter-Point to play!", "OK");
                return false;
            }

            if (SelectedHole == null || string.IsNullOrEmpty(SelectedHole.DataDet))
            {
                await Shell.Current.DisplayAlert("Alert", "Please provide Total-Holes playing!", "OK");
                return false;
            }

            if (BookingDate == null || string.IsNullOrEmpty(BookingDate))
            {
                await Shell.Current.DisplayAlert("Alert", "Please provide Date for playing!", "OK");
                return false;
            }

            try
            {
                IsLoadingItems = true;

                // The request carries course, date and the starter point's DataDet; the hole
                // selection is checked above but is not part of this request.
                var res = await App.ClubService.GetTeeBookingOnLineSlotListAsync(CourseId, BookingDate, SelectedStarterPoint.DataDet);
                OnlineTimeSlots = new ObservableCollection<TeeBookingSlotStatus>(res);
                if (OnlineTimeSlots != null && OnlineTimeSlots.Count > 0)
                {
                    // Opening goes through the popup command, which only sets PopupOnlineSlots, so
                    // this is the same as setting that flag.
                    PoupOnlineSlotOpenCommand.Execute(null);
                    return true;
                }
                else
                {
                    await Shell.Current.DisplayAlert("Record not found!", "Online Time slots does not exist for day or server may not be reachable at this time!", "OK");
                    return false;
                }
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Connection Issue!", "There was some issue while connecting to server!", "OK");
                return false;
            }
            finally
            {
                // Clears the loading flag on every path, including the returns inside the try.
                IsLoadingItems = false;
            }
        }

        /// <summary>
        /// Same checks and flag handling as the online lookup. It fills ManualTimeSlots and opens
        /// the manual slot popup instead.
        /// </summary>
        async Task<bool> ExecuteLoadManualTimeSlotAsync()
        {
            if (IsBusy)
                return false;

            if (IsLoadingItems)
                return false;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            if (CourseId == null || string.IsNullOrEmpty(CourseId))
            {
                await Shell.Current.DisplayAlert("Alert", "Course ID is not valid!", "OK");
                return false;
            }

            if (SelectedStarterPoint == null || string.IsNullOrEmpty(SelectedStarterPoint.DataDet))
            {
                await Shell.Current.DisplayAlert("Alert", "Please provide Starter-Point to play!", "OK");
                return false;
            }

            if (SelectedHole == null || string.IsNullOrEmpty(SelectedHole.DataDet))
            {
                await Shell.Current.DisplayAlert("Alert", "Please provide Total-Holes playing!", "OK");
                return false;
            }

            if (BookingDate == null || string.IsNullOrEmpty(BookingDate))
            {
                await Shell.Current.DisplayAlert("Alert", "Please provide Date for playing!", "OK");
                return false;
            }

            try
            {
                IsLoadingItems = true;

                // Besides course, date and starter point, this call passes the literal "ALL" as
                // its third argument.
                var res = await App.ClubService.GetManualTimeSlotList(CourseId, BookingDate, "ALL", SelectedStarterPoint.DataDet);
                ManualTimeSlots = new ObservableCollection<Manual_timing>(res);
                if (ManualTimeSlots != null && ManualTimeSlots.Count > 0)
                {
                    PoupManualSlotOpenCommand.Execute(null);
                    return true;
                }
                else
                {
                    await Shell.Current.DisplayAlert("Record not found!", "Offline Time slots does not exist for selection or server may not be reachable at this time!", "OK");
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
        }

        Command proceedBookingCommand;
        public Command ProceedBookingCommand => proceedBookingCommand ?? (proceedBookingCommand = new Command(async () => await ExecuteProceedBookingAsync()));

        /// <summary>
        /// Starts a new booking. After the same field checks plus a required time, it re-checks the
        /// date against the server's date. It loads the member's details, requires a cell number,
        /// runs the duplicate-player check, and opens the players page only when that check returns
        /// nothing.
        /// </summary>
        async Task<bool> ExecuteProceedBookingAsync()
        {
            if (IsBusy)
                return false;

            if (IsLoadingItems)
                return false;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            if (CourseId == null || string.IsNullOrEmpty(CourseId))
            {
                await Shell.Current.DisplayAlert("Alert", "Course ID is not valid!", "OK");
                return false;
            }

            if (SelectedStarterPoint == null || string.IsNullOrEmpty(SelectedStarterPoint.DataDet))
            {
                await Shell.Current.DisplayAlert("Alert", "Please provide Starter-Point to play!", "OK");
                return false;
            }

            if (SelectedHole == null || string.IsNullOrEmpty(SelectedHole.DataDet))
            {
                await Shell.Current.DisplayAlert("Alert", "Please provide Total-Holes playing!", "OK");
                return false;
            }

            if (BookingDate == null || string.IsNullOrEmpty(BookingDate))
            {
                await Shell.Current.DisplayAlert("Alert", "Please provide Date for playing!", "OK");
                return false;
            }

            // Only this flow and ResendOtP's new-booking branch use BookingTime; the slot lookups
            // do not need it.
            if (BookingTime == null || string.IsNullOrEmpty(BookingTime))
            {
                await Shell.Current.DisplayAlert("Alert", "Please provide Time for playing!", "OK");
                return false;
            }

            try
            {
                IsLoadingItems = true;

                // Resetting to "ADD" means a later OTP resend uses the current form values instead
                // of a previously picked partial booking.
                BookingType = "ADD";
                // The server's date replaces the device date so the past-date check follows the
                // server. Example: if the server says today and BookingDate parses to yesterday,
                // the booking is refused. A booking date of today passes, because only the date
                // parts are compared.
                var ServerDate = await App.ClubService.GetServerDate();
                TodaysDate = ServerDate;
                DateTime bdate = Convert.ToDateTime(BookingDate);
                if (bdate.Date < TodaysDate.Date)
                {
                    await Shell.Current.DisplayAlert("Alert", "Booking date is not valid!", "OK");
                    return false;
                }

                string userid = App.UserAccount.UserId;
                // Member details are fetched fresh by the logged-in user's id and kept in MemDet
                // for later OTP requests.
                MemDet = await App.ClubService.GetTeeBookingMemDet(userid);
                if (MemDet != null)
                {
                    if (string.IsNullOrEmpty(MemDet.CellNo))
                    {
                        await Shell.Current.DisplayAlert("Invalid Cell No.!", "Member contact no. is not provided!", "OK");
                        return false;
                    }
                    // Checks whether this member's cell number and name already hold a booking at
                    // this course, date and time. A non-empty result is treated as a clash when
                    // its first row's ApiStatus is "ok" and as a server error otherwise. A null or
                    // empty result lets the booking go ahead.
                    var dupRes = await App.ClubService.CheckPlayerDuplicacy(MemDet.CellNo, MemDet.Mname, CourseId, BookingDate, BookingTime);
                    if (dupRes != null && dupRes.Count > 0)
                    {
                        if (dupRes[0].ApiStatus == "ok")
                        {
                            await Shell.Current.DisplayAlert("Slot Already Booked!",
                                                             $"Slot is already booked for Golfer\nBooking No. {dupRes[0].BOOKINGNO}\nBooking Date:{dupRes[0].BOOKINGDATE}\nTime:{dupRes[0].SLOT_TIME}\nBooked By:{dupRes[0].PRIMARYMNAME}",
                                                             "OK");
                            return false;
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert("Error!", "There was some issue while communicating to server!", "OK");
                            return false;
                        }
                    }
                    else
                    {
                        // Navigates through the application's main page navigation stack, not
                        // Shell. The players page gets the current course, holes, starter point,
                        // date and time, with "ADD" and a null final argument for a new booking.
                        await Application.Current.MainPage.Navigation.PushAsync(new TeeTimePlayers(CourseId, SelectedHole.DataDet, SelectedStarterPoint.DataDet,
                                                                                                       BookingDate, BookingTime, "ADD", null));
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("Record not found!", "Member details not found, server may not be reachable at this time!", "OK");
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

        Command resendOtpCommand;
        public Command ResendOtpCommand => resendOtpCommand ?? (resendOtpCommand = new Command(async () => await ResendOtP()));

        /// <summary>
        /// Rows from the booking-detail lookup in the partial flow. ResendOtP reads its first row
        /// to rebuild the OTP request for the same slot.
        /// </summary>
        public List<TeeSlotBookingObj> PartialBookingDet { get; set; }

        Command getPartialBookingDetailsCommand;
        /// <summary>
        /// Lazily created command that takes the tapped slot object. Its handler is async void, so
        /// callers cannot await it; errors in its try are handled inside.
        /// </summary>
        public Command GetPartialBookingDetailsCommand => getPartialBookingDetailsCommand ?? (getPartialBookingDetailsCommand = new Command<object>(ExecutePartialBookingAsync));

        /// <summary>
        /// Handles an existing booking picked from the online slot list. The picked
        /// TeeBookingSlotStatus must carry a booking number in ACTIONN and a slot time. The flow
        /// validates the form, checks the date against the server, loads member details and runs
        /// the duplicate check on the picked slot's time. It then loads the stored booking and
        /// requests an OTP for it, opening the OTP popup on success.
        /// </summary>
        async void ExecutePartialBookingAsync(object obj)
        {
            if (IsBusy)
                return;

            if (IsLoadingItems)
                return;

            TeeBookingSlotStatus PrevBooking = obj as TeeBookingSlotStatus;
            if (PrevBooking == null)
            {
                await Shell.Current.DisplayAlert("Alert", "Previous booking details is not valid!", "OK");
                return;
            }

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return;
            }

            // A booking number of "0" is refused just like an empty one, so only rows with a real
            // number in ACTIONN can start this flow.
            if (PrevBooking.ACTIONN == null || string.IsNullOrEmpty(PrevBooking.ACTIONN) || PrevBooking.ACTIONN == "0")
            {
                await Shell.Current.DisplayAlert("Alert", "Booking No. is not valid!", "OK");
                return;
            }

            if (CourseId == null || string.IsNullOrEmpty(CourseId))
            {
                await Shell.Current.DisplayAlert("Alert", "Course ID is not valid!", "OK");
                return;
            }

            if (SelectedStarterPoint == null || string.IsNullOrEmpty(SelectedStarterPoint.DataDet))
            {
                await Shell.Current.DisplayAlert("Alert", "Starter-Point is not valid!", "OK");
                return;
            }

            if (SelectedHole == null || string.IsNullOrEmpty(SelectedHole.DataDet))
            {
                await Shell.Current.DisplayAlert("Alert", "Hole details is not valid!", "OK");
                return;
            }

            if (BookingDate == null || string.IsNullOrEmpty(BookingDate))
            {
                await Shell.Current.DisplayAlert("Alert", "Invalid booking date!", "OK");
                return;
            }

            // The slot time comes from the picked row, not from BookingTime, which may be empty at
            // this point.
            if (PrevBooking.SLOT_TIME == null || string.IsNullOrEmpty(PrevBooking.SLOT_TIME))
            {
                await Shell.Current.DisplayAlert("Alert", "Invalid Slot Time!", "OK");
                return;
            }

            try
            {
                // The online slot popup is closed before any server call, and every early return
                // below leaves it closed.
                PopupOnlineSlots = false;
                IsLoadingItems = true;

                // The mode is switched before any server call. Even if a later step fails, a
                // subsequent resend takes the partial-edit branch and uses PartialBookingDet.
                BookingType = "PARTIALEDIT";
                var ServerDate = await App.ClubService.GetServerDate();
                TodaysDate = ServerDate;
                DateTime bdate = Convert.ToDateTime(BookingDate);
                if (bdate.Date < TodaysDate.Date)
                {
                    await Shell.Current.DisplayAlert("Alert", "Booking date is not valid!", "OK");
                    return;
                }

                string userid = App.UserAccount.UserId;
                // Member details here come from GetTeeBookingMemDet_ZALNEVEX rather than the
                // GetTeeBookingMemDet call that the proceed flow uses.
                MemDet = await App.ClubService.GetTeeBookingMemDet_ZALNEVEX(userid);
                if (MemDet != null)
                {
                    if (string.IsNullOrEmpty(MemDet.CellNo))
                    {
                        await Shell.Current.DisplayAlert("Invalid Cell No.!", "Member contact no. is not provided!", "OK");
                        return;
                    }
                    // Same duplicate rule as in proceed: a non-empty result blocks the flow,
                    // either as a clash or as a server error.
                    var dupRes = await App.ClubService.CheckPlayerDuplicacy(MemDet.CellNo, MemDet.Mname, CourseId, BookingDate, PrevBooking.SLOT_TIME);
                    if (dupRes != null && dupRes.Count > 0)
                    {
                        if (dupRes[0].ApiStatus == "ok")
                        {
                            await Shell.Current.DisplayAlert("Slot Already Booked!",
                                                             $"Slot is already booked for Golfer\nBooking No. {dupRes[0].BOOKINGNO}\nBooking Date:{dupRes[0].BOOKINGDATE}\nTime:{dupRes[0].SLOT_TIME}\nBooked By:{dupRes[0].PRIMARYMNAME}",
                                                             "OK");
                            return;
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert("Error!", "There was some issue while communicating to server!", "OK");
                            return;
                        }
                    }
                    else
                    {
                        string bookingno = PrevBooking.ACTIONN;
                        // Loads the stored booking by user, the booking number taken from ACTIONN,
                        // and the current course. The result is kept so ResendOtP can repeat the
                        // request.
                        PartialBookingDet = await App.ClubService.GetMembertTeeBookingDetail(userid, bookingno, CourseId);
                        if (PartialBookingDet != null && PartialBookingDet.Count > 0)
                        {
                            var teeObj = PartialBookingDet.FirstOrDefault();
                            if (teeObj != null && !string.IsNullOrEmpty(teeObj.BOOKINGNO))
                            {
                                // The OTP request uses the stored booking's own course, starter
                                // point, date and slot time rather than the form's current
                                // selections.
                                string _CourseId = teeObj.COURSEID;
                                string _StarterPoint = teeObj.STARTER_POINT;
                                string _BookingDate = teeObj.BOOKINGDATE;
                                string _SlotTime = teeObj.SLOT_TIME;

                                OtpResponse = await App.ClubService.GetTeeTimeOtp(userid, MemDet.Email, MemDet.CellNo, _BookingDate, _SlotTime, _CourseId, _StarterPoint);
                                // A status of "0" counts as success. The entered OTP is cleared
                                // before the popup opens so an earlier entry does not carry over.
                                if (OtpResponse != null && OtpResponse.status == "0")
                                {
                                    Otp = string.Empty;
                                    PopupOnlineSlots = false;
                                    PopupOTP = true;
                                }
                                else
                                {
                                    await Shell.Current.DisplayAlert("OTP Failed", OtpResponse.msg, "OK");
                                    return;
                                }
                            }
                            else
                            {
                                await Shell.Current.DisplayAlert("Details not found!", "Slot booking details not found! Please try later.", "OK");
                                return;
                            }
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert("Booking details not found!", "Slot details not found! Please try later.", "OK");
                            return;
                        }
                    }

                }
                else
                {
                    await Shell.Current.DisplayAlert("Record not found!", "Member details not found, server may not be reachable at this time!", "OK");
                    return;
                }
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Connection Issue", "There was some issue while connecting to server!", "OK");
                return;
            }
            finally
            {
                IsLoadingItems = false;
            }
        }

        /// <summary>
        /// These commands are each created lazily on first access and ignore their argument. Each
        /// one only sets or clears one popup flag.
        /// </summary>
        Command popupOtpCloseCommand;
        public Command PopupOtpCloseCommand => popupOtpCloseCommand ?? (popupOtpCloseCommand = new Command<object>(CloseOtpPopup));

        Command poupDateOpenCommand;
        public Command PoupDateOpenCommand => poupDateOpenCommand ?? (poupDateOpenCommand = new Command<object>(OpenDatePoup));

        Command popupDateCloseCommand;
        public Command PopupDateCloseCommand => popupDateCloseCommand ?? (popupDateCloseCommand = new Command<object>(CloseDatePopup));

        Command poupOnlineSlotOpenCommand;
        public Command PoupOnlineSlotOpenCommand => poupOnlineSlotOpenCommand ?? (poupOnlineSlotOpenCommand = new Command<object>(OpenOnlineSlotPoup));

        Command popupOnlineSlotCloseCommand;
        public Command PopupOnlineSlotCloseCommand => popupOnlineSlotCloseCommand ?? (popupOnlineSlotCloseCommand = new Command<object>(CloseOnlineSlotPopup));

        Command poupManualSlotOpenCommand;
        public Command PoupManualSlotOpenCommand => poupManualSlotOpenCommand ?? (poupManualSlotOpenCommand = new Command<object>(OpenManualSlotPoup));

        Command popupManualSlotCloseCommand;
        public Command PopupManualSlotCloseCommand => popupManualSlotCloseCommand ?? (popupManualSlotCloseCommand = new Command<object>(CloseManualSlotPopup));

        /// <summary>
        /// Replaced on every OTP request. The status and msg of the latest response decide between
        /// opening the OTP popup and showing the failure alert.
        /// </summary>
        TeeTimeOtpResponse otpResponse;
        public TeeTimeOtpResponse OtpResponse
        {
            get => otpResponse;
            set
            {
                otpResponse = value;
                NotifyPropertyChanged("OtpResponse");
            }
        }

        /// <summary>
        /// The code entered by the user. It is reset to empty each time a new OTP is sent.
        /// </summary>
        string otp;
        public string Otp
        {
            get => otp;
            set
            {
                otp = value;
                NotifyPropertyChanged("Otp");
            }
        }

        int wrongOtpCnt;
        public int WrongOtpCnt
        {
            get => wrongOtpCnt;
            set
            {
                wrongOtpCnt = value;
                NotifyPropertyChanged("WrongOtpCnt");
            }
        }
        /// <summary>
        /// Visibility of the OTP entry popup. It is set by a successful OTP request and cleared by
        /// PopupOtpCloseCommand.
        /// </summary>
        bool popupOTP;
        public bool PopupOTP
        {
            get => popupOTP;
            set
            {
                popupOTP = value;
                NotifyPropertyChanged("PopupOTP");
            }
        }

        /// <summary>
        /// Sends the OTP again. In partial-edit mode it needs the stored booking row; otherwise it
        /// uses the current course, date, time and starter point. Both guard flags are raised
        /// during the request, and success clears the entered code and keeps the OTP popup open.
        /// </summary>
        async Task<bool> ResendOtP()
        {
            if (IsBusy)
                return false;

            if (IsLoadingItems)
                return false;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            try
            {
                // Starting from a fresh response object means a failed call does not leave the
                // previous response's status in place.
                OtpResponse = new TeeTimeOtpResponse();
                IsBusy = true;
                IsLoadingItems = true;
                string userid = App.UserAccount.UserId;

                // The mode set last by proceed or the partial flow decides which slot the new OTP
                // refers to.
                if (BookingType == "PARTIALEDIT")
                {
                    if (PartialBookingDet != null && PartialBookingDet.Count > 0)
                    {
                        var teeObj = PartialBookingDet.FirstOrDefault();
                        if (teeObj != null && !string.IsNullOrEmpty(teeObj.BOOKINGNO))
                        {
                            string _CourseId = teeObj.COURSEID;
                            string _StarterPoint = teeObj.STARTER_POINT;
                            string _BookingDate = teeObj.BOOKINGDATE;
                            string _SlotTime = teeObj.SLOT_TIME;

                            // In the partial-edit branch a request is made only when
                            // PartialBookingDet has a first row with a booking number. Like the
                            // first request, it is for the stored slot's date, time, course and
                            // starter point.
                            OtpResponse = await App.ClubService.GetTeeTimeOtp(userid, MemDet.Email, MemDet.CellNo, _BookingDate, _SlotTime, _CourseId, _StarterPoint);
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert("Alert", "Previous booking details not found!", "OK");
                            return false;
                        }
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Alert", "Previous booking details not found!", "OK");
                        return false;
                    }
                }
                else
                {
                    // The new-booking branch sends the form fields as they stand now; they are not
                    // re-checked here, and MemDet must already have been loaded by proceed.
                    OtpResponse = await App.ClubService.GetTeeTimeOtp(userid, MemDet.Email, MemDet.CellNo, BookingDate, BookingTime, CourseId, SelectedStarterPoint.DataDet);
                }

                // Same success rule as the first request: status "0" opens the OTP popup. Any
                // other response shows the server's message.
                if (OtpResponse != null && OtpResponse.status == "0")
                {
                    Otp = string.Empty;
                    PopupOTP = true;
                }
                else
                {
                    await Shell.Current.DisplayAlert("OTP Failed", OtpResponse.msg, "OK");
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
                // Both flags are cleared together so neither guard stays raised after any exit.
                IsBusy = false;
                IsLoadingItems = false;
            }
            return true;
        }

        /// <summary>
        /// The close and open handlers below ignore their argument; each one sets or clears a
        /// single popup flag.
        /// </summary>
        void CloseOtpPopup(object obj)
        {
            PopupOTP = false;
        }

        void OpenDatePoup(object obj)
        {
            PopupDates = true;
        }

        void CloseDatePopup(object obj)
        {
            PopupDates = false;
        }

        void OpenOnlineSlotPoup(object obj)
        {
            PopupOnlineSlots = true;
        }

        void CloseOnlineSlotPopup(object obj)
        {
            PopupOnlineSlots = false;
        }

        void OpenManualSlotPoup(object obj)
        {
            PopupManualSlots = true;
        }

        void CloseManualSlotPopup(object obj)
        {
            PopupManualSlots = false;
        }

        /// <summary>
        /// Builds the hole choices from the course's total holes. Example: 18 gives "18 Holes" then
        /// "9 Holes", so 18 becomes the default; 9, 0 or any other value gives only "9 Holes".
        /// </summary>
        public void SetHoles(int totalholes)
        {
            if (totalholes == 18)
            {
                HolesList = new ObservableCollection<KeyDescDetails>()
                {
                    new KeyDescDetails(){DataKey="18 Holes",DataDet="18"},
                    new KeyDescDetails(){DataKey="9 Holes",DataDet="9"}
                };
            }
            else
            {
                HolesList = new ObservableCollection<KeyDescDetails>()
                {
                    new KeyDescDetails(){DataKey="9 Holes",DataDet="9"}
                };
            }
            // Each call builds new item objects, so the same-instance guard in SelectedHole never
            // blocks this assignment, and the default is always the first entry.
            SelectedHole = HolesList[0];
        }

        /// <summary>
        /// Returns true only when the platform reports full internet access. Constrained,
        /// local-only, none or unknown access all count as offline and make the callers show the
        /// connection alert.
        /// </summary>
        public bool isConnection()
        {
            if (Microsoft.Maui.Networking.Connectivity.NetworkAccess != Microsoft.Maui.Networking.NetworkAccess.Internet)
                return false;
            else
                return true;
        }

    }
}
