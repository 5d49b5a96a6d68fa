/*
 * Backs a golf screen that lists the signed-in member's included tee-time bookings and lets the
 * member open a booking for editing, cancel some of its players, or upload a score. IsBusy guards
 * the history fetch, and IsLoadingItems guards the detail, cancel-preparation and cancel calls.
 * Each of these methods returns early while its guard is set and clears its own flag in a finally
 * block. Cancelling takes two steps: ConfirmCancelTeeTimeBooking fills TeePlayerSelection and
 * raises PopupCancel, then CancelTeeTimeBooking posts the ticked names and, on success, closes the
 * popup and reloads the history. All server calls go through App.ClubService, keyed by
 * App.UserAccount.UserId, after an internet check.
 */
using CLUBAPP.Models;
using CLUBAPP.Views.Golf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace CLUBAPP.ViewModels.Golf
{
    public class TeeTimeIncludedBookingViewModel : BaseViewModelNew
    {
        #region "Constructor"
        /// <summary>
        /// Both collections start empty rather than null, so bindings have a list to show before
        /// the first load.
        /// </summary>
        public TeeTimeIncludedBookingViewModel()
        {
            BookingHistory = new ObservableCollection<TeeBookingHistoryList>();
            TeePlayerSelection = new ObservableCollection<TeeTimePlayerSelection>();
        }
        #endregion

        #region "Private Variables"

        /// <summary>
        /// The busy and loading flags come in inverse pairs. Their initial values already agree,
        /// and the IsBusy and IsLoadingItems setters keep each pair in step.
        /// </summary>
        bool isBusy = false;
        bool isNotBusy = true;
        bool isLoadingItems;
        bool isNotLoadingItems = true;
        /// <summary>
        /// Drives the visibility of the player-cancellation popup. It is raised only once
        /// ConfirmCancelTeeTimeBooking has built at least one selection row.
        /// </summary>
        bool popupCancel;

        ObservableCollection<TeeBookingHistoryList> bookingHistory;
        ObservableCollection<TeeTimePlayerSelection> teeTimePlayerSelections;
        Command loadPreviousBookingsCommand;
        Command uploadScoreCommand;


        #endregion

        #region "Public Varibales"
        public bool PopupCancel
        {
            get { return popupCancel; }
            set
            {
                popupCancel = value;
                NotifyPropertyChanged(nameof(PopupCancel));
            }
        }
        /// <summary>
        /// Setting IsBusy also sets IsNotBusy to its negation, so views can bind to either form.
        /// Writing IsNotBusy directly does not change IsBusy.
        /// </summary>
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                IsNotBusy = !isBusy;
                NotifyPropertyChanged(nameof(IsBusy));
            }
        }
        public bool IsNotBusy
        {
            get { return isNotBusy; }
            set
            {
                isNotBusy = value;
                NotifyPropertyChanged(nameof(IsNotBusy));
            }
        }

        /// <summary>
        /// Same pairing as IsBusy: the setter updates IsNotLoadingItems, but not the other way
        /// round.
        /// </summary>
        public bool IsLoadingItems
        {
            get { return isLoadingItems; }
            set
            {
                isLoadingItems = value;
                IsNotLoadingItems = !isLoadingItems;
                NotifyPropertyChanged(nameof(IsLoadingItems));
            }
        }

        public bool IsNotLoadingItems
        {
            get { return isNotLoadingItems; }
            set
            {
                isNotLoadingItems = value;
                NotifyPropertyChanged(nameof(IsNotLoadingItems));
            }
        }

        /// <summary>
        /// Assigning the same instance raises no notification. Every fetch builds a new collection,
        /// so each load still notifies.
        /// </summary>
        public ObservableCollection<TeeBookingHistoryList> BookingHistory
        {
            get
            {
                return bookingHistory;
            }
            set
            {
                if (bookingHistory == value)
                    return;
                bookingHistory = value;
                NotifyPropertyChanged(nameof(BookingHistory));
            }
        }

        /// <summary>
        /// There is no equality check here, so every assignment notifies. The cancel flow replaces
        /// the collection before it adds rows to it.
        /// </summary>
        public ObservableCollection<TeeTimePlayerSelection> TeePlayerSelection
        {
            get
            {
                return teeTimePlayerSelections;
            }
            set
            {
                teeTimePlayerSelections = value;
                NotifyPropertyChanged(nameof(TeePlayerSelection));
            }
        }
        #endregion

        #region "Command"

        /// <summary>
        /// Created once on first access and then cached. The bool command parameter is not passed
        /// on, so every load runs with force set to false. Execute returns before the fetch
        /// finishes.
        /// </summary>
        public Command LoadPreviousBookingsCommand => loadPreviousBookingsCommand ?? (loadPreviousBookingsCommand = new Command<bool>(async (bool f) => await ExecuteGetExistingBookingsAsync(false)));
       
        /// <summary>
        /// Created once on first access; the command parameter is expected to be the tapped
        /// TeeBookingHistoryList row.
        /// </summary>
        public Command UploadScoreCommand => uploadScoreCommand ?? (uploadScoreCommand = new Command(UploadScore));
        
        #endregion

        #region "Methods"
        /// <summary>
        /// Replaces the selection list with an empty one, so reopening the popup does not show
        /// players from an earlier booking.
        /// </summary>
        private void CloseCancelPopup(object obj)
        {
            TeePlayerSelection = new ObservableCollection<TeeTimePlayerSelection>();
            PopupCancel = false;
        }
        private void OpenCancelPopup(object obj)
        {
            PopupCancel = true;
        }
        /// <summary>
        /// Returns true only when the server sent back at least one booking. The force parameter is
        /// not read. If the service returns null, constructing the ObservableCollection throws
        /// ArgumentNullException, which lands in the catch and shows the connection alert.
        /// </summary>
        private async Task<bool> ExecuteGetExistingBookingsAsync(bool force = false)
        {
            if (IsBusy == true)
                return false;

            if (isConnection() == false)
            {
                Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }


            try
            {
                IsBusy = true;
                string memberCode = App.UserAccount.UserId;
                List<TeeBookingHistoryList> lstbookingHistory = await App.ClubService.GetTeeInludedBookingList(memberCode);
                // The old list is replaced before the emptiness check, so an empty result clears
                // the screen before the "not found" alert appears.
                BookingHistory = new ObservableCollection<TeeBookingHistoryList>(lstbookingHistory);

                if (BookingHistory == null || BookingHistory.Count == 0)
                {
                    Shell.Current.DisplayAlert("Record not found!", "Previous bookings does not exist or server may not be reachable at this time!", "OK");
                    return false;
                }
                        
            }
            catch (Exception ex)
            {
                Shell.Current.DisplayAlert("Connection Issue", "There was some issue while connecting to server!", "OK");
                return false;
            }
            finally
            {
                // Runs on every exit from the try, including the early return on an empty result,
                // so IsBusy never stays set.
                IsBusy = false;
            }
            return true;
        }

        /// <summary>
        /// Loads the detail rows of one booking and opens TeeTimePlayers in "EDIT" mode. The guard
        /// and validation checks run before IsLoadingItems is set, so those early returns leave
        /// both flags as they were. string.IsNullOrEmpty already covers the null case.
        /// </summary>
        private async Task<bool> ExecuteGetBookingDetail(string BookingNo, string CourseId)
        {
            if (IsBusy == true)
                return false;

            if (IsLoadingItems == true)
                return false;

            if (isConnection() == false)
            {
                Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            if (BookingNo == null || string.IsNullOrEmpty(BookingNo))
            {
                Shell.Current.DisplayAlert("Alert", "Booking No. not found!", "OK");
                return false;
            }

            if (CourseId == null || string.IsNullOrEmpty(CourseId))
            {
                Shell.Current.DisplayAlert("Alert", "Course ID not found!", "OK");
                return false;
            }

            try
            {
                IsLoadingItems = true;
                string Mcode = App.UserAccount.UserId;
                List<TeeSlotBookingObj> ObjLst = await App.ClubService.GetMembertTeeBookingDetail(Mcode, BookingNo, CourseId);

                if (ObjLst != null && ObjLst.Count > 0)
                {
                    // The row whose PLAYERTYPE is SELF, compared in upper case, is the reference
                    // row. The course, starter point, date, slot time and hole for the next page
                    // all come from it. A null PLAYERTYPE throws and ends in the connection alert.
                    var RefObj = ObjLst.Where(x => x.PLAYERTYPE.ToUpper() == "SELF").FirstOrDefault();
                    if (RefObj != null && !string.IsNullOrEmpty(RefObj.BOOKINGNO))
                    {
                        // Every row is tagged RECORDTYPE "DET". IsPartialEditable is true only
                        // when PRIMARYMCODE matches the signed-in member and differs from
                        // FRIENDID, comparing trimmed upper-case text. Example: PRIMARYMCODE "
                        // m01", member "M01", FRIENDID "F22" gives true; the same row with
                        // FRIENDID "M01" gives false.
                        foreach (TeeSlotBookingObj objItm in ObjLst)
                        {
                            objItm.RECORDTYPE = "DET";
                            if (objItm.PRIMARYMCODE.Trim().ToUpper() == Mcode.Trim().ToUpper() && objItm.PRIMARYMCODE.Trim().ToUpper() != objItm.FRIENDID.Trim().ToUpper())
                            {
                                objItm.IsPartialEditable = true;
                            }
                            else
                            {
                                objItm.IsPartialEditable = false;
                            }
                        }

                        string CId = RefObj.COURSEID;
                        string StrtHole = RefObj.STARTER_POINT;
                        string BookDate = RefObj.BOOKINGDATE;
                        string SlotTime = RefObj.SLOT_TIME;
                        string HoleNo = RefObj.HOLENO;
                        // The whole modified row list is handed to the page. IsLoadingItems stays
                        // true until PushAsync completes and the finally clears it.
                        await Application.Current.MainPage.Navigation.PushAsync(new TeeTimePlayers(CId, HoleNo, StrtHole, BookDate, SlotTime, "EDIT", ObjLst));
                    }
                    else
                    {
                        Shell.Current.DisplayAlert("Details not found!", "Booking details not found!", "OK");
                        return false;
                    }
                }
                else
                {
                    Shell.Current.DisplayAlert("Record not found!", "Booking details not found!", "OK");
                    return false;
                }
                
            }
            catch (Exception ex)
            {
                Shell.Current.DisplayAlert("Connection Issue", "There was some issue while connecting to server!", "OK");
                return false;
            }
            finally
            {
                IsLoadingItems = false;
            }
            return true;
        }

        /// <summary>
        /// Ignores any parameter that is not a TeeBookingHistoryList. The bool result is discarded
        /// because ExecuteGetBookingDetail has already shown any alert.
        /// </summary>
        private async void EditTeeTimeBookingAsync(object obj)
        {

            if (obj == null)
                return;

            TeeBookingHistoryList teeBookingHistoryObj = obj as TeeBookingHistoryList;
                        
            if(teeBookingHistoryObj == null)
                return;

            await ExecuteGetBookingDetail(teeBookingHistoryObj.BOOKINGNO, teeBookingHistoryObj.COURSEID);
            
        }

        /// <summary>
        /// Builds the per-player cancellation list for one booking. IsLoadingItems is set before
        /// the connectivity and field checks, and those returns sit inside the try, so the finally
        /// still clears the flag. The selection list is emptied first, so a failed attempt leaves
        /// it empty with the popup closed.
        /// </summary>
        private async void ConfirmCancelTeeTimeBooking(object obj)
        {
            if (IsBusy)
                return;

            if (IsLoadingItems)
                return;
            
            if (obj == null)
                return;

            TeeBookingHistoryList teeobj = obj as TeeBookingHistoryList;
            if(teeobj == null)
                return;

            try
            {
                IsLoadingItems = true;
                TeePlayerSelection = new ObservableCollection<TeeTimePlayerSelection>();
                string bookingNo = teeobj.BOOKINGNO;
                string courseID = teeobj.COURSEID;
                string MemberCode = App.UserAccount.UserId;

                if (isConnection() == false)
                {
                    Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                    return;
                }

                if (bookingNo == null || string.IsNullOrEmpty(bookingNo))
                {
                    Shell.Current.DisplayAlert("Alert", "Booking No. not found!", "OK");
                    return;
                }

                if (courseID == null || string.IsNullOrEmpty(courseID))
                {
                    Shell.Current.DisplayAlert("Alert", "Course ID not found!", "OK");
                    return;
                }

                List<TeeSlotBookingObj> ObjLst = await App.ClubService.GetMembertTeeBookingDetail(MemberCode, bookingNo, courseID);

                if (ObjLst!= null && ObjLst.Count > 0)
                {
                    // Only rows whose PRIMARYMCODE equals the member code, compared in upper case
                    // without trimming, are offered for cancellation.
                    List<TeeSlotBookingObj> LstForUser = ObjLst.Where(x => x.PRIMARYMCODE.ToUpper() == MemberCode.ToUpper()).ToList();
                    if(LstForUser != null && LstForUser.Count > 0)
                    {
                        TeeTimePlayerSelection objForSelf;
                        
                        foreach(TeeSlotBookingObj objPlayer in LstForUser)
                        {
                            objForSelf = new TeeTimePlayerSelection();

                            // Guest and self rows, and rows whose FRIENDID equals PRIMARYMCODE,
                            // start with isSelected true and isEnabled false. All other players
                            // start unselected with isEnabled true. Example: self plus two friends
                            // gives one preset row and two toggleable rows.
                            if (objPlayer.PLAYERTYPE.Trim().ToUpper() == "GUEST" || objPlayer.PLAYERTYPE.Trim().ToUpper() == "SELF" || objPlayer.PRIMARYMCODE.ToUpper() == objPlayer.FRIENDID.ToUpper())
                            {
                                objForSelf.isSelected = true;
                                objForSelf.isEnabled = false;
                                objForSelf.PlayerType = objPlayer.PLAYERTYPE;
                                objForSelf.PlayerName = objPlayer.PLAYERNAME;
                                objForSelf.PlayerCode = objPlayer.FRIENDID;
                                objForSelf.BookingNo = objPlayer.BOOKINGNO;
                                objForSelf.CourseId = objPlayer.COURSEID;
                            }
                            else
                            {
                                objForSelf.isSelected = false;
                                objForSelf.isEnabled = true;
                                objForSelf.PlayerType = objPlayer.PLAYERTYPE;
                                objForSelf.PlayerName = objPlayer.PLAYERNAME;
                                objForSelf.PlayerCode = objPlayer.FRIENDID;
                                objForSelf.BookingNo = objPlayer.BOOKINGNO;
                                objForSelf.CourseId = objPlayer.COURSEID;
                            }
                           
                            TeePlayerSelection.Add(objForSelf);
                        }

                        // The popup opens only when at least one selection row was added.
                        if (TeePlayerSelection.Count > 0)
                            PopupCancel = true;
                    }    
                    else
                    {
                        Shell.Current.DisplayAlert("Record Not Found!", "Booking detail is not available!", "OK");
                        return;
                    }
                }
                else
                {
                    // An empty or null detail result is reported here as an unreachable server,
                    // not as a missing record.
                    Shell.Current.DisplayAlert("Not Reachable!", "Server is not reachable at present, please try after some time!", "OK");
                    return;
                }
            }
            catch (Exception ex)
            {
                Shell.Current.DisplayAlert("Connection Error", "There was some issue while connecting to server!", "OK");
                return;
            }
            finally
            {
                IsLoadingItems = false;
            }
        }

        /// <summary>
        /// Sends a partial cancellation for the ticked players. The booking number and course come
        /// from the first selection row, because ConfirmCancelTeeTimeBooking builds every row from
        /// a single booking. The connectivity return sits inside the try, so the finally still
        /// runs.
        /// </summary>
        private async void CancelTeeTimeBooking(object obj)
        {
            if (IsBusy)
                return;

            if (IsLoadingItems)
                return;

            try
            {
                if (isConnection() == false)
                {
                    Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                    return;
                }

                IsLoadingItems = true;

                if(TeePlayerSelection != null && TeePlayerSelection.Count > 0)
                {
                    string CaneclBookingNo = TeePlayerSelection.FirstOrDefault().BookingNo;
                    string CaneclCourseId = TeePlayerSelection.FirstOrDefault().CourseId;
                    string UserMemberCode = App.UserAccount.UserId;
                    if (!string.IsNullOrEmpty(CaneclBookingNo) && !string.IsNullOrEmpty(CaneclCourseId))
                    {
                        // Builds a comma-joined list of the selected player names, then strips the
                        // trailing comma. Example: P1 and P2 selected gives "P1,P2,", then
                        // "P1,P2". The server receives names, not player codes.
                        string SelectPlyrCanclStr = "";
                        foreach (TeeTimePlayerSelection objF in TeePlayerSelection)
                        {
                            if (objF.isSelected == true)
                            {
                                SelectPlyrCanclStr = SelectPlyrCanclStr + objF.PlayerName + ",";
                            }
                        }

                        if (SelectPlyrCanclStr.Length > 0)
                            SelectPlyrCanclStr = SelectPlyrCanclStr.Substring(0, SelectPlyrCanclStr.Length - 1);

                        // When nothing is ticked the string stays empty and the member is asked to
                        // select a player.
                        if (!string.IsNullOrEmpty(SelectPlyrCanclStr))
                        {
                            KeyDescDetails objCnclResult = await App.ClubService.TeeCancelTeeTimeBookingPartial(CaneclBookingNo, UserMemberCode, CaneclCourseId, SelectPlyrCanclStr);
                            
                            // Only the exact lowercase DataKey "success" counts as success. Any
                            // other non-empty key becomes the alert title over DataDet, and the
                            // popup stays open.
                            if (objCnclResult != null && !string.IsNullOrEmpty(objCnclResult.DataKey))
                            {
                                if (objCnclResult.DataKey == "success")
                                {
                                    Shell.Current.DisplayAlert(objCnclResult.DataKey, objCnclResult.DataDet, "OK");
                                    // After success the popup is closed and the history reloaded.
                                    // The reload checks only IsBusy, so it starts while
                                    // IsLoadingItems is still true. TeePlayerSelection keeps its
                                    // rows until the next confirm or close.
                                    PopupCancel = false;
                                    LoadPreviousBookingsCommand.Execute(false);
                                }
                                else
                                {
                                    Shell.Current.DisplayAlert(objCnclResult.DataKey, objCnclResult.DataDet, "OK");
                                    return;
                                }
                            }
                            else
                            {
                                Shell.Current.DisplayAlert("Communication Issue", "There was some issue while communicating with server!", "OK");
                                return;
                            }
                        }
                        else
                        {
                            Shell.Current.DisplayAlert("Alert", "Please select user to cancel booking!", "OK");
                            return;
                        }
                    }
                    else
                    {
                        Shell.Current.DisplayAlert("Alert", "Booking details not found!", "OK");
                        return;
                    }
                }
                else
                {
                    Shell.Current.DisplayAlert("Alert", "Player details not found!", "OK");
                    return;
                }
            }
            catch (Exception ex)
            {
                Shell.Current.DisplayAlert("Connection Error", "There was some issue while connecting to server!", "OK");
                return;
            }
            finally { 
                IsLoadingItems = false;
            }
        }

        /// <summary>
        /// Opens the score upload page for the tapped booking's number and course. Any other
        /// parameter type is ignored, and the navigation task is not awaited.
        /// </summary>
        private void UploadScore(object obj)
        {
            TeeBookingHistoryList teeBookingHistoryObj = obj as TeeBookingHistoryList;
            if (teeBookingHistoryObj == null)
                return;

            Application.Current.MainPage.Navigation.PushAsync(new TeeTimeScoreUpload(teeBookingHistoryObj.BOOKINGNO, teeBookingHistoryObj.COURSEID));
        }

        /// <summary>
        /// Counts only NetworkAccess.Internet as connected. Constrained, local-only, none and
        /// unknown access all return false.
        /// </summary>
        public bool isConnection()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                return false;
            }
            return true;
        }

        #endregion
    }
}
