/*
 * Loads the club's member list from the service, keeps it in MemberList, and exposes a grouped or
 * name-filtered view of it in GroupedMembers for binding. Both load commands run
 * ExecuteLoadListAsync, which checks busy state and connectivity, fetches the list, replaces
 * MemberList, sets NoData and regroups. The search command reads the bound Term and rebuilds
 * GroupedMembers from the already loaded MemberList, so it shows nothing until a load has
 * succeeded. IsBusy is shared by loading and searching, so a search is ignored while a fetch is
 * replacing the list.
 */
using CLUBAPP.Extensions;
using CLUBAPP.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CLUBAPP.ViewModels
{
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Networking;
    using CLUBAPP;
    using System.Windows.Input;
    using MvvmHelpers;

    public class MemberListViewModel : BaseViewModel
    {
        bool noData;
        string term;
        ICommand forceRefreshCommand;
        ICommand loadEventsCommand;
        ICommand searchMemCommand;

        /// <summary>
        /// Raw members from the last successful load; the source for every grouping and search.
        /// </summary>
        public ObservableRangeCollection<MemberData> MemberList { get; } = new ObservableRangeCollection<MemberData>();

        /// <summary>
        /// View bound by the UI, rebuilt wholesale by SortDirectory or SearchDirectory rather than
        /// edited in place.
        /// </summary>
        public ObservableRangeCollection<Grouping<string, MemberData>> GroupedMembers { get; } = new ObservableRangeCollection<Grouping<string, MemberData>>();

        public MemberListViewModel()
        {
            Title = "Members Directory";
            Term = "";
        }

        public bool NoData
        {
            get => noData;
            set
            {
                SetProperty(ref noData, value);
            }
        }

        public string Term
        {
            get => term;
            set
            {
                SetProperty(ref term, value);
            }
        }

        void SortDirectory()
        {
            GroupedMembers.ReplaceRange(MemberListExtension.GroupByMName(MemberList));
        }

        void SearchDirectory(string term)
        {
            GroupedMembers.ReplaceRange(MemberListExtension.SearchByMName(MemberList, term, ""));
        }

        public ICommand ForceRefreshCommand
        {
            get
            {
                // Created on first access and cached, so bindings always get the same command
                // instance.
                return forceRefreshCommand ?? (forceRefreshCommand = new Command(async () => await ExecuteForceRefreshCommandAsync()));
            }
        }

        async Task ExecuteForceRefreshCommandAsync()
        {
            await ExecuteLoadListAsync(true);
        }

        public ICommand LoadEventsCommand
        {
            get
            {
                return loadEventsCommand ?? (loadEventsCommand = new Command<bool>(async (bool f) => await ExecuteLoadListAsync(f)));
            }
        }

        async Task<bool> ExecuteLoadListAsync(bool force = false)
        {
            // Returns false without fetching while a load is running, so repeated taps don't start
            // overlapping loads.
            if (IsBusy)
                return false;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                return false;
            }

            try
            {
                // Cleared before the fetch so an earlier empty result is not shown while loading.
                NoData = false;
                IsBusy = true;
                List<MemberData> members = await App.ClubService.GetMemberList("");
                MemberList.ReplaceRange(members);
                if (MemberList != null && MemberList.Count > 0)
                {
                    NoData = false;
                }
                else
                {
                    NoData = true;
                }
                SortDirectory();
            }
            catch (Exception)
            {
                // The finally block still resets IsBusy after this return, so the user can retry.
                await Shell.Current.DisplayAlert("Alert", "Unable to load members. Please try again.", "OK");
                return false;
            }
            finally
            {
                IsBusy = false;
            }
            return true;
        }

        public ICommand SearchMemCommand
        {
            get
            {
                return searchMemCommand ?? (searchMemCommand = new Command(() => SearchMemList()));
            }
        }

        void SearchMemList()
        {
            if (IsBusy)
                return;

            // Search only filters loaded data; with nothing loaded the view is left unchanged.
            if (MemberList.Count <= 0)
                return;

            try
            {
                // An empty term restores the full grouped directory, e.g. after the user clears a
                // search for "Sm".
                if (!string.IsNullOrEmpty(Term))
                {
                    SearchDirectory(Term);
                }
                else
                {
                    SortDirectory();
                }
            }
            catch (Exception)
            {
            }
        }

        public bool isConnection()
        {
            // Only full internet access counts; MAUI states such as ConstrainedInternet or Local
            // are treated as no connection.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                return false;
            return true;
        }
    }
}
