/*
 * Backs the food-order main menu screen. The constructor sets the date from the device clock and
 * reads the member's name, code and card code. ExecuteLoadFoodOrderSetupAsync then loads the order
 * setup, the takeaway location and the server date. The POS and food-menu loaders read
 * TakeawayLocation, and the POS loader also reads OrderSetup, so setup has to finish first. Each
 * loader fetches a list, stores it on this view model or on a shared static view model, and then
 * pushes a page or opens a popup. IsBusy and IsLoadingItems act as a shared guard that stops a
 * second load from starting while one is running.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Models.FoodOrder;
using CLUBAPP.Models.FoodOrder.FoodMenuAccordion;
using CLUBAPP.Models.FoodOrder.ServiceLoc;
using CLUBAPP.Views.FoodOrder;
using CLUBAPP.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using CLUBAPP.Views.FoodOrder.MultiPosOrders;
using Newtonsoft.Json;

namespace CLUBAPP.ViewModels.FoodOrder.ServiceLoc
{
    /// <summary>
    /// Every setter below raises NotifyPropertyChanged with the property name as a string literal,
    /// so renaming a property also means changing that string.
    /// </summary>
    public class FoodOrderMainMenuViewModelLoc : BaseViewModelNew
	{
		#region "variable declaration"

		/// <summary>
		/// The command fields start null and are created on first access by their properties, so
		/// the same instance is returned on every later access.
		/// </summary>
		private Command backButtonCommand;

		private ObservableCollection<FoodOrderEvent> eventList;

		private ObservableCollection<FoodOrderSession> sessionList;

		private bool isBusy = false;

		private bool isLoadingItems = false;

		/// <summary>
		/// Both popup flags are only changed by the open and close handlers near the end of the
		/// class.
		/// </summary>
		private bool popupEventList = false;

		private bool popupSessionList = false;

		private Command openEventPopupCommand;

		private Command closeEventPopupCommand;

		private Command openSessionPopupCommand;

		private Command closeSessionPopupCommand;

		/// <summary>
		/// CurDate is kept as a "yyyy-MM-dd" string and MinDate as a midnight DateTime. Both start
		/// from the device clock and are replaced by the server date once setup loads.
		/// </summary>
		private string _CurDate;

		private DateTime _MinDate;

		/// <summary>
		/// CategoryMenulist feeds the takeaway ordering flow and foodMenucatlist feeds the
		/// browse-only food menu, but both are filled by the same service call.
		/// </summary>
		private ObservableCollection<AccordionMenuPos> categoryMenulist;
		private ObservableCollection<AccordionMenuPos> foodMenucatlist;

        /// <summary>
        /// Comes from the server during setup. Its LocCode and LocName are the only location inputs
        /// used by both accordion loaders.
        /// </summary>
        private ServiceLocationMaster _TakeawayLocation;
        private Command loadEventListCommand;

		private Command loadSessionListCommand;

        private ICommand loadFoodOrderSetupCommand;
        private ICommand loadFoodOrderPosCommand;
        private ICommand loadFoodMenuCommand;
		

        #endregion

        /// <summary>
        /// Private backing store for OrderSetup. Writing through the public property also updates
        /// the takeaway label.
        /// </summary>
        private FoodOrderSetup orderSetup { get; set; }

        public string MCode { get; set; }

        public string MName { get; set; }

        public string CardCode { get; set; }

        /// <summary>
        /// isNotBusy and isNotLoadingItems start true to match isBusy and isLoadingItems starting
        /// false.
        /// </summary>
        bool isNotBusy = true, isNotLoadingItems = true;
        /// <summary>
        /// Default menu labels. Only takeAwayLoc changes at run time, when OrderSetup is assigned.
        /// </summary>
        string inCampusLoc { get; set; } = "Dine-In";
        string takeAwayLoc { get; set; } = "Takeaway";
        string previousOrder { get; set; } = "My Orders";
        string foodMenu { get; set; } = "Food Menu";

        public FoodOrderMainMenuViewModelLoc ()
		{
			CurDate = DateTime.Now.ToString("yyyy-MM-dd");
			MinDate = DateTime.Now.Date;
            // The user values are read once here, so later changes in UserInfo are not picked up
            // by an existing instance.
            MName = UserInfo.GetUserName();
            MCode = UserInfo.GetMcode();
            CardCode = UserInfo.GetCardCode();
        }

        #region "properties"

        public ObservableCollection<AccordionMenuPos> CategoryMenulist
        {
            get
            {
                return categoryMenulist;
            }
            set
            {
                categoryMenulist = value;
                NotifyPropertyChanged("CategoryMenulist");
            }
        }

        public ObservableCollection<AccordionMenuPos> FoodMenuCatList
        {
            get
            {
                return foodMenucatlist;
            }
            set
            {
                foodMenucatlist = value;
                NotifyPropertyChanged("FoodMenuCatList");
            }
        }

        public string TakeAwayLoc
        {
            get { return takeAwayLoc; }
            set
            {
                takeAwayLoc = value;
                NotifyPropertyChanged("TakeAwayLoc");
            }
        }


        public string InCampusLoc
        {
            get { return inCampusLoc; }
            set
            {
                inCampusLoc = value;
                NotifyPropertyChanged("InCampusLoc");
            }
        }

        public string PreviousOrder
        {
            get { return previousOrder; }
            set
            {
                previousOrder = value;
                NotifyPropertyChanged("PreviousOrder");
            }
        }

        public string FoodMenu
        {
            get { return foodMenu; }
            set
            {
                foodMenu = value;
                NotifyPropertyChanged("FoodMenu");
            }
        }


        public string CurDate
        {
            get
            {
                return _CurDate;
            }
            set
            {
                _CurDate = value;
                NotifyPropertyChanged("CurDate");
            }
        }

        public DateTime MinDate
        {
            get
            {
                return _MinDate;
            }
            set
            {
                _MinDate = value;
                NotifyPropertyChanged("MinDate");
            }
        }

        public ServiceLocationMaster TakeawayLocation
        {
            get
            {
                return _TakeawayLocation;
            }
            set
            {
                _TakeawayLocation = value;
                NotifyPropertyChanged("TakeawayLocation");
            }
        }

        /// <summary>
        /// Besides storing the setup, the setter maps its OrderType to the takeaway label shown to
        /// the user.
        /// </summary>
        public FoodOrderSetup OrderSetup
        {
            get
            {
                return orderSetup;
            }
            set
            {
                orderSetup = value;
                NotifyPropertyChanged("OrderSetup");
                // A null setup leaves the current label unchanged.
                if (orderSetup != null)
                {
                    // The code is upper-cased and trimmed before comparing. For example, " td"
                    // becomes "TD" and gives "Takeaway & Delivery", "d" gives "Food Delivery", and
                    // any other value, including an empty one, gives "Takeaway".
                    if (orderSetup.OrderType.ToUpper().Trim() == "TD")
                    {
                        TakeAwayLoc = "Takeaway & Delivery";
                    }
                    else if (orderSetup.OrderType.ToUpper().Trim() == "D")
                    {
                        TakeAwayLoc = "Food Delivery";
                    }
                    else
                    {
                        TakeAwayLoc = "Takeaway";
                    }
                }
            }
        }

        public bool IsBusy
        {
            get
            {
                return isBusy;
            }
            set
            {
                isBusy = value;
                // IsNotBusy is always derived here, so views can bind to either value. Setting
                // IsNotBusy on its own would leave the pair disagreeing.
                IsNotBusy = !isBusy;
                NotifyPropertyChanged("IsBusy");
            }
        }

        public bool IsNotBusy
        {
            get
            {
                return isNotBusy;
            }
            set
            {
                isNotBusy = value;
                NotifyPropertyChanged("IsNotBusy");
            }
        }

        public bool IsLoadingItems
        {
            get
            {
                return isLoadingItems;
            }
            set
            {
                isLoadingItems = value;
                // Keeps IsNotLoadingItems the inverse of IsLoadingItems, in the same way IsBusy
                // drives IsNotBusy.
                IsNotLoadingItems = !isLoadingItems;
                NotifyPropertyChanged("IsLoadingItems");
            }
        }

        public bool IsNotLoadingItems
        {
            get
            {
                return isNotLoadingItems;
            }
            set
            {
                isNotLoadingItems = value;
                NotifyPropertyChanged("IsNotLoadingItems");
            }
        }

        public bool PopupEventList
        {
            get
            {
                return popupEventList;
            }
            set
            {
                popupEventList = value;
                NotifyPropertyChanged("PopupEventList");
            }
        }

        public bool PopupSessionList
        {
            get
            {
                return popupSessionList;
            }
            set
            {
                popupSessionList = value;
                NotifyPropertyChanged("PopupSessionList");
            }
        }

        public ObservableCollection<FoodOrderEvent> EventList
        {
            get
            {
                return eventList;
            }
            set
            {
                eventList = value;
                NotifyPropertyChanged("EventList");
            }
        }

        public ObservableCollection<FoodOrderSession> SessionList
        {
            get
            {
                return sessionList;
            }
            set
            {
                sessionList = value;
                NotifyPropertyChanged("SessionList");
            }
        }

        #endregion

        #region "Commands"

        public Command BackButtonCommand
        {
            get
            {
                return backButtonCommand ?? (backButtonCommand = new Command(BackButtonClicked));
            }
        }

        void BackButtonClicked(object obj)
        {
            // PopAsync is not awaited, so the handler returns before the page has finished being
            // removed.
            Application.Current.MainPage.Navigation.PopAsync();
        }

        public Command OpenEventPopupCommand
        {
            get
            {
                return openEventPopupCommand ?? (openEventPopupCommand = new Command(OpenEventPopup));
            }
        }

        public Command CloseEventPopupCommand
        {
            get
            {
                return closeEventPopupCommand ?? (closeEventPopupCommand = new Command(CloseEventPopup));
            }
        }

        public Command OpenSessionPopupCommand
        {
            get
            {
                return openSessionPopupCommand ?? (openSessionPopupCommand = new Command(OpenSessionPopup));
            }
        }

        public Command CloseSessionPopupCommand
        {
            get
            {
                return closeSessionPopupCommand ?? (closeSessionPopupCommand = new Command(CloseSessionPopup));
            }
        }

        public Command LoadEventListCommand
        {
            get
            {
                // Command runs this lambda fire-and-forget, so the bool returned by the loader is
                // discarded. Failures reach the user only through the alerts inside the loader.
                return loadEventListCommand ?? (loadEventListCommand = new Command(async () => await ExecuteLoadEventListAsync()));
            }
        }

        public Command LoadSessionListCommand
        {
            get
            {
                return loadSessionListCommand ?? (loadSessionListCommand = new Command(async () => await ExecuteLoadSessionListAsync()));
            }
        }

        public ICommand LoadFoodOrderSetupCommand
        {
            get
            {
                // The bool parameter passed by the binding is ignored, and the loader's force
                // argument always takes its default.
                return loadFoodOrderSetupCommand ?? (loadFoodOrderSetupCommand = new Command<bool>(async (f) => await ExecuteLoadFoodOrderSetupAsync()));
            }
        }

        public ICommand LoadFoodOrderAccordionPosCommand
        {
            get
            {
                return loadFoodOrderPosCommand ?? (loadFoodOrderPosCommand = new Command<bool>(async (f) => await ExecuteLoadFoodOrderPosAsync()));
            }
        }

        public ICommand LoadFoodMenuCommand
        {
            get
            {
                return loadFoodMenuCommand ?? (loadFoodMenuCommand = new Command<bool>(async (f) => await ExecuteLoadFoodMenuAsync()));
            }
        }

        #endregion

        #region "Accordion loading functions"

        /// <summary>
        /// Returns false without any message if another load holds either flag. Otherwise it
        /// fetches the POS list for the takeaway location, hands it to the shared main view model
        /// and pushes the category page. It returns true only after that push.
        /// </summary>
        async Task<bool> ExecuteLoadFoodOrderPosAsync(bool force = false)
        {
            if (IsBusy)
            {
                return false;
            }

            if (IsLoadingItems)
            {
                return false;
            }

            // The connectivity check comes before the flags are set, so an early return here has
            // nothing to reset.
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            try
            {
                // The flags are set inside try so that finally clears them on every exit,
                // including the early returns for an empty list.
                IsBusy = true;
                IsLoadingItems = true;

                string LOCCODE = TakeawayLocation.LocCode.ToString();
                string LOCNAME = TakeawayLocation.LocName;
                // The raw OrderType is passed on to the next page, not the normalized label built
                // by the OrderSetup setter.
                string deliveryType = OrderSetup.OrderType;

                // If setup has not run, TakeawayLocation or OrderSetup is still null. The
                // resulting exception ends in the "Connection Issue" alert, not a setup-specific
                // message.
                var posList = await App.ClubService.GetAccordionFoodOrderPos(LOCCODE);
                CategoryMenulist = new ObservableCollection<AccordionMenuPos>(posList);
                if (CategoryMenulist != null)
                {
                    if (CategoryMenulist.Count > 0)
                    {
                        // The list is stored on the shared static view model before PushAsync so
                        // the new page can read it when it is built.
                        FoodOrderBaseModelLoc.MainViewModel.CategoryMenulist = CategoryMenulist;
                        // The third argument is an empty string and the fourth is always
                        // "Takeaway", whatever the order type.
                        await Application.Current.MainPage.Navigation.PushAsync(new FoodCategoryList_Loc(LOCCODE, LOCNAME, "", "Takeaway", deliveryType));
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("POS not found!", "POS details not found, or server may not be reachable at this time!", "OK");
                        return false;
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("POS not found!", "POS details not found, or server may not be reachable at this time!", "OK");
                    return false;
                }
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Connection Issue", "There was some issue while connecting to server!", "OK");
                return false;
            }
            finally
            {
                IsBusy = false;
                IsLoadingItems = false;
            }

            return true;
        }

        /// <summary>
        /// Same guard and flag pattern as the POS loader. It uses only TakeawayLocation, not
        /// OrderSetup, and it sends the user to the browse-only menu.
        /// </summary>
        async Task<bool> ExecuteLoadFoodMenuAsync(bool force = false)
        {
            if (IsBusy)
            {
                return false;
            }

            if (IsLoadingItems)
            {
                return false;
            }

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            try
            {
                IsBusy = true;
                IsLoadingItems = true;

                string LOCCODE = TakeawayLocation.LocCode.ToString();
                string LOCNAME = TakeawayLocation.LocName;

                var posList = await App.ClubService.GetAccordionFoodOrderPos(LOCCODE);
                FoodMenuCatList = new ObservableCollection<AccordionMenuPos>(posList);
                if (FoodMenuCatList != null)
                {
                    if (FoodMenuCatList.Count > 0)
                    {
                        // The list, location code and description are placed on the shared
                        // food-menu view model before CategoryMenu is created, because that page
                        // gets nothing through its constructor.
                        FoodMenuAccordionBase.FoodMenuMainViewModel.CategoryMenulist = FoodMenuCatList;
                        FoodMenuAccordionBase.FoodMenuMainViewModel.LocCode = LOCCODE;
                        FoodMenuAccordionBase.FoodMenuMainViewModel.LocDesc = LOCNAME;
                        await Application.Current.MainPage.Navigation.PushAsync(new CLUBAPP.Views.FoodOrder.FoodMenuAccordion.CategoryMenu());
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Data not found!", "POS details not found, or server may not be reachable at this time!", "OK");
                        return false;
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("Data not found!", "POS details not found, or server may not be reachable at this time!", "OK");
                    return false;
                }
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Connection Issue", "There was some issue while connecting to server!", "OK");
                return false;
            }
            finally
            {
                IsBusy = false;
                IsLoadingItems = false;
            }

            return true;
        }
        #endregion

        

        /// <summary>
        /// Checks only IsBusy, not IsLoadingItems. So it can start while the event or session
        /// loader is running, since those loaders set only IsLoadingItems.
        /// </summary>
        async Task<bool> ExecuteLoadFoodOrderSetupAsync(bool force = false)
        {
            if (IsBusy)
            {
                return false;
            }

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            try
            {
                IsBusy = true;
                IsLoadingItems = true;

                // The three calls run one after another. If a later one throws, the earlier
                // assignments stay in place. For example, OrderSetup may be updated while
                // TakeawayLocation keeps its previous value.
                OrderSetup = await App.ClubService.GetFoodOrderSetup();
                TakeawayLocation = await App.ClubService.GetTakeawayLoc();
                DateTime srvrDate = await App.ClubService.GetServerDate();

                // Switching to the server date keeps CurDate and MinDate tied to the server's
                // calendar, not the device clock.
                CurDate = srvrDate.ToString("yyyy-MM-dd");
				MinDate = srvrDate.Date;
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
                IsLoadingItems = false;
            }

            return true;
        }

        /// <summary>
        /// Sets only IsLoadingItems, so controls bound to IsNotBusy stay enabled while events load.
        /// The POS and menu loaders still refuse to start because they also check IsLoadingItems.
        /// </summary>
        async Task<bool> ExecuteLoadEventListAsync()
        {
            if (IsBusy)
            {
                return false;
            }

            if (IsLoadingItems)
            {
                return false;
            }

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            try
            {
                IsLoadingItems = true;

                var posList = await App.ClubService.GetFoodOrderEvents();
                // The collection is replaced rather than cleared, and the EventList setter raises
                // the change notification for the new instance.
                EventList = new ObservableCollection<FoodOrderEvent>(posList);
                if (EventList != null)
                {
                    if (EventList.Count > 0)
                    {
                        // The popup is opened through its command, which only sets PopupEventList
                        // to true. An empty list shows an alert and leaves the popup closed.
                        OpenEventPopupCommand.Execute(null);
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Record not found!", "No upcoming events or server may not be reachable at this time!", "OK");
                        return false;
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("Record not found!", "No upcoming events or server may not be reachable at this time!", "OK");
                    return false;
                }
            }
            catch (Exception ex)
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

        /// <summary>
        /// Works like the event loader, but fetches food sessions and opens the session popup. It
        /// also leaves IsBusy untouched.
        /// </summary>
        async Task<bool> ExecuteLoadSessionListAsync()
        {
            if (IsBusy)
            {
                return false;
            }

            if (IsLoadingItems)
            {
                return false;
            }

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            try
            {
                IsLoadingItems = true;

                var posList = await App.ClubService.GetOnlineFoodMenuSessions();
                SessionList = new ObservableCollection<FoodOrderSession>(posList);
                if (SessionList != null)
                {
                    if (SessionList.Count > 0)
                    {
                        OpenSessionPopupCommand.Execute(null);
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Record not found!", "Food sessions not available or server may not be reachable at this time!", "OK");
                        return false;
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("Record not found!", "Food sessions not available or server may not be reachable at this time!", "OK");
                    return false;
                }
            }
            catch (Exception ex)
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

        /// <summary>
        /// The open and close handlers ignore their parameter and only flip the visibility flag
        /// that the view binds to.
        /// </summary>
        void OpenEventPopup(object obj)
        {
            PopupEventList = true;
        }

        void CloseEventPopup(object param)
        {
            PopupEventList = false;
        }

        void OpenSessionPopup(object obj)
        {
            PopupSessionList = true;
        }

        void CloseSessionPopup(object param)
        {
            PopupSessionList = false;
        }

        /// <summary>
        /// Only NetworkAccess.Internet counts as connected. Any other state, such as
        /// ConstrainedInternet, Local or None, returns false, so every loader stops with the
        /// connection alert.
        /// </summary>
        public bool isConnection()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                return false;
            else
                return true;
        }
    }
}
