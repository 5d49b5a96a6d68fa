/*
 * Loads a list of club documents from App.ClubService into DocList for display, through
 * LoadDocumentsCommand, which the constructor creates. A load is skipped while IsBusy is set or
 * when NetworkAccess is not Internet, and an exception leaves DocList with its previous contents.
 */
using CLUBAPP.Data;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmHelpers;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
namespace CLUBAPP.ViewModels
{
    public class SCWaitingListDocsViewModel : BaseViewModel

    {
        #region Properties

        public ObservableRangeCollection<ClubDocs> DocList { get; } = new ObservableRangeCollection<ClubDocs>();

        public SCWaitingListDocsViewModel()
        {
            Title = "Dornevia Waiting List";
            LoadDocumentsCommand = new Command(async () => await ExecuteLoadDocuments());

        }
        #endregion


        #region Command Properties
        public ICommand LoadDocumentsCommand { get; }
        #endregion

        #region Helper methods
        private async Task ExecuteLoadDocuments()
        {
            if (IsBusy)
                return;

            // The connection check comes before IsBusy is set, so returning here leaves IsBusy
            // untouched.
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return;
            }

            try
            {
                IsBusy = true;
                List<ClubDocs> LstDocs = await App.ClubService.GetSCWaitingList();
                // Either branch leaves DocList holding just the fetched documents, since AddRange
                // runs only on an empty list.
                if (DocList.Count > 0)
                {
                    DocList.ReplaceRange(LstDocs);
                }
                else
                {
                    DocList.AddRange(LstDocs);
                }

            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }


        /// <summary>
        /// Only NetworkAccess.Internet counts as connected; constrained, local-only, absent or
        /// unknown access all return false.
        /// </summary>
        public bool isConnection()
        {
            if (Microsoft.Maui.Networking.Connectivity.NetworkAccess != Microsoft.Maui.Networking.NetworkAccess.Internet)
            {
                return false;
            }

            return true;
        }
        #endregion
    }
}
