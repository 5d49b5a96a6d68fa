/*
 * Loads the managing committee from App.ClubService and exposes it both flat in Committee and
 * grouped by designation in CommitteeGrouped. Each load replaces Committee and then regroups it.
 * No connectivity check is made, and IsBusy is cleared on both the success path and the exception
 * path.
 */
using System.Windows.Input;
using MvvmHelpers;
using CLUBAPP.Models;
using CLUBAPP.Services;
using CLUBAPP.Extensions;
using System.Linq;
using System.Net.Http.Json;

namespace CLUBAPP.ViewModels
{
    public class CommiteeViewModel : BaseViewModel
    {
        CommitteeMember selectedEvent;
        private ICommand forceRefreshCommand;
        private ICommand loadCommitteeCommand;

        public ObservableRangeCollection<CommitteeMember> Committee { get; } = new();
        public ObservableRangeCollection<Grouping<string, CommitteeMember>> CommitteeGrouped { get; } = new();

        public CommiteeViewModel() : base()
        {
            Title = "Managing Committee";
        }
        /// <summary>
        /// Setting a non-null member notifies, then at once sets the property back to null. That
        /// second set notifies again and stops at the null check. The selection therefore never
        /// stays set, and choosing the same member again still counts as a change.
        /// </summary>
        public CommitteeMember SelectedEvent
        {
            get => selectedEvent;
            set
            {
                selectedEvent = value;
                OnPropertyChanged(nameof(SelectedEvent));
                if (selectedEvent == null)
                    return;
                SelectedEvent = null;
            }
        }

        /// <summary>
        /// Members are sorted by Seq before grouping. GroupBy keeps keys in first-seen order and
        /// keeps source order inside each group. For example, Seq 1 (key A), 2 (B) and 3 (A) give
        /// A: 1, 3, then B: 2.
        /// </summary>
        void SortCommiteeList()
        {
            var grouped = Committee
                .OrderBy(e => e.Seq)
                .GroupBy(e => e.DesignationSort)
                .Select(eventGroup => new Grouping<string, CommitteeMember>(eventGroup.Key, eventGroup));

            CommitteeGrouped.ReplaceRange(grouped);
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
            await ExecuteLoadCommitteeAsync(force: true);
        }

        public ICommand LoadCommitteeCommand
        {
            get
            {
                return loadCommitteeCommand ??= new Command<bool>(async (force) => await ExecuteLoadCommitteeAsync(force: false));
            }
        }

        /// <summary>
        /// Returns false only when a load is already running and true otherwise. If the fetch
        /// throws, Committee and CommitteeGrouped keep their previous contents.
        /// </summary>
        private async Task<bool> ExecuteLoadCommitteeAsync(bool force = false)
        {
            if (IsBusy)
                return false;

            try
            {
                IsBusy = true;
                Committee.ReplaceRange(await App.ClubService.GetCommitteeList());
                SortCommiteeList();

                IsBusy = false;
            }
            catch (Exception)
            {
                IsBusy = false;
            }
            return true;
        }
    }
}
