/*
 * View model for a takeaway or home-delivery food menu page. It first resolves the takeaway
 * location from App.ClubService, then loads that location's item filter options and counts them
 * per filter type. It then requests food items ten at a time, sending the search term, order type,
 * session, location or event, and the selected filters as key/value pairs. ExecuteLoadItemsAsync
 * replaces Products starting again from page 1, while ExecuteLoadMoreItemsAsync appends the next
 * page. Both share PageIndex and TotalItems, which LoadItemSearchFilters advances, and both return
 * at once while IsBusy is set. Lazily created commands connect the page to filter navigation,
 * reloads and item info alerts.
 */
using CLUBAPP.Models;
using CLUBAPP.Models.FoodOrder;
using CLUBAPP.Models.FoodOrder.ServiceLoc;
using CLUBAPP.Views.FoodOrder;
using MvvmHelpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using CLUBAPP.Helpers;
using CLUBAPP.ViewModels;
using CLUBAPP.Views;
using CLUBAPP.Views.FoodOrder.MultiPosOrders;

namespace CLUBAPP.ViewModels.FoodOrder.ServiceLoc
{
    /// <summary>
    /// Holds the menu state bound by the page and runs the paged item loads against
    /// App.ClubService.
    /// </summary>
    public class FoodMenuHomeDeliveryLocViewModel : BaseViewModelNew
    {

        /// <summary>
        /// Starts with empty, non-null Products and FilterOptions, because the LocCode setter calls
        /// FilterOptions.Count() and would throw on null. It also reads the member details from
        /// UserInfo once, at construction.
        /// </summary>
        public FoodMenuHomeDeliveryLocViewModel()
        {
            Products = new ObservableCollection<ProductLoc>();
            FilterOptions = new ObservableCollection<ItemFilterModel>();
            this.MName = UserInfo.GetUserName();
            this.MCode = CLUBAPP.Helpers.UserInfo.GetMcode();
            this.CardCode = UserInfo.GetCardCode();
        }

        private string loccode;
        private string locdesc;
        private string tableno;
        private string ordertype;

        private bool isOpen;
        private bool isBusy;
        private bool isNotBusy;
        private bool isLoadingItems;
        private int totalItems;

        /// <summary>
        /// Starts true so that it agrees with isLoadingItems, which starts false, before either
        /// setter has run.
        /// </summary>
        private bool isNotLoadingItems = true;
        /// <summary>
        /// Sent as the "pagesize" value, and also used to tell whether another page exists:
        /// PageSize * PageIndex &lt; TotalItems.
        /// </summary>
        private int PageSize = 10;
        /// <summary>
        /// Zero means no page has been requested yet; LoadItemSearchFilters sets it to 1 for the
        /// first request and raises it by one for each later page.
        /// </summary>
        private int pageindex;
        private string term;
        private bool isCartHasItem;
        private bool viewTableNo;

        private string eventid;
        private string eventname;
        private string sessionid;
        private string sessionname;
        private DateTime sessiondate;

        private string deliveryType;       

        FoodOrderSetup orderSetup { get; set; }
        /// <summary>
        /// Cached location; the load methods call GetTakeawayLoc only while this is null or has an
        /// empty LocName.
        /// </summary>
        private ServiceLocationMaster _TakeawayLocation;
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


        #region PopUpLayout

        private ObservableCollection<ItemFilterModel> filterOptions;
        private ObservableCollection<ItemFilterModel> filterviewlist;

        private ObservableCollection<string> sortOptions;

        ObservableCollection<ProductLoc> produts;
        ObservableCollection<KeyDescDetails> _FilterTypes;
        KeyDescDetails _FilterType;
        Command viewItemDescriptionCommand;
        Command viewItemAllergyCommand;
        Command quantitySelectedCommand;
        Command backButtonCommand;

        Command sortCommand;
        Command filterCommand;
        Command filterAcceptCommand;
        Command filterDeclineCommand;
        Command closeFilterViewCommand, clearFiltersCommand;
        Command searchCommand;
        Command forceRefreshCommand;
        Command loadItemCommand;
        Command<object> loadMoreItemsCommand;
        public string MCode { get; set; }
        public string MName { get; set; }
        public string CardCode { get; set; }
        #endregion


        /// <summary>
        /// Setting this also sets IsNotBusy to the opposite value, so the view can bind to either
        /// without a converter.
        /// </summary>
        public bool IsBusy
        {
            get { return isBusy; }

            set
            {
                isBusy = value;
                IsNotBusy = !isBusy;
                NotifyPropertyChanged("IsBusy");
            }
        }
        public bool IsNotBusy
        {
            get { return isNotBusy; }
            set
            {
                isNotBusy = value;
                NotifyPropertyChanged("IsNotBusy");
            }
        }
        /// <summary>
        /// Kept paired with IsNotLoadingItems the same way IsBusy is paired with IsNotBusy; only
        /// the full reload sets it, not the load-more path.
        /// </summary>
        public bool IsLoadingItems
        {
            get { return isLoadingItems; }

            set
            {
                isLoadingItems = value;
                IsNotLoadingItems = !isLoadingItems;
                NotifyPropertyChanged("IsLoadingItems");
            }
        }
        public bool IsNotLoadingItems
        {
            get { return isNotLoadingItems; }

            set
            {
                isNotLoadingItems = value;
                NotifyPropertyChanged("IsNotLoadingItems");
            }
        }

        public bool IsCartHasItem
        {
            get { return isCartHasItem; }

            set
            {
                isCartHasItem = value;
                NotifyPropertyChanged("IsCartHasItem");
            }
        }

        public bool ViewTableNo
        {
            get { return viewTableNo; }

            set
            {
                viewTableNo = value;
                NotifyPropertyChanged("ViewTableNo");
            }
        }

        public int TotalItems
        {
            get { return totalItems; }

            set
            {
                totalItems = value;
                NotifyPropertyChanged("TotalItems");
            }
        }

        public bool PopupOpen
        {
            get
            {
                return isOpen;
            }
            set
            {
                isOpen = value;
                NotifyPropertyChanged("PopupOpen");
            }
        }

        /// <summary>
        /// Changing the location invalidates the filters and items loaded for the old one.
        /// </summary>
        public string LocCode
        {
            get
            {
                return loccode;
            }
            set
            {

                // The reset happens only when filters were already loaded and the code really
                // changes. The next load then sees an empty FilterOptions and fetches the filters
                // for the new location. FilterOptions must be non-null here.
                if (FilterOptions.Count() > 0 && loccode != value)
                {
                    this.FilterOptions = new ObservableCollection<ItemFilterModel>();
                    this.Products = new ObservableCollection<ProductLoc>();
                }

                loccode = value;
                NotifyPropertyChanged("LocCode");
            }
        }
        public string LocDesc
        {
            get
            {
                return locdesc;
            }
            set
            {
                locdesc = value;
                NotifyPropertyChanged("LocDesc");
            }
        }
        public string TableNo
        {
            get
            {
                return tableno;
            }
            set
            {
                tableno = value;
                NotifyPropertyChanged("TableNo");
            }
        }
        public string OrderType
        {
            get
            {
                return ordertype;
            }
            set
            {
                ordertype = value;
                NotifyPropertyChanged("OrderType");
            }
        }
        public string Term
        {
            get
            {
                return term;
            }
            set
            {
                term = value;
                NotifyPropertyChanged("Term");
            }
        }

        public int PageIndex
        {
            get
            {
                return pageindex;
            }
            set
            {
                pageindex = value;
                NotifyPropertyChanged("PageIndex");
            }
        }

        public string EventId
        {
            get
            {
                return eventid;
            }
            set
            {
                eventid = value;
                NotifyPropertyChanged("EventId");
            }
        }
        public string EventName
        {
            get
            {
                return eventname;
            }
            set
            {
                eventname = value;
                NotifyPropertyChanged("EventName");
            }
        }
        public string SessionId
        {
            get
            {
                return this.sessionid;
            }
            set
            {
                sessionid = value;
                NotifyPropertyChanged("SessionId");
            }
        }
        public string SessionName
        {
            get
            {
                return sessionname;
            }
            set
            {
                sessionname = value;
                NotifyPropertyChanged("SessionName");
            }
        }

        public string DeliveryType
        {
            get
            {
                return this.deliveryType;
            }
            set
            {
                this.deliveryType = value;
                NotifyPropertyChanged("DeliveryType");
            }
        }
        public DateTime SessionDate
        {
            get
            {
                return sessiondate;
            }
            set
            {
                sessiondate = value;
                NotifyPropertyChanged("SessionDate");
            }
        }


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
            }
        }
        /// <summary>
        /// Assigning the same collection instance again is ignored and raises no change
        /// notification.
        /// </summary>
        public ObservableCollection<string> SortOptions
        {
            get
            {
                return sortOptions;
            }

            set
            {
                if (sortOptions == value)
                {
                    return;
                }
                sortOptions = value;
                NotifyPropertyChanged("SortOptions");
            }
        }
        /// <summary>
        /// The items as loaded, kept whole while the menu page narrows Products by a search text.
        /// </summary>
        public ObservableCollection<ProductLoc> SearchItemMenu { get; set; }

        /// <summary>
        /// Same-instance assignments are skipped; the load methods always assign a new collection,
        /// so every reload notifies the view.
        /// </summary>
        public ObservableCollection<ProductLoc> Products
        {
            get
            {
                return produts;
            }

            set
            {
                if (produts == value)
                {
                    return;
                }
                produts = value;
                NotifyPropertyChanged("Products");
            }
        }

        public ObservableCollection<KeyDescDetails> FilterTypes
        {
            get
            {
                return _FilterTypes;
            }
            set
            {
                _FilterTypes = value;
                NotifyPropertyChanged("FilterTypes");
            }
        }

        public KeyDescDetails FilterType
        {
            get
            {
                return _FilterType;
            }
            set
            {
                _FilterType = value;
                NotifyPropertyChanged("FilterType");
            }
        }



        /// <summary>
        /// Only clears IsSelected on each option and does not reload. The next load sends no filter
        /// pairs, because LoadItemSearchFilters adds only selected options.
        /// </summary>
        private void ClearFilterSelections(object obj)
        {
            if (this.FilterOptions != null && this.FilterOptions.Count > 0)
            {
                foreach (var item in this.FilterOptions)
                {
                    item.IsSelected = false;
                }
            }
        }

        public ObservableCollection<ItemFilterModel> FilterViewList
        {

            get
            {
                return filterviewlist;
            }

            set
            {


                filterviewlist = value;
                NotifyPropertyChanged("FilterViewList");
            }
        }

        public ObservableCollection<ItemFilterModel> FilterOptions
        {
            get
            {
                return filterOptions;
            }

            set
            {


                filterOptions = value;
                NotifyPropertyChanged("FilterOptions");
            }
        }

        #region Icon toolbar command
        public Command ViewItemDescriptionCommand => viewItemDescriptionCommand ?? (viewItemDescriptionCommand = new Command(ViewItemDescriptionClicked));
        public Command ViewItemAllergyCommand => viewItemAllergyCommand ?? (viewItemAllergyCommand = new Command(ViewItemAllergyClicked));
        public Command QuantitySelectedCommand => quantitySelectedCommand ?? (quantitySelectedCommand = new Command(QuantitySelected));

        public Command BackButtonCommand => backButtonCommand ?? (backButtonCommand = new Command(BackButtonClicked));

        public Command SortCommand => sortCommand ?? (sortCommand = new Command(SortClicked));

        public Command FilterCommand => filterCommand ?? (filterCommand = new Command(FilterClicked));
        public Command ClearFiltersCommand => clearFiltersCommand ?? (clearFiltersCommand = new Command(ClearFilterSelections));
        public Command CloseFilterViewCommand => closeFilterViewCommand ?? (closeFilterViewCommand = new Command(CloseFilterView));

        public Command FilterAcceptCommand => filterAcceptCommand ?? (filterAcceptCommand = new Command(FilterApplyClicked));
        public Command FilterDeclineCommand => filterDeclineCommand ?? (filterDeclineCommand = new Command(FilterCancelClicked));

        /// <summary>
        /// Search and pull-to-refresh both run a full reload from page 1, with the current Term and
        /// filter selections.
        /// </summary>
        public Command SearchCommand => searchCommand ?? (searchCommand = new Command(async () => await ExecuteForceRefreshCommandAsync()));
        public Command ForceRefreshCommand => forceRefreshCommand ?? (forceRefreshCommand = new Command(async () => await ExecuteForceRefreshCommandAsync()));

        private async Task ExecuteForceRefreshCommandAsync()
        {
            await ExecuteLoadItemsAsync(true);
        }

        /// <summary>
        /// Runs the same full reload as refresh, replacing Products rather than appending to it.
        /// </summary>
        public Command LoadItemCommand =>
               loadItemCommand ?? (loadItemCommand = new Command<bool>(async (force) => await ExecuteLoadItemsAsync(false)));

        /// <summary>
        /// Infinite-scroll command, gated by CanLoadMoreItems.
        /// </summary>
        public Command<object> LoadMoreItemsCommand =>
               loadMoreItemsCommand ?? (loadMoreItemsCommand = new Command<object>(LoadMoreItems, CanLoadMoreItems));

        /// <summary>
        /// Allows loading while fewer items are shown than the server reported. For example, 10 of
        /// 25 returns true and 25 of 25 returns false. A null Products also returns true.
        /// </summary>
        bool CanLoadMoreItems(object obj)
        {
            if (this.Products != null && this.Products.Count >= this.TotalItems)
            {
                return false;
            }
            return true;
        }

        async void LoadMoreItems(object obj)
        {
            await ExecuteLoadMoreItemsAsync(true);
        }

        void SortClicked(object attachedObject)
        {

        }
        /// <summary>
        /// Opens the filter page modally, wrapped in a NavigationPage so it has its own navigation
        /// bar. The push is not awaited.
        /// </summary>
        void FilterClicked(object obj)
        {
            var _page = new NavigationPage(new FoodMenu_ItemFilter_Loc());
            Application.Current.MainPage.Navigation.PushModalAsync(_page, true);
        }
        /// <summary>
        /// Closes the filter page and then reloads, so any changed selections take effect on a
        /// fresh first page.
        /// </summary>
        async void CloseFilterView(object obj)
        {
            await Application.Current.MainPage.Navigation.PopModalAsync();
            await ExecuteLoadItemsAsync(true);
        }
        async void FilterApplyClicked(object obj)
        {
            await ExecuteLoadItemsAsync(true);
        }
        /// <summary>
        /// Only hides the popup; selections already toggled stay as they are until cleared or
        /// applied.
        /// </summary>
        void FilterCancelClicked(object obj)
        {
            this.PopupOpen = false;
        }

        /// <summary>
        /// Flips the favourite flag on the tapped item in memory; non-ProductLoc parameters are
        /// ignored.
        /// </summary>
        void AddFavouriteClicked(object obj)
        {
            var item = obj as ProductLoc;
            if (item != null)
            {
                item.IsFavourite = !item.IsFavourite;
            }
        }
        /// <summary>
        /// Shows the item's Description in an alert, or "NA" when it is null or empty. The alert is
        /// not awaited.
        /// </summary>
        void ViewItemDescriptionClicked(object obj)
        {
            var item = obj as ProductLoc;
            if (item != null && item != null)
            {
                if (!String.IsNullOrEmpty(item.Description))
                {
                    Shell.Current.DisplayAlert("Info", item.Description, "OK");
                }
                else
                {
                    Shell.Current.DisplayAlert("Info", "NA", "OK");
                }
            }
        }
        /// <summary>
        /// Same pattern as the description alert, but shows Summary under an "Allergy" title.
        /// </summary>
        void ViewItemAllergyClicked(object obj)
        {
            var item = obj as ProductLoc;
            if (item != null && item != null)
            {
                if (!String.IsNullOrEmpty(item.Summary))
                {
                    Shell.Current.DisplayAlert("Allergy", item.Summary, "OK");
                }
                else
                {
                    Shell.Current.DisplayAlert("Allergy", "NA", "OK");
                }
            }
        }
        async void CartClicked(object obj)
        {

        }
        void DeleteClicked(object obj)
        {

        }

        /// <summary>
        /// Pops the top page of the main page's navigation stack without awaiting it.
        /// </summary>
        void BackButtonClicked(object obj)
        {
            Application.Current.MainPage.Navigation.PopAsync();
        }
        void QuantitySelected(object selectedItem)
        {

        }
        #endregion



        #region Handle Connectivity Changed

        /// <summary>
        /// Returns true only for full Internet access; Local, ConstrainedInternet, None and Unknown
        /// all count as offline.
        /// </summary>
        public bool isConnection()
        {
            var networkAccess = Connectivity.NetworkAccess;

            if (networkAccess != NetworkAccess.Internet)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Advances the paging state and builds the request pairs for GetFoodItemListLoc, so every
        /// call moves PageIndex before it is sent. For example, with TotalItems 0 and PageIndex 0
        /// it asks for page 1. After a reply of 25 items, PageIndex 1 becomes 2 (10 &lt; 25) and
        /// then 3 (20 &lt; 25). At PageIndex 3, 30 &lt; 25 is false, so the index stays at 3.
        /// </summary>
        List<KeyDescDetails> LoadItemSearchFilters()
        {
            List<KeyDescDetails> listdatas = new List<KeyDescDetails>();

            // Reached after the callers reset both values to 0. An empty first reply leaves
            // TotalItems 0 with PageIndex 1, and the else branch then keeps it at 1 because 10 < 0
            // is false.
            if (TotalItems == 0 && PageIndex == 0)
            {
                PageIndex = 1;
            }
            else
            if ((PageSize * PageIndex) < TotalItems)
            {
                PageIndex += 1;
            }

            listdatas.Add(new KeyDescDetails() { DataKey = "pagesize", DataDet = Convert.ToString(PageSize) });
            listdatas.Add(new KeyDescDetails() { DataKey = "pageindex", DataDet = Convert.ToString(PageIndex) });

            // Advance bookings are keyed by event, and every other order type by location; exactly
            // one of eventid or loccode is sent.
            if (this.OrderType == "Advance Booking")
            {
                listdatas.Add(new KeyDescDetails() { DataKey = "eventid", DataDet = this.EventId });
            }
            else
            {
                listdatas.Add(new KeyDescDetails() { DataKey = "loccode", DataDet = this.LocCode });
            }
            // Null term and session ID are sent as empty strings. The session date always goes in
            // yyyy-MM-dd form, so an unset SessionDate is sent as 0001-01-01.
            listdatas.Add(new KeyDescDetails() { DataKey = "term", DataDet = Term != null ? Term : "" });
            listdatas.Add(new KeyDescDetails() { DataKey = "ordertype", DataDet = OrderType });
            listdatas.Add(new KeyDescDetails() { DataKey = "sessionid", DataDet = SessionId != null ? SessionId : "" });
            listdatas.Add(new KeyDescDetails() { DataKey = "sessiondate", DataDet = this.SessionDate.ToString("yyyy-MM-dd") ?? "" });


            // Each selected option adds one pair keyed by its FILTERTYPE. Two selected options of
            // the same type therefore produce two pairs with the same key.
            if (this.FilterOptions != null && this.FilterOptions.Count > 0)
            {
                foreach (var item in this.FilterOptions)
                {
                    if (item.IsSelected)
                    {
                        listdatas.Add(new KeyDescDetails() { DataKey = item.FILTERTYPE, DataDet = item.FILTERCODE });
                    }
                }
            }
            return listdatas;

        }

        /// <summary>
        /// Full reload: fetches the location and filters if missing, then replaces Products with
        /// page 1. It returns false when already busy, offline, no location is found, or no items
        /// come back. An exception inside the try is caught, the flags are cleared, and the method
        /// still returns true.
        /// </summary>
        async Task<bool> ExecuteLoadItemsAsync(bool force = false)
        {
            // A second load started while one is running returns at once instead of overlapping
            // it.
            if (IsBusy)
                return false;
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }
            try
            {

                // Both flags are set before the first await, and the finally block clears them on
                // every exit path, including the early returns inside the try.
                IsBusy = true;
                IsLoadingItems = true;

                if (TakeawayLocation == null || String.IsNullOrEmpty(TakeawayLocation.LocName))
                {
                    this.TakeawayLocation = await App.ClubService.GetTakeawayLoc();
                    if (TakeawayLocation == null || String.IsNullOrEmpty(TakeawayLocation.LocName))
                    {
                        await Shell.Current.DisplayAlert("Alert", "Takeaway/Food Delivery location not found!", "OK");
                        return false;
                    }
                    // LocCode is assigned before the filter check below. If this assignment resets
                    // FilterOptions through the setter, the next block refills it for the new
                    // location.
                    this.LocCode = TakeawayLocation.LocCode.ToString();
                    this.LocDesc = TakeawayLocation.LocName;
                }



                // Filters are fetched only when none are loaded yet, or after a location change
                // has cleared them.
                if (FilterOptions == null || FilterOptions.Count <= 0)
                {
                    List<ItemFilterModel> _filteroption = null;
                    IEnumerable<KeyDescDetails> categoryCounts;


                    _filteroption = await App.ClubService.GetItemFiltersLoc(this.LocCode);

                    this.FilterOptions = new ObservableCollection<ItemFilterModel>(_filteroption);

                    // Groups options by FILTERTYPE into one entry per type, with DataDet holding
                    // the type and DataKey the count as text. For example, three "Veg" options
                    // give DataDet "Veg" and DataKey "3". The query is lazy and is enumerated
                    // again by Count() and by the collection constructor.
                    categoryCounts = FilterOptions
                    .GroupBy(item => new { Category = item.FILTERTYPE })
                    .Select(g => new KeyDescDetails
                    {
                        DataDet = g.Key.Category,
                        DataKey = g.Count().ToString()
                    });
                    if (categoryCounts != null && categoryCounts.Count() > 0)
                    {
                        this.FilterTypes = new ObservableCollection<KeyDescDetails>(categoryCounts);
                    }
                }


                // Resetting both counters makes LoadItemSearchFilters request page 1 whatever was
                // loaded before.
                TotalItems = 0;
                PageIndex = 0;
                List<KeyDescDetails> _listdatas;
                _listdatas = LoadItemSearchFilters();
                var _listitems = await App.ClubService.GetFoodItemListLoc(_listdatas);
                this.Products = new ObservableCollection<ProductLoc>(_listitems.items);
                // SearchItemMenu now refers to the same collection object as Products, not a
                // separate copy.
                this.SearchItemMenu = this.Products;
                this.TotalItems = _listitems.dataCnt;



                // An empty result shows an alert and returns false; the finally block still clears
                // the busy flags.
                if (this.Products == null || this.Products.Count <= 0)
                {
                    await Shell.Current.DisplayAlert("Data not found!", "Menu Items not found!", "OK");
                    return false;
                }


            }
            catch (Exception ex)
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
        /// Appends the next page to Products, or does a first-page load when nothing is shown yet.
        /// The parameter is not read. Only IsBusy is set here, so IsLoadingItems stays false during
        /// a load-more.
        /// </summary>
        async Task<bool> ExecuteLoadMoreItemsAsync(object obj)
        {
            if (IsBusy)
                return false;
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }
            // Saved so that a failed request can undo the page increment made by
            // LoadItemSearchFilters, letting a retry ask for the same page again.
            int startPageIndex = PageIndex;
            try
            {

                IsBusy = true;

                List<KeyDescDetails> _listdatas = new List<KeyDescDetails>();

                bool loadmore = false;

                // Same location and filter bootstrap as the full reload, so a load-more can run
                // even if no full load has happened yet.
                if (TakeawayLocation == null || String.IsNullOrEmpty(TakeawayLocation.LocName))
                {
                    this.TakeawayLocation = await App.ClubService.GetTakeawayLoc();
                    if (TakeawayLocation == null || String.IsNullOrEmpty(TakeawayLocation.LocName))
                    {
                        await Shell.Current.DisplayAlert("Alert", "Takeaway/Food Delivery location not found!", "OK");
                        return false;
                    }
                    this.LocCode = TakeawayLocation.LocCode.ToString();
                    this.LocDesc = TakeawayLocation.LocName;
                }



                if (FilterOptions == null || FilterOptions.Count <= 0)
                {
                    List<ItemFilterModel> _filteroption = null;
                    IEnumerable<KeyDescDetails> categoryCounts;

                    _filteroption = await App.ClubService.GetItemFiltersLoc(this.LocCode);

                    this.FilterOptions = new ObservableCollection<ItemFilterModel>(_filteroption);

                    categoryCounts = FilterOptions
                    .GroupBy(item => new { Category = item.FILTERTYPE })
                    .Select(g => new KeyDescDetails
                    {
                        DataDet = g.Key.Category,
                        DataKey = g.Count().ToString()
                    });

                    if (categoryCounts != null && categoryCounts.Count() > 0)
                    {
                        this.FilterTypes = new ObservableCollection<KeyDescDetails>(categoryCounts);
                    }
                }
                // Requests another page only while one remains. For example, with PageIndex 2 and
                // TotalItems 25, 20 < 25 loads page 3. With PageIndex 3, 30 < 25 is false, nothing
                // is requested, and the method returns true.
                if (this.Products != null && this.Products.Count > 0)
                {
                    if (TotalItems == 0 && PageIndex == 0)
                    {
                        loadmore = true;
                    }
                    else
                    if ((PageSize * PageIndex) < TotalItems)
                    {
                        loadmore = true;
                    }
                    if (loadmore)
                    {
                        _listdatas = LoadItemSearchFilters();

                        var _listitems = await App.ClubService.GetFoodItemListLoc(_listdatas);
                        // Items are added one at a time to the existing collection, so the view
                        // keeps its scroll position and receives one add notification per item.
                        foreach (var item in _listitems.items)
                        {
                            this.Products.Add(item);
                        }
                        // The server's count is refreshed on every page, so CanLoadMoreItems and
                        // the next page check use the latest total.
                        this.TotalItems = _listitems.dataCnt;
                    }
                }
                else
                {
                    // With nothing shown yet, this behaves like the full reload's first page, but
                    // shows no alert when the result is empty.
                    TotalItems = 0;
                    PageIndex = 0;
                    _listdatas = LoadItemSearchFilters();
                    var _listitems = await App.ClubService.GetFoodItemListLoc(_listdatas);
                    this.Products = new ObservableCollection<ProductLoc>(_listitems.items);
                    this.SearchItemMenu = this.Products;
                    this.TotalItems = _listitems.dataCnt;
                }




            }
            catch (Exception ex)
            {
                // Restores the page counter saved before the request, then reports failure. The
                // finally block still clears IsBusy.
                PageIndex = startPageIndex;
                return false;
            }
            finally
            {
                IsBusy = false;
            }

            return true;
        }







        #endregion

    }
}
