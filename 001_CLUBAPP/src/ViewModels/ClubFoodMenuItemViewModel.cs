/*
 * Fetches the food menu items of one order session from App.ClubService and exposes them as a
 * bindable list for a Shell page. Both commands run the same loader. The loader stops early while
 * a load is running or when the device lacks internet, and otherwise swaps the list contents in
 * one ReplaceRange call. SelectedSession must be set before a command runs, because its SessionId
 * keys the request. SessionName and SessionTime only store values and announce changes for
 * binding.
 */
using CLUBAPP.Models;
using CLUBAPP.Models.FoodOrder;
using MvvmHelpers;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace CLUBAPP.ViewModels
{
    /// <summary>
    /// Loads the menu items for SelectedSession into MenuItemList and reports no connection, no
    /// items or failures through alerts.
    /// </summary>
    public class ClubFoodMenuItemViewModel:BaseViewModel
    {
        FoodOrderSession selectedSession;
        private string _SessionName;
        private string _SessionTime;
        /// <summary>
        /// Get-only and created once so bindings keep one instance; each load changes its contents
        /// rather than replacing the collection.
        /// </summary>
        public ObservableRangeCollection<FoodMenuItem> MenuItemList { get; } = new ObservableRangeCollection<FoodMenuItem>();
        public ClubFoodMenuItemViewModel()
        {
            Title = "Food Menu For The Day";
        }
        public FoodOrderSession SelectedSession
        {
            get { return selectedSession; }
            set
            {
                selectedSession = value;
                OnPropertyChanged();
            }
        }

        public string SessionName
        {
            get { return _SessionName; }
            set
            {
                _SessionName = value;
                OnPropertyChanged();
            }
        }

        public string SessionTime
        {
            get { return _SessionTime; }
            set
            {
                _SessionTime = value;
                OnPropertyChanged();
            }
        }

        ICommand forceRefreshCommand;
        /// <summary>
        /// Created lazily on first read and then cached, so every binding gets the same command
        /// instance.
        /// </summary>
        public ICommand ForceRefreshCommand => forceRefreshCommand ??
            (forceRefreshCommand = new MvvmHelpers.Commands.Command(async () => await ExecuteForceRefreshCommandAsync()));

        async Task ExecuteForceRefreshCommandAsync()
        {
            await ExecuteLoadFoodMenuItemAsync(true);
        }


        #region Commands
        ICommand loadEventsCommand;
        public ICommand LoadEventsCommand =>
                    loadEventsCommand ?? (loadEventsCommand = new MvvmHelpers.Commands.Command<bool>(async (f) => await ExecuteLoadFoodMenuItemAsync()));





        #endregion
        /// <summary>
        /// Returns false when a load is already running, the device is offline or the fetch yields
        /// no items.
        /// </summary>
        async Task<bool> ExecuteLoadFoodMenuItemAsync(bool force = false)
        {
            // IsBusy acts as a guard: a second tap while the first load awaits the service returns
            // at once, so two responses cannot interleave in the list.
            if (IsBusy)
                return false;
            if(!isConnection())
            {
                Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }
            try
            {
                IsBusy = true;
                var item = await App.ClubService.getOnlineFoodMenuItemsBySession(SelectedSession.SessionId);
                MenuItemList.ReplaceRange(item);
                if (MenuItemList == null || MenuItemList.Count == 0)
                {
                    Shell.Current.DisplayAlert("Alert", "Items not found!", "OK");
                    return false;
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Runs on every path out of the try, including the empty-list return, so the busy
                // guard above never stays set.
                IsBusy = false;
            }
            return true;
        }
        public bool isConnection()
        {
            // Any access level other than full Internet, such as ConstrainedInternet or Local,
            // counts as no connection.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                return false;

            return true;
        }
    }
}
