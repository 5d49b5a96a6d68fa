/*
 * Fetches the details of one club facility by its id and exposes them as Facility for binding. The
 * constructor's flag decides which ClubService call the loader uses. LoadEventDetailsCommand
 * passes its bool parameter to ExecuteLoadEventsAsync, which is guarded by IsBusy and a
 * connectivity check.
 */
using System.Windows.Input;
using CLUBAPP.Models;
using MvvmHelpers;
using Microsoft.Maui.Networking;

namespace CLUBAPP.ViewModels
{
    public class ClubFacilityDetailViewModel : BaseViewModel
    {
        #region Variables

        string facilityId;

        /// <summary>
        /// Set only in the constructor, so a view model always fetches through one kind of call.
        /// </summary>
        bool isSports;

        ClubFacility _Facility;

        ICommand loadEventDetailsCommand;

        #endregion Variables

        #region Constructors

        /// <summary>A sports facility (sports true) is fetched with the sports facilities' own call.</summary>
        public ClubFacilityDetailViewModel(string id, bool sports = false)
        {
            Title = "Facility Details";
            FacilityId = id;
            isSports = sports;

            // Gives bindings a non-null object before the load completes.
            Facility = new ClubFacility();
        }

        #endregion Constructors

        #region Properties

        public string FacilityId { get { return facilityId; } set { SetProperty(ref facilityId, value); } }

        public ClubFacility Facility { get { return _Facility; } set { SetProperty(ref _Facility, value); } }

        #endregion Properties


        #region Commands

        /// <summary>
        /// Command&lt;bool&gt; expects the command parameter to be a bool.
        /// </summary>
        public ICommand LoadEventDetailsCommand => loadEventDetailsCommand ?? (loadEventDetailsCommand = new Command<bool>(async (bool f) => await ExecuteLoadEventsAsync(f)));

        #endregion Commands

        #region Functions

        async Task<bool> ExecuteLoadEventsAsync(bool force = false)
        {
            // Returns false when busy or offline, and true after any attempt, even one whose fetch
            // threw.
            if (IsBusy) return false;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            try
            {
                IsBusy = true;

                // If the fetch throws, the exception is dropped and Facility keeps its previous
                // value.
                Facility = isSports ? await App.ClubService.GetSportsFacilityDetail(FacilityId) : await App.ClubService.GetClubFacilityDet(FacilityId);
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
        /// True only for full Internet access; ConstrainedInternet and Local count as offline.
        /// </summary>
        public bool isConnection()
        {
            NetworkAccess networkAccess = Connectivity.NetworkAccess;

            if (networkAccess != NetworkAccess.Internet)
                return false;

            return true;
        }

        #endregion Functions
    }
}
