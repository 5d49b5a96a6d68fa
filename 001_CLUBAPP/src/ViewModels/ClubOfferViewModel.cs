/*
 * Fetches current club offers from App.ClubService and keeps the flat list in OfferList and a
 * grouped copy in GroupedOffers. NoData is set when nothing comes back. Each load sets NoData
 * first and then rebuilds the groups from the fresh list, so both views of the data change
 * together. The load is skipped while IsBusy is set and shows an alert instead of fetching when
 * offline.
 */
using CLUBAPP.Extensions;
using CLUBAPP.Models;
using CLUBAPP.Services;
using MvvmHelpers;
using System.Windows.Input;
using System.Net.Http.Json;

namespace CLUBAPP.ViewModels
{
    public class ClubOfferViewModel : BaseViewModel
    {
        private bool _NoData;
        private ICommand forceRefreshCommand;
        private ICommand loadEventsCommand;

        public ObservableRangeCollection<ClubOffersApp> OfferList { get; } = new();
        public ObservableRangeCollection<Grouping<string, ClubOffersApp>> GroupedOffers { get; } = new();

        public ClubOfferViewModel() : base()
        {
            Title = "Current Offers";
        }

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

        /// <summary>
        /// Grouping is done by the GroupByDate extension over OfferList. Call this only after
        /// OfferList has been replaced, because nothing else updates GroupedOffers.
        /// </summary>
        void SortOffers()
        {
            GroupedOffers.ReplaceRange(OfferList.GroupByDate());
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
            await ExecuteLoadOffersAsync(force: true);
        }

        public ICommand LoadEventsCommand
        {
            get
            {
                return loadEventsCommand ??= new Command<bool>(async (force) => await ExecuteLoadOffersAsync(force: force));
            }
        }

        private async Task<bool> ExecuteLoadOffersAsync(bool force = false)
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

                OfferList.ReplaceRange(await App.ClubService.GetClubOfferListFull());
                // OfferList is never null, so an empty result on its own sets NoData.
                if(OfferList != null && OfferList.Count > 0)
                {
                    NoData = false;
                }
                else
                {
                    NoData = true;
                }
                // Runs for an empty result as well, so GroupedOffers is always rebuilt from
                // whatever OfferList now holds.
                SortOffers();
            }
            catch (Exception) { }
            finally
            {
                IsBusy = false;
            }
            // Returns true after any attempted load, even if the fetch threw. In that case
            // OfferList, GroupedOffers and NoData keep their previous values.
            return true;
        }
        /// <summary>
        /// Only NetworkAccess.Internet counts as online.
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
