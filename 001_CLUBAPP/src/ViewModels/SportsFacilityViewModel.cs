/*
 * Loads the club's sports facility list and fetches a single facility's details through
 * App.ClubService. Both commands call the same list loader. IsBusy is shared with
 * GetFacilityDetailAsync, so a detail request made during a list load returns at once with an
 * empty ClubFacility. Errors from the service are caught and dropped.
 */
using System;
using System.Runtime;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using CLUBAPP;
using CLUBAPP.Data;
using CLUBAPP.Models;
using CLUBAPP.Helpers;
using MvvmHelpers;
using CommunityToolkit.Maui;
using Microsoft.Maui.ApplicationModel.Communication;


namespace CLUBAPP.ViewModels
{
    public class SportsFacilityViewModel : BaseViewModel
    {
        ClubFacility selectedEvent;
        public ObservableRangeCollection<ClubFacility> FacilityList { get; } = new ObservableRangeCollection<ClubFacility>();
        public SportsFacilityViewModel()
        {
            Title = "Sport Facilities";
        }
        ICommand forceRefreshCommand;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the same facility is
        /// set again.
        /// </summary>
        public ClubFacility SelectedEvent
        {
            get { return selectedEvent; }
            set
            {
                selectedEvent = value;
                OnPropertyChanged(nameof(SelectedEvent));
            }
        }
        public ICommand ForceRefreshCommand => forceRefreshCommand ?? (forceRefreshCommand = new Command(async () => await ExecuteForceRefreshCommandAsync()));

        async Task ExecuteForceRefreshCommandAsync()
        {
            await ExecuteLoadFacilityAsync(true);
        }
        ICommand loadEventsCommand;
        public ICommand LoadEventsCommand => loadEventsCommand ?? (loadEventsCommand = new Command<bool>(async (f) => await ExecuteLoadFacilityAsync(false)));
        /// <summary>
        /// Returns false when a load is already running or there is no Internet, and alerts the
        /// user only in the second case. On success the whole list is replaced in one step. After a
        /// caught error the old list stays.
        /// </summary>
        async Task<bool> ExecuteLoadFacilityAsync(bool force = false)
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
                FacilityList.ReplaceRange(await App.ClubService.GetSportsFacilityList());
            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;
            }
            return true;
        }

        /// <summary>
        /// There is no connectivity check here. When busy or on any error it returns a new, empty
        /// ClubFacility rather than null, so callers cannot tell a failure from an empty result.
        /// </summary>
        public async Task<ClubFacility> GetFacilityDetailAsync(string Id)
        {
            ClubFacility EventDet = new ClubFacility();
            if (IsBusy)
                return EventDet;
            try
            {
                IsBusy = true;
                EventDet = await App.ClubService.GetSportsFacilityDetail(Id);
            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;
            }
            return EventDet;
        }

        /// <summary>
        /// Only NetworkAccess.Internet counts as connected.
        /// </summary>
        public bool isConnection()
        {
            NetworkAccess accessType = Microsoft.Maui.Networking.Connectivity.NetworkAccess;

            if (accessType != NetworkAccess.Internet)
                return false;
            return true;
        }
    }
}
