using System;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System.Threading.Tasks;
using System.Windows.Input;
using CLUBAPP.Models;
using CLUBAPP.ViewModels;

using FormsToolkit;

namespace CLUBAPP.ViewModels
{
    /// <summary>
    /// Lists meal sessions from the service without a date filter.
    /// </summary>
    public class ClubFoodMenuSessionViewModel : BaseViewModel
    {

        public ObservableRangeCollection<FoodMenuSessions> SessionList { get; } = new ObservableRangeCollection<FoodMenuSessions>();
        

        public ClubFoodMenuSessionViewModel()
        {
            Title = "Food Menu For The Day";
        }
        FoodMenuSessions selectedEvent;
        /// <summary>
        /// Raises the change notice on every set, even when the value is unchanged.
        /// </summary>
        public FoodMenuSessions SelectedEvent
        {
            get { return selectedEvent; }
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
        /// <summary>
        /// The bool command parameter is ignored; the load always runs with force set to false.
        /// </summary>
        public ICommand LoadEventsCommand =>
        loadEventsCommand ?? (loadEventsCommand = new Command<bool>(async f => await ExecuteLoadFoodMenuSessionAsync(false)));



        /// <summary>
        /// Returns false only when skipped for being busy or offline; a failed call is reported
        /// through the "error" message and still returns true.
        /// </summary>
        async Task<bool> ExecuteLoadFoodMenuSessionAsync(bool force = false)
        {
            if (IsBusy)
                return false;
            if (!isConnection())
            {
                MessagingService.Current.SendMessage<MessagingServiceAlert>("message", new MessagingServiceAlert
                {
                    Title = "Alert",
                    Message = "Please check Internet connection!",
                    Cancel = "OK"
                });
                return false;
            }
            try
            {
                IsBusy = true;

                // Replaces the session list in one step, so bound views refresh once.
                SessionList.ReplaceRange(await App.ClubService.GetOnlineFoodMenuSessions());
            }
            catch (Exception ex)
            {
                MessagingService.Current.SendMessage("error", ex);
            }
            finally
            {
                IsBusy = false;
            }
            return true;
        }
        /// <summary>
        /// Only toggles IsBusy; the session id is not used, and calls made while busy return at
        /// once.
        /// </summary>
        public async Task ViewMenuItemsAsync(string sessionid)
        {
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;
            }
            catch (Exception ex)
            {
                MessagingService.Current.SendMessage("error", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Only NetworkAccess.Internet counts as connected.
        /// </summary>
        public bool isConnection()
        {
            var current = Xamarin.Essentials.Connectivity.NetworkAccess;
            if (current != Xamarin.Essentials.NetworkAccess.Internet)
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
