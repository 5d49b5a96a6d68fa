/*
 * Loads the club's daily food menu from App.ClubService into FoodMenuList for binding. Both
 * refresh commands lead to one load method. That method does nothing while IsBusy is set, and it
 * shows an alert instead of fetching when the device lacks full internet access.
 */
using CLUBAPP.Models;
using CLUBAPP.Services;
using MvvmHelpers;
using System.Windows.Input;
using System.Net.Http.Json;
using CLUBAPP.Enums;

namespace CLUBAPP.ViewModels
{
    public class ClubFoodMenuViewModel : BaseViewModel
    {
        private ICommand forceRefreshCommand;
        private ICommand loadEventsCommand;


        public ObservableRangeCollection<ClubFoodMenuApp> FoodMenuList { get; } = new();

        public ObservableRangeCollection<View> CarouselData { get; } = new();
        public ClubFoodMenuViewModel() : base()
        {
            Title = "Daily Menu";
            CarouselCommand = new Command(() =>
            {
              
            });
        }
        public ICommand CarouselCommand { get; protected set; }
        /// <summary>
        /// The command is created once, on the first read through ??=, so every binding gets the
        /// same instance.
        /// </summary>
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
                // Command<bool> takes a bool command parameter, and that value is passed on as
                // force.
                return loadEventsCommand ??= new Command<bool>(async (force) => await ExecuteLoadMenuAsync(force: force));
            }
        }
        /// <summary>
        /// Returns false without fetching when a load is already running or there is no internet.
        /// Otherwise it returns true, even if the service call threw; in that case FoodMenuList
        /// keeps its previous items because ReplaceRange never ran.
        /// </summary>
        private async Task<bool> ExecuteLoadMenuAsync(bool force = false)
        {
            if (IsBusy)
                return false;
            if (!this.isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "Ok");
                return false;
            }
            try
            {
                IsBusy = true;
                FoodMenuList.ReplaceRange(await App.ClubService.GetClubFoodMenuListFull());
            }
            catch (Exception) { }
            finally
            {
                IsBusy = false;
            }
            return true;
        }
        /// <summary>
        /// True only when NetworkAccess is exactly Internet, so states such as ConstrainedInternet
        /// or Local count as offline.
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
