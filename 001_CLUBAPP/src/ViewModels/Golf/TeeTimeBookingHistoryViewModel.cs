/*
 * Loads the signed-in member's tee-time booking history from the club service and drives the
 * actions on each history row: editing, score upload and partial cancellation. Editing fetches the
 * booking's detail rows and opens the players page in edit mode. Cancelling takes two steps.
 * ConfirmCancelBookingCommand fills TeePlayerSelection and opens the popup, and then
 * CancelBookingCommand sends the selected player names. CancelBookingCommand therefore depends on
 * ConfirmCancelBookingCommand having run first. IsBusy guards the history load, and IsLoadingItems
 * guards the detail fetch and both cancel steps.
 */
using CLUBAPP.Models;
using CLUBAPP.Views.Golf;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace CLUBAPP.ViewModels.Golf;

/// <summary>
/// Exposes bindable flags, collections and lazily built commands to the booking history page,
/// raising a change notification on every property set.
/// </summary>
public class TeeTimeBookingHistoryViewModel : BaseViewModelNew
{
    bool isBusy;
    bool isLoadingItems;
    /// <summary>
    /// Starts as true so that it agrees with isBusy being false before any setter has run.
    /// </summary>
    bool isNotBusy = true;
    bool isNotLoadingItems = true;
    bool popupCancel;

    ObservableCollection<TeeBookingHistoryList> bookingHistory;
    ObservableCollection<TeeTimePlayerSelection> teeTimePlayerSelections;

    /// <summary>
    /// Each command is created on its first access and cached, so every binding gets the same
    /// instance.
    /// </summary>
    Command loadPreviousBookingsCommand, editBookingCommand, uploadScoreCommand, popupCancelCloseCommand, confirmCancelBookingCommand, cancelBookingCommand;

    public TeeTimeBookingHistoryViewModel()
    {
        // Both collections start empty rather than null, so bindings and the count checks in the
        // cancel flow have something to read before any load.
        BookingHistory = new ObservableCollection<TeeBookingHistoryList>();
        TeePlayerSelection = new ObservableCollection<TeeTimePlayerSelection>();
    }

    public bool PopupCancel
    {
        get => popupCancel;
        set
        {
            popupCancel = value;
            NotifyPropertyChanged(nameof(PopupCancel));
        }
    }

    public bool IsBusy
    {
        get => isBusy;
        set
        {
            isBusy = value;

            // Keeps the inverse flag in step so the view can bind to either one, and each raises
            // its own notification.
            IsNotBusy = !isBusy;

            NotifyPropertyChanged(nameof(IsBusy));
        }
    }

    public bool IsNotBusy
    {
        get => isNotBusy;
        set
        {
            isNotBusy = value;
            NotifyPropertyChanged(nameof(IsNotBusy));
        }
    }

    public bool IsLoadingItems
    {
        get => isLoadingItems;
        set
        {
            isLoadingItems = value;

            // Same pairing as IsBusy: setting this also updates and notifies IsNotLoadingItems.
            IsNotLoadingItems = !isLoadingItems;

            NotifyPropertyChanged(nameof(IsLoadingItems));
        }
    }

    public bool IsNotLoadingItems
    {
        get => isNotLoadingItems;
        set
        {
            isNotLoadingItems = value;
            NotifyPropertyChanged(nameof(IsNotLoadingItems));
        }
    }

    public ObservableCollection<TeeBookingHistoryList> BookingHistory
    {
        get => bookingHistory;
        set
        {
            // Assigning the same instance raises no notification, but the history load always
            // assigns a new collection, so a reload always notifies.
            if (bookingHistory == value)
                return;

            bookingHistory = value;
            NotifyPropertyChanged(nameof(BookingHistory));
        }
    }

    /// <summary>
    /// The cancel flow replaces this collection with a new one instead of clearing it, and the
    /// setter then notifies the popup's list.
    /// </summary>
    public ObservableCollection<TeeTimePlayerSelection> TeePlayerSelection
    {
        get => teeTimePlayerSelections;
        set
        {
            teeTimePlayerSelections = value;
            NotifyPropertyChanged(nameof(TeePlayerSelection));
        }
    }


    /// <summary>
    /// The bool the command receives is not forwarded; the load is always called with false, and
    /// CancelTeeTimeBooking runs this command with false after a successful cancel.
    /// </summary>
    public Command LoadPreviousBookingsCommand => loadPreviousBookingsCommand ??  (loadPreviousBookingsCommand = new Command<bool>(async (f) => await ExecuteGetExistingBookingsAsync(false)));

    public Command EditBookingCommand => editBookingCommand ?? (editBookingCommand = new Command(EditTeeTimeBookingAsync));

    public Command UploadScoreCommand => uploadScoreCommand ?? (uploadScoreCommand = new Command(UploadScore));

    public Command PopupCancelCloseCommand => popupCancelCloseCommand ?? (popupCancelCloseCommand = new Command(CloseCancelPopup));

    public Command ConfirmCancelBookingCommand => confirmCancelBookingCommand ?? (confirmCancelBookingCommand = new Command(ConfirmCancelTeeTimeBooking));

    public Command CancelBookingCommand => cancelBookingCommand ?? (cancelBookingCommand = new Command(CancelTeeTimeBooking));

    /// <summary>
    /// Discards the pending selection. A later CancelBookingCommand run without a new confirm step
    /// then shows "Player details not found".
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
    /// Returns true only when the server returns at least one booking. The list is replaced before
    /// the emptiness check, so an empty result also clears the rows shown before. If the service
    /// returns a null list, the ObservableCollection constructor throws and the catch shows the
    /// connection alert.
    /// </summary>
    async Task<bool> ExecuteGetExistingBookingsAsync(bool force = false)
    {
        // A second load that starts while one is running returns false at once with no alert.
        // IsLoadingItems is not checked here.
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

            string MemberCode = App.UserAccount.UserId;

            List<TeeBookingHistoryList> data = await App.ClubService.GetTeeBookingHistoryList(MemberCode);

            BookingHistory = new ObservableCollection<TeeBookingHistoryList>(data);

            if (BookingHistory == null || BookingHistory.Count == 0)
            {
                await Shell.Current.DisplayAlert("Record not found!", "Previous bookings does not exist or server may not be reachable at this time!", "OK");
                return false;
            }

        }
        catch (Exception Ex)
        {
            await Shell.Current.DisplayAlert("Connection Issue", "There was some issue while connecting to server!", "OK");
            return false;
        }
        finally
        {
            // Runs on every exit, including the early return for an empty result, so the busy flag
            // never stays set.
            IsBusy = false;
        }

        return true;
    }

    /// <summary>
    /// Validates the inputs, fetches all player rows of one booking, and requires a row whose
    /// PLAYERTYPE is "SELF" and that has a booking number. That row supplies the course, round,
    /// starter point, date and slot for the TeeTimePlayers page, which receives every row in "EDIT"
    /// mode. IsLoadingItems stays set until the page push has completed.
    /// </summary>
    async Task<bool> ExecuteGetBookingDetail(string BookingNo, string CourseId)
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

        if (BookingNo == null || string.IsNullOrEmpty(BookingNo))
        {
            await Shell.Current.DisplayAlert("Alert", "Booking No. not found!", "OK");
            return false;
        }

        if (CourseId == null || string.IsNullOrEmpty(CourseId))
        {
            await Shell.Current.DisplayAlert("Alert", "Course ID not found!", "OK");
            return false;
        }

        try
        {
            IsLoadingItems = true;

            string Mcode = App.UserAccount.UserId;
            List<TeeSlotBookingObj> data = await App.ClubService.GetMembertTeeBookingDetail(Mcode, BookingNo, CourseId);

            if ((data != null) && (data.Count > 0))
            {
                // The comparison is upper-cased, so "self" and "Self" both match. A row whose
                // PLAYERTYPE is null throws here and ends in the connection-issue alert.
                TeeSlotBookingObj TeeBooking = data.Where(x => x.PLAYERTYPE.ToUpper() == "SELF").FirstOrDefault();
                if (TeeBooking != null && (!string.IsNullOrEmpty(TeeBooking.BOOKINGNO)))
                {

                    foreach (TeeSlotBookingObj item in data)
                    {
                            item.RECORDTYPE = "DET";

                        // A row can be partly edited only when the signed-in member is its primary
                        // member and it is not the member's own row. For example, with Mcode "m100
                        // ", a row with PRIMARYMCODE "M100" and FRIENDID "F200" gets true, and a
                        // row with FRIENDID "M100" gets false.
                        if (item.PRIMARYMCODE.Trim().ToUpper() == Mcode.Trim().ToUpper() && item.PRIMARYMCODE.Trim().ToUpper() != item.FRIENDID.Trim().ToUpper()) 
                        {
                            item.IsPartialEditable = true;
                        }
                        else
                        {
                            item.IsPartialEditable = false;
                        }
                    }

                    string CId = TeeBooking.COURSEID;
                    string Starter = TeeBooking.STARTER_POINT;
                    string BDate = TeeBooking.BOOKINGDATE;
                    string Slot = TeeBooking.SLOT_TIME;
                    string Round = TeeBooking.HOLENO;
                    // Passes the full annotated list, not only the SELF row, so the players page
                    // can show every player in the booking.
                    await App.Current.MainPage.Navigation.PushAsync(new TeeTimePlayers(CId, Round, Starter, BDate, Slot, "EDIT", data));

                }
                else
                {
                    await Shell.Current.DisplayAlert("Details not found!", "Booking details not found!", "OK");
                    return false;
                }
            }
            else
            {
                await Shell.Current.DisplayAlert("Record not found!", "Booking details not found!", "OK");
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
    /// The parameter is expected to be the tapped history row, and any other type is ignored. The
    /// awaited method handles its own errors and alerts.
    /// </summary>
    async void EditTeeTimeBookingAsync(object obj)
    {
        TeeBookingHistoryList BookingHistoryList = obj as TeeBookingHistoryList;

        if (BookingHistoryList == null)
            return;

        await ExecuteGetBookingDetail(BookingHistoryList.BOOKINGNO , BookingHistoryList.COURSEID);
    }

    /// <summary>
    /// First cancel step. It fetches the booking's rows, turns those whose primary member is the
    /// current user into selectable entries, and opens the popup. The selection is reset before any
    /// validation, so every failure path leaves it empty, and the finally clears IsLoadingItems on
    /// all exits, including the early returns.
    /// </summary>
    async void ConfirmCancelTeeTimeBooking(object obj)
    {

        if (IsBusy)
            return;

        if (IsLoadingItems)
            return;

        TeeBookingHistoryList BookingHistoryList = obj as TeeBookingHistoryList;

        if (BookingHistoryList == null)
            return;

        try
        {
            IsLoadingItems = true;

            TeePlayerSelection = new ObservableCollection<TeeTimePlayerSelection>();

            string BookingNo = BookingHistoryList.BOOKINGNO;
            string CourseId = BookingHistoryList.COURSEID;
            string MemberCode = App.UserAccount.UserId;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return;
            }

            if (BookingNo == null || string.IsNullOrEmpty(BookingNo))
            {
                await Shell.Current.DisplayAlert("Alert", "Booking No. not found!", "OK");
                return;
            }

            if (CourseId == null || string.IsNullOrEmpty(CourseId))
            {
                await Shell.Current.DisplayAlert("Alert", "Course ID not found!", "OK");
                return;
            }

            List<TeeSlotBookingObj> data = await App.ClubService.GetMembertTeeBookingDetail(MemberCode, BookingNo, CourseId);
            if ((data != null) && (data.Count > 0))
            {
                // Matches the member code ignoring case but without trimming, unlike the detail
                // fetch, which also trims.
                List<TeeSlotBookingObj> FilteredRecord = data.Where(x => x.PRIMARYMCODE.ToUpper() == MemberCode.ToUpper()).ToList();
                if (FilteredRecord != null && (FilteredRecord.Count > 0))
                {
                    foreach (TeeSlotBookingObj item in FilteredRecord)
                    {
                        TeeTimePlayerSelection playerSelection = new TeeTimePlayerSelection();

                        // Guest rows, the SELF row and the member's own row are preselected and
                        // locked (isEnabled false), so they are always part of the cancellation.
                        // Any other row, such as a FRIEND row whose FRIENDID differs from the
                        // primary code, starts unselected and can be ticked by the user.
                        if (item.PLAYERTYPE.Trim().ToUpper() == "GUEST" || item.PLAYERTYPE.Trim().ToUpper() == "SELF" || item.PRIMARYMCODE.ToUpper() == item.FRIENDID.ToUpper())
                        {
                            playerSelection.isSelected = true;
                            playerSelection.isEnabled = false;
                            playerSelection.PlayerType = item.PLAYERTYPE;
                            playerSelection.PlayerName = item.PLAYERNAME;
                            playerSelection.PlayerCode = item.FRIENDID;
                            playerSelection.BookingNo = item.BOOKINGNO;
                            playerSelection.CourseId = item.COURSEID;
                        }
                        else
                        {
                            playerSelection.isSelected = false;
                            playerSelection.isEnabled = true;
                            playerSelection.PlayerType = item.PLAYERTYPE;
                            playerSelection.PlayerName = item.PLAYERNAME;
                            playerSelection.PlayerCode = item.FRIENDID;
                            playerSelection.BookingNo = item.BOOKINGNO;
                            playerSelection.CourseId = item.COURSEID;
                        }

                        TeePlayerSelection.Add(playerSelection);
                    }

                    // The collection was reset above and each filtered row adds one entry, so on
                    // this path the popup opens whenever at least one row matched.
                    if(TeePlayerSelection.Count > 0) { PopupCancel = true; }
                    
                }
                else
                {
                    await Shell.Current.DisplayAlert("Record Not Found!", "Booking detail is not available!", "OK");
                    return;
                }
            }
            else
            {
                await Shell.Current.DisplayAlert("Not Reachable!", "Server is not reachable at present, please try after some time!", "OK");
                return;
            }
        }
        catch (Exception ex)
        {
            await Shell.Current.DisplayAlert("Connection Error", "There was some issue while connecting to server!", "OK");
            return;
        }
        finally
        {
            IsLoadingItems = false;
        }

    }

    /// <summary>
    /// Second cancel step. It sends the names of the selected players in the current
    /// TeePlayerSelection for a partial cancellation. The booking number and course ID come from
    /// the first entry, because every entry was built from the same booking fetch.
    /// </summary>
    async void CancelTeeTimeBooking(object obj)
    {

        if (IsBusy)
            return;

        if (IsLoadingItems)
            return;

        try
        {
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return;
            }

            // Set after the connectivity check, but the finally still resets it when that check
            // returns early.
            IsLoadingItems = true;

            if (TeePlayerSelection != null && TeePlayerSelection.Count > 0)
            {
                string BookingNo = TeePlayerSelection.FirstOrDefault().BookingNo;
                string CourseId = TeePlayerSelection.FirstOrDefault().CourseId;
                string MemberName = App.UserAccount.UserId;

                if (!string.IsNullOrEmpty(BookingNo) && !string.IsNullOrEmpty(CourseId))
                {

                    // Builds a comma-separated list of player names, not codes. For example, with
                    // "A" and "B" selected, the loop yields "A,B," and the trim below gives "A,B".
                    string SelectedPlayers = "";
                    foreach (TeeTimePlayerSelection player in TeePlayerSelection)
                    {
                        if (player.isSelected)
                        {
                            SelectedPlayers = SelectedPlayers + player.PlayerName + ",";
                        }
                    }

                    if (SelectedPlayers.Length > 0)
                        SelectedPlayers = SelectedPlayers.Substring(0, SelectedPlayers.Length - 1);

                    // Stays empty only when nothing is selected, because the locked entries from
                    // the confirm step are always selected if any exist.
                    if (!string.IsNullOrEmpty(SelectedPlayers))
                    {
                        KeyDescDetails CancelResult = await App.ClubService.TeeCancelTeeTimeBookingPartial(BookingNo, MemberName, CourseId, SelectedPlayers);
                        if (CancelResult != null && (!string.IsNullOrEmpty(CancelResult.DataKey)))
                        {
                            // Only the exact lowercase key "success" closes the popup and reloads
                            // the history. Any other key is shown to the user as the alert title,
                            // with DataDet as the message, and the popup stays open.
                            if (CancelResult.DataKey == "success")
                            {
                                await Shell.Current.DisplayAlert(CancelResult.DataKey, CancelResult.DataDet, "OK");
                                PopupCancel = false;
                                // The reload checks only IsBusy, so it is not blocked by
                                // IsLoadingItems, which is still set at this point.
                                LoadPreviousBookingsCommand.Execute(false);
                            }
                            else
                            {
                                await Shell.Current.DisplayAlert(CancelResult.DataKey, CancelResult.DataDet, "OK");
                            }
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert("Communication Issue", "There was some issue while communicating with server!", "OK");
                            return;
                        }
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Alert", "Please select user to cancel booking!", "OK");
                        return;
                    }

                }
                else
                {
                    await Shell.Current.DisplayAlert("Alert", "Booking details not found!", "OK");
                    return;
                }

            }
            else
            {
                await Shell.Current.DisplayAlert("Alert", "Player details not found!", "OK");
                return;
            }
        }
        catch (Exception ex)
        {
            await Shell.Current.DisplayAlert("Connection Error", "There was some issue while connecting to server!", "OK");
            return;
        }
        finally
        {
            IsLoadingItems = false;
        }

    }

    /// <summary>
    /// Opens the score sheet of the booking row; any other parameter does nothing.
    /// </summary>
    void UploadScore(object obj)
    {
        if (obj is not TeeBookingHistoryList teeBookingHistoryObj)
            return;
        // The push is not awaited, so this method returns before navigation completes.
        Application.Current.MainPage.Navigation.PushAsync(new TeeTimeScoreUpload(teeBookingHistoryObj.BOOKINGNO, teeBookingHistoryObj.COURSEID));
    }
    /// <summary>
    /// Returns true only for full internet access. NetworkAccess values such as
    /// ConstrainedInternet, Local or None all count as offline, and every caller then shows the
    /// same connection alert.
    /// </summary>
    public bool isConnection()
    {
        if (Microsoft.Maui.Networking.Connectivity.NetworkAccess != Microsoft.Maui.Networking.NetworkAccess.Internet)
        {
            return false;
        }
        return true;
    }


}
