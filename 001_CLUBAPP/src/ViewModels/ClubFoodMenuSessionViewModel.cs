/*
 * Lists the club's food-order sessions without a date filter. ForceRefreshCommand and
 * LoadEventsCommand both run the same session load. That load is skipped while IsBusy is set or
 * when there is no Internet access, and otherwise replaces SessionList with the service's result.
 * SelectedEvent holds the session the view picks.
 */
using System;
using MvvmHelpers;
using System.Threading.Tasks;
using System.Windows.Input;
using CLUBAPP.Models;
using CLUBAPP.Models.FoodOrder;
using CLUBAPP.ViewModels;


namespace CLUBAPP.ViewModels
{
    public class ClubFoodMenuSessionViewModel : BaseViewModel
    {

        public ObservableRangeCollection<FoodOrderSession> SessionList { get; } = new ObservableRangeCollection<FoodOrderSession>();
        

        public ClubFoodMenuSessionViewModel()
        {
            Title = "Food Menu For The Day";
        }
        FoodOrderSession selectedEvent;
        public FoodOrderSession SelectedEvent
        {
            get { return selectedEvent; }
            // Raises PropertyChanged on every assignment, even when the value is unchanged, unlike
            // SetProperty.
            set { selectedEvent = value; OnPropertyChanged(); }
        }
        ICommand forceRefreshCommand;
        public ICommand ForceRefreshCommand =>
            forceRefreshCommand ?? (forceRefreshCommand = new Command(async () => await ExecuteForceRefreshCommandAsync()));

        async Task ExecuteForceRefreshCommandAsync()
        {
            await ExecuteLoadFoodMenuSessionAsync(true);
        }

        ICommand loadEventsCommand;
        public ICommand LoadEventsCommand =>
        loadEventsCommand ?? (loadEventsCommand = new Command<bool>(async f => await ExecuteLoadFoodMenuSessionAsync(false)));



        async Task<bool> ExecuteLoadFoodMenuSessionAsync(bool force = false)
        {
            // Returning before IsBusy is set means a refresh request during a running load is
            // dropped, not queued.
            if (IsBusy)
                return false;
            if (!isConnection())
            {
                Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }
            try
            {
                IsBusy = true;

                // The whole list is replaced in one range operation instead of item by item.
                SessionList.ReplaceRange(await App.ClubService.GetOnlineFoodMenuSessions());
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Resetting in finally keeps a failed call from blocking every later refresh.
                IsBusy = false;
            }
            return true;
        }
        public async Task ViewMenuItemsAsync(string sessionid)
        {
            // Shares the IsBusy flag with the session load, so it does nothing while a load runs.
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;
            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
        public bool isConnection()
        {
            // Treats anything short of full Internet access as offline.
            var current = Connectivity.NetworkAccess;
            if (current != NetworkAccess.Internet)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
