/*
 * Loads club newsletters from App.ClubService into NewsLetters for a list page. Both refresh
 * commands run the same load. It does nothing while IsBusy is set and shows an alert instead of
 * fetching when the device has no full internet access.
 */
using System.Windows.Input;
using CLUBAPP.Models;
using CLUBAPP.Services;
using MvvmHelpers;
using System.Net.Http.Json;

namespace CLUBAPP.ViewModels
{
    class ClubNewsletterViewModel : BaseViewModel
    {
        private ICommand forceRefreshCommand;
        private ICommand loadEventsCommand;

        public ObservableRangeCollection<ClubNewsLetterApp> NewsLetters { get; } = new();

        public ClubNewsletterViewModel() : base()
        {
            Title = "News Letter";
        }

        public ICommand ForceRefreshCommand
        {
            get
            {
                return forceRefreshCommand ??= new Command(async () => await ExecuteForceRefreshCommandAsync());
            }
        }

        async Task ExecuteForceRefreshCommandAsync()
        {
            await ExecuteLoadMenuAsync(force: true);
        }
        public ICommand LoadEventsCommand
        {
            get
            {
                // The command parameter must be a bool and is passed on as force.
                return loadEventsCommand ??= new Command<bool>(async (force) => await ExecuteLoadMenuAsync(force: force));
            }
        }

        /// <summary>
        /// Returns false when skipped because a load is running or the device is offline, and true
        /// otherwise. A failed fetch leaves NewsLetters unchanged, because the exception is caught
        /// before ReplaceRange runs.
        /// </summary>
        private async Task<bool> ExecuteLoadMenuAsync(bool force = false)
        {
            if (IsBusy)
                return false;
            if (!this.isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }
            try
            {
                IsBusy = true;
                NewsLetters.ReplaceRange(await App.ClubService.GetClubNewsLetters());

            }
            catch (Exception) { }
            finally
            {
                IsBusy = false;
            }
            return true;
        }
        /// <summary>
        /// Only NetworkAccess.Internet counts as connected; every other state returns false.
        /// </summary>
        public bool isConnection()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                return false;
            }
            return true;
        }
    }
}
