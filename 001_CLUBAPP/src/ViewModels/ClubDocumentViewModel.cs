/*
 * Loads the club's circulars into DocList for binding and sets NoData when nothing was returned.
 * ForceRefreshCommand and LoadDocumentsCommand both end in the same ExecuteLoadDocuments. IsBusy
 * prevents overlapping loads.
 */
using System.Windows.Input;
using CLUBAPP.Models;
using MvvmHelpers;
using Microsoft.Maui.Networking;

namespace CLUBAPP.ViewModels
{
    public class ClubDocumentViewModel : BaseViewModel
    {
        #region Variables

        /// <summary>
        /// Backs NoData, which the view can bind to show an empty state.
        /// </summary>
        bool _NoData;

        ICommand forceRefreshCommand;
        ICommand loadDocumentsCommand;

        #endregion Variables

        #region Constructors

        public ClubDocumentViewModel()
        {
            Title = "Circulars";
        }

        #endregion Constructors

        #region Properties

        public ObservableRangeCollection<ClubDocs> DocList { get; } = new ObservableRangeCollection<ClubDocs>();

        public bool NoData { get { return _NoData; } set { SetProperty(ref _NoData, value); } }

        #endregion Properties


        #region Commands

        public ICommand ForceRefreshCommand => forceRefreshCommand ?? (forceRefreshCommand = new Command(async () => await ExecuteForceRefreshCommandAsync()));
        /// <summary>
        /// Refresh takes the same path as the normal load, with no different fetch.
        /// </summary>
        private async Task ExecuteForceRefreshCommandAsync()
        {
            await ExecuteLoadDocuments();
        }

        public ICommand LoadDocumentsCommand => loadDocumentsCommand ?? (loadDocumentsCommand = new Command(async () => await ExecuteLoadDocuments()));

        // Load Documents
        private async Task ExecuteLoadDocuments()
        {
            if (IsBusy) return;

            // The connectivity check comes before IsBusy is set, so the offline alert leaves
            // IsBusy untouched.
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return;
            }

            try
            {
                // Reset so that the empty state is hidden while loading.
                NoData = false;
                IsBusy = true;

                // If this call throws, the catch below drops the exception, DocList keeps its
                // previous items and NoData stays false.
                List<ClubDocs> documents = await App.ClubService.GetClubDocumets();
                // Either branch leaves DocList holding exactly the returned documents.
                if (DocList.Count > 0)
                {
                    DocList.ReplaceRange(documents);
                }
                else
                {
                    DocList.AddRange(documents);
                }

                // For example, if the service returns 0 documents, DocList.Count is 0 and NoData
                // becomes true.
                if (DocList != null && DocList.Count > 0) NoData = false;
                else NoData = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        public bool isConnection()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return false;
            return true;
        }

        #endregion Commands
    }
}
