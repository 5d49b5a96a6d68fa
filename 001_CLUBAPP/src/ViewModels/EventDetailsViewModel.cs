/*
 * Holds one club event for a details page. The constructor takes the event to show,
 * LoadEventDetailsCommand fetches it again from the club service by EventId, and ReminderCommand
 * flips the IsReminderSet flag.
 */
using System.Windows.Input;
using CLUBAPP.Models;
using MvvmHelpers;
using System;

namespace CLUBAPP.ViewModels;
public class EventDetailsViewModel : BaseViewModel
{
    public EventDetailsViewModel(ClubEventDet ev)
    {
        Title = "Event Details";
        Event = ev;
    }

    string eventId;
    public string EventId
    {
        get => eventId;
        set => SetProperty(ref eventId, value);
    }

    ClubEventDet _event;
    public ClubEventDet Event { get => _event; set => SetProperty(ref _event, value); }

    bool isReminderSet;
    public bool IsReminderSet
    {
        get => isReminderSet;
        set => SetProperty(ref isReminderSet, value);
    }

    ICommand loadEventDetailsCommand;
    public ICommand LoadEventDetailsCommand =>
                loadEventDetailsCommand ?? (loadEventDetailsCommand = new Command<bool>(async (f) => await ExecuteLoadEventsAsync()));

    /// <summary>
    /// Returns false at once if a load is running. EventId must be set before the command runs,
    /// since it is the only key sent to GetClubEvent. A failed call leaves Event as it was and
    /// still returns true.
    /// </summary>
    async Task<bool> ExecuteLoadEventsAsync(bool force = false)
    {
        if (IsBusy)
            return false;
        try
        {
            IsBusy = true;
            Event = await App.ClubService.GetClubEvent(EventId);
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

    ICommand reminderCommand;
    public ICommand ReminderCommand =>
        reminderCommand ?? (reminderCommand = new Command(async () => await ExecuteReminderCommandAsync()));

    /// <summary>
    /// Only toggles IsReminderSet; nothing here schedules or stores a reminder.
    /// </summary>
    async Task ExecuteReminderCommandAsync()
    {
        if (!IsReminderSet)
        {
            IsReminderSet = true;
        }
        else
        {
            IsReminderSet = false;
        }
    }
}
