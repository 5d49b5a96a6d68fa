/*
 * Loads the signed-in user's notifications from App.ClubService and keeps three views of them: the
 * full list, the part inside the FromDate–ToDate window, and that part grouped by received date
 * for display. ExecuteNotificationAsync fetches and rebuilds all three and marks messages as read
 * in Settings. FilterNotificationByDateAsync only re-filters the list already held, with no
 * service call. ActionCommand takes a notification id and a button name and, for food-order
 * notifications, routes to accept, cancel or view. Every load, filter and order method returns at
 * once while IsBusy is set, so these operations do not overlap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmHelpers;
using CLUBAPP.Models;
using CLUBAPP.Extensions;
using CLUBAPP.Helpers;
using Microsoft.Maui.Networking;

namespace CLUBAPP.ViewModels;

public class ApiNotificationsViewModel : BaseViewModel
{
    /// <summary>
    /// Holds the records from the last fetch that returned any. HandleAction looks notifications up
    /// here by AutoId, and date filtering reads from it.
    /// </summary>
    public ObservableRangeCollection<AppNotificationModel> Notifications { get; } = new();
    /// <summary>
    /// The subset of Notifications whose AddDateTime date falls between FromDate and ToDate, both
    /// ends included.
    /// </summary>
    public ObservableRangeCollection<AppNotificationModel> FilterdNotifications { get; } = new();
    /// <summary>
    /// Rebuilt by SortNotifications from FilterdNotifications each time that list changes.
    /// </summary>
    public ObservableRangeCollection<Grouping<string, AppNotificationModel>> GroupedNotifications { get; } = new();

    private DateTime _TodaysDate;
    private DateTime _FromDate;
    private DateTime _ToDate;
    private DateTime _MinDate;
    private string _Mcode;
    private string _UserId;
    private bool _NoData;

    /// <summary>
    /// Sets the default filter window to run from one month back up to today. MinDate is set one
    /// year back.
    /// </summary>
    public ApiNotificationsViewModel()
    {
        Title = "Notifications";
        ActionCommand = new Command(HandleAction);
        // UserId is the key the notification fetch uses. CancelOrder reads the member code from
        // UserInfo again instead of using Mcode.
        UserId = UserInfo.GetCardCode();
        Mcode = UserInfo.GetMcode();
        // Local date for now; ExecuteNotificationAsync replaces it with the server's date. ToDate
        // keeps this local value.
        TodaysDate = DateTime.Now.Date;
        ToDate = TodaysDate;
        FromDate = TodaysDate.AddMonths(-1);
        MinDate = TodaysDate.AddYears(-1);

    }

    /// <summary>
    /// SetProperty stores the value and raises a change notification only when the new value
    /// differs from the old one.
    /// </summary>
    public DateTime TodaysDate
    {
        get => _TodaysDate;
        set => SetProperty(ref _TodaysDate, value);
    }
    public DateTime FromDate
    {
        get => _FromDate;
        set => SetProperty(ref _FromDate, value);
    }
    public DateTime ToDate
    {
        get => _ToDate;
        set => SetProperty(ref _ToDate, value);
    }
    public DateTime MinDate
    {
        get => _MinDate;
        set => SetProperty(ref _MinDate, value);
    }

    public string Mcode
    {
        get => _Mcode;
        set => SetProperty(ref _Mcode, value);
    }

    public string UserId
    {
        get => _UserId;
        set => SetProperty(ref _UserId, value);
    }
    public bool NoData
    {
        get => _NoData;
        set => SetProperty(ref _NoData, value);
    }

    /// <summary>
    /// Group filtered notifications by received date
    /// </summary>
    void SortNotifications()
    {
        // Update grouped notifications
        GroupedNotifications.ReplaceRange(FilterdNotifications.GroupByReceivedDate());
    }

    //-------------------------------------------------------------------------
    #region Action Command
    ICommand actionCommand;

    /// <summary>
    /// Assigned in the constructor to HandleAction; the setter lets a caller replace it.
    /// </summary>
    public ICommand ActionCommand
    {
        get => actionCommand;
        set => actionCommand = value;
    }
    #endregion

    //------------------------------
    #region Force Refresh Command
    ICommand forceRefreshCommand;

    /// <summary>
    /// Created on the first read and reused after that; runs the same full reload as
    /// LoadNotificationCommand.
    /// </summary>
    public ICommand ForceRefreshCommand => forceRefreshCommand ?? (forceRefreshCommand = new Command(async () => await ExecuteForceRefreshCommandAsync()));

    async Task ExecuteForceRefreshCommandAsync()
    {
        await ExecuteNotificationAsync(true);
    }
    #endregion

    //------------------------------
    #region Load Notifications Command
    ICommand loadNotificationCommand;

    public ICommand LoadNotificationCommand => loadNotificationCommand ?? (loadNotificationCommand = new Command<bool>(async f => await ExecuteNotificationAsync()));

    #endregion

    //------------------------------
    #region Filter Notifications Command
    ICommand filterNotificationCommand;

    /// <summary>
    /// Re-applies the current FromDate and ToDate to the held list without contacting the server.
    /// </summary>
    public ICommand FilterNotificationCommand => filterNotificationCommand ?? (filterNotificationCommand = new Command<bool>(async f => await FilterNotificationByDateAsync()));

    #endregion

    #region Load Operations
    /// <summary>
    /// Returns false only when skipped because another operation is busy. It returns true
    /// otherwise, even after an exception has been caught.
    /// </summary>
    async Task<bool> ExecuteNotificationAsync(bool force = false)
    {
        // return if busy 
        if (IsBusy)
            return false;

        try
        {
            NoData = false;
            IsBusy = true;
            // The server date, not the device clock, is what gets stored as
            // NotificationCheckedLast below.
            TodaysDate = await App.ClubService.GetServerDate();


            List<AppNotificationModel> RecordSet = await App.ClubService.GetUserAllNotificationList(UserId);
            // When the fetch returns null or an empty list, NoData is set and both lists keep
            // their earlier contents. SortNotifications still runs and regroups the old filtered
            // list.
            if (RecordSet != null && RecordSet.Count > 0)
            {
                // Update notifications
                Notifications.ReplaceRange(RecordSet);
                // Compares dates only, so a record timestamped late on the ToDate day is still
                // included. Convert.ToDateTime throws on a value it cannot parse; the catch below
                // then leaves Notifications replaced but the filtered and grouped lists unchanged.
                List<AppNotificationModel> Records = RecordSet.Where(x => Convert.ToDateTime(x.AddDateTime).Date >= this.FromDate.Date && Convert.ToDateTime(x.AddDateTime).Date <= this.ToDate.Date).ToList();
                FilterdNotifications.ReplaceRange(Records);
                // Marks everything as read. The highest AutoId in MessageStatus becomes
                // IdOfLastMessageRead, the unread count goes to zero and the status list is
                // emptied. The Count check matters because Max throws on an empty sequence.
                Settings.Current.NotificationCheckedLast = TodaysDate;
                if (Settings.Current.MessageStatus.Count > 0)
                    Settings.Current.IdOfLastMessageRead = (from i in Settings.Current.MessageStatus select i.AutoId).Max();
                Settings.Current.TotUnReadMessages = 0;
                Settings.Current.MessageStatus.Clear();
            }
            else
            {

                NoData = true;
            }

            // Sort notifications
            SortNotifications();
        }
        catch (Exception)
        {
        }
        finally
        {
            // Runs after an exception too, so a failed load never leaves the view model stuck
            // busy.
            IsBusy = false;
        }

        return true;
    }

    /// <summary>
    /// Clears the filtered list first. If nothing has been fetched yet, it only sets NoData.
    /// </summary>
    async Task<bool> FilterNotificationByDateAsync(bool force = false)
    {
        // return if busy 
        if (IsBusy)
            return false;

        try
        {
            NoData = false;
            IsBusy = true;
            FilterdNotifications.Clear();
            if (Notifications.Count() > 0)
            {
                List<AppNotificationModel> Records = Notifications.Where(x => Convert.ToDateTime(x.AddDateTime).Date >= this.FromDate.Date && Convert.ToDateTime(x.AddDateTime).Date <= this.ToDate.Date).ToList();
                FilterdNotifications.ReplaceRange(Records);
                if (FilterdNotifications.Count() > 0)
                {
                    // Sort notifications
                    SortNotifications();
                }
                else
                {
                    // Regrouping an empty list clears the old groups from the display before
                    // NoData is raised.
                    SortNotifications();
                    NoData = true;
                }

            }
            else
                NoData = true;
        }
        catch (Exception)
        {
        }
        finally
        {
            IsBusy = false;
        }

        return true;
    }
    #endregion

    #region Notifications Action Methods
    /// <summary>
    /// Runs only when online and the id is positive. It pushes the order details page onto
    /// MainPage's navigation stack; IsBusy stays set until the push completes.
    /// </summary>
    async Task ViewOrder(int orderid)
    {
        // return if busy 
        if (IsBusy)
            return;
        if (!isConnection())
        {
            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
            return;
        }

        try
        {
            if (orderid > 0)
            {
                IsBusy = true;
                await App.Current.MainPage.Navigation.PushAsync(new Views.FoodOrder.MultiPosOrders.PrevOrderDetailView_Loc(orderid));
            }
            else
            {
                await Shell.Current.DisplayAlert("Invalid Order", "Order No. is not valid!", "OK");
                return;
            }
        }
        catch (Exception e)
        {
            await Shell.Current.DisplayAlert("Error", e.Message, "OK");
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Sends a fixed reason text together with the member code to the cancel call. The server's
    /// DataKey and DataDet become the alert title and message.
    /// </summary>
    async Task CancelOrder(int orderid)
    {
        // return if busy 
        if (IsBusy)
            return;
        if (!isConnection())
        {
            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
            return;
        }

        try
        {
            if (orderid > 0)
            {
                IsBusy = true;
                string ReasonDesc = "Cancellation confirmed by member.";
                string Card_no = UserInfo.GetMcode();
                var Record = await App.ClubService.CancelFooOrder(orderid, Card_no, ReasonDesc);
                if (Record != null)
                {
                    // Match is case-insensitive and ignores surrounding spaces; both branches show
                    // the server's reply. A null DataKey throws here and ends up in the error
                    // alert below.
                    if (Record.DataKey.ToLower().Trim() == "success")
                    {
                        await Shell.Current.DisplayAlert(Record.DataKey, Record.DataDet, "OK");
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert(Record.DataKey, Record.DataDet, "OK");
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("Alert", "Something went wrong!", "OK");
                }
            }
            else
            {
                await Shell.Current.DisplayAlert("Invalid Order", "Order No. is not valid!", "OK");
                return;
            }
        }
        catch (Exception e)
        {
            await Shell.Current.DisplayAlert("Error", e.Message, "OK");
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Passes the order id to the service as the same string stored in the notification, with no
    /// numeric conversion.
    /// </summary>
    async Task AcceptOrder(string orderid)
    {
        // return if busy 
        if (IsBusy)
            return;
        if (!isConnection())
        {
            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
            return;
        }

        try
        {
            // Rejects a null or empty id before any service call.
            if (orderid != null && !string.IsNullOrEmpty(orderid))
            {
                IsBusy = true;
                var Record = await App.ClubService.GenerateFoodOrderKot(orderid);
                if (Record != null)
                {
                    if (Record.DataKey.ToLower().Trim() == "success")
                    {
                        await Shell.Current.DisplayAlert(Record.DataKey, Record.DataDet, "OK");
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert(Record.DataKey, Record.DataDet, "OK");
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("Alert", "Something went wrong!", "OK");
                }
            }
            else
            {
                await Shell.Current.DisplayAlert("Invalid Order", "Order No. is not valid!", "OK");
                return;
            }
        }
        catch (Exception e)
        {
            await Shell.Current.DisplayAlert("Error", e.Message, "OK");
        }
        finally
        {
            IsBusy = false;
        }
    }


    /// <summary>
    /// Expects a KeyDescDetails whose DataKey is the notification's AutoId and whose DataDet names
    /// the button. Any other object, or a non-numeric id that makes Convert.ToInt32 throw, is
    /// caught and ignored. The catch keeps exceptions from escaping this async void handler.
    /// </summary>
    private async void HandleAction(object obj)
    {
        KeyDescDetails record = obj as KeyDescDetails;
        try
        {
            if (record != null)
            {
                string NotificationId = record.DataKey;
                string ActionButton = record.DataDet;
                AppNotificationModel Record = Notifications.Where(x => x.AutoId == Convert.ToInt32(NotificationId)).FirstOrDefault();

                if (Record != null)
                {
                    // Only notifications whose DataForm is FOODORDER, in any letter case, have
                    // actions.
                    if (!string.IsNullOrEmpty(Record.DataForm) && Record.DataForm.ToUpper().Trim() == "FOODORDER")
                    {

                        // Accept and Cancel ask for confirmation first; View opens straight away.
                        if (ActionButton.ToUpper().Trim() == "ACCEPT")
                        {
                            if (await App.Current.MainPage.DisplayAlert("Confirm!", "Are you sure to accept this order?", "Yes", "No"))
                            {
                                await AcceptOrder(Record.DataId);
                            }
                        }
                        else if (ActionButton.ToUpper().Trim() == "CANCEL")
                        {
                            if (await App.Current.MainPage.DisplayAlert("Confirm!", "Are you sure to cancel this order?", "Yes", "No"))
                            {
                                // DataId must parse as an integer for Cancel and View; a bad value
                                // throws into the catch above.
                                await CancelOrder(Convert.ToInt32(Record.DataId));
                            }
                        }
                        else if (ActionButton.ToUpper().Trim() == "VIEW")
                        {
                            await ViewOrder(Convert.ToInt32(Record.DataId));
                        }
                    }
                }
            }
        }
        catch
        {
        }

    }
    #endregion

    //--------------------------
    #region Methods
    public bool isConnection()
    {
        // Returns true only for NetworkAccess.Internet. Constrained, local-only and unknown access
        // all count as offline.
        var networkAccess = Connectivity.NetworkAccess;
        if (networkAccess != NetworkAccess.Internet)
            return false;
        return true;
    }
    #endregion




}
