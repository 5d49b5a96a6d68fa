/*
 * Loads the club food menu for one date. It first fetches that date's sessions, preselects the
 * session flagged active and shows the items that came with it. It can then reload items for
 * whichever session is selected. Both loaders share the base view model's IsBusy flag, so a load
 * started while another runs returns false at once, and both need Internet access. Items go into
 * MenuItemList and are then regrouped into MenuItemsGrouped, while ItemExists records whether any
 * were loaded. ForceRefreshCommand needs SelectedSession, which the session load normally sets.
 */
using System;
using System.Linq;
using MvvmHelpers;
using System.Threading.Tasks;
using System.Windows.Input;
using CLUBAPP.Models;
using CLUBAPP.Models.FoodOrder;
using CLUBAPP.ViewModels;

namespace CLUBAPP.ViewModels
{
    public class ClubFoodMenuSelectionViewModel : BaseViewModel
    {

        /// <summary>
        /// Holds the sessions for FoodMenuDate and is replaced as a whole on each successful
        /// session load.
        /// </summary>
        public ObservableRangeCollection<FoodOrderSession> SessionList { get; } = new ObservableRangeCollection<FoodOrderSession>();
        public ObservableRangeCollection<FoodMenuItem> MenuItemList { get; } = new ObservableRangeCollection<FoodMenuItem>();
        /// <summary>
        /// Rebuilt only by SortMenuItemList from MenuItemList, so MenuItemList must be filled
        /// before it.
        /// </summary>
        public ObservableRangeCollection<Grouping<string, FoodMenuItem>> MenuItemsGrouped { get; } = new ObservableRangeCollection<Grouping<string, FoodMenuItem>>();

        bool _ItemExists = false;
        public ClubFoodMenuSelectionViewModel()
        {
            Title = "Food Menu";
            // Only the date part is kept; both loaders send it to the service as a "dd-MMM-yyyy"
            // string.
            FoodMenuDate = DateTime.Now.Date;
        }

        public bool ItemExists
        {
            get { return _ItemExists; }
            set { SetProperty(ref _ItemExists, value); }
        }



        DateTime _FoodMenuDate;
        public DateTime FoodMenuDate
        {
            get { return _FoodMenuDate; }
            set { SetProperty(ref _FoodMenuDate, value); }
        }

        FoodOrderSession selectedSession;
        public FoodOrderSession SelectedSession
        {
            get { return selectedSession; }
            set { SetProperty(ref selectedSession, value); }
        }

        ICommand forceRefreshCommand;
        public ICommand ForceRefreshCommand =>
            forceRefreshCommand ?? (forceRefreshCommand = new Command(async () => await ExecuteForceRefreshCommandAsync()));

        async Task ExecuteForceRefreshCommandAsync()
        {
            await ExecuteLoadFoodMenuItemAsync(true);
        }

        ICommand loadEventsCommand;
        public ICommand LoadEventsCommand =>
        loadEventsCommand ?? (loadEventsCommand = new Command<bool>(async f => await ExecuteLoadFoodMenuSessionAsync(false)));



        async Task<bool> ExecuteLoadFoodMenuSessionAsync(bool force = false)
        {
            // The busy check is shared with ExecuteLoadFoodMenuItemAsync, so the two loads cannot
            // overlap.
            if (IsBusy)
                return false;
            if (!isConnection())
            {
                Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }
            try
            {
                string formattedDate;

                IsBusy = true;
                formattedDate = FoodMenuDate.ToString("dd-MMM-yyyy");

                var JsonResult = await App.ClubService.GetOnlineFoodMenuSessionsDate(formattedDate);
                if (JsonResult != null && JsonResult.sessions != null)
                {
                    // Only a response with a non-null session list replaces anything; otherwise
                    // the earlier sessions and items stay on screen.
                    SessionList.ReplaceRange(JsonResult.sessions);
                    // Picks the first session whose ActiveYn is "Y", or null if none is; a null
                    // selection makes a later item refresh show the select-session alert.
                    SelectedSession = SessionList.Where(x => x.ActiveYn == "Y").FirstOrDefault();
                    // The same response carries the active session's items, so no second call is
                    // needed here.
                    if (JsonResult.activesesitems != null)
                    {
                        MenuItemList.ReplaceRange(JsonResult.activesesitems);
                        SortMenuItemList();
                        ItemExists = MenuItemList.Count > 0 ? true : false;
                    }
                    else
                    {
                        // ItemExists is cleared, but MenuItemList and MenuItemsGrouped keep
                        // whatever they held before.
                        ItemExists = false;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Clearing IsBusy in finally lets later loads run even after the service call
                // throws.
                IsBusy = false;
            }
            // True means the load ran past its guards, not that any data arrived.
            return true;
        }

        async Task<bool> ExecuteLoadFoodMenuItemAsync(bool force = false)
        {
            if (IsBusy)
                return false;

            if (!isConnection())
            {
                Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            // Items are fetched per session, so a missing session or empty SessionId stops the
            // load before IsBusy is set.
            if (SelectedSession == null || string.IsNullOrEmpty(SelectedSession.SessionId))
            {
                Shell.Current.DisplayAlert("Alert", "Please select session to view menu items!", "OK");
                return false;
            }
            try
            {
                string formattedDate;

                IsBusy = true;
                formattedDate = FoodMenuDate.ToString("dd-MMM-yyyy");

                // The grouped view is rebuilt straight after the replace, so both collections
                // describe the same result.
                MenuItemList.ReplaceRange(await App.ClubService.getOnlineFoodMenuItemsBySessionDate(SelectedSession.SessionId, formattedDate));
                SortMenuItemList();
                // An empty result clears ItemExists, alerts and returns false; the finally block
                // still resets IsBusy.
                if (MenuItemList == null || MenuItemList.Count == 0)
                {
                    ItemExists = false;
                    Shell.Current.DisplayAlert("Alert", "Items not found!", "OK");
                    return false;
                }
                else
                {
                    ItemExists = MenuItemList.Count > 0 ? true : false;
                }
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

        void SortMenuItemList()
        {
            // Sorting by Name before grouping keeps each group's items in name order, and groups
            // appear in order of first occurrence. For example, Coffee/Drinks, Apple pie/Desserts
            // and Tea/Drinks sort to Apple pie, Coffee, Tea, giving Desserts [Apple pie] then
            // Drinks [Coffee, Tea].
            var sorted = from menuItem in MenuItemList
                         orderby menuItem.Name
                         group menuItem by menuItem.ItemGroupSort into menuItemGroup
                         select new Grouping<string, FoodMenuItem>(menuItemGroup.Key, menuItemGroup);

            MenuItemsGrouped.ReplaceRange(sorted);
        }
        public bool isConnection()
        {
            // Only full Internet access counts as connected; every other NetworkAccess value
            // returns false.
            var current = Connectivity.NetworkAccess;
            if (current != NetworkAccess.Internet)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
