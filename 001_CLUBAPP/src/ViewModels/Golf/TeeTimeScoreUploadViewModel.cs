/*
 * Backs a page where a booking's per-player golf scores are loaded, edited in a data grid, saved
 * on the device and uploaded to the club service. A normal load first fetches hole pars and tee
 * colours for the course, then prefers scores saved locally for the booking and falls back to the
 * server. A refresh always reads the server and drops the local copy. The first score row supplies
 * the booking header fields and the nine-hole, editable and already-uploaded flags the view binds
 * to. IsBusy is held during loads and IsLoadingItems during save and upload, and save and upload
 * return early while either flag is set.
 */
using CLUBAPP.Models;
using Syncfusion.Maui.DataGrid;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace CLUBAPP.ViewModels.Golf
{
    public class TeeTimeScoreUploadViewModel : BaseViewModelNew
    {
        bool isBusy;
        bool isLoadingItems;
        /// <summary>
        /// isScoreAdd and isScoreUpdate are forced to opposite values only through the IsScoreAdd
        /// setter; setting IsScoreUpdate alone leaves isScoreAdd unchanged.
        /// </summary>
        bool isScoreAdd;
        bool isScoreUpdate;
        bool isNineHole;
        bool isEditable;
        bool popupColors;
        bool isNotSubmitted;
        string bookingno;
        string bookingtype;
        string courseid;
        string holes;
        string starterpoint;
        string bookingdate;
        string slottime;
        List<KeyDescDetails> teecolors;
        String selectedcolor;
        int colorrowid;
        ObservableCollection<TeeTimeScoreDtl> score;
        HolePars pars;
        /// <summary>
        /// Starts with an empty HolePars and an empty Score collection, so bindings see non-null
        /// objects before any load has run.
        /// </summary>
        public TeeTimeScoreUploadViewModel()
        {
            Pars = new HolePars();
            Score = new ObservableCollection<TeeTimeScoreDtl>();
        }
        /// <summary>
        /// Setting IsBusy also sets IsNotBusy to the inverse, so the view can bind to either;
        /// IsNotBusy raises its change notice before IsBusy does.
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
        /// Same pairing as IsBusy: IsNotLoadingItems always receives the inverse and is notified
        /// first.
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
        /// <summary>
        /// Both start true to match the false defaults of isBusy and isLoadingItems before either
        /// setter has run.
        /// </summary>
        bool isNotBusy = true;
        bool isNotLoadingItems = true;
        /// <summary>
        /// Setting this flips IsScoreUpdate to the opposite value; the load methods set
        /// IsScoreUpdate directly, which does not touch IsScoreAdd.
        /// </summary>
        public bool IsScoreAdd
        {
            get { return isScoreAdd; }
            set
            {
                isScoreAdd = value;
                IsScoreUpdate = !isScoreAdd;
                NotifyPropertyChanged("IsScoreAdd");
            }
        }
        public bool IsScoreUpdate
        {
            get { return isScoreUpdate; }
            set
            {
                isScoreUpdate = value;
                NotifyPropertyChanged("IsScoreUpdate");
            }
        }
        public bool IsNineHole
        {
            get { return isNineHole; }
            set
            {
                isNineHole = value;
                NotifyPropertyChanged("IsNineHole");
            }
        }
        public bool IsEditable
        {
            get { return isEditable; }
            set
            {
                isEditable = value;
                NotifyPropertyChanged("IsEditable");
            }
        }
        public bool IsNotSubmitted
        {
            get { return isNotSubmitted; }
            set
            {
                isNotSubmitted = value;
                NotifyPropertyChanged("IsNotSubmitted");
            }
        }
        /// <summary>
        /// Shown state of the tee-colour popup, switched only by the open and close commands below.
        /// </summary>
        public bool PopupColors
        {
            get { return popupColors; }
            set
            {
                popupColors = value;
                NotifyPropertyChanged("PopupColors");
            }
        }
        /// <summary>
        /// Filled by the load methods with one entry per par row returned for the course, using the
        /// TEECOLOR name as both key and text.
        /// </summary>
        public List<KeyDescDetails> TeeColors
        {
            get { return teecolors; }
            set
            {
                teecolors = value;
                NotifyPropertyChanged("TeeColors");
            }
        }
        public String SelectedColor
        {
            get { return selectedcolor; }
            set
            {
                selectedcolor = value;
                NotifyPropertyChanged("SelectedColor");
            }
        }
        public int ColorRowId
        {
            get { return colorrowid; }
            set
            {
                colorrowid = value;
                NotifyPropertyChanged("ColorRowId");
            }
        }
        public string BookingNo
        {
            get { return bookingno; }
            set
            {
                bookingno = value;
                NotifyPropertyChanged("BookingNo");
            }
        }
        public string CourseId
        {
            get { return courseid; }
            set
            {
                courseid = value;
                NotifyPropertyChanged("CourseId");
            }
        }
        public string BookingType
        {
            get { return bookingtype; }
            set
            {
                bookingtype = value;
                NotifyPropertyChanged("BookingType");
            }
        }
        public string Holes
        {
            get { return holes; }
            set
            {
                holes = value;
                NotifyPropertyChanged("Holes");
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
        public string BookingDate
        {
            get { return bookingdate; }
            set
            {
                bookingdate = value;
                NotifyPropertyChanged("BookingDate");
            }
        }
        public string SlotTime
        {
            get { return slottime; }
            set
            {
                slottime = value;
                NotifyPropertyChanged("SlotTime");
            }
        }
        /// <summary>
        /// Holds only the first row returned by GetHoleParYards, even when the course has several
        /// tee colours.
        /// </summary>
        public HolePars Pars
        {
            get { return pars; }
            set
            {
                pars = value;
                NotifyPropertyChanged("Pars");
            }
        }
        public ObservableCollection<TeeTimeScoreDtl> Score
        {
            get { return score; }
            set
            {
                score = value;
                NotifyPropertyChanged("Score");
            }
        }
        /// <summary>
        /// Each command is built on first access and cached in its field, so every binding gets the
        /// same instance.
        /// </summary>
        Command loadScoreForBookingCommand;
        /// <summary>
        /// The bool argument f is not passed on, so the load always runs with force left at its
        /// default of false.
        /// </summary>
        public Command LoadScoreForBookingCommand => loadScoreForBookingCommand ?? (loadScoreForBookingCommand = new Command<bool>(async (bool f) =>
        {
            await ExecuteLoadScoreForBookingAsync();
        }));
        Command loadScoreRefreshCommand;
        /// <summary>
        /// UploadScoreClicked also runs this command, with false, after an upload succeeds.
        /// </summary>
        public Command LoadScoreRefreshCommand => loadScoreRefreshCommand ?? (loadScoreRefreshCommand = new Command<bool>(async (bool f) =>
        {
            await ExecuteLoadScoreRefreshAsync();
        }));
        Command uploadScoreCommand;
        public Command UploadScoreCommand => uploadScoreCommand ?? (uploadScoreCommand = new Command(UploadScoreClicked));
        Command cancelScoreUploadCommand;
        public Command CancelScoreUploadCommand => cancelScoreUploadCommand ?? (cancelScoreUploadCommand = new Command(CancelScoreUpload));
        Command popupColorsCloseCommand;
        public Command PopupColorsCloseCommand => popupColorsCloseCommand ?? (popupColorsCloseCommand = new Command(CloseColorPopup));
        Command popupColorsOpenCommand;
        public Command PopupColorsOpenCommand => popupColorsOpenCommand ?? (popupColorsOpenCommand = new Command(OpenColorPopup));
        Command clearGridSelectionCommand;
        public Command ClearGridSelectionCommand => clearGridSelectionCommand ?? (clearGridSelectionCommand = new Command(ClearGridSelection));
        Command saveScoreLocalCommand;
        public Command SaveScoreLocalCommand => saveScoreLocalCommand ?? (saveScoreLocalCommand = new Command(SaveScoreLocallyAsync));
        /// <summary>
        /// Expects the SfDataGrid itself as the command parameter and switches it to multiple-row
        /// selection.
        /// </summary>
        private void ClearGridSelection(object obj)
        {
            (obj as SfDataGrid).SelectionMode = DataGridSelectionMode.Multiple;
        }
        /// <summary>
        /// async void, so the caller cannot await it; every outcome, including exceptions, is
        /// reported through an alert instead of a return value.
        /// </summary>
        private async void SaveScoreLocallyAsync(object obj)
        {
            if (IsBusy)
                return;
            if (IsLoadingItems)
                return;
            try
            {
                var sfdatagrid = obj as SfDataGrid;
                if (sfdatagrid != null)
                {
                    IsLoadingItems = true;
                    // Commits any cell still being edited, so its value is in Score before the
                    // rows are copied.
                    sfdatagrid.EndEdit();
                    if (IsEditable)
                    {
                        // The list is a new container, but its rows are the same objects that
                        // Score holds.
                        var scorehole = new List<TeeTimeScoreDtl>(Score.ToList());
                        // The alert appears only when the database reports more than zero rows
                        // saved; a result of zero shows nothing.
                        if (await App.Database.SaveScoresAsync(scorehole) > 0)
                            Shell.Current.DisplayAlert("Changes Saved", "Changes saved loacally!", "OK");
                    }
                    else
                    {
                        // IsEditable comes from the first loaded row, so a booking marked
                        // non-editable is never written locally.
                        Shell.Current.DisplayAlert("Not Allowed!", "Unable to save changes!", "OK");
                    }
                }
                else
                {
                    Shell.Current.DisplayAlert("Failed", "Failed to save changes!", "OK");
                }
            }
            catch (Exception e)
            {
                Shell.Current.DisplayAlert("Error", e.Message, "OK");
            }
            finally
            {
                // Cleared in finally, so a failed save does not leave save and upload blocked.
                IsLoadingItems = false;
            }
        }
        void OpenColorPopup(object obj)
        {
            PopupColors = true;
        }
        void CloseColorPopup(object obj)
        {
            PopupColors = false;
        }
        /// <summary>
        /// Returns false on each early exit and on any exception, and true once Score and the
        /// header fields are set. The checks before the try leave IsBusy untouched.
        /// </summary>
        async Task<bool> ExecuteLoadScoreForBookingAsync(bool force = false)
        {
            if (IsBusy)
                return false;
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
            if (!isConnection())
            {
                Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }
            try
            {
                IsBusy = true;
                // Pars and tee colours are fetched on every load; if none come back, the previous
                // Pars and TeeColors stay in place.
                var memberpars = await App.ClubService.GetHoleParYards(CourseId, "");
                if (memberpars != null && memberpars.Count > 0)
                {
                    Pars = memberpars.FirstOrDefault();
                    TeeColors = memberpars.Select(x => new KeyDescDetails { DataKey = x.TEECOLOR, DataDet = x.TEECOLOR }).ToList();
                }

                // Scores saved on the device for this booking take priority over the server copy.
                var localalsavescore = await App.Database.GetScoreSaved(BookingNo);
                Score = new ObservableCollection<TeeTimeScoreDtl>(localalsavescore);
                if (Score == null || Score.Count == 0)
                {
                    // The connection is checked again here because this branch is the only one
                    // that still needs the server.
                    if (!isConnection())
                    {
                        Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                        return false;
                    }
                    var scorebymember = await App.ClubService.GetMemberScoreByBooking(BookingNo, CourseId);
                    Score = new ObservableCollection<TeeTimeScoreDtl>(scorebymember);
                }
                else
                {
                    // Scores read from the device have not been sent yet, so IsNotSubmitted is
                    // raised; a server load leaves the flag as it was.
                    IsNotSubmitted = true;
                }
                if (Score == null || Score.Count == 0)
                {
                    Shell.Current.DisplayAlert("Record not found!", "Record does not exist or server may not be reachable at this time!", "OK");
                    return false;
                }
                // Header fields are read from the first row only; the same fields on the other
                // rows are not compared.
                BookingNo = Score[0].BOOKINGNO;
                StarterPoint = Score[0].STARTER_POINT;
                BookingDate = Score[0].BOOKINGDATE;
                SlotTime = Score[0].SLOTTIME;
                Holes = Score[0].HOLENO;
                IsEditable = Score[0].IsEditable;
                // Convert.ToInt32 gives 0 for a null HOLENO and throws on non-numeric text, which
                // lands in the catch below; "9" sets IsNineHole and "18" clears it.
                if (Convert.ToInt32(Holes) == 9)
                    IsNineHole = true;
                else
                    IsNineHole = false;
                // Compared after upper-casing, so "y" and "Y" both set IsScoreUpdate and any other
                // value clears it.
                if (Score[0].ISUPLOADED.ToUpper() == "Y")
                    IsScoreUpdate = true;
                else
                    IsScoreUpdate = false;
            }
            catch (Exception)
            {
                // Every exception in the try, including database and number-parsing errors, is
                // reported as a connection issue.
                Shell.Current.DisplayAlert("Connection Issue", "There was some issue while connecting to server!", "OK");
                return false;
            }
            finally
            {
                // finally also runs on the early returns inside try, so IsBusy is cleared after
                // the no-record and no-connection cases.
                IsBusy = false;
            }
            return true;
        }
        /// <summary>
        /// Forced reload from the server. Any locally saved scores for this booking are deleted
        /// once the new fetch has returned rows.
        /// </summary>
        async Task<bool> ExecuteLoadScoreRefreshAsync(bool force = false)
        {
            // Unlike the booking load, the connection check sits inside the try, so IsBusy is
            // already set there and finally clears it on that early return.
            if (IsBusy)
                return false;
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
                IsBusy = true;
                if (!isConnection())
                {
                    Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                    return false;
                }
                var memberpars = await App.ClubService.GetHoleParYards(CourseId, "");
                if (memberpars != null && memberpars.Count > 0)
                {
                    Pars = memberpars.FirstOrDefault();
                    TeeColors = memberpars.Select(x => new KeyDescDetails { DataKey = x.TEECOLOR, DataDet = x.TEECOLOR }).ToList();
                }
                var scorebymember = await App.ClubService.GetMemberScoreByBooking(BookingNo, CourseId);
                Score = new ObservableCollection<TeeTimeScoreDtl>(scorebymember);
                if (Score == null || Score.Count == 0)
                {
                    Shell.Current.DisplayAlert("Record not found!", "Record does not exist or server may not be reachable at this time!", "OK");
                    return false;
                }
                // Local edits are discarded only once the server's copy has arrived, so a failed
                // reload keeps the unsent scores.
                await App.Database.DeleteScoreAsync(BookingNo);
                // The grid now holds the server's copy, so nothing local is pending and
                // IsNotSubmitted is cleared.
                IsNotSubmitted = false;
                BookingNo = Score[0].BOOKINGNO;
                StarterPoint = Score[0].STARTER_POINT;
                BookingDate = Score[0].BOOKINGDATE;
                SlotTime = Score[0].SLOTTIME;
                Holes = Score[0].HOLENO;
                IsEditable = Score[0].IsEditable;
                // Header fields and flags are derived the same way as in
                // ExecuteLoadScoreForBookingAsync, including the HOLENO parse.
                if (Convert.ToInt32(Holes) == 9)
                    IsNineHole = true;
                else
                    IsNineHole = false;
                if (Score[0].ISUPLOADED.ToUpper() == "Y")
                    IsScoreUpdate = true;
                else
                    IsScoreUpdate = false;
            }
            catch (Exception)
            {
                Shell.Current.DisplayAlert("Connection Issue", "There was some issue while connecting to server!", "OK");
                return false;
            }
            finally
            {
                IsBusy = false;
            }
            return true;
        }
        /// <summary>
        /// The checks stop at the first missing value and show one alert for it. Every field
        /// checked is one that a load method sets from the first score row.
        /// </summary>
        private async void UploadScoreClicked(object obj)
        {
            if (IsBusy)
                return;
            if (IsLoadingItems)
                return;
            if (CourseId == null || string.IsNullOrEmpty(CourseId))
            {
                Shell.Current.DisplayAlert("Alert", "Course ID not found!", "OK");
                return;
            }
            if (StarterPoint == null || string.IsNullOrEmpty(StarterPoint))
            {
                Shell.Current.DisplayAlert("Alert", "Starter Point not found!", "OK");
                return;
            }
            if (BookingDate == null || string.IsNullOrEmpty(BookingDate))
            {
                Shell.Current.DisplayAlert("Alert", "Booking Date not found!", "OK");
                return;
            }
            if (SlotTime == null || string.IsNullOrEmpty(SlotTime))
            {
                Shell.Current.DisplayAlert("Alert", "Booking Time not found!", "OK");
                return;
            }
            if (Holes == null || string.IsNullOrEmpty(Holes))
            {
                Shell.Current.DisplayAlert("Alert", "Total holes to play not found!", "OK");
                return;
            }
            if (BookingNo == null || string.IsNullOrEmpty(BookingNo))
            {
                Shell.Current.DisplayAlert("Alert", "Booking no. not found!", "OK");
                return;
            }
            if (Score == null || Score.Count <= 0)
            {
                Shell.Current.DisplayAlert("Alert", "Score details not found!", "OK");
                return;
            }
            // IsEditable comes from the first loaded row, so a non-editable booking is stopped
            // before anything is sent.
            if (!IsEditable)
            {
                Shell.Current.DisplayAlert("Alert", "Score upload not allowed!", "OK");
                return;
            }
            var sfdatagrid = obj as SfDataGrid;
            if (sfdatagrid == null)
                return;
            // Commits the cell being edited, so the validation and the upload both see its value.
            sfdatagrid.EndEdit();
            if (!validateScoresOnSubmit())
                return;
            var memberid = App.UserAccount.UserId;
            try
            {
                if (isConnection())
                {
                    IsLoadingItems = true;
                    // The whole Score collection is sent, including rows whose TOTAL is 0, as long
                    // as validation found at least one row above zero.
                    var res = await App.ClubService.TeeTimeScoreUpload(Score);
                    if (res != null)
                    {
                        // The key is trimmed and lower-cased first, so " Success " also counts;
                        // any other non-null response is shown as returned.
                        if (res.DataKey.ToLower().Trim() == "success")
                        {
                            // The refresh below returns at once while IsBusy is true, so the flag
                            // is cleared before the command fires.
                            IsBusy = false;
                            // The local copy is removed here and again by the refresh after its
                            // own fetch succeeds.
                            await App.Database.DeleteScoreAsync(BookingNo);
                            IsNotSubmitted = false;
                            // Execute does not wait for the async reload, so the alert below can
                            // appear while the grid is still reloading.
                            LoadScoreRefreshCommand.Execute(false);
                            Shell.Current.DisplayAlert(res.DataKey, res.DataDet, "OK");
                        }
                        else
                        {
                            Shell.Current.DisplayAlert(res.DataKey, res.DataDet, "OK");
                        }
                    }
                    else
                    {
                        Shell.Current.DisplayAlert("Alert", "Something went wrong!", "OK");
                    }
                }
                else
                {
                    Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                }
            }
            catch (Exception e)
            {
                Shell.Current.DisplayAlert("Error", e.Message, "OK");
            }
            finally
            {
                // Cleared in finally, so a failed or rejected upload leaves save and upload usable
                // again.
                IsLoadingItems = false;
            }
        }
        /// <summary>
        /// Passes when at least one row has a TOTAL above zero. For example, four players with
        /// totals 0, 0, 85 and 0 pass, while all zeros fail with an alert.
        /// </summary>
        public bool validateScoresOnSubmit()
        {
            if (Score == null || Score.Count <= 0)
            {
                Shell.Current.DisplayAlert("Alert", "Score details not found!", "OK");
                return false;
            }
            bool hasscores = false;
            foreach (var tbk in Score)
            {
                if (tbk.TOTAL > 0)
                {
                    var playername = tbk.PLAYERNAME;
                    hasscores = true;
                }
            }
            if (!hasscores)
            {
                Shell.Current.DisplayAlert("Alert", "Please provide score of players to upload", "OK");
                return false;
            }
            return true;
        }
        void CancelScoreUpload(object obj)
        {
            ClearAllAndExitForm();
        }
        /// <summary>
        /// Resets the booking fields and flags and replaces Score with an empty collection. It then
        /// pops the current page without awaiting the navigation. Pars, TeeColors, IsBusy and
        /// IsScoreAdd keep their values.
        /// </summary>
        public void ClearAllAndExitForm()
        {
            IsNineHole = false;
            IsNotSubmitted = false;
            IsScoreUpdate = false;
            IsEditable = false;
            CourseId = null;
            StarterPoint = null;
            BookingNo = null;
            BookingType = null;
            Holes = null;
            BookingDate = null;
            SlotTime = null;
            Score = new ObservableCollection<TeeTimeScoreDtl>();
            Application.Current.MainPage.Navigation.PopAsync();
        }
        /// <summary>
        /// Returns true only when the platform reports full internet access; None, Local,
        /// ConstrainedInternet and Unknown all count as offline.
        /// </summary>
        public bool isConnection()
        {
            var ischeck = Connectivity.NetworkAccess;
            if (ischeck != NetworkAccess.Internet)
            {
                return false;
            }
            return true;
        }
    }
}
