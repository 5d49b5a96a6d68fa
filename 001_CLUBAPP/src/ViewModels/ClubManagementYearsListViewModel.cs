/*
 * Fetches the list of committee years from App.ClubService into ManagementYears and exposes NoData
 * so a page can show an empty state. The refresh commands share one load method. It skips work
 * while IsBusy is set and shows an alert instead of fetching when the device is offline.
 * SelectedYear only stores the chosen year and announces the change.
 */
using System.Windows.Input;
using CLUBAPP.Models;
using CLUBAPP.Services;
using MvvmHelpers;
using System.Net.Http.Json;

namespace CLUBAPP.ViewModels
{
    public class ClubManagementYearsListViewModel : BaseViewModel
    {
        private bool _NoData;
        private string selectedYear;
        private ICommand forceRefreshCommand;
        private ICommand loadEventsCommand;


        public ObservableRangeCollection<KeyDescDetails> ManagementYears { get; } = new();
        public ClubManagementYearsListViewModel() : base()
        {
            Title = "Management Years";
        }

        /// <summary>
        /// SetProperty raises PropertyChanged only when the value actually changes.
        /// </summary>
        public bool NoData
        {
            get
            {
                return _NoData;
            }
            set
            {
                SetProperty(ref _NoData, value);
            }
        }
        public string SelectedYear
        {
            get => selectedYear;
            set
            {
                selectedYear = value;
                OnPropertyChanged(nameof(SelectedYear));
            }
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
            await ExecuteLoadYearListAsync(force: true);
        }

        public ICommand LoadEventsCommand
        {
            get
            {
                return loadEventsCommand ??= new Command<bool>(async (force) => await ExecuteLoadYearListAsync(force: false));
            }
        }

        private async Task<bool> ExecuteLoadYearListAsync(bool force = false)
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
                // NoData is cleared before the fetch so an earlier empty state does not linger
                // during loading. If the call throws, it stays false.
                this.NoData = false;
                IsBusy = true;
                ManagementYears.ReplaceRange(await App.ClubService.GetCommitteeYearsList());

                // ManagementYears is never null, so the result depends on the count alone: zero
                // returned rows sets NoData to true.
                if(ManagementYears != null && ManagementYears.Count > 0)
                {
                    NoData = false;
                }
                else
                {
                    NoData = true;
                }
            }
            catch (Exception) { }
            finally { IsBusy = false; }
            
            // This line is also reached after a swallowed exception, so true means a load was
            // attempted, not that it succeeded.
            return true;
        }
        /// <summary>
        /// True only for NetworkAccess.Internet; any other state, including constrained access,
        /// counts as offline.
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
