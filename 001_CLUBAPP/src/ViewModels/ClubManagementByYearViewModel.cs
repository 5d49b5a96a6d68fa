/*
 * Shows a committee member list that has already been fetched for one committee year, with that
 * year as the subtitle. Nothing is loaded here: the caller passes the list and the year to the
 * constructor. CommitteeYear, _Subtitle and SelectedEvent each raise a change notification when
 * set.
 */
using CLUBAPP.Models;
using CLUBAPP.Services;
using MvvmHelpers;
using System.Collections.Generic;
using System.Net.Http.Json;
using static System.Net.Mime.MediaTypeNames;

namespace CLUBAPP.ViewModels
{
    public class ClubManagementByYearViewModel : BaseViewModel
    {
        private string _CommitteeYear;
        private string _subtitle;
        CommitteeMember selectedEvent;

        public ObservableRangeCollection<CommitteeMember> Committee { get; } = new();

        public ClubManagementByYearViewModel(List<CommitteeMember> list,string committeeyear) : base()
        {
            Title = "Managing Committee";
         
            Committee.ReplaceRange(list);
            // Committee is never null, so this tests only the count. With an empty list,
            // CommitteeYear and _Subtitle stay null.
            if (Committee != null && Committee.Count > 0)
            {
                this.CommitteeYear = committeeyear;
                _Subtitle = CommitteeYear;
            }
        }
        public CommitteeMember SelectedEvent
        {
            get => selectedEvent;
            set
            {
                selectedEvent = value;
                OnPropertyChanged(nameof(SelectedEvent));
            }
        }

        public string CommitteeYear
        {
            get => _CommitteeYear;
            set
            {
                _CommitteeYear = value;
                OnPropertyChanged(nameof(CommitteeYear));
            }
        }
        public string _Subtitle
        {
            get => _subtitle;
            set
            {
                _subtitle = value;
                OnPropertyChanged(nameof(_Subtitle));
            }
        }
    }
}
