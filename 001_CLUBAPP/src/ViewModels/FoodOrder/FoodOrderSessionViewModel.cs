/*
 * Lists the online food menu sessions on top of an MvvmHelpers BaseViewModel, whose IsBusy and
 * Title it uses. LoadEventsCommand and ForceRefreshCommand both run
 * ExecuteLoadFoodMenuSessionAsync, which checks connectivity and replaces the session list with
 * the service result. SelectedEvent holds the session chosen in the view.
 */
using System;
using MvvmHelpers;
using CLUBAPP.Models.FoodOrder;
using System.Windows.Input;

namespace CLUBAPP.ViewModels.FoodOrder;

public class FoodOrderSessionViewModel: BaseViewModel
{
    /// <summary>
    /// Get-only, so bindings keep this one instance. ReplaceRange swaps the contents with one reset
    /// notification instead of one notification per item.
    /// </summary>
    public ObservableRangeCollection<FoodOrderSession> SessionList { get; } = new ObservableRangeCollection<FoodOrderSession>();

    FoodOrderSession selectedEvent;

    public FoodOrderSessionViewModel()
    {
        Title = "Food Order Sessions";
    }

    public FoodOrderSession SelectedEvent
    {
        get { return selectedEvent; }
        set { selectedEvent = value; OnPropertyChanged(nameof(SelectedEvent)); }
    }

    ICommand forceRefreshCommand;
    public ICommand ForceRefreshCommand
    {
        get { return forceRefreshCommand ?? (forceRefreshCommand = new Command(async () => await ExecuteForceRefreshCommandAsync())); }
    }

    async Task ExecuteForceRefreshCommandAsync()
    {
       await ExecuteLoadFoodMenuSessionAsync(true);
    }

    ICommand loadEventsCommand;
    public ICommand LoadEventsCommand
    {
        get
        {
            // The bool parameter is not passed on, so this command loads with force false, while
            // ForceRefreshCommand passes true.
            return loadEventsCommand ?? (loadEventsCommand = new Command<bool>(async (f) => await ExecuteLoadFoodMenuSessionAsync()));
        }
    }

    async Task<bool> ExecuteLoadFoodMenuSessionAsync(bool force = false)
    {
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

            // If the service call throws, the catch below handles it without an alert, the
            // previous sessions stay in the list, and the method still returns true.
            SessionList.ReplaceRange(await App.ClubService.GetOnlineFoodMenuSessions());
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

    public async Task ViewMenuItemsAsync(string sessionid)
    {
        if (IsBusy)
            return;

        try
        {
            IsBusy = true;
        }
        catch (Exception)
        {

        }
        finally
        {
            IsBusy = false;
        }
    }

    public bool isConnection()
    {
        // Only full Internet access counts as connected; constrained, local-only, none or unknown
        // access returns false.
        if (Microsoft.Maui.Networking.Connectivity.NetworkAccess != Microsoft.Maui.Networking.NetworkAccess.Internet)
            return false;

        return true;
    }
}
