/*
 * Loads the club's event list and splits it for display. Each load fetches all events, sorts them
 * into upcoming and past by end date, and regroups both lists for the view. LoadEventsCommand and
 * ForceRefreshCommand share ExecuteLoadEventsAsync. The IsBusy flag makes a load or detail fetch
 * return early while another is running. NoData tells the view when there is nothing to show.
 */
using CLUBAPP.Extensions;
using CLUBAPP.Models;
using MvvmHelpers;
using System.Windows.Input;
using System;

namespace CLUBAPP.ViewModels;

public class EventsViewModel : BaseViewModel
{
    public EventsViewModel()
    {
        Title = "Events";
    }

    public ObservableRangeCollection<ClubEventList> AllEvents { get; } = new ObservableRangeCollection<ClubEventList>();
    public ObservableRangeCollection<ClubEventList> UpcomingEvents { get; } = new ObservableRangeCollection<ClubEventList>();
    public ObservableRangeCollection<ClubEventList> PastEvents { get; } = new ObservableRangeCollection<ClubEventList>();
    public ObservableRangeCollection<Grouping<string, ClubEventList>> UpcomingEventsGrouped { get; } = new ObservableRangeCollection<Grouping<string, ClubEventList>> { };
    public ObservableRangeCollection<Grouping<string, ClubEventList>> PastEventsGrouped { get; } = new ObservableRangeCollection<Grouping<string, ClubEventList>> { };

    bool _NoData;
    public bool NoData
    {
        set
        {
            SetProperty(ref _NoData, value);
        }
        get => _NoData;
    }


    ClubEventList selectedEvent;
    public ClubEventList SelectedEvent
    {
        set
        {
            // Unlike SetProperty, this raises the change notification on every set, even when the
            // same event is assigned again.
            selectedEvent = value;
            OnPropertyChanged("SelectedEvent");
        }
        get => selectedEvent;
    }

    /// <summary>
    /// Must run after UpcomingEvents and PastEvents are filled. It rebuilds the grouped lists with
    /// GroupByDate for upcoming events and GroupByDateDesc for past ones.
    /// </summary>
    void SortEvents()
    {
        UpcomingEventsGrouped.ReplaceRange(UpcomingEvents.GroupByDate());
        PastEventsGrouped.ReplaceRange(PastEvents.GroupByDateDesc());
    }

    ICommand forceRefreshCommand;
    public ICommand ForceRefreshCommand =>
        forceRefreshCommand ?? (forceRefreshCommand = new Command(async () => await ExecuteForceRefreshCommandAsync()));

    async Task ExecuteForceRefreshCommandAsync()
    {
        await ExecuteLoadEventsAsync(true);
    }

    ICommand loadEventsCommand;
    public ICommand LoadEventsCommand =>
                loadEventsCommand ?? (loadEventsCommand = new Command<bool>(async (f) => await ExecuteLoadEventsAsync()));

    async Task<bool> ExecuteLoadEventsAsync(bool force = false)
    {
        if (IsBusy)
            return false;
        try
        {
            NoData = false;
            IsBusy = true;
            var today = DateTime.Now.Date;
            AllEvents.ReplaceRange(await App.ClubService.GetClubEventsList());
            if (AllEvents != null && AllEvents.Count() > 0)
            {
                NoData = false;
                // Only the date parts are compared, so an event stays upcoming through its whole
                // ToDt day. An event ending today is upcoming, and one that ended yesterday is
                // past.
                UpcomingEvents.ReplaceRange(AllEvents.Where(x => Convert.ToDateTime(x.ToDt).Date >= today).ToList());
                PastEvents.ReplaceRange(AllEvents.Where(x => Convert.ToDateTime(x.ToDt).Date < today).ToList());
            }
            else
            {
                NoData = true;
            }
            SortEvents();
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(ex);
            // Any failure, including a ToDt that Convert.ToDateTime cannot parse, empties every
            // list and regroups them, sets NoData, and returns false.
            AllEvents.Clear();
            UpcomingEvents.Clear();
            PastEvents.Clear();
            SortEvents();
            NoData = true;
            return false;
        }
        finally
        {
            IsBusy = false;
        }
        return true;
    }

    /// <summary>
    /// Returns a new empty ClubEventDet, without calling the service, if a load is running. A
    /// failed call also returns that empty object.
    /// </summary>
    public async Task<ClubEventDet> GetEventDetailAsync(string EventId)
    {
        ClubEventDet EventDet = new ClubEventDet();
        if (IsBusy)
            return EventDet;
        try
        {
            IsBusy = true;
            EventDet = await App.ClubService.GetClubEvent(EventId);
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
}
