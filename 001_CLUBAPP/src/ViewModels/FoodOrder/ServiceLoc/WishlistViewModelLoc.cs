/*
 * Backs a food-ordering screen for one outlet: it pages a filtered item list from App.ClubService,
 * keeps a cart in WishlistDetails, prices it with per-item tax and promotions, and submits the
 * cart as an order, either directly or through an online payment web page. Item loading and paging
 * share PageIndex and TotalItems, which LoadItemSearchFilters advances as a side effect, so a full
 * reload zeroes them first. Every cart change ends in UpdatePrice, which rebuilds all totals from
 * the cart lines. Most async handlers share IsBusy to keep one server operation running at a time,
 * and delivery orders also depend on SelectedDeliveryAddress and the DeliveryCharge it fetches.
 */
using CLUBAPP.Controls;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.Models.FoodOrder;
using CLUBAPP.Models.FoodOrder.FoodMenuAccordion;
using CLUBAPP.Models.FoodOrder.ServiceLoc;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CLUBAPP.Services;

namespace CLUBAPP.ViewModels.FoodOrder.ServiceLoc
{
    /// <summary>
    /// All bindable state lives in this one instance; setters raise NotifyPropertyChanged from
    /// BaseViewModelNew, and several setters also assign related properties, so setting one
    /// property can refresh several bound controls.
    /// </summary>
    public class WishlistViewModelLoc : BaseViewModelNew
    {
        #region "Property Declare"
        private FoodOrderSetup orderSetup { get; set; }
        /// <summary>
        /// MName, MCode and CardCode are filled from Helpers.UserInfo in the constructor; MCode and
        /// CardCode identify the member in credit lookups and on every order row.
        /// </summary>
        public string MName { get; set; }
        public string MCode { get; set; }

        public string CardCode { get; set; }

        /// <summary>
        /// Starts true so controls bound to IsNotBusy are enabled before any operation has run.
        /// </summary>
        private bool isNotBusy = true;
        private bool isNotLoadingItems = true;
        private bool isVeg = true;
        private bool isNonVeg = true;

        private string loccode;
        private string locdesc;
        private string tableno;
        private string ordertype;

        private string selectedPoscode;
        private AccordionMenuPos _SelectedPos;

        private string selectedPaymentId;
        private string selectedPaymentName;

        private double totalitemAmount = 0;
        private double totaltaxAmount = 0;
        private double totalPrice = 0;
        private double discountPrice = 0;
        private double discountPercent = 0;
        /// <summary>
        /// Running sum of line discount percents; it has no property and exists only so UpdatePrice
        /// can average DiscountPercent.
        /// </summary>
        private double percent = 0;
        /// <summary>
        /// Total units in the cart, exposed read-only through CartItemCount; UpdatePrice writes it
        /// and raises the notification itself.
        /// </summary>
        private int? cartItemCount;

        private bool isOpen = false;
        private bool isBusy = false;
        private bool isLoadingItems = false;

        /// <summary>
        /// Paging state: totalItems is the server's dataCnt for the current query, and pageindex is
        /// the last page requested, with 0 meaning none yet.
        /// </summary>
        private int totalItems = 0;
        private int pageindex = 0;
        private string term;

        private bool isCartHasItem;
        private bool isGoToCartClicked;
        private bool viewTableNo;

        private bool viewCustomPickupTime;
        private bool isCustomPickupTime;
        private TimeSpan takeAwayTime;

        private bool viewTakeaWayOption;
        private bool viewHomeDeliveryOption;
        private bool viewTakeaWayAndDeliveryOption;
        private bool viewPlaceOrderOption;

        private string eventid;
        private string eventname;
        private string sessionid;
        private string sessionname;
        private DateTime sessiondate;

        private string deliveryType;

        private MemberDetails _MemberCredits;
        private PaymentMode paymentmode;

        /// <summary>
        /// Starts empty so the first full reload or order attempt sees a count of 0 and fetches the
        /// payment modes.
        /// </summary>
        private ObservableCollection<PaymentMode> paymenttypes = new ObservableCollection<PaymentMode>();
        private ObservableCollection<ItemFilterModel> filterOptions;
        private ObservableCollection<ItemFilterModel> filterviewlist;
        private ObservableCollection<string> sortOptions;

        private ObservableCollection<ProductLoc> produts;
        /// <summary>
        /// The cart lines; starts empty so cart code can count and iterate it before anything is
        /// added.
        /// </summary>
        private ObservableCollection<ProductLoc> wishlistDetails = new ObservableCollection<ProductLoc>();
        private ObservableCollection<KeyDescDetails> _FilterTypes;

        private KeyDescDetails _FilterType;
        private FoodDeliveryCharge _DeliveryCharge;

        private Command getDeliveryChargeCommand;

        private Command addFavouriteCommand;
        private Command cardItemCommand;
        private Command addToCartCommand;
        private Command deleteCommand;
        private Command quantitySelectedCommand;
        private Command backButtonCommand;

        private Command sortCommand;
        private Command filterCommand;
        private Command filterAcceptCommand;
        private Command filterDeclineCommand;
        private Command removeCommand;
        private Command placeOrderCommand;
        private Command placeDeliveryOrderCommand;
        private Command getModifierCommand;
        private Command viewDeliveryAddressCommand;
        private Command cartQuantitySelectedCommand;

        private Command closeFilterViewCommand;
        private Command clearFiltersCommand;

        private Command editAddressCommand;
        private Command deleteAddressCommand;
        private Command addAddressCommand;

        private ObservableCollection<AccordionMenuPos> categoryMenulist;

        private DeliveryAddressModel selectedDeliveryAddress;
        private Command searchCommand;
        private Command forceRefreshCommand;
        private Command loadItemCommand;
        private Command<object> loadMoreItemsCommand;

        private ObservableCollection<DeliveryAddressModel> deliveryAddressList = new ObservableCollection<DeliveryAddressModel>();
        private Command loadAddressCommand;
        /// <summary>
        /// Items per page; sent as the pagesize parameter and multiplied by PageIndex to decide
        /// whether more pages remain.
        /// </summary>
        private const int PageSize = 10;
        #endregion

        /// <summary>
        /// Setting IsBusy also sets IsNotBusy to the opposite; setting IsNotBusy alone does not
        /// touch IsBusy, so assign IsBusy to keep the pair consistent.
        /// </summary>
        public bool IsBusy
        {
            get => isBusy;
            set
            {
                isBusy = value;
                IsNotBusy = !isBusy;
                NotifyPropertyChanged(nameof(IsBusy));
            }
        }

        public bool IsNotBusy
        {
            get => isNotBusy;
            set
            {
                isNotBusy = value;
                NotifyPropertyChanged(nameof(IsNotBusy));
            }
        }

        /// <summary>
        /// Raised only around the full reload in ExecuteLoadItemsAsync; paging leaves it alone, so
        /// it tells a fresh load apart from appending a page.
        /// </summary>
        public bool IsLoadingItems
        {
            get => isLoadingItems;
            set
            {
                isLoadingItems = value;
                IsNotLoadingItems = !isLoadingItems;
                NotifyPropertyChanged(nameof(IsLoadingItems));
            }
        }

        public bool IsNotLoadingItems
        {
            get => isNotLoadingItems;
            set
            {
                isNotLoadingItems = value;
                NotifyPropertyChanged(nameof(IsNotLoadingItems));
            }
        }

        public bool IsNonVeg
        {
            get => isNonVeg;
            set
            {
                isNonVeg = value;
                NotifyPropertyChanged(nameof(IsNonVeg));
            }
        }
        public bool IsVeg
        {
            get => isVeg;
            set
            {
                isVeg = value;
                NotifyPropertyChanged(nameof(IsVeg));
            }
        }

        /// <summary>
        /// Written by UpdatePrice, true while the cart holds at least one unit.
        /// </summary>
        public bool IsCartHasItem
        {
            get => isCartHasItem;
            set
            {
                isCartHasItem = value;
                NotifyPropertyChanged(nameof(IsCartHasItem));
            }
        }

        public bool IsGoToCartClicked
        {
            get => isGoToCartClicked;
            set
            {
                isGoToCartClicked = value;
                NotifyPropertyChanged(nameof(IsGoToCartClicked));
            }
        }

        public bool ViewTableNo
        {
            get => viewTableNo;
            set
            {
                viewTableNo = value;
                NotifyPropertyChanged(nameof(ViewTableNo));
            }
        }

        public bool ViewCustomPickupTime
        {
            get => viewCustomPickupTime;
            set
            {
                viewCustomPickupTime = value;
                NotifyPropertyChanged(nameof(ViewCustomPickupTime));
            }
        }

        public bool IsCustomPickupTime
        {
            get => isCustomPickupTime;
            set
            {
                isCustomPickupTime = value;
                NotifyPropertyChanged(nameof(IsCustomPickupTime));
            }
        }

        public TimeSpan TakeAwayTime
        {
            get => takeAwayTime;
            set
            {
                takeAwayTime = value;
                NotifyPropertyChanged(nameof(TakeAwayTime));
            }
        }

        public int TotalItems
        {
            get => totalItems;
            set
            {
                totalItems = value;
                NotifyPropertyChanged(nameof(TotalItems));
            }
        }

        public bool PopupOpen
        {
            get => isOpen;
            set
            {
                isOpen = value;
                NotifyPropertyChanged(nameof(PopupOpen));
            }
        }

        /// <summary>
        /// Changing to a different location after filters were loaded empties both FilterOptions
        /// and Products, so the next ExecuteLoadItemsAsync fetches filters for the new location
        /// instead of reusing the old ones. FilterOptions must not be null here; the constructor
        /// creates it before any assignment can happen.
        /// </summary>
        public string LocCode
        {
            get => loccode;
            set
            {
                if (FilterOptions.Count() > 0 && loccode != value)
                {
                    FilterOptions = new ObservableCollection<ItemFilterModel>();
                    Products = new ObservableCollection<ProductLoc>();
                }
                loccode = value;
                NotifyPropertyChanged(nameof(LocCode));
            }
        }

        public string LocDesc
        {
            get => locdesc;
            set
            {
                locdesc = value;
                NotifyPropertyChanged(nameof(LocDesc));
            }
        }
        public string TableNo
        {
            get => tableno;
            set
            {
                tableno = value;
                NotifyPropertyChanged(nameof(TableNo));
            }
        }

        /// <summary>
        /// The order type text drives branches elsewhere: "Takeaway" shows the pickup time control,
        /// "Advance Booking" searches by event and skips payment checks, and "Mini Party" sends
        /// SessionId on each order row.
        /// </summary>
        public string OrderType
        {
            get => ordertype;
            set
            {
                ordertype = value;
                NotifyPropertyChanged(nameof(OrderType));
                ViewCustomPickupTime = ordertype == "Takeaway" ? true : false;
            }
        }

        /// <summary>
        /// Search text sent as the term parameter; a null value is sent as an empty string.
        /// </summary>
        public string Term
        {
            get => term;
            set
            {
                term = value;
                NotifyPropertyChanged(nameof(Term));
            }
        }

        /// <summary>
        /// Advanced by LoadItemSearchFilters before each request rather than after a response
        /// arrives.
        /// </summary>
        public int PageIndex
        {
            get => pageindex;
            set
            {
                pageindex = value;
                NotifyPropertyChanged(nameof(PageIndex));
            }
        }

        public string EventId
        {
            get => eventid;
            set
            {
                eventid = value;
                NotifyPropertyChanged(nameof(EventId));
            }
        }

        public string EventName
        {
            get => eventname;
            set
            {
                eventname = value;
                NotifyPropertyChanged(nameof(EventName));
            }
        }

        public string SessionId
        {
            get => sessionid;
            set
            {
                sessionid = value;
                NotifyPropertyChanged(nameof(SessionId));
            }
        }

        public string SessionName
        {
            get => sessionname;
            set
            {
                sessionname = value;
                NotifyPropertyChanged(nameof(SessionName));
            }
        }

        /// <summary>
        /// Maps the delivery code to option visibility: "TD" shows home delivery and takeaway, "D"
        /// only home delivery, "T" only takeaway. For any of the three the combined section is
        /// shown, which through its own setter hides the plain place-order option; null, empty or
        /// any other code hides every delivery option and shows the plain one.
        /// </summary>
        public string DeliveryType
        {
            get => deliveryType;
            set
            {
                deliveryType = value;
                NotifyPropertyChanged(nameof(DeliveryType));

                if (!string.IsNullOrEmpty(deliveryType) && deliveryType == "TD")
                {
                    ViewHomeDeliveryOption = true;
                    ViewTakeaWayOption = true;
                    ViewTakeaWayAndDeliveryOption = true;
                }
                else if (!string.IsNullOrEmpty(deliveryType) && deliveryType == "D")
                {
                    ViewHomeDeliveryOption = true;
                    ViewTakeaWayOption = false;
                    ViewTakeaWayAndDeliveryOption = true;
                }
                else if (!string.IsNullOrEmpty(deliveryType) && deliveryType == "T")
                {
                    ViewHomeDeliveryOption = false;
                    ViewTakeaWayOption = true;
                    ViewTakeaWayAndDeliveryOption = true;
                }
                else
                {
                    ViewHomeDeliveryOption = false;
                    ViewTakeaWayOption = false;
                    ViewTakeaWayAndDeliveryOption = false;
                }
            }
        }

        public bool ViewHomeDeliveryOption
        {
            get => viewHomeDeliveryOption;
            set
            {
                viewHomeDeliveryOption = value;
                NotifyPropertyChanged(nameof(ViewHomeDeliveryOption));
            }
        }

        public bool ViewTakeaWayOption
        {
            get => viewTakeaWayOption;
            set
            {
                viewTakeaWayOption = value;
                NotifyPropertyChanged(nameof(ViewTakeaWayOption));
            }
        }

        /// <summary>
        /// After every assignment exactly one of this and ViewPlaceOrderOption is true, because the
        /// setter writes the inverse to the other.
        /// </summary>
        public bool ViewTakeaWayAndDeliveryOption
        {
            get => viewTakeaWayAndDeliveryOption;
            set
            {
                viewTakeaWayAndDeliveryOption = value;
                NotifyPropertyChanged(nameof(ViewTakeaWayAndDeliveryOption));
                ViewPlaceOrderOption = !viewTakeaWayAndDeliveryOption;
            }
        }

        public bool ViewPlaceOrderOption
        {
            get => viewPlaceOrderOption;
            set
            {
                viewPlaceOrderOption = value;
                NotifyPropertyChanged(nameof(ViewPlaceOrderOption));
            }
        }

        public DateTime SessionDate
        {
            get => sessiondate;
            set
            {
                sessiondate = value;
                NotifyPropertyChanged(nameof(SessionDate));
            }
        }

        public FoodOrderSetup OrderSetup
        {
            get => orderSetup;
            set
            {
                orderSetup = value;
                NotifyPropertyChanged(nameof(OrderSetup));
            }
        }

        /// <summary>
        /// Refreshed on each full reload and before every non-online order; assigning the same
        /// reference is skipped without a notification.
        /// </summary>
        public MemberDetails MemberCredits
        {
            get => _MemberCredits;
            set
            {
                if (_MemberCredits == value)
                    return;
                _MemberCredits = value;
                NotifyPropertyChanged(nameof(MemberCredits));
            }
        }

        public string SelectedPoscode
        {
            get => selectedPoscode;
            set
            {
                selectedPoscode = value;
                NotifyPropertyChanged(nameof(SelectedPoscode));
            }
        }

        public AccordionMenuPos SelectedPos
        {
            get => _SelectedPos;
            set
            {
                _SelectedPos = value;
                NotifyPropertyChanged(nameof(SelectedPos));
            }
        }

        public ObservableCollection<AccordionMenuPos> CategoryMenulist
        {
            get => categoryMenulist;
            set
            {
                categoryMenulist = value;
                NotifyPropertyChanged(nameof(CategoryMenulist));
            }
        }

        public string SelectedPaymentId
        {
            get => selectedPaymentId;
            set
            {
                selectedPaymentId = value;
                NotifyPropertyChanged(nameof(SelectedPaymentId));
            }
        }

        public string SelectedPaymentName
        {
            get => selectedPaymentName;
            set
            {
                selectedPaymentName = value;
                NotifyPropertyChanged(nameof(SelectedPaymentName));
            }
        }

        public PaymentMode PaymentMode
        {
            get => paymentmode;
            set
            {
                if (paymentmode == value)
                    return;
                paymentmode = value;
                NotifyPropertyChanged(nameof(PaymentMode));
            }
        }

        public ObservableCollection<PaymentMode> PaymentTypes
        {
            get => paymenttypes;
            set
            {
                if (paymenttypes == value)
                    return;
                paymenttypes = value;
                NotifyPropertyChanged(nameof(PaymentTypes));
            }
        }

        /// <summary>
        /// Selecting an address starts a delivery charge lookup through GetDeliveryChargeCommand;
        /// clearing it resets DeliveryCharge to an empty FoodDeliveryCharge. The lookup is not
        /// awaited, so DeliveryCharge can still hold the earlier value for a moment after this
        /// setter returns.
        /// </summary>
        public DeliveryAddressModel SelectedDeliveryAddress
        {
            get => selectedDeliveryAddress;
            set
            {
                selectedDeliveryAddress = value;
                NotifyPropertyChanged(nameof(SelectedDeliveryAddress));

                if (value != null)
                {
                    GetDeliveryChargeCommand.Execute(null);
                }
                else
                {
                    DeliveryCharge = new FoodDeliveryCharge();
                }
            }
        }

        public ObservableCollection<string> SortOptions
        {
            get => sortOptions;
            set
            {
                if (sortOptions == value)
                    return;
                sortOptions = value;
                NotifyPropertyChanged(nameof(SortOptions));
            }
        }

        /// <summary>
        /// Replacing the collection notifies, but adding or removing lines does not change any
        /// total by itself, so each cart change must be followed by UpdatePrice.
        /// </summary>
        public ObservableCollection<ProductLoc> WishlistDetails
        {
            get => wishlistDetails;
            set
            {
                if (wishlistDetails == value)
                    return;
                wishlistDetails = value;
                NotifyPropertyChanged(nameof(WishlistDetails));
            }
        }
        /// <summary>
        /// The totals are built by repeated += in UpdatePrice, so every step raises a notification
        /// and bound views can briefly show partial sums; the equality check only skips assigning
        /// the same value.
        /// </summary>
        public double TotalItemAmount
        {
            get => totalitemAmount;
            set
            {
                if (totalitemAmount == value)
                    return;
                totalitemAmount = value;
                NotifyPropertyChanged(nameof(TotalItemAmount));
            }
        }
        public double TotalTaxAmount
        {
            get => totaltaxAmount;
            set
            {
                if (totaltaxAmount == value)
                    return;
                totaltaxAmount = value;
                NotifyPropertyChanged(nameof(TotalTaxAmount));
            }
        }
        public double TotalPrice
        {
            get => totalPrice;
            set
            {
                if (totalPrice == value)
                    return;
                totalPrice = value;
                NotifyPropertyChanged(nameof(TotalPrice));
            }
        }
        public double DiscountPrice
        {
            get => discountPrice;
            set
            {
                if (discountPrice == value)
                    return;
                discountPrice = value;
                NotifyPropertyChanged(nameof(DiscountPrice));
            }
        }
        public double DiscountPercent
        {
            get => discountPercent;
            set
            {
                if (discountPercent == value)
                    return;
                discountPercent = value;
                NotifyPropertyChanged(nameof(DiscountPercent));
            }
        }
        /// <summary>
        /// No setter: UpdatePrice writes cartItemCount directly and raises this property's
        /// notification.
        /// </summary>
        public int? CartItemCount
        {
            get => cartItemCount;
        }
        /// <summary>
        /// The item list on screen; a full reload replaces the collection, while paging appends to
        /// the existing one.
        /// </summary>
        public ObservableCollection<ProductLoc> Products
        {
            get => produts;
            set
            {
                if (produts == value)
                    return;
                produts = value;
                NotifyPropertyChanged(nameof(Products));
            }
        }

        /// <summary>
        /// Set by GetDeliveryCharges for the selected address; its DeliveryCharge amount is added
        /// to TotalPrice for delivery credit checks, order rows and the online payment amount.
        /// </summary>
        public FoodDeliveryCharge DeliveryCharge
        {
            get
            {
                return _DeliveryCharge;
            }
            set
            {
                _DeliveryCharge = value;
                NotifyPropertyChanged(nameof(DeliveryCharge));
            }
        }
        /// <summary>
        /// One entry per filter type, built by grouping FilterOptions: DataDet holds the type name
        /// and DataKey the number of options of that type as text.
        /// </summary>
        public ObservableCollection<KeyDescDetails> FilterTypes
        {
            get
            {
                return _FilterTypes;
            }
            set
            {
                _FilterTypes = value;
                NotifyPropertyChanged(nameof(FilterTypes));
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
                NotifyPropertyChanged(nameof(FilterType));
            }
        }
        /// <summary>
        /// Unselects every filter option without reloading; the cleared selection reaches the
        /// server only on the next reload from apply, close, search or refresh.
        /// </summary>
        void ClearFilterSelections(object obj)
        {
            if (FilterOptions != null && FilterOptions.Count > 0)
            {
                foreach (var item in FilterOptions)
                {
                    item.IsSelected = false;
                }
            }
        }

        public ObservableCollection<ItemFilterModel> FilterViewList
        {
            get => filterviewlist;
            set
            {
                filterviewlist = value;
                NotifyPropertyChanged(nameof(FilterViewList));
            }
        }
        /// <summary>
        /// Every filter option for the current location with its IsSelected flag; selected ones
        /// become search parameters in LoadItemSearchFilters, and a null or empty collection makes
        /// the next load fetch options again.
        /// </summary>
        public ObservableCollection<ItemFilterModel> FilterOptions
        {
            get => filterOptions;
            set
            {
                filterOptions = value;
                NotifyPropertyChanged(nameof(FilterOptions));
            }
        }

        public ObservableCollection<DeliveryAddressModel> DeliveryAddressList
        {
            get => deliveryAddressList;
            set
            {
                deliveryAddressList = value;
                NotifyPropertyChanged(nameof(DeliveryAddressList));
            }
        }

        #region "Command Declaration"
        /// <summary>
        /// Each command is created on first access and then reused, so every binding gets the same
        /// instance.
        /// </summary>
        public Command GetDeliveryChargeCommand
        {
            get => getDeliveryChargeCommand
                ?? (getDeliveryChargeCommand = new Command(GetDeliveryCharges));
        }

        public Command AddFavouriteCommand
        {
            get => addFavouriteCommand
                ?? (addFavouriteCommand = new Command(AddFavouriteClicked));
        }

        public Command CardItemCommand
        {
            get => cardItemCommand
                ?? (cardItemCommand = new Command(CartClicked));
        }

        public Command AddToCartCommand
        {
            get => addToCartCommand
                ?? (addToCartCommand = new Command(AddToCartClicked));
        }

        public Command DeleteCommand
        {
            get => deleteCommand
                ?? (deleteCommand = new Command(DeleteClicked));
        }

        public Command QuantitySelectedCommand
        {
            get => quantitySelectedCommand
                ?? (quantitySelectedCommand = new Command(QuantitySelected));
        }

        public Command CartQuantitySelectedCommand
        {
            get => cartQuantitySelectedCommand
                ?? (cartQuantitySelectedCommand = new Command(CartQuantitySelected));
        }

        public Command BackButtonCommand
        {
            get => backButtonCommand
                ?? (backButtonCommand = new Command(BackButtonClicked));
        }

        public Command SortCommand
        {
            get => sortCommand
                ?? (sortCommand = new Command(SortClicked));
        }

        public Command FilterCommand
        {
            get => filterCommand
                ?? (filterCommand = new Command(FilterClicked));
        }

        public Command ClearFiltersCommand
        {
            get => clearFiltersCommand
                ?? (clearFiltersCommand = new Command(ClearFilterSelections));
        }

        public Command CloseFilterViewCommand
        {
            get => closeFilterViewCommand
                ?? (closeFilterViewCommand = new Command(CloseFilterView));
        }

        public Command FilterAcceptCommand
        {
            get => filterAcceptCommand
                ?? (filterAcceptCommand = new Command(FilterApplyClicked));
        }

        public Command FilterDeclineCommand
        {
            get => filterDeclineCommand
                ?? (filterDeclineCommand = new Command(FilterCancelClicked));
        }

        /// <summary>
        /// Search and force refresh both run the full reload, which restarts at page 1 with the
        /// current Term and filter selections.
        /// </summary>
        public Command SearchCommand
        {
            get => searchCommand
                ?? (searchCommand = new Command(async () => await ExecuteForceRefreshCommandAsync()));
        }

        public Command ForceRefreshCommand
        {
            get => forceRefreshCommand
                ?? (forceRefreshCommand = new Command(async () => await ExecuteForceRefreshCommandAsync()));
        }
        async Task ExecuteForceRefreshCommandAsync()
        {
            await ExecuteLoadItemsAsync(true);
        }
        /// <summary>
        /// Built as Command&lt;bool&gt;, so callers pass a bool; it runs the same full reload as
        /// the refresh commands.
        /// </summary>
        public Command LoadItemCommand
        {
            get => loadItemCommand
                ?? (loadItemCommand = new Command<bool>(async (f) => await ExecuteLoadItemsAsync(false)));
        }

        /// <summary>
        /// Paging command; CanLoadMoreItems supplies its can-execute state.
        /// </summary>
        public Command<object> LoadMoreItemsCommand
        {
            get => loadMoreItemsCommand
                ?? (loadMoreItemsCommand = new Command<object>(LoadMoreItems, CanLoadMoreItems));
        }

        public Command RemoveCommand
        {
            get => removeCommand
                ?? (removeCommand = new Command(RemoveClicked));
        }

        public Command GetModifierCommand
        {
            get => getModifierCommand
                ?? (getModifierCommand = new Command(ViewItemModifiers));
        }

        public Command PlaceOrderCommand
        {
            get => placeOrderCommand
                ?? (placeOrderCommand = new Command(PlaceOrderClicked));
        }

        public Command PlaceDeliveryOrderCommand
        {
            get => placeDeliveryOrderCommand
                ?? (placeDeliveryOrderCommand = new Command(PlaceOrderDelivery_Clicked));
        }

        public Command ViewDeliveryAddressCommand
        {
            get => viewDeliveryAddressCommand
                ?? (viewDeliveryAddressCommand = new Command(ViewAddressList));
        }

        /// <summary>
        /// Also a Command&lt;bool&gt;; DeleteAddressButtonClicked executes it with false after a
        /// successful delete.
        /// </summary>
        public Command LoadAddressCommand
        {
            get => loadAddressCommand
                ?? (loadAddressCommand = new Command<bool>(async (f) => await ExecuteLoadAddressAsync(false)));
        }
        #endregion
        /// <summary>
        /// Products and FilterOptions must exist before LocCode is first assigned, because its
        /// setter counts FilterOptions. PaymentMode starts as a blank object, so an order other
        /// than Advance Booking stops until a mode with a PaymentCode is chosen, and the pickup
        /// time defaults to the current time of day.
        /// </summary>
        public WishlistViewModelLoc()
        {
            Products = new ObservableCollection<ProductLoc>();
            FilterOptions = new ObservableCollection<ItemFilterModel>();

            MCode = Helpers.UserInfo.GetMcode();
            CardCode = Helpers.UserInfo.GetCardCode();
            MName = Helpers.UserInfo.GetUserName();
            PaymentMode = new PaymentMode();
            TakeAwayTime = DateTime.Now.TimeOfDay;
            IsNotBusy = true;
        }

        public Command EditAddressCommand
        {
            get => editAddressCommand
                ?? (editAddressCommand = new Command(EditAddressButtonClicked));
        }

        public Command DeleteAddressCommand
        {
            get => deleteAddressCommand
                ?? (deleteAddressCommand = new Command(DeleteAddressButtonClicked));
        }

        public Command AddNewAddressCommand
        {
            get => addAddressCommand
                ?? (addAddressCommand = new Command(AddAddressButtonClicked));
        }

        /// <summary>
        /// Allows paging until the loaded count reaches the server total: with TotalItems 25, 20
        /// loaded items give true and 25 give false. A null Products list also gives true.
        /// </summary>
        private bool CanLoadMoreItems(object obj)
        {
            return !(Products != null && Products.Count >= TotalItems);
        }

        /// <summary>
        /// Appends the next page; the IsBusy check inside ExecuteLoadMoreItemsAsync drops calls
        /// that arrive while a load is running, so repeated scroll triggers do not request the same
        /// page twice.
        /// </summary>
        private async void LoadMoreItems(object obj)
        {
            await ExecuteLoadMoreItemsAsync(true);
        }

        private void SortClicked(object attachedObject)
        {
        }

        /// <summary>
        /// Opens the filter page modally; the push is not awaited.
        /// </summary>
        private void FilterClicked(object obj)
        {
            Application.Current.MainPage.Navigation.PushModalAsync(new Views.FoodOrder.MultiPosOrders.WishlistItemFilterLoc());
        }

        /// <summary>
        /// Closes the filter page first and then reloads from page 1, so the list reflects whatever
        /// selections were left when the page closed.
        /// </summary>
        private async void CloseFilterView(object obj)
        {
            await Application.Current.MainPage.Navigation.PopModalAsync();
            await ExecuteLoadItemsAsync(true);
        }

        /// <summary>
        /// Reloads from page 1 with the current selections while the filter page stays open.
        /// </summary>
        private async void FilterApplyClicked(object obj)
        {
            await ExecuteLoadItemsAsync(true);
        }

        /// <summary>
        /// Removes the tapped line and reprices. When the cart becomes empty it shows an alert and
        /// closes the current modal page; neither call is awaited, so the page closes without
        /// waiting for the alert to be dismissed.
        /// </summary>
        void RemoveClicked(object obj)
        {
            var selectedItem = obj as ProductLoc;
            if (selectedItem != null)
            {
                WishlistDetails.Remove(selectedItem);
                UpdatePrice();
                if (WishlistDetails.Count == 0)
                {
                    Shell.Current.DisplayAlert("Alert", "Your cart is empty!", "OK");
                    Application.Current.MainPage.Navigation.PopModalAsync();
                }

            }
        }

        void FilterCancelClicked(object obj)
        {
        }

        /// <summary>
        /// Flips the flag on the item object only; no server call is made here.
        /// </summary>
        void AddFavouriteClicked(object obj)
        {
            var bttn = obj as ProductLoc;
            if (bttn != null)
            {
                bttn.IsFavourite = !bttn.IsFavourite;
            }
        }

        private async void CartClicked(object obj)
        {
        }

        void DeleteClicked(object obj)
        {
        }

        private async void BackButtonClicked(object obj)
        {
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }

        void QuantitySelected(object selectedItem)
        {
        }

        /// <summary>
        /// Runs when a cart line's quantity changes: a zero quantity becomes 1, the units are
        /// summed and the cart is repriced. The sum is stored in cartItemCount after UpdatePrice,
        /// which has already raised the CartItemCount notification.
        /// </summary>
        void CartQuantitySelected(object selectedItem)
        {
            var prd = selectedItem as ProductLoc;
            int totQty = 0;
            if (prd != null)
            {
                var prdt = prd;
                if (prdt.TotalQuantity == 0)
                {
                    prdt.TotalQuantity = 1;
                }
                if (WishlistDetails != null && WishlistDetails.Count > 0)
                {
                    foreach (var data in WishlistDetails)
                    {
                        totQty += data.TotalQuantity;
                    }
                }

                UpdatePrice();

                cartItemCount = cartItemCount ?? 0;
                cartItemCount = totQty;

            }
        }

        #region product list and count calculation
        /// <summary>
        /// Rebuilds every cart total from WishlistDetails and also writes each line's promo flags,
        /// DiscountPrice and TaxAmount, so it must run after any change to lines or quantities. A
        /// line with quantity 0 is counted as 1. A null or empty cart leaves all totals at 0,
        /// cartItemCount at 0 and IsCartHasItem false.
        /// </summary>
        public void UpdatePrice()
        {
            ResetPriceValue();
            var iTotQty = 0;
            if (WishlistDetails != null && WishlistDetails.Count > 0)
            {
                foreach (ProductLoc prod in WishlistDetails)
                {
                    if (prod.TotalQuantity == 0)
                    {
                        prod.TotalQuantity = 1;
                    }

                    // A promotion applies only once the quantity reaches PromoOnQty. Example:
                    // ActualPrice 200, PromoRate 180, PromoOnQty 2, OneQtyPromoTaxAmount 9 and
                    // quantity 3 give DiscountPrice 180 and TaxAmount 27, adding 540 to
                    // TotalItemAmount and 567 to TotalPrice; at quantity 1 the line falls back to
                    // 200 and OneQtyTaxAmount.
                    if (prod.HasPromotion)
                    {
                        if (prod.TotalQuantity >= prod.PromoOnQty)
                        {
                            prod.DiscountPrice = prod.PromoRate;
                            prod.TaxAmount = Math.Round(prod.OneQtyPromoTaxAmount * prod.TotalQuantity, 2);
                            prod.IsPromoApplied = true;
                            // A promo rate equal to the list price is marked as a combo promotion,
                            // any other rate as a discount promotion.
                            if (prod.DiscountPrice != prod.ActualPrice)
                            {
                                prod.IsDiscountPromoApplied = true;
                            }
                            else
                            {
                                prod.IsComboPromoApplied = true;
                            }
                        }
                        else
                        {
                            prod.DiscountPrice = prod.ActualPrice;
                            prod.TaxAmount = Math.Round(prod.OneQtyTaxAmount * prod.TotalQuantity, 2);
                            prod.IsPromoApplied = false;
                            prod.IsDiscountPromoApplied = false;
                            prod.IsComboPromoApplied = false;
                        }

                        TotalItemAmount += prod.DiscountPrice * prod.TotalQuantity;
                        TotalTaxAmount += prod.TaxAmount;
                        TotalPrice += (prod.DiscountPrice * prod.TotalQuantity) + prod.TaxAmount;
                        DiscountPrice += prod.DiscountPrice * prod.TotalQuantity;
                        percent += prod.DiscountPercent;
                        iTotQty += prod.TotalQuantity;

                    }
                    else
                    {
                        // Lines without a promotion are priced at ActualPrice. TotalPrice is built
                        // from the unrounded one-unit tax times quantity, whereas TaxAmount and
                        // TotalTaxAmount use that product rounded to two places.
                        prod.IsPromoApplied = false;
                        prod.IsDiscountPromoApplied = false;
                        prod.IsComboPromoApplied = false;
                        prod.TaxAmount = Math.Round(prod.OneQtyTaxAmount * prod.TotalQuantity, 2);
                        TotalItemAmount += prod.ActualPrice * prod.TotalQuantity;
                        TotalTaxAmount += prod.TaxAmount;
                        TotalPrice += (prod.ActualPrice + prod.OneQtyTaxAmount) * prod.TotalQuantity;
                        // Sums each line's DiscountPrice, which for lines added through
                        // AddToCartClicked equals ActualPrice.
                        DiscountPrice += prod.DiscountPrice * prod.TotalQuantity;
                        percent += prod.DiscountPercent;
                        iTotQty += prod.TotalQuantity;
                    }
                }

                // A plain average over cart lines, weighted by neither quantity nor price: lines
                // with 10 and 0 percent give 5.
                DiscountPercent = percent > 0 ? (percent / (WishlistDetails.Count)) : 0;
            }

            // Counts units, not lines: two lines with quantities 2 and 3 give 5.
            cartItemCount = iTotQty;
            NotifyPropertyChanged(nameof(CartItemCount));
            IsCartHasItem = iTotQty > 0;
        }

        /// <summary>
        /// Zeroes every total before UpdatePrice accumulates into them; percent has no property, so
        /// it is reset directly.
        /// </summary>
        private void ResetPriceValue()
        {
            TotalItemAmount = 0;
            TotalTaxAmount = 0;
            TotalPrice = 0;
            DiscountPercent = 0;
            DiscountPrice = 0;
            percent = 0;
        }
        #endregion
        /// <summary>
        /// Only full internet access counts; constrained, local-only or unknown access makes
        /// callers show the connection alert and stop.
        /// </summary>
        public bool isConnection()
        {
            var internetstate = Connectivity.Current.NetworkAccess;
            if (internetstate != NetworkAccess.Internet)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Full reload: returns false without doing anything while another operation holds IsBusy
        /// or when offline. It fetches filter options and payment modes only while their lists are
        /// empty, refreshes MemberCredits, then requests page 1 and replaces Products.
        /// </summary>
        async Task<bool> ExecuteLoadItemsAsync(bool force = false)
        {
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
                IsLoadingItems = true;

                // Filter options are fetched once per location; the LocCode setter empties them on
                // a location change so this branch runs again.
                if (FilterOptions == null || FilterOptions.Count <= 0)
                {
                    var offers = await App.ClubService.GetItemFiltersLoc(LocCode);
                    FilterOptions = new ObservableCollection<ItemFilterModel>(offers);

                    // Groups options by type: two options of one type and three of another give
                    // entries with DataKey "2" and "3". The FOOD PREFERENCE and POS groups are
                    // left out of FilterTypes here, though their options stay in FilterOptions.
                    var result = FilterOptions.GroupBy(
                                item => new { item.FILTERTYPE },
                                (key, g) => new KeyDescDetails { DataDet = key.FILTERTYPE, DataKey = g.Count().ToString() });
                    if (result != null && result.Count() > 0)
                    {
                        FilterTypes = new ObservableCollection<KeyDescDetails>(result.Where(x => x.DataDet != "FOOD PREFERENCE" && x.DataDet != "POS"));
                    }
                    if (FilterOptions != null && FilterOptions.Count > 0)
                    {
                        // Preselects the POS option whose code matches SelectedPoscode, comparing
                        // the type case-insensitively and both codes trimmed, so the first page is
                        // already restricted to that POS.
                        if (!string.IsNullOrEmpty(SelectedPoscode))
                        {
                            foreach (var item in FilterOptions)
                            {
                                if (item.FILTERTYPE.Trim().ToUpper() == "POS" && item.FILTERCODE.Trim() == SelectedPoscode.Trim())
                                {
                                    item.IsSelected = true;
                                }
                            }
                        }
                    }
                }
                // Payment modes are fetched only while the list is empty.
                if (PaymentTypes == null || PaymentTypes.Count <= 0)
                {
                    var pm = await App.ClubService.getWebPaymentModeAll();
                    PaymentTypes = new ObservableCollection<PaymentMode>(pm);
                }

                // Member details are fetched on every full reload, even when filters and payment
                // modes come from earlier loads.
                MemberCredits = await App.ClubService.GetMemberDetail(MCode, CardCode);

                // PageIndex and TotalItems must both be 0 before LoadItemSearchFilters, which then
                // moves PageIndex to 1; without this reset a reload would ask for a later page.
                TotalItems = 0;
                PageIndex = 0;
                var Skip = LoadItemSearchFilters();
                var offerlist = await App.ClubService.GetFoodItemListLoc(Skip);
                Products = new ObservableCollection<ProductLoc>(offerlist.items);
                TotalItems = offerlist.dataCnt;
                // An empty result shows an alert and returns false; the finally block still clears
                // both busy flags.
                if (Products == null || Products.Count <= 0)
                {
                    await Shell.Current.DisplayAlert("Data not found!", "Item list not found!", "OK");
                    return false;
                }

            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on every exit, including the empty-result return; an exception raised above
                // is caught without any message, and the method then returns true.
                IsBusy = false;
                IsLoadingItems = false;
            }

            return true;
        }

        /// <summary>
        /// Appends the next page when more remain; if Products is null or empty it behaves like a
        /// first load and replaces the list. Missing filter options are fetched, and here
        /// FilterTypes keeps every type, FOOD PREFERENCE and POS included.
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
            // Saved because LoadItemSearchFilters advances PageIndex before the request is sent;
            // on an exception the index is restored so the same page is requested next time.
            int startPageIndex = PageIndex;
            try
            {
                IsBusy = true;
                List<KeyDescDetails> Skip = new List<KeyDescDetails>();
                bool loadmore = false;
                if (FilterOptions == null || FilterOptions.Count <= 0)
                {
                    var offers = await App.ClubService.GetItemFiltersLoc(LocCode);
                    FilterOptions = new ObservableCollection<ItemFilterModel>(offers);

                    var result = FilterOptions.GroupBy(
                                item => new { item.FILTERTYPE },
                                (key, g) => new KeyDescDetails { DataDet = key.FILTERTYPE, DataKey = g.Count().ToString() });
                    if (result != null && result.Count() > 0)
                    {
                        FilterTypes = new ObservableCollection<KeyDescDetails>(result);
                    }
                }
                if (Products != null && Products.Count > 0)
                {
                    // The same test LoadItemSearchFilters uses to advance, applied first so
                    // nothing is requested once the last page is loaded. With TotalItems 25:
                    // PageIndex 1 gives 10 < 25, so page 2; PageIndex 2 gives 20 < 25, so page 3;
                    // PageIndex 3 gives 30, not below 25, so no request.
                    if (TotalItems == 0 && PageIndex == 0)
                    {
                        loadmore = true;
                    }
                    else if ((PageSize * PageIndex) < TotalItems)
                    {
                        loadmore = true;
                    }
                    if (loadmore)
                    {
                        Skip = LoadItemSearchFilters();
                        var offerlist = await App.ClubService.GetFoodItemListLoc(Skip);
                        foreach (var data in offerlist.items)
                        {
                            Products.Add(data);
                        }
                        // TotalItems is taken from each response's dataCnt, so a changed server
                        // count moves the point where paging stops.
                        TotalItems = offerlist.dataCnt;
                    }
                }
                else
                {
                    TotalItems = 0;
                    PageIndex = 0;
                    Skip = LoadItemSearchFilters();
                    var offerlist = await App.ClubService.GetFoodItemListLoc(Skip);
                    Products = new ObservableCollection<ProductLoc>(offerlist.items);
                    TotalItems = offerlist.dataCnt;
                }

            }
            catch (Exception)
            {
                PageIndex = startPageIndex;
                return false;
            }
            finally
            {
                IsBusy = false;
            }

            return true;
        }

        /// <summary>
        /// Builds the search parameters as pairs with DataKey as the name and DataDet as the value,
        /// and advances PageIndex as a side effect: from 0 to 1 when TotalItems is also 0, or by
        /// one while PageSize * PageIndex is below TotalItems. Otherwise PageIndex stays as it is
        /// and the same page is requested again.
        /// </summary>
        private List<KeyDescDetails> LoadItemSearchFilters()
        {
            var Skip = new List<KeyDescDetails>();

            if (TotalItems == 0 && PageIndex == 0)
            {
                PageIndex = 1;
            }
            else if ((PageSize * PageIndex) < TotalItems)
            {
                PageIndex = PageIndex + 1;
            }

            Skip.Add(new KeyDescDetails { DataKey = "pagesize", DataDet = Convert.ToString(PageSize) });
            Skip.Add(new KeyDescDetails { DataKey = "pageindex", DataDet = Convert.ToString(PageIndex) });
            // Advance Booking items are looked up by event; every other order type by location.
            if (OrderType == "Advance Booking")
            {
                Skip.Add(new KeyDescDetails { DataKey = "eventid", DataDet = EventId });
            }
            else
            {
                Skip.Add(new KeyDescDetails { DataKey = "loccode", DataDet = LocCode });
            }

            // Term and SessionId go as empty strings when null, so each key is always present in
            // the request.
            Skip.Add(new KeyDescDetails { DataKey = "term", DataDet = Term ?? "" });

            Skip.Add(new KeyDescDetails { DataKey = "ordertype", DataDet = OrderType });

            Skip.Add(new KeyDescDetails { DataKey = "sessionid", DataDet = SessionId ?? "" });

            // Sent as yyyy-MM-dd; an unset SessionDate holds the DateTime default and is sent as
            // 0001-01-01.
            Skip.Add(new KeyDescDetails { DataKey = "sessiondate", DataDet = SessionDate.ToString("yyyy-MM-dd") ?? "" });

            // Each selected option adds a pair named by its FILTERTYPE, so several options of one
            // type produce repeated keys.
            if (FilterOptions != null && FilterOptions.Count > 0)
            {
                foreach (var item in FilterOptions)
                {
                    if (item.IsSelected)
                    {
                        Skip.Add(new KeyDescDetails { DataKey = item.FILTERTYPE, DataDet = item.FILTERCODE });
                    }
                }
            }
            return Skip;
        }

        /// <summary>
        /// Attaches a preset or free-text instruction to the tapped item and stores it in Remark on
        /// every cart line with the same Id and Uom. Presets come from getModifiers; when there are
        /// none, a text prompt is shown instead of the action sheet. An action sheet is shown only
        /// when obj is a ProductLoc, since its Name is read first.
        /// </summary>
        private async void ViewItemModifiers(object obj)
        {
            if (IsBusy)
                return;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");

                return;
            }

            try
            {
                IsBusy = true;

                string Cancel = "Cancel";
                string NotHere = "New Instruction";
                string SelectedModifier = "";

                var PRD = obj as ProductLoc;
                var ModifierDesc = PRD.Name;
                var models = await App.ClubService.getModifiers("KOTITEMREM");
                if (models != null && models.Count > 0)
                {
                    var allModifiers = models.Select(x => x.DataDet).ToArray();
                    // In the action sheet, the destruction button "New Instruction" leads to a
                    // text prompt, and the cancel button returns its own label, which is turned
                    // into an empty remark below.
                    var result = await Application.Current.MainPage.DisplayActionSheet(ModifierDesc, Cancel, NotHere, allModifiers);
                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        SelectedModifier = result;
                    }
                }
                else
                {
                    var result = await Application.Current.MainPage.DisplayPromptAsync(ModifierDesc, "Please provide modifier of your choice.", "OK", "Cancel");

                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        SelectedModifier = result;
                    }
                }

                // A cancelled prompt returns null, which leaves SelectedModifier empty. An empty
                // result still overwrites the matching lines' Remark, so cancelling clears an
                // earlier remark.
                if (SelectedModifier == NotHere)
                {
                    SelectedModifier = "";
                    var result1 = await Application.Current.MainPage.DisplayPromptAsync(ModifierDesc, "Please provide modifier of your choice.", "OK", "Cancel");

                    if (!string.IsNullOrWhiteSpace(result1))
                    {
                        SelectedModifier = result1;
                    }
                }
                else if (SelectedModifier == Cancel)
                {
                    SelectedModifier = "";
                }

                foreach (var item in WishlistDetails)
                {
                    if (PRD.Id == item.Id && PRD.Uom == item.Uom)
                    {
                        // Apostrophes become spaces before storing: "chef's" is stored as "chef
                        // s".
                        item.Remark = SelectedModifier.Replace("'", " ");
                    }
                }
            }
            catch (Exception ex)
            {

                await Shell.Current.DisplayAlert("Alert", "There was some issue while adding modifiers!", "OK");
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }
       
        /// <summary>
        /// Places a non-delivery order: no address or delivery charge is checked or added.
        /// </summary>
        private async void PlaceOrderClicked(object obj)
        {
            await PlaceFoodOrder(obj, false);
        }
        /// <summary>
        /// Validates and submits the cart. IsBusy is set before the try and cleared in finally, so
        /// every early return inside releases it. An empty cart closes the modal page after an
        /// alert, and so does a blank LocCode.
        /// </summary>
        private async Task PlaceFoodOrder(object obj, bool isFoodDelivery)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                if (WishlistDetails != null && WishlistDetails.Count > 0)
                {
                    if (string.IsNullOrEmpty(LocCode))
                    {
                        await Shell.Current.DisplayAlert("Alert", "Your location is not valid!", "OK");
                        await Application.Current.MainPage.Navigation.PopModalAsync();

                        return;
                    }

                    // Advance Booking orders skip every payment mode and balance check below.
                    if (OrderType != "Advance Booking")
                    {
                        // Without a selected payment code the order stops; payment modes are
                        // loaded first when the list is empty, so PaymentTypes is filled by the
                        // time the alert closes.
                        if (PaymentMode == null || string.IsNullOrEmpty(PaymentMode.PaymentCode))
                        {
                            if (PaymentTypes == null || PaymentTypes.Count <= 0)
                            {
                                var pm = await App.ClubService.getWebPaymentModeAll();
                                PaymentTypes = new ObservableCollection<PaymentMode>(pm);
                            }
                            await Shell.Current.DisplayAlert("Invalid payment mode!", "Please select payment mode!", "OK");
                            return;
                        }
                        // Every mode other than ONLINE needs fresh member details; a reply without
                        // a CardCode stops the order.
                        if (PaymentMode.PaymentCode.Trim().ToUpper() != "ONLINE")
                        {
                            MemberCredits = await App.ClubService.GetMemberDetail(MCode, CardCode);
                            if (MemberCredits == null || string.IsNullOrEmpty(MemberCredits.CardCode))
                            {
                                await Shell.Current.DisplayAlert("Credits Not Found!", "Failed to get member credit details, please try again.", "OK");
                                return;
                            }
                        }

                        // Credit needs CreditAllowedYn "Y"; when CheckCreditLimitYn is "Y", the
                        // total plus the delivery charge for delivery orders must not exceed
                        // CreditBal. Example: TotalPrice 950, charge 60 and CreditBal 1000 reject
                        // a delivery order at 1010 but accept a non-delivery order at 950.
                        if (PaymentMode.PaymentCode.Trim().ToUpper() == "CREDIT")
                        {
                            if (MemberCredits.CreditAllowedYn.Trim().ToUpper() != "Y")
                            {
                                await Shell.Current.DisplayAlert("Credit Not Allowed!", "Payment mode credit is not allowed!", "OK");
                                return;
                            }
                            
                            if (isFoodDelivery)
                            {
                                if (MemberCredits.CheckCreditLimitYn.Trim().ToUpper() == "Y" && (TotalPrice + DeliveryCharge.DeliveryCharge) > MemberCredits.CreditBal)
                                {
                                    await Shell.Current.DisplayAlert("Insufficient funds!", "Insufficient credit balance!", "OK");
                                    return;
                                }
                            }
                            else if (MemberCredits.CheckCreditLimitYn.Trim().ToUpper() == "Y" && TotalPrice > MemberCredits.CreditBal)
                            {
                                await Shell.Current.DisplayAlert("Insufficient funds!", "Insufficient credit balance!", "OK");
                                return;
                            }
                        }
                        else if (PaymentMode.PaymentCode.Trim().ToUpper() == "SMART CARD")
                        {
                            // Smart card payments are checked against SmartBal the same way,
                            // unless AllowZeroSmartBal is "Y", which lets the order through
                            // whatever the balance.
                            if (isFoodDelivery)
                            {
                                if (MemberCredits.AllowZeroSmartBal.Trim().ToUpper() != "Y" && (TotalPrice + DeliveryCharge.DeliveryCharge) > MemberCredits.SmartBal)
                                {
                                    await Shell.Current.DisplayAlert("Insufficient balance!", "Insufficient smart card balance,please topup your card!", "OK");
                                    return;
                                }
                            }
                            else if (MemberCredits.AllowZeroSmartBal.Trim().ToUpper() != "Y" && TotalPrice > MemberCredits.SmartBal)
                            {
                                await Shell.Current.DisplayAlert("Insufficient balance!", "Insufficient smart card balance,please topup your card!", "OK");
                                return;
                            }
                        }
                    }
                     
                    // One row is built per cart line, and order-level values such as member,
                    // location, payment mode, table and pickup time are repeated on each row.
                    // Payment modes other than CREDIT and SMART CARD reach this point without a
                    // balance check.
                    List<ProductOrderPaymentLoc> pops = new List<ProductOrderPaymentLoc>();
                    foreach (var item in WishlistDetails)
                    {
                        ProductOrderPaymentLoc pop = new ProductOrderPaymentLoc();
                        pop.MemCode = MCode;
                        pop.CardCode = CardCode;
                        pop.LocCode = LocCode;
                        pop.ItemCode = item.Id;
                        pop.Modifier = item.Remark;
                        pop.OrderStatus = "Placed";
                        pop.OrderType = OrderType;
                        pop.ItemPosCode = item.ItemPosCode;
                        pop.Qty = item.TotalQuantity;
                        // Rates and amounts are rounded to two places per line. TotalAmount
                        // repeats the whole cart total (with the delivery charge) on every row.
                        pop.BaseRate = Math.Round(item.DiscountPrice, 2);
                        pop.TableNo = TableNo;
                        pop.Uom = item.Uom;
                        if (PaymentMode != null)
                        {
                            pop.PaymentMode = string.IsNullOrEmpty(PaymentMode.PaymentCode) ? "" : PaymentMode.PaymentCode;
                        }
                        else
                        {
                            pop.PaymentMode = "";
                        }
                        pop.TotalAmount = Math.Round(TotalPrice + (isFoodDelivery ? DeliveryCharge.DeliveryCharge : 0), 2);
                        pop.Amount = Math.Round(item.DiscountPrice * item.TotalQuantity, 2);
                        pop.TaxAmount = Math.Round(item.TaxAmount, 2);
                        // A pickup time is sent only when a custom time was chosen, as two-digit
                        // hours and minutes, for example 14:05.
                        if (IsCustomPickupTime)
                        {
                            pop.Expected_Pickup_Time = TakeAwayTime.ToString("hh\\:mm");
                        }
                        // Advance Booking sends EventId in Udf2; Mini Party sends SessionId.
                        if (OrderType == "Advance Booking")
                        {
                            pop.Udf2 = EventId;
                        }
                        if (OrderType == "Mini Party")
                        {
                            pop.SessionId = SessionId;
                        }
                        // For delivery orders SelectedDeliveryAddress was checked for null and a
                        // positive AutoId by PlaceOrderDelivery_Clicked before this method ran.
                        if (isFoodDelivery)
                        {
                            pop.AddressId = SelectedDeliveryAddress.AutoId.ToString();
                        }
                        // Promo details are sent only when UpdatePrice marked the line as promo
                        // applied; IsPromoItem is "N" in both branches.
                        if (item.IsPromoApplied)
                        {
                            pop.HasPromo = "Y";
                            pop.PromoType = item.PromoType;
                            pop.PromoCode = item.PromoCode;
                            pop.IsPromoItem = "N";
                        }
                        else
                        {
                            pop.HasPromo = "N";
                            pop.PromoType = "";
                            pop.PromoCode = "";
                            pop.IsPromoItem = "N";
                        }

                        pops.Add(pop);
                    }
                    // Rows exist whenever the cart is non-empty; the connection is checked once
                    // more just before submitting.
                    if (pops.Count > 0)
                    {
                        if (isConnection())
                        {
                            KeyDescDetails order = new KeyDescDetails();

                            // Online payment first stores the order through PlaceFooOrder_TempLoc
                            // and then opens the payment page, leaving the cart untouched; other
                            // modes submit directly through PlaceFooOrderPaymentLoc.
                            if (PaymentMode?.PaymentCode?.Trim().ToUpper() == "ONLINE")
                            {
                                order = await App.ClubService.PlaceFooOrder_TempLoc(pops);
                                if (order != null)
                                {
                                    // Success is DataKey equal to "success" ignoring case and
                                    // surrounding spaces; any other reply shows DataKey as the
                                    // alert title and DataDet as its text.
                                    if (order.DataKey.ToLower().Trim() == "success")
                                    {
                                        // Member code, payable amount and the returned DataDet are
                                        // each encrypted with CryptoClass and URL-escaped into the
                                        // zm, za and zo parameters of the payment page under
                                        // GlobalSetting.HostId. The amount is the default text of
                                        // the unrounded double, including the delivery charge for
                                        // delivery orders.
                                        CryptoClass cr = new CryptoClass();
                                        string mc = cr.encrypt(MCode, "YOUR_ENCRYPTION_KEY", "YOUR_ENCRYPTION_IV");
                                        string am = cr.encrypt((TotalPrice + (isFoodDelivery ? DeliveryCharge.DeliveryCharge : 0)).ToString(), "YOUR_ENCRYPTION_KEY", "YOUR_ENCRYPTION_IV");
                                        string os = cr.encrypt(order.DataDet.Trim(), "YOUR_ENCRYPTION_KEY", "YOUR_ENCRYPTION_IV");
                                        string url = GlobalSetting.HostId + "/Mobile/FoodOrderPayment/Index?zm=" + Uri.EscapeDataString(mc) + "&za=" + Uri.EscapeDataString(am) + "&zo=" + Uri.EscapeDataString(os);
                                        await Application.Current.MainPage.Navigation.PushModalAsync(new Views.FoodOrder.PaymentWebViewPage(url, "Food Order"));
                                    }
                                    else
                                    {
                                        await Shell.Current.DisplayAlert(order.DataKey, order.DataDet, "OK");
                                    }
                                }
                                else
                                {
                                    await Shell.Current.DisplayAlert("Alert", "Something went wrong!", "OK");
                                }
                            }
                            else
                            {
                                order = await App.ClubService.PlaceFooOrderPaymentLoc(pops);

                                if (order != null)
                                {
                                    // On success the cart is emptied and repriced before the
                                    // confirmation, so totals, CartItemCount and IsCartHasItem are
                                    // already zero when the page closes.
                                    if (order.DataKey.ToLower().Trim() == "success")
                                    {
                                        WishlistDetails.Clear();
                                        
                                        UpdatePrice();
                                        await Shell.Current.DisplayAlert("ORDER PLACED", order.DataDet, "OK");

                                        // Delivery orders close two modal pages, other orders one.
                                        if (isFoodDelivery)
                                        {
                                            await Application.Current.MainPage.Navigation.PopModalAsync();
                                            await Application.Current.MainPage.Navigation.PopModalAsync();
                                        }
                                        else
                                        {
                                            await Application.Current.MainPage.Navigation.PopModalAsync();
                                        }
                                    }
                                    else
                                    {
                                        await Shell.Current.DisplayAlert(order.DataKey, order.DataDet, "OK");
                                    }
                                }
                                else
                                {
                                    await Shell.Current.DisplayAlert("Alert", "Something went wrong!", "OK");
                                }
                            }
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                        }
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("Alert", "Your cart is empty!", "OK");
                    await Application.Current.MainPage.Navigation.PopModalAsync();
                }
            }
            catch (Exception esc)
            {
                // Any exception from validation, row building or the service calls shows its
                // message as an alert.
                await Shell.Current.DisplayAlert("Error", esc.Message, "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Delivery orders need a saved address with AutoId above 0 and a delivery charge above 0,
        /// so a zero charge stops the order instead of sending it as free delivery. Both checks run
        /// before PlaceFoodOrder and do not touch IsBusy.
        /// </summary>
        private async void PlaceOrderDelivery_Clicked(object obj)
        {
            if (SelectedDeliveryAddress == null || SelectedDeliveryAddress.AutoId <= 0)
            {
                await Shell.Current.DisplayAlert("Invalid Address!", "Please select delivery address!", "OK");
                return;
            }
            if (DeliveryCharge == null || DeliveryCharge.DeliveryCharge <= 0)
            {
                await Shell.Current.DisplayAlert("Invalid Delivery Charge!", "Delivery charge amount not found!", "OK");
                return;
            }
            await PlaceFoodOrder(obj, true);
        }

        /// <summary>
        /// Opens the address list page without animation; IsBusy guards only the push itself.
        /// </summary>
        private async void ViewAddressList(object obj)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                await Application.Current.MainPage.Navigation.PushModalAsync(new Views.FoodOrder.MultiPosOrders.DeliveryAddressList_Loc(), false);
            }
            catch (Exception esc)
            {
                await Shell.Current.DisplayAlert("Error", esc.Message, "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Asks for the charge for the selected address's trimmed pin code and the current
        /// TotalPrice, so the charge reflects the cart total when the lookup runs and is fetched
        /// again only when an address is set or the command runs. It sets and clears IsBusy without
        /// checking it first. An address without a pin code leaves DeliveryCharge as it was.
        /// </summary>
        private async void GetDeliveryCharges(object obj)
        {
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");

                return;
            }

            IsBusy = true;
            try
            {
                if (SelectedDeliveryAddress != null && !string.IsNullOrEmpty(SelectedDeliveryAddress.PinCode))
                {
                    DeliveryCharge = await App.ClubService.GetFoodDeliveryCharges(SelectedDeliveryAddress.PinCode.Trim(), TotalPrice);
                }
            }
            catch (Exception esc)
            {
                await Shell.Current.DisplayAlert("Error", esc.Message, "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Reloads the member's addresses, reading the member code again from Helpers.UserInfo, and
        /// selects the first one whose IsDefault is "Y" after trimming and upper-casing. That
        /// assignment goes through SelectedDeliveryAddress, which starts a delivery charge lookup;
        /// with no default address the earlier selection stays.
        /// </summary>
        private async Task<bool> ExecuteLoadAddressAsync(bool force = false)
        {
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");

                return false;
            }

            try
            {
                IsBusy = true;

                var mcode = Helpers.UserInfo.GetMcode();
                var add = await App.ClubService.getMemberDeliveryAddressList(mcode);
                DeliveryAddressList = new ObservableCollection<DeliveryAddressModel>(add);
                // An empty list shows an alert and returns false after finally clears IsBusy.
                if (DeliveryAddressList == null || DeliveryAddressList.Count <= 0)
                {
                    await Shell.Current.DisplayAlert("Data not found!", "Address list not found, server may not be reachable or address does not exist!", "OK");
                    return false;
                }

                // Any exception while picking the default, such as from reading IsDefault, is
                // dropped so the loaded list is kept.
                try
                {
                    var adds = DeliveryAddressList.FirstOrDefault(d => d.IsDefault.ToUpper().Trim() == "Y");
                    if (adds != null)
                    {
                        SelectedDeliveryAddress = adds;
                    }
                }
                catch
                {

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
            }


            return true;
        }

        /// <summary>
        /// Opens the edit form for the tapped address; the list is not reloaded here.
        /// </summary>
        private async void EditAddressButtonClicked(object obj)
        {
            var bttn = obj as DeliveryAddressModel;
            if (bttn != null)
            {
                await Application.Current.MainPage.Navigation.PushModalAsync(new Views.FoodOrder.DeliveryAddressEditForm(bttn));
            }
        }

        /// <summary>
        /// Deletes an address after confirmation and then reloads the list through
        /// LoadAddressCommand. That reload does not check IsBusy, so it starts while this handler
        /// still holds the flag. Success here is an exact match on "success", unlike the
        /// case-insensitive check for orders.
        /// </summary>
        private async void DeleteAddressButtonClicked(object obj)
        {
            if (IsBusy)
                return;

            var state = obj as DeliveryAddressModel;

            if (state == null)
                return;
            IsBusy = true;
            try
            {
                var Id = state.AutoId;
                var userid = state.UserId;
                if (Id > 0)
                {
                    if (await Application.Current.MainPage.DisplayAlert("Confirm!", "Do you want to delete this address?", "Yes", "No"))
                    {
                        // The connection is checked only after the user confirms; returning inside
                        // the try still runs finally and clears IsBusy.
                        if (!isConnection())
                        {
                            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");

                            return;
                        }
                        var delstatus = await App.ClubService.VoidMemberDeliveryAddress(Id, userid);

                        if (delstatus != null && !string.IsNullOrEmpty(delstatus.DataKey))
                        {
                            if (delstatus.DataKey == "success")
                            {
                                await Shell.Current.DisplayAlert(delstatus.DataKey, delstatus.DataDet, "OK");

                                LoadAddressCommand.Execute(false);
                            }
                            else
                            {
                                await Shell.Current.DisplayAlert(delstatus.DataKey, delstatus.DataDet, "OK");
                            }
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert("Communication Issue", "There was some issue while communicating with server!", "OK");
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Connection Error", "There was some issue while connecting to server!", "OK");
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Opens the add-address page; DeliveryAddressList changes only when LoadAddressCommand
        /// runs again.
        /// </summary>
        private async void AddAddressButtonClicked(object obj)
        {
            await Application.Current.MainPage.Navigation.PushModalAsync(new Views.FoodOrder.DeliveryAddressAdd());
        }
        #region Add To Cart part
        /// <summary>
        /// Fetches the item's tax rows, works out the one-unit tax with and without its promotion,
        /// stores these on the product, then adds it to the cart or updates the matching line. A
        /// zero quantity becomes 1. A null reply or an exception shows an alert and returns before
        /// the cart is touched.
        /// </summary>
        private async void AddToCartClicked(object obj)
        {
            if (IsBusy)
                return;

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");

                return;
            }
            double taxAmount = 0;
            double oneQtyTaxAmount = 0;
            bool ItemExists = false;
            var product = obj as ProductLoc;
            if (product != null)
            {
                if (product.TotalQuantity == 0)
                {
                    product.TotalQuantity = 1;
                }

                try
                {
                    IsBusy = true;
                    var itemTax = await App.ClubService.getItemTaxDet(product.Id, product.ItemPosCode, product.Uom);
                    if (itemTax != null)
                    {
                        // DiscountPrice starts at the list price; UpdatePrice replaces it with
                        // PromoRate once the promo quantity is reached.
                        product.DiscountPrice = product.ActualPrice;

                        if (itemTax.Count > 0)
                        {
                            // GetTaxOnAmount takes the taxable rate from the first tax row, so tax
                            // is computed on the rate the server sends in the rows, not on
                            // ActualPrice. With no rows the tax is 0.
                            taxAmount = Math.Round(GetTaxOnAmount(itemTax), 2); //1 quantity tax amount calculation
                            product.OneQtyTaxAmount = taxAmount;
                        }
                        else
                        {
                            taxAmount = 0;
                            product.OneQtyTaxAmount = taxAmount;
                        }
                        oneQtyTaxAmount = taxAmount;
                        // Until a promotion below changes them, the promo values equal the normal
                        // ones, so a promotion of another type prices the same either way.
                        product.OneQtyPromoTaxAmount = taxAmount;
                        product.PromoRate = product.ActualPrice;
                        if (product.HasPromotion)
                        {
                            // Type "0" is a percentage off: the rate, taken from the first tax row
                            // or from ActualPrice when there are no rows, is cut by
                            // PromoDiscPercent rounded to 2 places, and tax is recomputed on the
                            // reduced rate. Example: rate 200 at 10 percent gives a discount of
                            // 20, net rate 180, and with one 5 percent row on the base a promo tax
                            // of 9.
                            if (product.PromoType.Trim().ToUpper() == "0")
                            {
                                var totRate = itemTax.Count > 0 ? itemTax[0].Rate : product.ActualPrice;
                                var discAmt = Math.Round((totRate * product.PromoDiscPercent / 100), 2);

                                var netrate = totRate - discAmt;
                                for (int i = 0; i < itemTax.Count; i++)
                                {
                                    // Every row gets the net rate because GetTaxOnAmount takes its
                                    // base from the first row; the rows are changed in place.
                                    itemTax[i].Rate = netrate;
                                }
                                taxAmount = itemTax.Count > 0 ? Math.Round(GetTaxOnAmount(itemTax), 2) : 0; //1 quantity tax amount calculation
                                product.OneQtyPromoTaxAmount = taxAmount;
                                product.PromoRate = netrate;
                            }
                            else if (product.PromoType.Trim().ToUpper() == "F")
                            {
                                // Type "F" uses PromoLessPrice directly as the promotional unit
                                // rate and taxes that.
                                var promoprice = product.PromoLessPrice;

                                for (int i = 0; i < itemTax.Count; i++)
                                {
                                    itemTax[i].Rate = promoprice;
                                }
                                taxAmount = itemTax.Count > 0 ? Math.Round(GetTaxOnAmount(itemTax), 2) : 0;
                                product.OneQtyPromoTaxAmount = taxAmount;
                                product.PromoRate = promoprice;
                            }
                        }

                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Alert", "Server may not be reachable, please try again!", "OK");
                        return;
                    }
                }
                catch (Exception)
                {
                    await Shell.Current.DisplayAlert("Alert", "Server may not be reachable, please try again!", "OK");
                    return;
                }
                finally
                {
                    IsBusy = false;
                }


                // A line with the same Id and Uom gets the new quantity, replacing rather than
                // adding to it, plus the normal one-unit tax; its price and promo values stay as
                // they were. Otherwise the product object itself, not a copy, is added.
                if (WishlistDetails != null && WishlistDetails.Count > 0)
                {
                    foreach (var data in WishlistDetails)
                    {
                        if (data.Id == product.Id && data.Uom == product.Uom)
                        {
                            ItemExists = true;
                            data.TotalQuantity = product.TotalQuantity;
                            data.OneQtyTaxAmount = oneQtyTaxAmount;
                        }
                    }
                    if (!ItemExists)
                    {
                        WishlistDetails.Add(product);
                    }
                }
                else
                {
                    // A null or empty cart is replaced with a new collection holding only this
                    // product, which raises the WishlistDetails notification.
                    WishlistDetails = new ObservableCollection<ProductLoc>();
                    WishlistDetails.Add(product);
                }


                UpdatePrice();
            }
        }

        /// <summary>
        /// Computes the total tax on one unit from the tax rows and writes each row's share into
        /// its TaxAmount. The base is the first row's Rate, so the list must not be empty. Each
        /// TaxOn tier is charged on the base plus the taxes of all earlier tiers, so taxes
        /// compound, and the sum is rounded to 2 places.
        /// </summary>
        public double GetTaxOnAmount(List<ProductTaxDet> lsttaxdet)
        {
            double Amount = 0;
            double taxamt1 = 0;
            double taxamt2 = 0;
            double taxamt3 = 0;
            double taxamt4 = 0;
            double taxamt5 = 0;
            double taxamt6 = 0;
            double taxamt7 = 0;
            double taxamt8 = 0;
            double taxamt9 = 0;
            double TaxAmount = 0;
            double TaxAmount0A = 0;
            double TaxAmount0B = 0;
            double TaxAmount1 = 0;
            double TaxAmount1A = 0;
            double TaxAmount1B = 0;
            double TaxAmount2 = 0;
            double TaxAmount2A = 0;
            double TaxAmount2B = 0;
            double tmptaxamt = 0;
            double taxableamt = lsttaxdet[0].Rate;
            string lastTaxcode = "";

            for (int i = 0; i < lsttaxdet.Count; i++)
            {
                // Tier sums reset whenever TaxCode differs from the previous row, so compounding
                // only links consecutive rows with the same code. With base 100, rows (code A,
                // "0", 5) and (code A, "0A", 10) give 5 + 10.5 = 15.5; with the second row under
                // code B they give 5 + 10 = 15.
                if (lsttaxdet[i].TaxCode != lastTaxcode)
                {
                    lastTaxcode = lsttaxdet[i].TaxCode;
                    taxamt1 = 0;
                    taxamt2 = 0;
                    taxamt3 = 0;
                    taxamt4 = 0;
                    taxamt5 = 0;
                    taxamt6 = 0;
                    taxamt7 = 0;
                    taxamt8 = 0;
                    taxamt9 = 0;
                    TaxAmount = 0;
                    TaxAmount0A = 0;
                    TaxAmount0B = 0;
                    TaxAmount1 = 0;
                    TaxAmount1A = 0;
                    TaxAmount1B = 0;
                    TaxAmount2 = 0;
                    TaxAmount2A = 0;
                    TaxAmount2B = 0;
                }

                // CIGCESS rows, matched case-insensitively, add TaxPercentage as a fixed amount
                // rather than a percentage and feed no tier sum.
                if (lsttaxdet[i].TaxCode.ToUpper() == "CIGCESS")
                {

                    tmptaxamt = lsttaxdet[i].TaxPercentage;
                    lsttaxdet[i].TaxAmount = tmptaxamt;
                    Amount = Amount + tmptaxamt;
                }

                else
                {

                    // A TaxOn value outside the nine tiers below adds nothing and leaves that
                    // row's TaxAmount untouched.
                    switch (lsttaxdet[i].TaxOn)
                    {
                        // Tier "0" is charged on the base alone; each later tier, in the order 0A,
                        // 0B, 1, 1A, 1B, 2, 2A, 2B, adds the sums of all tiers before it to the
                        // base.
                        case "0":
                            taxamt1 = taxableamt * lsttaxdet[i].TaxPercentage / 100;
                            lsttaxdet[i].TaxAmount = taxamt1;

                            TaxAmount = TaxAmount + taxamt1;
                            Amount = Amount + taxamt1;
                            break;
                        case "0A":
                            taxamt2 = (TaxAmount + taxableamt) * lsttaxdet[i].TaxPercentage / 100;
                            lsttaxdet[i].TaxAmount = taxamt2;

                            TaxAmount0A = TaxAmount0A + taxamt2;
                            Amount = Amount + taxamt2;
                            break;
                        case "0B":
                            taxamt3 = (TaxAmount + TaxAmount0A + taxableamt) * lsttaxdet[i].TaxPercentage / 100;
                            lsttaxdet[i].TaxAmount = taxamt3;

                            TaxAmount0B = TaxAmount0B + taxamt3;
                            Amount = Amount + taxamt3;
                            break;
                        case "1":
                            taxamt4 = (TaxAmount + TaxAmount0A + TaxAmount0B + taxableamt) * lsttaxdet[i].TaxPercentage / 100;
                            lsttaxdet[i].TaxAmount = taxamt4;

                            TaxAmount1 = TaxAmount1 + taxamt4;
                            Amount = Amount + taxamt4;
                            break;
                        case "1A":
                            taxamt5 = (TaxAmount + TaxAmount0A + TaxAmount0B + TaxAmount1 + taxableamt) * lsttaxdet[i].TaxPercentage / 100;
                            lsttaxdet[i].TaxAmount = taxamt5;

                            TaxAmount1A = TaxAmount1A + taxamt5;
                            Amount = Amount + taxamt5;
                            break;
                        case "1B":
                            taxamt6 = (TaxAmount + TaxAmount0A + TaxAmount0B + TaxAmount1 + TaxAmount1A + taxableamt) * lsttaxdet[i].TaxPercentage / 100;
                            lsttaxdet[i].TaxAmount = taxamt6;

                            TaxAmount1B = TaxAmount1B + taxamt6;
                            Amount = Amount + taxamt6;
                            break;
                        case "2":
                            taxamt7 = (TaxAmount + TaxAmount0A + TaxAmount0B + TaxAmount1 + TaxAmount1A + TaxAmount1B + taxableamt) * lsttaxdet[i].TaxPercentage / 100;
                            lsttaxdet[i].TaxAmount = taxamt7;

                            TaxAmount2 = TaxAmount2 + taxamt7;
                            Amount = Amount + taxamt7;
                            break;
                        case "2A":
                            taxamt8 = (TaxAmount + TaxAmount0A + TaxAmount0B + TaxAmount1 + TaxAmount1A + TaxAmount1B + TaxAmount2 + taxableamt) * lsttaxdet[i].TaxPercentage / 100;
                            lsttaxdet[i].TaxAmount = taxamt8;

                            TaxAmount2A = TaxAmount2A + taxamt8;
                            Amount = Amount + taxamt8;
                            break;
                        case "2B":
                            taxamt9 = (TaxAmount + TaxAmount0A + TaxAmount0B + TaxAmount1 + TaxAmount1A + TaxAmount1B + TaxAmount2 + TaxAmount2A + taxableamt) * lsttaxdet[i].TaxPercentage / 100;
                            lsttaxdet[i].TaxAmount = taxamt9;

                            TaxAmount2B = TaxAmount2B + taxamt9;
                            Amount = Amount + taxamt9;
                            break;
                    }

                }

            }


            // Only the final sum is rounded; the TaxAmount written to each row keeps full
            // precision.
            Amount = Math.Round(Amount, 2);
            return Amount;
        }
        #endregion
        /// <summary>
        /// Empties the cart and reprices, so every total and CartItemCount drop to 0 and
        /// IsCartHasItem becomes false.
        /// </summary>
        public void ClearWishList()
        {
            WishlistDetails.Clear();
            UpdatePrice();
        }

    }
}
