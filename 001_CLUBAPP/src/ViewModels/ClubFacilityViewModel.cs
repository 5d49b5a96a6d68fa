/*
 * Lists club facilities and fetches one facility's details through App.ClubService.
 * ForceRefreshCommand and LoadEventsCommand both run ExecuteLoadFacilityAsync. That method checks
 * IsBusy, then connectivity, then replaces FacilityList in one range update.
 * GetFacilityDetailAsync uses the same IsBusy flag, so a detail request made during a list load
 * returns an empty ClubFacility.
 */
using System.Windows.Input;
using MvvmHelpers;
using CLUBAPP.Models;

namespace CLUBAPP.ViewModels;

public class ClubFacilityViewModel : BaseViewModel
{
    private ClubFacility? selectedEvent;
    private ICommand forceRefreshCommand;
    private ICommand loadEventsCommand;
    /// <summary>
    /// A new Command is built on each read of this property. Its string parameter is passed to
    /// Launcher.OpenAsync.
    /// </summary>
    public ICommand OpenWebsiteCommand { get => new Command<string>(async (string url) => await Launcher.OpenAsync(url)); }
    public ClubFacilityViewModel()
    {
        Title = "Services";
    }
    public ObservableRangeCollection<ClubFacility> FacilityList { get; } = new ObservableRangeCollection<ClubFacility>();
    public ClubFacility? SelectedEvent
    {
        get => selectedEvent;
        // Raises PropertyChanged on every set, even when the value is the same.
        set
        {
            selectedEvent = value;
            OnPropertyChanged();
        }
    }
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
        await ExecuteLoadFacilityAsync(true);
    }
    public ICommand LoadEventsCommand
    {
        get
        {
            return loadEventsCommand ?? (loadEventsCommand = new Command<bool>(async (f) => await ExecuteLoadFacilityAsync()));
        }
    }
    /// <summary>
    /// Returns false and does nothing when a load is running. When offline it shows an alert and
    /// returns false. If the service call throws, the list stays unchanged and the method returns
    /// true.
    /// </summary>
    private async Task<bool> ExecuteLoadFacilityAsync(bool force = false)
    {
        if (IsBusy)
        {
            return false;
        }
        if (!isConnection())
        {
            await Shell.Current.DisplayAlert("Alert!", "Please check Internet connection!", "OK");
            return false;
        }
        try
        {
            IsBusy = true;
            FacilityList.ReplaceRange(await App.ClubService.GetClubFacilityList());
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
    /// Starts with a new empty ClubFacility. That object is what the caller gets when IsBusy is
    /// already set or when the service call throws.
    /// </summary>
    public async Task<ClubFacility> GetFacilityDetailAsync(string Id)
    {
        ClubFacility EventDet = new ClubFacility();
        if (IsBusy)
        {
            return EventDet;
        }
        try
        {
            IsBusy = true;
            EventDet = await App.ClubService.GetClubFacilityDet(Id);
        }
        catch (Exception)
        {
        }
        finally
        {
            IsBusy = false;
        }
        return EventDet;
    }
    /// <summary>
    /// True only when NetworkAccess reports Internet.
    /// </summary>
    public bool isConnection()
    {
        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
        {
            return false;
        }
        else
            return true;
    }
}
