/*
 * Loads the restaurants open for table booking into RestaurantList. ForceRefreshCommand and
 * LoadEventsCommand both call the same loader, which skips the work while IsBusy is set, alerts
 * when offline, and otherwise replaces the whole list with the service's result.
 */
using CLUBAPP.Extensions;
using CLUBAPP.Models;
using CLUBAPP.Models.OldTableBooking;
using CLUBAPP.Services;
using CLUBAPP.Views.OldTableBooking;
using MvvmHelpers;
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Controls;


namespace CLUBAPP.ViewModels.OldTableBooking
{
    public class TableRestaurantsViewModel : BaseViewModel
    {
        public ObservableRangeCollection<RestaurantsApp> RestaurantList { get; }
        = new ObservableRangeCollection<RestaurantsApp>();

        public TableRestaurantsViewModel()
        {
            Title = "Table Booking";
        }

        private int _RestId;
        public int RestId
        {
            get => _RestId;
            set => SetProperty(ref _RestId, value);
        }

        private ICommand forceRefreshCommand;
        /// <summary>
        /// Always loads with force set to true, through the same path as LoadEventsCommand.
        /// </summary>
        public ICommand ForceRefreshCommand =>
            forceRefreshCommand ?? (forceRefreshCommand = new
                Command(async () => await ExecuteForceRefreshCommandAsync()));

        private async Task ExecuteForceRefreshCommandAsync()
        {
            await ExecuteLoadRestaurantAsync(true);
        }

        private ICommand loadEventsCommand;
        public ICommand LoadEventsCommand =>
            loadEventsCommand ?? (loadEventsCommand = new
                Command<bool>(async (bool f) => await ExecuteLoadRestaurantAsync(f)));

        /// <summary>
        /// The busy and offline exits return false before IsBusy is set. An exception from the
        /// service leaves the old list in place and is not shown.
        /// </summary>
        private async Task<bool> ExecuteLoadRestaurantAsync(bool force = false)
        {
            // Returns boolean true if no error occurred during the process

            if (IsBusy) // Already processing, nothing to do
                return false;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                return false;
            }

            try
            {
                // Set inside the try so the finally clears it whatever the service call does.
                IsBusy = true;

                var _result = await App.ClubService.GetRestaurantListOld();

                // ReplaceRange swaps the whole contents in one step rather than adding to entries
                // from an earlier load.
                RestaurantList.ReplaceRange(_result);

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

        /// <summary>
        /// Counts only full Internet access as connected; constrained, local or unknown access
        /// shows the offline alert.
        /// </summary>
        public bool isConnection()
        {
            var current = Connectivity.NetworkAccess;

            return current == NetworkAccess.Internet;
        }
    }

}
