/*
 * Loads the club's active announcements from App.ClubService into the bound Announcement
 * collection. ForceRefreshCommand and LoadEventsCommand are each created once, when first read,
 * and both call ExecuteLoadEventsAsync. That method ignores a call made while IsBusy is set.
 */
using MvvmHelpers;
using CLUBAPP.Models;
using System.Windows.Input;

namespace CLUBAPP.ViewModels;

public class ClubAnnouncementsViewModel : BaseViewModel
{
    private ICommand forceRefreshCommand;
    private ICommand loadEventsCommand;
    public ClubAnnouncementsViewModel()
    {
        Title = "Announcements";
    }

    public ObservableRangeCollection<Announcements> Announcement { get; } = new ObservableRangeCollection<Announcements>();

    public ICommand ForceRefreshCommand
    {
        get
        {
            return forceRefreshCommand ??
                   (forceRefreshCommand = new Command(async () => await ExecuteForceRefreshCommandAsync()));
        }
    }

    async Task ExecuteForceRefreshCommandAsync()
    {
        await ExecuteLoadEventsAsync(true);
    }

    public ICommand LoadEventsCommand
    {
        get
        {
            return loadEventsCommand ?? (loadEventsCommand = new Command<bool>(async (f) => await ExecuteLoadEventsAsync()));
        }
    }

    /// <summary>
    /// Returns false only when a load is already running. If the service call throws, the error is
    /// dropped, the previous list stays, and the method still returns true.
    /// </summary>
    private async Task<bool> ExecuteLoadEventsAsync(bool force = false)
    {
        if (IsBusy)
        {
            return false;
        }

        try
        {
            IsBusy = true;

            // ReplaceRange swaps in the whole result in one update instead of adding items one at
            // a time.
            Announcement.ReplaceRange(await App.ClubService.GetActiveAnnouncements());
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
}
