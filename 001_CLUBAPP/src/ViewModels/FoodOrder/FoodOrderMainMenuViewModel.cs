/*
 * Drives the food order main menu: the option labels, the current and minimum order dates, and the
 * event and session lists shown in popups. LoadFoodOrderSetupCommand fetches the order setup,
 * whose order type rewrites the takeaway label, and the server date, which replaces the device
 * date set in the constructor. LoadEventListCommand and LoadSessionListCommand fetch their lists
 * and open the matching popup when rows come back. Two flag pairs coordinate loads: the setup load
 * sets both IsBusy and IsLoadingItems, while list loads set only IsLoadingItems and refuse to
 * start while either flag is set.
 */
using CLUBAPP.Models.FoodOrder;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace CLUBAPP.ViewModels.FoodOrder;

public class FoodOrderMainMenuViewModel : BaseViewModelNew
{
    Command backButtonCommand;
    /// <summary>
    /// These auto-properties hold the default menu labels. Writing them directly raises no change
    /// notification; only the PascalCase wrappers below notify.
    /// </summary>
    public string inCampus { get; set; } = "Dine-In";
    public string takeAway { get; set; } = "Takeaway";
    public string miniParty { get; set; } = "Bulk Booking (Request)";
    public string advanceBooking { get; set; } = "Event Booking";
    /// <summary>
    /// PreviousOrder is a plain field with no wrapper property and no change notification.
    /// </summary>
    public string PreviousOrder = "My Orders";

    ObservableCollection<FoodOrderEvent> eventList;
    ObservableCollection<FoodOrderSession> sessionList;

    bool isBusy;
    /// <summary>
    /// Both negated flags start true, so controls bound to them are enabled before any load runs.
    /// </summary>
    bool isNotBusy = true;
    bool isLoadingItems;
    bool isNotLoadingItems = true;
    bool popupEventList;
    bool popupSessionList;
    Command openEventPopupCommand;
    Command closeEventPopupCommand;
    Command openSessionPopupCommand;
    Command closeSessionPopupCommand;

    string curDate;
    DateTime minDate;

    Command loadEventListCommand;
    Command loadSessionListCommand;
    
    FoodOrderSetup orderSetup { get; set; }
    public ICommand LoadFoodOrderSetupCommand => loadFoodOrderSetupCommand ?? (loadFoodOrderSetupCommand = new Command<bool>(async (f) => await ExecuteLoadFoodOrderSetupAsync()));
    ICommand loadFoodOrderSetupCommand;

    public FoodOrderMainMenuViewModel()
    {
        // Device clock values fill the dates until ExecuteLoadFoodOrderSetupAsync replaces them
        // with the server date. CurDate holds the day as yyyy-MM-dd text, and MinDate holds the
        // same day at midnight as a DateTime.
        CurDate = DateTime.Now.ToString("yyyy-MM-dd");
        MinDate = DateTime.Now.Date;
    }

    public string CurDate
    {
        get { return curDate; }
        set
        {
            curDate = value; NotifyPropertyChanged(nameof(CurDate));
        }
    }

    public DateTime MinDate
    {
        get { return minDate; }
        set
        {
            minDate = value;
            NotifyPropertyChanged(nameof(MinDate));
        }
    }

    public string TakeAway
    {
        get { return takeAway; }
        set { takeAway = value; NotifyPropertyChanged(nameof(TakeAway)); }
    }

    public string InCampus
    {
        get { return inCampus; }
        set { inCampus = value; NotifyPropertyChanged(nameof(InCampus)); }
    }

    public string MiniParty
    {
        get { return miniParty; }
        set { miniParty = value; NotifyPropertyChanged(nameof(MiniParty)); }
    }

    public string AdvanceBooking
    {
        get { return advanceBooking; }
        set { advanceBooking = value; NotifyPropertyChanged(nameof(AdvanceBooking)); }
    }

    public FoodOrderSetup OrderSetup
    {
        get { return orderSetup; }
        set
        {
            // Assigning null still raises the change notification but skips the label update, so
            // TakeAway keeps its previous text.
            orderSetup = value;
            NotifyPropertyChanged(nameof(OrderSetup));

            //TakeAway
            if (orderSetup != null)
            {
                // The order type is compared after upper-casing and trimming, so " td" maps to
                // "Takeaway & Delivery" and "d" maps to "Food Delivery"; any other code falls back
                // to "Takeaway".
                if (orderSetup.OrderType.ToUpper().Trim() == "TD")
                    TakeAway = "Takeaway & Delivery";
                else if (orderSetup.OrderType.ToUpper().Trim() == "D")   //Delivery
                    TakeAway = "Food Delivery";
                else
                    TakeAway = "Takeaway";
            }
        }
    }

    public bool IsBusy
    {
        get { return isBusy; }
        set
        {
            isBusy = value;
            // Like IsLoadingItems below, the setter updates the negated flag before notifying its
            // own change.
            IsNotBusy = !isBusy;
            NotifyPropertyChanged(nameof(IsBusy));
        }
    }

    public bool IsNotBusy
    {
        get { return isNotBusy; }
        set { isNotBusy = value; NotifyPropertyChanged(nameof(IsNotBusy)); }
    }

    public bool IsLoadingItems
    {
        get { return isLoadingItems; }
        set
        {
            isLoadingItems = value;
            IsNotLoadingItems = !isLoadingItems;
            NotifyPropertyChanged(nameof(IsLoadingItems));
        }
    }

    public bool IsNotLoadingItems
    {
        get { return isNotLoadingItems; }
        set { isNotLoadingItems = value; NotifyPropertyChanged(nameof(IsNotLoadingItems)); }
    }

    public bool PopupEventList
    {
        get { return popupEventList; }
        set { popupEventList = value; NotifyPropertyChanged(nameof(PopupEventList)); }
    }

    public bool PopupSessionList
    {
        get { return popupSessionList; }
        set { popupSessionList = value; NotifyPropertyChanged(nameof(PopupSessionList)); }
    }

    public ObservableCollection<FoodOrderEvent> EventList
    {
        get { return eventList; }
        set { eventList = value; NotifyPropertyChanged(nameof(EventList)); }
    }

    public ObservableCollection<FoodOrderSession> SessionList
    {
        get { return sessionList; }
        set { sessionList = value; NotifyPropertyChanged(nameof(SessionList)); }
    }

    public Command BackButtonCommand
    {
        get { return backButtonCommand ?? (backButtonCommand = new Command(BackButtonClicked)); }
    }

    public Command OpenEventPopupCommand
    {
        get { return openEventPopupCommand ?? (openEventPopupCommand = new Command(OpenEventPopup)); }
    }

    public Command CloseEventPopupCommand
    {
        get { return closeEventPopupCommand ?? (closeEventPopupCommand = new Command(CloseEventPopup)); }
    }

    public Command OpenSessionPopupCommand
    {
        get { return openSessionPopupCommand ?? (openSessionPopupCommand = new Command(OpenSessionPopup)); }
    }

    public Command CloseSessionPopupCommand
    {
        get { return closeSessionPopupCommand ?? (closeSessionPopupCommand = new Command(CloseSessionPopup)); }
    }

    public Command LoadEventListCommand
    {
        get { return loadEventListCommand ?? (loadEventListCommand = new Command(async () => await ExecuteLoadEventListAsync())); }
    }

    public Command LoadSessionListCommand
    {
        get { return loadSessionListCommand ?? (loadSessionListCommand = new Command(async () => await ExecuteLoadSessionListAsync())); }
    }

    async Task<bool> ExecuteLoadFoodOrderSetupAsync(bool force = false)
    {
        // Only IsBusy is checked, so the setup can load while an event or session list load is
        // still running.
        if (IsBusy)
            return false;

        if (!isConnection())
        {
            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
            return false;
        }

        try
        {
            IsBusy = true;
            // Setting IsLoadingItems as well blocks event and session loads until both service
            // calls here finish.
            IsLoadingItems = true;

            // The setup is assigned before the date call. If GetServerDate fails, the new setup
            // and its takeaway label stay, while the dates keep their earlier values.
            OrderSetup = await App.ClubService.GetFoodOrderSetup();

            var date = await App.ClubService.GetServerDate();
            CurDate = date.ToString("yyyy-MM-dd");

            // Date drops the time of day, so a picker bound to MinDate allows the whole current
            // server day.
            MinDate = date.Date;
        }
        catch (Exception)
        {

        }
        finally
        {
            IsBusy = false;
            IsLoadingItems = false;
        }
        // Any exception from the two service calls is caught without an alert, so this line
        // returns true whether or not the calls succeeded.
        return true;
    }

    async Task<bool> ExecuteLoadEventListAsync()
    {
        if (IsBusy)
            return false;

        // If either flag is set, another load is in progress, so the call returns false without an
        // alert.
        if (IsLoadingItems)
            return false;

        if (!isConnection())
        {
            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
            return false;
        }

        try
        {
            IsLoadingItems = true;

            var items = await App.ClubService.GetFoodOrderEvents();
            // A null result makes this constructor throw, so the user sees the Connection Issue
            // alert rather than the not-found one.
            EventList = new ObservableCollection<FoodOrderEvent>(items);
            
            if (EventList != null && EventList.Count > 0)
            {
                // Executing the command, rather than setting PopupEventList directly, goes through
                // OpenEventPopup, the same path a button bound to OpenEventPopupCommand takes.
                OpenEventPopupCommand.Execute(null);
            }
            else
            {
                // With no events the popup stays closed, and EventList still holds the empty
                // collection.
                await Shell.Current.DisplayAlert("Record not found!", "No upcoming events or server may not be reachable at this time!", "OK");
                return false;
            }
        }
        catch (Exception)
        {
            await Shell.Current.DisplayAlert("Connection Issue", "There was some issue while connecting to server!", "OK");
            return false;
        }
        finally
        {
            // Resetting the flag here lets the next tap load again after a failed or empty fetch.
            IsLoadingItems = false;
        }
        return true;
    }

    /// <summary>
    /// Mirrors ExecuteLoadEventListAsync for sessions: it fetches GetOnlineFoodMenuSessions and
    /// opens the session popup only when at least one session comes back.
    /// </summary>
    async Task<bool> ExecuteLoadSessionListAsync()
    {
        if (IsBusy)
            return false;

        if (IsLoadingItems)
            return false;

        if (!isConnection())
        {
            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
            return false;
        }

        try
        {
            IsLoadingItems = true;

            var items = await App.ClubService.GetOnlineFoodMenuSessions();
            SessionList = new ObservableCollection<FoodOrderSession>(items);

            if (SessionList != null && SessionList.Count > 0)
            {
                OpenSessionPopupCommand.Execute(null);
            }
            else
            {
                await Shell.Current.DisplayAlert("Record not found!", "Food sessions not available or server may not be reachable at this time!", "OK");
                return false;
            }
        }
        catch (Exception)
        {
            await Shell.Current.DisplayAlert("Connection Issue", "There was some issue while connecting to server!", "OK");
            return false;
        }
        finally
        {
            IsLoadingItems = false;
        }
        return true;
    }

    void BackButtonClicked(object obj)
    {
        // The returned task is not awaited, so the handler returns before the page has been
        // popped.
        Application.Current.MainPage.Navigation.PopAsync();
    }

    /// <summary>
    /// Each of the four popup handlers ignores its parameter and only sets the bound popup flag.
    /// </summary>
    void OpenEventPopup(object obj)
    {
        PopupEventList = true;
    }

    void CloseEventPopup(object obj)
    {
        PopupEventList = false;
    }

    void OpenSessionPopup(object obj)
    {
        PopupSessionList = true;
    }

    void CloseSessionPopup(object obj)
    {
        PopupSessionList = false;
    }

    public bool isConnection()
    {
        // Only full Internet access counts as connected; constrained or local-only access returns
        // false.
        if (Microsoft.Maui.Networking.Connectivity.NetworkAccess != Microsoft.Maui.Networking.NetworkAccess.Internet)
            return false;

        return true;
    }
}
