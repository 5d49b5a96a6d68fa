/*
 * Backs the notifications page. It reads stored push notifications from the local database, copies
 * them into PushNotificationsAction items, and groups them by received date. ActionCommand
 * receives a KeyDescDetails whose DataKey is a notification ID and whose DataDet is an action. For
 * food-order notifications, ACCEPT and CANCEL call the club service and show its reply. IsBusy is
 * shared, so a load and an order action never run together.
 */
using CLUBAPP.DbModels;
using CLUBAPP.Extensions;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using MvvmHelpers;
using System.Collections.Generic;
using System.Windows.Input;

namespace CLUBAPP.ViewModels;

public class PushViewModel : MvvmHelpers.BaseViewModel
{
    /// <summary>
    /// The flat list that HandleAction searches by ID.
    /// </summary>
    public ObservableRangeCollection<PushNotificationsAction> Notifications { get; } = new();


    public ObservableRangeCollection<Grouping<string, PushNotificationsAction>> GroupedNotifications { get; } = new();

    public PushViewModel()
    {
        Title = "Notifications";
        ActionCommand = new Command(HandleAction);
    }

    private bool _NoData;
    public bool NoData
    {
        get => _NoData;
        set => SetProperty(ref _NoData, value);
    }

    /// <summary>
    /// Rebuilds the grouped view from Notifications, so it must run after Notifications is
    /// replaced.
    /// </summary>
    void SortNotifications()
    {
        GroupedNotifications.ReplaceRange(Notifications.GroupByReceivedDate());
    }

    /// <summary>
    /// Assigned to HandleAction in the constructor; the setter allows replacing it later.
    /// </summary>
    public ICommand ActionCommand { get; set; }


    ICommand forceRefreshCommand;
    public ICommand ForceRefreshCommand =>
        forceRefreshCommand ?? (forceRefreshCommand = new Command(async () => await ExecuteForceRefreshCommandAsync()));

    async Task ExecuteForceRefreshCommandAsync()
    {
        await ExecuteNotificationAsync(force: true);
    }

    ICommand loadNotificationCommand;
    public ICommand LoadNotificationCommand =>
        loadNotificationCommand ?? (loadNotificationCommand = new Command<bool>(async f => await ExecuteNotificationAsync()));

    /// <summary>
    /// Reads the local database, so unlike the order actions it has no connectivity check. A null
    /// or empty result sets NoData and still replaces Notifications with an empty list. An
    /// exception leaves the previous lists in place. Returns false only when IsBusy was already
    /// set.
    /// </summary>
    async Task<bool> ExecuteNotificationAsync(bool force = false)
    {
        if (IsBusy)
            return false;

        try
        {
            NoData = false;
            IsBusy = true;

            var objlist = new List<PushNotificationsAction>();
            var pushlist = await App.Database.GetPushAsync();
            if (pushlist != null && pushlist.Count > 0)
            {
                foreach (var push in pushlist)
                {
                    // do mapping first
                    var pobj = new PushNotificationsAction();
                    pobj.ID = push.ID;
                    pobj.NotificationId = push.NotificationId;
                    pobj.Subject = push.Subject;
                    pobj.Message = push.Message;
                    pobj.DataForm = push.DataForm;
                    pobj.DataId = push.DataId;
                    pobj.DataAction = push.DataAction;
                    pobj.Icon = push.Icon;
                    pobj.Viewed = push.Viewed;
                    pobj.ReceivedDate = push.ReceivedDate;
                    objlist.Add(pobj);
                }
            }
            else
            {
                NoData = true;
            }

            // Replacing with an empty list also clears notifications from an earlier load.
            Notifications.ReplaceRange(objlist);
            SortNotifications();

        }
        catch (Exception ex)
        {
            var msg = ex.Message;
        }
        finally
        {
            IsBusy = false;
        }
        return true;
    }


    /// <summary>
    /// Rejects an ID of zero or below before taking IsBusy. The reply's DataKey becomes the alert
    /// title and DataDet its text, whether or not it reports success. A null DataKey throws and is
    /// shown through the error alert.
    /// </summary>
    async Task CancelOrder(int orderid)
    {
        if (IsBusy)
            return;

        if (!isConnection())
        {
            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
            return;
        }

        try
        {
            if (orderid > 0)
            {
                IsBusy = true;
                string mReason = "Cancellation confirmed by member.";
                string mcode = UserInfo.GetMcode();
                var response = await App.ClubService.CancelFooOrder(orderid, mcode, mReason);
                if (response != null)
                {
                    if (response.DataKey.ToLower().Trim() == "success")
                    {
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
                await Shell.Current.DisplayAlert("Invalid Order", "Order No. is not valid!", "OK");
            }
        }
        catch (Exception ex)
        {
            await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Sends the order ID to GenerateFoodOrderKot. A null or empty ID gets the invalid-order alert,
    /// and replies are shown as in CancelOrder.
    /// </summary>
    async Task AcceptOrder(string orderid)
    {
        if (IsBusy)
            return;

        if (!isConnection())
        {
            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
            return;
        }

        try
        {
            if (orderid != null && !string.IsNullOrEmpty(orderid))
            {
                IsBusy = true;
                var response = await App.ClubService.GenerateFoodOrderKot(orderid);
                if (response != null)
                {
                    if (response.DataKey.ToLower().Trim() == "success")
                    {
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
                await Shell.Current.DisplayAlert("Invalid Order", "Order No. is not valid!", "OK");
            }
        }
        catch (Exception ex)
        {
            await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
        }
        finally
        {
            IsBusy = false;
        }
    }

    private async void HandleAction(object obj)
    {
        // A parameter of any other type becomes null and the handler does nothing.
        var notaction = obj as KeyDescDetails;

        try
        {
            if (notaction != null)
            {
                string id = notaction.DataKey;
                string action = notaction.DataDet;

                //FoodOrder
                var row = Notifications.Where(x => x.ID == Convert.ToInt32(id)).FirstOrDefault();
                // Only rows whose DataForm is FOODORDER, ignoring case and surrounding spaces,
                // trigger order calls. When notifications exist, DataKey must parse as an int or
                // Convert throws and the action is dropped by the catch below.
                if (row != null && !string.IsNullOrEmpty(row.DataForm) && row.DataForm.ToUpper().Trim() == "FOODORDER")
                {
                    // The action is compared the same way, so " accept " matches; any other action
                    // is ignored.
                    if (action.ToUpper().Trim() == "ACCEPT")
                    {
                        await AcceptOrder(row.DataId);
                    }
                    if (action.ToUpper().Trim() == "CANCEL")
                    {
                        // A non-numeric DataId throws here, before CancelOrder runs, and is
                        // swallowed by the catch below.
                        await CancelOrder(Convert.ToInt32(row.DataId));
                    }
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// True only for NetworkAccess.Internet; used by both order actions.
    /// </summary>
    public bool isConnection()
    {
        if (Microsoft.Maui.Networking.Connectivity.Current.NetworkAccess != NetworkAccess.Internet)
        {
            return false;
        }
        return true;
    }
}
