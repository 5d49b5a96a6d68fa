/*
 * Backs a food-ordering screen: it pages a product catalogue from App.ClubService into Products,
 * keeps the chosen items in WishlistDetails, and turns them into priced orders. Adding an item
 * first fetches its tax rows and runs GetTaxOnAmount, so each cart line carries OneQtyTaxAmount
 * before UpdatePrice recomputes the totals. PlaceFoodOrder reads those totals and each line's
 * TaxAmount, checks the payment mode against the member's balances, and submits one
 * ProductOrderPayment per line to one of three service calls. The order type decides which
 * endpoints are used: "Advance Booking" goes to the event endpoints, and every other order type
 * goes to the POS endpoints. Catalogue loads, modifier entry, order placement and most address
 * actions share the IsBusy flag, so only one of them runs at a time.
 */
using System.Collections.ObjectModel;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.Models.FoodOrder;
using CLUBAPP.Views.FoodOrder;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using System.Linq;
using CLUBAPP.Views;

using System;
using System.Net;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CLUBAPP.ViewModels.FoodOrder
{
    /// <summary>
    /// Holds catalogue paging state, cart lines, totals, payment and delivery choices for one
    /// ordering session. Most setters raise NotifyPropertyChanged, so the bound view refreshes as
    /// soon as a value is assigned.
    /// </summary>
    public class WishlistViewModel : BaseViewModelNew
    {
        #region Fields
        /// <summary>
        /// Exposed through OrderSetup. Nothing in this class reads it; only the property raises
        /// change notification for it.
        /// </summary>
        private FoodOrderSetup orderSetup { get; set; }

        private string poscode;
        private string posdesc;
        private string tableno;
        private string ordertype;
        private string selectedPaymentId;
        private string selectedPaymentName;
        private double totalitemAmount;
        private double totaltaxAmount;
        private double totalPrice;
        private double discountPrice;
        private double discountPercent;
        private double percent;
        /// <summary>
        /// Written only by UpdatePrice and CartQuantitySelected. It is exposed through the
        /// read-only CartItemCount, so those methods raise its notification themselves.
        /// </summary>
        private int? cartItemCount;
        private bool isOpen = false;
        private bool isBusy;
        private bool isNotBusy;
        private bool isLoadingItems;
        /// <summary>
        /// Starts true so that it matches isLoadingItems starting false; after that the
        /// IsLoadingItems setter keeps the two opposite.
        /// </summary>
        private bool isNotLoadingItems = !false;
        private int totalItems = 0;
        /// <summary>
        /// Last page number requested from the server. Zero means no page has been requested yet,
        /// and LoadItemSearchFilters turns that into a request for page 1.
        /// </summary>
        private int pageindex = 0;
        private string term;
        private bool isCartHasItem;
        private bool viewTableNo = false;
        private bool viewCustomPickupTime;
        private bool isCustomPickupTime;
        private TimeSpan takeAwayTime;
        private bool viewTakeaWayOption = false;
        private bool viewHomeDeliveryOption = false;
        private bool viewTakeaWayAndDeliveryOption = false;
        private bool viewPlaceOrderOption = false;
        private string eventid;
        private string eventname;
        private string sessionid;
        private string sessionname;
        private DateTime sessiondate;
        private string deliveryType;
        /// <summary>
        /// Member code read from UserInfo in the constructor. Member detail lookups, every order
        /// row and the online payment URL all use it.
        /// </summary>
        public string MCode { get; set; }
        /// <summary>
        /// Card code taken from App.UserAccount.UserId in the constructor. It goes with MCode to
        /// GetMemberDetail and onto every order row.
        /// </summary>
        public string CardCode { get; set; }

        private MemberDetails _MemberCredits;
        private PaymentMode paymentmode;

        private ObservableCollection<PaymentMode> paymenttypes;
        private ObservableCollection<ProductGroups> filterOptions;
        private ObservableCollection<string> sortOptions;
        /// <summary>
        /// Created empty here, so UpdatePrice and the add-to-cart merge always have a collection to
        /// read before the first item is added.
        /// </summary>
        private ObservableCollection<Product> wishlistDetails = new ObservableCollection<Product>();
        private ObservableCollection<DeliveryAddressModel> deliveryAddressList = new ObservableCollection<DeliveryAddressModel>();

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
        private Command editAddressCommand;
        private Command deleteAddressCommand;
        private Command addAddressCommand;
        private DeliveryAddressModel selectedDeliveryAddress;

        private Command searchCommand;
        private Command forceRefreshCommand;
        private Command loadItemCommand;
        private Command<object> loadMoreItemsCommand;
        private Command loadAddressCommand;
        /// <summary>
        /// Number of products per server page. It is sent as "pagesize" and also used in the
        /// more-pages test (PageSize * PageIndex &lt; TotalItems).
        /// </summary>
        private int PageSize = 10;

        #endregion

        #region Constructor
        /// <summary>
        /// FilterOptions and Products start empty rather than null, because the PosCode setter
        /// calls FilterOptions.Count(). The empty PaymentMode means PlaceFoodOrder sees a blank
        /// PaymentCode, not a null object, until the user picks a mode. TakeAwayTime starts at the
        /// current time of day.
        /// </summary>
        public WishlistViewModel()
        {
            FilterOptions = new ObservableCollection<ProductGroups>();
            Products = new ObservableCollection<Product>();
            MCode = UserInfo.GetMcode();
            CardCode = App.UserAccount.UserId;
            PaymentMode = new PaymentMode();
            TakeAwayTime = System.DateTime.Now.TimeOfDay;
        }
        #endregion

        #region Property

        /// <summary>
        /// Shared busy flag for loads, order placement, modifiers and address actions. Each of
        /// those returns at once if it is already set. Assigning it also assigns the inverse to
        /// IsNotBusy, so the two stay opposite once it has been set.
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
        /// Set only by the full reload in ExecuteLoadItemsAsync, not by load-more. The view can
        /// therefore tell a full refresh apart from an appended page.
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

        public bool ViewCustomPickupTime
        {
            get { return viewCustomPickupTime; }
            set
            {
                viewCustomPickupTime = value;
                NotifyPropertyChanged("ViewCustomPickupTime");
            }
        }

        public bool IsCustomPickupTime
        {
            get { return isCustomPickupTime; }
            set
            {
                isCustomPickupTime = value;
                NotifyPropertyChanged("IsCustomPickupTime");
            }
        }

        public TimeSpan TakeAwayTime
        {
            get { return takeAwayTime; }
            set
            {
                takeAwayTime = value;
                NotifyPropertyChanged("TakeAwayTime");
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
            get { return isOpen; }
            set
            {
                isOpen = value;
                NotifyPropertyChanged("PopupOpen");
            }
        }

        /// <summary>
        /// Switching to a different POS code discards the cached product groups and the loaded
        /// products, but only when groups were already loaded. The next load then finds
        /// FilterOptions empty and fetches the groups for the new code. For example, if "A" was
        /// loaded and PosCode becomes "B", both collections are replaced with empty ones; assigning
        /// "A" again changes nothing.
        /// </summary>
        public string PosCode
        {
            get { return poscode; }
            set
            {
                if (FilterOptions.Count() > 0)
                {
                    if (poscode != value)
                    {
                        FilterOptions = new ObservableCollection<ProductGroups>();
                        Products = new ObservableCollection<Product>();
                    }
                }
                poscode = value;
                NotifyPropertyChanged("PosCode");
            }
        }

        public string PosDesc
        {
            get { return posdesc; }
            set
            {
                posdesc = value;
                NotifyPropertyChanged("PosDesc");
            }
        }

        public string TableNo
        {
            get { return tableno; }
            set
            {
                tableno = value;
                NotifyPropertyChanged("TableNo");
            }
        }

        /// <summary>
        /// Only the exact string "Takeaway" shows the custom pickup time option. Elsewhere the code
        /// also compares this value with "Advance Booking" and "Mini Party" to pick endpoints and
        /// fill order fields, so these strings must match exactly, including case.
        /// </summary>
        public string OrderType
        {
            get { return ordertype; }
            set
            {
                ordertype = value;
                NotifyPropertyChanged("OrderType");
                ViewCustomPickupTime = ordertype == "Takeaway" ? true : false;
            }
        }

        public string Term
        {
            get { return term; }
            set
            {
                term = value;
                NotifyPropertyChanged("Term");
            }
        }

        public int PageIndex
        {
            get { return pageindex; }
            set
            {
                pageindex = value;
                NotifyPropertyChanged("PageIndex");
            }
        }

        public string EventId
        {
            get { return eventid; }
            set
            {
                eventid = value;
                NotifyPropertyChanged("EventId");
            }
        }
        public string EventName
        {
            get { return eventname; }
            set
            {
                eventname = value;
                NotifyPropertyChanged("EventName");
            }
        }

        public string SessionId
        {
            get { return sessionid; }
            set
            {
                sessionid = value;
                NotifyPropertyChanged("SessionId");
            }
        }
        public string SessionName
        {
            get { return sessionname; }
            set
            {
                sessionname = value;
                NotifyPropertyChanged("SessionName");
            }
        }

        /// <summary>
        /// Maps the delivery code to the visible options. "TD" shows takeaway and delivery, "D"
        /// shows only delivery, and "T" shows only takeaway. For each of these the combined flag is
        /// true, which hides the plain place-order option. Any other value, including null or
        /// empty, hides both choices and shows place-order instead.
        /// </summary>
        public string DeliveryType
        {
            get { return deliveryType; }
            set
            {
                deliveryType = value;
                NotifyPropertyChanged("DeliveryType");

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
            get { return viewHomeDeliveryOption; }
            set
            {
                viewHomeDeliveryOption = value;
                NotifyPropertyChanged("ViewHomeDeliveryOption");
            }
        }

        public bool ViewTakeaWayOption
        {
            get { return viewTakeaWayOption; }
            set
            {
                viewTakeaWayOption = value;
                NotifyPropertyChanged("ViewTakeaWayOption");
            }
        }

        /// <summary>
        /// Setting this also sets ViewPlaceOrderOption to the opposite value. Code that sets the
        /// combined flag therefore never needs to set the place-order flag as well.
        /// </summary>
        public bool ViewTakeaWayAndDeliveryOption
        {
            get { return viewTakeaWayAndDeliveryOption; }
            set
            {
                viewTakeaWayAndDeliveryOption = value;
                NotifyPropertyChanged("ViewTakeaWayAndDeliveryOption");
                ViewPlaceOrderOption = !viewTakeaWayAndDeliveryOption;
            }
        }

        public bool ViewPlaceOrderOption
        {
            get { return viewPlaceOrderOption; }
            set
            {
                viewPlaceOrderOption = value;
                NotifyPropertyChanged("ViewPlaceOrderOption");
            }
        }

        public DateTime SessionDate
        {
            get { return sessiondate; }
            set
            {
                sessiondate = value;
                NotifyPropertyChanged("SessionDate");
            }
        }

        public FoodOrderSetup OrderSetup
        {
            get { return orderSetup; }
            set
            {
                orderSetup = value;
                NotifyPropertyChanged("OrderSetup");
            }
        }

        /// <summary>
        /// Refreshed on every full catalogue load and again before a non-online payment is checked.
        /// The reference check skips the notification only when the same object is assigned again.
        /// </summary>
        public MemberDetails MemberCredits
        {
            get { return _MemberCredits; }
            set
            {
                if (_MemberCredits == value)
                    return;
                _MemberCredits = value;
                NotifyPropertyChanged("MemberCredits");
            }
        }

        public string SelectedPaymentId
        {
            get { return selectedPaymentId; }
            set
            {
                selectedPaymentId = value;
                NotifyPropertyChanged("SelectedPaymentId");
            }
        }

        public string SelectedPaymentName
        {
            get { return selectedPaymentName; }
            set
            {
                selectedPaymentName = value;
                NotifyPropertyChanged("SelectedPaymentName");
            }
        }

        /// <summary>
        /// PlaceFoodOrder checks PaymentCode after trimming and upper-casing it. "ONLINE" leads to
        /// the web payment page, "CREDIT" and "SMART CARD" get balance checks, and any other
        /// non-empty code is submitted without balance checks.
        /// </summary>
        public PaymentMode PaymentMode
        {
            get { return paymentmode; }
            set
            {
                if (paymentmode == value)
                {
                    return;
                }
                paymentmode = value;
                NotifyPropertyChanged("PaymentMode");
            }
        }

        public ObservableCollection<PaymentMode> PaymentTypes
        {
            get { return paymenttypes; }
            set
            {
                if (paymenttypes == value)
                {
                    return;
                }
                paymenttypes = value;
                NotifyPropertyChanged("PaymentTypes");
            }
        }

        public ObservableCollection<ProductGroups> FilterOptions
        {
            get { return filterOptions; }
            set
            {
                if (filterOptions == value)
                {
                    return;
                }
                filterOptions = value;
                NotifyPropertyChanged("FilterOptions");
            }
        }

        public DeliveryAddressModel SelectedDeliveryAddress
        {
            get { return selectedDeliveryAddress; }
            set
            {
                selectedDeliveryAddress = value;
                NotifyPropertyChanged("SelectedDeliveryAddress");
            }
        }

        public ObservableCollection<string> SortOptions
        {
            get { return sortOptions; }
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
        /// Cart lines. Each Product's TotalQuantity, ActualPrice, OneQtyTaxAmount and discount
        /// fields feed UpdatePrice. Lines are matched by Id together with Uom, so one product in
        /// two units of measure gives two lines.
        /// </summary>
        public ObservableCollection<Product> WishlistDetails
        {
            get { return wishlistDetails; }
            set
            {
                if (wishlistDetails == value)
                {
                    return;
                }
                wishlistDetails = value;
                NotifyPropertyChanged("WishlistDetails");
            }
        }

        /// <summary>
        /// Sum of ActualPrice × quantity over the cart, before tax. UpdatePrice builds it up
        /// through this setter one line at a time, so it raises a notification for each line that
        /// changes the value.
        /// </summary>
        public double TotalItemAmount
        {
            get { return totalitemAmount; }
            set
            {
                if (totalitemAmount == value)
                {
                    return;
                }
                totalitemAmount = value;
                NotifyPropertyChanged("TotalItemAmount");
            }
        }

        public double TotalTaxAmount
        {
            get { return totaltaxAmount; }
            set
            {
                if (totaltaxAmount == value)
                {
                    return;
                }
                totaltaxAmount = value;
                NotifyPropertyChanged("TotalTaxAmount");
            }
        }

        /// <summary>
        /// Gross cart total: (ActualPrice + OneQtyTaxAmount) × quantity, summed over all lines.
        /// PlaceFoodOrder compares it with credit and smart-card balances and sends it as
        /// TotalAmount on every order row. DiscountPrice is totalled separately and is not
        /// subtracted here.
        /// </summary>
        public double TotalPrice
        {
            get { return totalPrice; }
            set
            {
                if (totalPrice == value)
                {
                    return;
                }
                totalPrice = value;
                NotifyPropertyChanged("TotalPrice");
            }
        }

        public double DiscountPrice
        {
            get { return discountPrice; }
            set
            {
                if (discountPrice == value)
                {
                    return;
                }
                discountPrice = value;
                NotifyPropertyChanged("DiscountPrice");
            }
        }

        /// <summary>
        /// Plain average of the lines' DiscountPercent values. It does not weight lines by
        /// quantity.
        /// </summary>
        public double DiscountPercent
        {
            get { return discountPercent; }
            set
            {
                if (discountPercent == value)
                {
                    return;
                }
                discountPercent = value;
                NotifyPropertyChanged("DiscountPercent");
            }
        }
        /// <summary>
        /// Read-only. UpdatePrice and CartQuantitySelected write the backing field directly and
        /// then raise "CartItemCount" themselves.
        /// </summary>
        public int? CartItemCount
        {
            get { return cartItemCount; }
        }

        /// <summary>
        /// Full loads replace the whole collection, which raises "Products". Load-more appends to
        /// the existing collection, which relies on the collection's own change events.
        /// </summary>
        public ObservableCollection<Product> Products
        {
            get { return produts; }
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

        public ObservableCollection<DeliveryAddressModel> DeliveryAddressList
        {
            get { return deliveryAddressList; }
            set
            {
                deliveryAddressList = value;
                NotifyPropertyChanged("DeliveryAddressList");
            }
        }
        #endregion

        #region Command

        /// <summary>
        /// Every command is created on first access and then cached in its field, so the view
        /// always binds to the same Command instance.
        /// </summary>
        public Command AddFavouriteCommand => addFavouriteCommand ?? (addFavouriteCommand = new Command(AddFavouriteClicked));
        public Command CardItemCommand => cardItemCommand ?? (cardItemCommand = new Command(CartClicked));
        public Command AddToCartCommand => addToCartCommand ?? (addToCartCommand = new Command(AddToCartClicked));
        public Command DeleteCommand => deleteCommand ?? (deleteCommand = new Command(DeleteClicked));
        public Command QuantitySelectedCommand => quantitySelectedCommand ?? (quantitySelectedCommand = new Command(QuantitySelected));
        public Command CartQuantitySelectedCommand => cartQuantitySelectedCommand ?? (cartQuantitySelectedCommand = new Command(CartQuantitySelected));
        public Command BackButtonCommand => backButtonCommand ?? (backButtonCommand = new Command(BackButtonClicked));
        public Command SortCommand => sortCommand ?? (sortCommand = new Command(SortClicked));
        public Command FilterCommand => filterCommand ?? (filterCommand = new Command(FilterClicked));
        public Command FilterAcceptCommand => filterAcceptCommand ?? (filterAcceptCommand = new Command(FilterApplyClicked));
        public Command FilterDeclineCommand => filterDeclineCommand ?? (filterDeclineCommand = new Command(FilterCancelClicked));
        /// <summary>
        /// Search and pull-to-refresh both run the full reload, which resets paging and requests
        /// page 1 with the current Term and selected groups.
        /// </summary>
        public Command SearchCommand => searchCommand ?? (searchCommand = new Command(async () => await ExecuteForceRefreshCommandAsync()));
        public Command ForceRefreshCommand => forceRefreshCommand ?? (forceRefreshCommand = new Command(async () => await ExecuteForceRefreshCommandAsync()));
        async Task ExecuteForceRefreshCommandAsync() => await ExecuteLoadItemsAsync(true);
        public Command LoadItemCommand => loadItemCommand ?? (loadItemCommand = new Command<bool>(async (force) => await ExecuteLoadItemsAsync()));
        /// <summary>
        /// Paging command whose can-execute test is CanLoadMoreItems. It stops reporting executable
        /// once the loaded count reaches the server's total.
        /// </summary>
        public Command<object> LoadMoreItemsCommand => loadMoreItemsCommand ?? (loadMoreItemsCommand = new Command<object>(LoadMoreItems, CanLoadMoreItems));
        public Command RemoveCommand => removeCommand ?? (removeCommand = new Command(RemoveClicked));
        public Command GetModifierCommand => getModifierCommand ?? (getModifierCommand = new Command(ViewItemModifiers));
        public Command PlaceOrderCommand => placeOrderCommand ?? (placeOrderCommand = new Command(PlaceOrderClicked));
        public Command PlaceDeliveryOrderCommand => placeDeliveryOrderCommand ?? (placeDeliveryOrderCommand = new Command(PlaceOrderDelivery_Clicked));
        public Command ViewDeliveryAddressCommand => viewDeliveryAddressCommand ?? (viewDeliveryAddressCommand = new Command(ViewAddressList));
        /// <summary>
        /// Reloads the member's delivery addresses. DeleteAddressButtonClicked also runs it after a
        /// successful delete.
        /// </summary>
        public Command LoadAddressCommand => loadAddressCommand ?? (loadAddressCommand = new Command<bool>(async (force) => await ExecuteLoadAddressAsync()));
        public Command EditAddressCommand => editAddressCommand ?? (editAddressCommand = new Command(EditAddressButtonClicked));
        public Command DeleteAddressCommand => deleteAddressCommand ?? (deleteAddressCommand = new Command(DeleteAddressButtonClicked));
        public Command AddNewAddressCommand => addAddressCommand ?? (addAddressCommand = new Command(AddAddressButtonClicked));


        /// <summary>
        /// Backing field for Products.
        /// </summary>
        private ObservableCollection<Product> produts;
        #endregion

        #region Method

        /// <summary>
        /// More items are allowed while fewer products are loaded than the server reported. For
        /// example, 20 loaded with TotalItems 25 returns true, and 30 loaded with TotalItems 30
        /// returns false. A null Products also returns true.
        /// </summary>
        private bool CanLoadMoreItems(object obj)
        {
            if (Products != null && Products.Count >= TotalItems)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        private async void LoadMoreItems(object obj)
        {
            await ExecuteLoadMoreItemsAsync(true);
        }

        private void SortClicked(object attachedObject)
        {
        }

        /// <summary>
        /// Only opens the filter popup. The group selections take effect when FilterAcceptCommand
        /// reloads the list.
        /// </summary>
        private void FilterClicked(object obj)
        {
            PopupOpen = true;
        }

        /// <summary>
        /// Reloads from page 1. LoadItemSearchFilters adds one GROUP entry for each group marked
        /// IsSelected.
        /// </summary>
        private async void FilterApplyClicked(object obj)
        {
            await ExecuteLoadItemsAsync(true);
        }

        /// <summary>
        /// After the line is removed the totals are recomputed. If that leaves the cart empty, an
        /// empty-cart alert is shown and the modal cart page is popped.
        /// </summary>
        private void RemoveClicked(object obj)
        {
            Product product = obj as Product;
            if (product != null)
            {
                WishlistDetails.Remove(product);
                UpdatePrice();
                if (WishlistDetails.Count == 0)
                {
                    Shell.Current.DisplayAlert("Your cart is empty!", "CONTINUE TO ADD ITEMS", "OK");
                    Application.Current.MainPage.Navigation.PopModalAsync();
                }
            }
        }

        private void FilterCancelClicked(object obj)
        {
        }

        /// <summary>
        /// Flips the product's favourite flag in memory only; no service call is made.
        /// </summary>
        private void AddFavouriteClicked(object obj)
        {
            Product product = obj as Product;
            if (product != null)
            {
                product.IsFavourite = !product.IsFavourite;
            }
        }

        private async void CartClicked(object obj)
        {

        }

        private void DeleteClicked(object obj)
        {

        }

        /// <summary>
        /// Closes the current modal page without changing the cart.
        /// </summary>
        private void BackButtonClicked(object obj)
        {
            Application.Current.MainPage.Navigation.PopModalAsync();
        }

        private void QuantitySelected(object selectedItem)
        {
        }

       /// <summary>
       /// Runs after a quantity is picked for a cart line. A zero quantity on the chosen product
       /// becomes 1. The final CartItemCount is the sum taken before UpdatePrice, and it replaces
       /// the count UpdatePrice computed.
       /// </summary>
       private void CartQuantitySelected(object selectedItem)
        {
            Product product = selectedItem as Product;
            int IcartItemCount =0;
            if (product != null)
            {
                if(product.TotalQuantity == 0)  product.TotalQuantity = 1;
                if (WishlistDetails != null && WishlistDetails.Count > 0)
                {
                    foreach (Product product1 in WishlistDetails)
                    {
                        IcartItemCount += product1.TotalQuantity;
                    }
                }
                UpdatePrice();
                cartItemCount = IcartItemCount;
                NotifyPropertyChanged("CartItemCount");
            }
        }

        /// <summary>
        /// Rebuilds every total from the cart. Example: line A has price 100, unit tax 5, quantity
        /// 2, DiscountPrice 10 and DiscountPercent 10; line B has price 50, unit tax 2.5, quantity
        /// 1 and no discount. That gives TotalItemAmount 250, TotalTaxAmount 12.5, TotalPrice
        /// 262.5, DiscountPrice 20, DiscountPercent 10/2 = 5 and CartItemCount 3. Zero quantities
        /// are set to 1 in place. Each line's TaxAmount is stored for the order rows. An empty or
        /// null cart leaves every total at zero and the count at 0.
        /// </summary>
        public void UpdatePrice()
        {
            // The totals must be zeroed first, because the loop below adds to the current property
            // values.
            ResetPriceValue();
            int c = 0;
            if (WishlistDetails != null && WishlistDetails.Count > 0)
            {
                foreach (var item in WishlistDetails)
                {
                    if (item.TotalQuantity == 0) item.TotalQuantity = 1;
                    item.TaxAmount = (item.OneQtyTaxAmount * item.TotalQuantity);
                    TotalItemAmount = TotalItemAmount + (item.ActualPrice * item.TotalQuantity);
                    TotalTaxAmount = TotalTaxAmount + (item.OneQtyTaxAmount * item.TotalQuantity);
                    TotalPrice = TotalPrice + ((item.ActualPrice + item.OneQtyTaxAmount) * item.TotalQuantity); ;
                    DiscountPrice = DiscountPrice + (item.DiscountPrice * item.TotalQuantity);
                    percent = percent + item.DiscountPercent;
                    c = c + item.TotalQuantity;
                }
                DiscountPercent = (percent > 0) ? percent / WishlistDetails.Count : 0;
            }
            cartItemCount = c;
            NotifyPropertyChanged("CartItemCount");
        }

        /// <summary>
        /// Zeroes the totals and the private percent accumulator, which has no property of its own,
        /// so UpdatePrice can sum from scratch.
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

        /// <summary>
        /// Only NetworkAccess.Internet counts as connected. Constrained, local-only and unknown
        /// access all return false.
        /// </summary>
        public bool isConnection()
        {
            // Check Internet Connectivity
            NetworkAccess accessType = Connectivity.NetworkAccess;
            if (accessType != NetworkAccess.Internet)
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Full catalogue reload. Product groups and payment types are fetched only when they are
        /// not already cached; member details are fetched every time. Paging is reset, page 1 is
        /// requested, and Products is replaced with it. An empty result shows a not-found alert and
        /// returns false. IsBusy and IsLoadingItems are cleared in finally on every path.
        /// </summary>
        private async Task<bool> ExecuteLoadItemsAsync(bool force = false)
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
                IsLoadingItems = true;

                // Groups are cached per POS code. The PosCode setter empties this collection when
                // the code changes, which makes this fetch run again.
                if (FilterOptions == null || FilterOptions.Count <= 0)
                {
                    List<ProductGroups> oDataList = await App.ClubService.getProductGroups(PosCode);
                    FilterOptions = new ObservableCollection<ProductGroups>(oDataList);
                }

                if (PaymentTypes == null || PaymentTypes.Count <= 0)
                {
                    List<CLUBAPP.Models.PaymentMode> oPaymentModelist = await App.ClubService.getWebPaymentModeAll();
                    PaymentTypes = new ObservableCollection<CLUBAPP.Models.PaymentMode>(oPaymentModelist);
                }

                MemberCredits = await App.ClubService.GetMemberDetail(MCode, CardCode);

                List<KeyDescDetails> oFoodsSearchFilters = new List<KeyDescDetails>();
                // Both paging values must be zero before LoadItemSearchFilters runs, because that
                // is the case in which it sets PageIndex to 1.
                TotalItems = 0;
                PageIndex = 0;
                oFoodsSearchFilters = LoadItemSearchFilters();

                // Advance-booking orders use the event catalogue endpoint, which is filtered by
                // eventid; all other order types use the POS catalogue.
                if (OrderType == "Advance Booking")
                {
                    ProductPaging foodlists = await App.ClubService.GetFoodItemListEvent(oFoodsSearchFilters);
                    Products = new ObservableCollection<Product>(foodlists.items);
                    TotalItems = foodlists.dataCnt;
                }
                else
                {
                    ProductPaging foodlists = await App.ClubService.getFoodItemList(oFoodsSearchFilters);
                    Products = new ObservableCollection<Product>(foodlists.items);
                    TotalItems = foodlists.dataCnt;
                }

                if (Products == null || Products.Count <= 0)
                {
                    await Shell.Current.DisplayAlert("Data not found!", "Item list not found!", "OK");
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
        /// Fetches the next page and appends it. Example: with PageSize 10, PageIndex 2 and
        /// TotalItems 25, the test 20 &lt; 25 passes, so LoadItemSearchFilters moves to page 3 and
        /// its items are appended. On the next call 30 &lt; 25 fails and nothing is requested. When
        /// Products is empty it acts as a first load of page 1 and replaces Products.
        /// </summary>
        private async Task<bool> ExecuteLoadMoreItemsAsync(object obj)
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
            // LoadItemSearchFilters advances PageIndex before the request is sent. Restoring this
            // value on failure makes the next attempt ask for the same page, not skip it.
            int previousPageIndex = PageIndex;
            try
            {
                IsBusy = true;
                List<KeyDescDetails> oFoodsSearchFilters = new List<KeyDescDetails>();
                bool loadmore = false;
                if (FilterOptions == null || FilterOptions.Count <= 0)
                {
                    List<ProductGroups> oDataList = await App.ClubService.getProductGroups(PosCode);
                    FilterOptions = new ObservableCollection<ProductGroups>(oDataList);
                }
                if (Products != null && Products.Count > 0)
                {
                    // Mirrors the page-advance rules in LoadItemSearchFilters, so a request is
                    // made only when that method will move to a new page.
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
                        oFoodsSearchFilters = LoadItemSearchFilters();

                        if (OrderType == "Advance Booking")
                        {

                            ProductPaging foodlists = await App.ClubService.GetFoodItemListEvent(oFoodsSearchFilters);
                            foreach (var item in foodlists.items)
                            {
                                Products.Add(item);
                            }
                            TotalItems = foodlists.dataCnt;
                        }
                        else
                        {
                            ProductPaging foodlists = await App.ClubService.getFoodItemList(oFoodsSearchFilters);
                            foreach (var item in foodlists.items)
                            {
                                Products.Add(item);
                            }
                            TotalItems = foodlists.dataCnt;
                        }
                    }
                }
                else
                {
                    // With nothing loaded yet, paging is reset exactly as in the full reload, so
                    // the request is for page 1.
                    TotalItems = 0;
                    PageIndex = 0;
                    oFoodsSearchFilters = LoadItemSearchFilters();
                    if (OrderType == "Advance Booking")
                    {

                        ProductPaging foodlists = await App.ClubService.GetFoodItemListEvent(oFoodsSearchFilters);
                        Products = new ObservableCollection<Product>(foodlists.items);
                        TotalItems = foodlists.dataCnt;
                    }
                    else
                    {

                        ProductPaging foodlists = await App.ClubService.getFoodItemList(oFoodsSearchFilters);
                        Products = new ObservableCollection<Product>(foodlists.items);
                        TotalItems = foodlists.dataCnt;
                    }
                }
            }
            catch (Exception ex)
            {
                PageIndex = previousPageIndex;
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
        /// Builds the key/value filter list for the catalogue endpoints and advances PageIndex as a
        /// side effect. Example: with Term null, PosCode set and groups B and D selected on a first
        /// load, the list holds pagesize=10, pageindex=1, poscode, term="", ordertype, sessionid,
        /// sessiondate, GROUP=B and GROUP=D. "GROUP" may appear several times, once per selected
        /// group.
        /// </summary>
        private List<KeyDescDetails> LoadItemSearchFilters()
        {
            List<KeyDescDetails> oFoodsSearchFilters = new List<KeyDescDetails>();
            // First request: 0/0 becomes page 1. Otherwise the page moves on only while PageSize ×
            // PageIndex is below TotalItems. If neither holds, the current page number is sent
            // unchanged.
            if (TotalItems == 0 && PageIndex == 0)
            {
                PageIndex = 1;
            }
            else if ((PageSize * PageIndex) < TotalItems)
            {
                PageIndex = PageIndex + 1;
            }
            oFoodsSearchFilters.Add(new KeyDescDetails { DataKey = "pagesize", DataDet = Convert.ToString(PageSize) });
            oFoodsSearchFilters.Add(new KeyDescDetails { DataKey = "pageindex", DataDet = Convert.ToString(PageIndex) });
            // Only one location key is sent: eventid for advance booking, poscode for every other
            // order type.
            if (OrderType == "Advance Booking")
            {
                oFoodsSearchFilters.Add(new KeyDescDetails { DataKey = "eventid", DataDet = this.EventId });
            }
            else
            {
                oFoodsSearchFilters.Add(new KeyDescDetails { DataKey = "poscode", DataDet = this.PosCode });
            }
            oFoodsSearchFilters.Add(new KeyDescDetails { DataKey = "term", DataDet = this.Term ?? "" });
            oFoodsSearchFilters.Add(new KeyDescDetails { DataKey = "ordertype", DataDet = this.OrderType });
            oFoodsSearchFilters.Add(new KeyDescDetails { DataKey = "sessionid", DataDet = this.SessionId ?? "" });
            // Always formatted as year-month-day. An unset SessionDate sends the default DateTime
            // in that format.
            oFoodsSearchFilters.Add(new KeyDescDetails { DataKey = "sessiondate", DataDet = this.SessionDate.ToString("yyyy-MM-dd") ?? "" });
            if (FilterOptions != null && FilterOptions.Count > 0)
            {
                foreach (ProductGroups productGroups in FilterOptions)
                {
                    if (productGroups.IsSelected)
                    {
                        oFoodsSearchFilters.Add(new KeyDescDetails { DataKey = "GROUP", DataDet = productGroups.GroupCode });
                    }
                }
            }
            return oFoodsSearchFilters;
        }

        /// <summary>
        /// Asks for a kitchen remark for one product and stores it on the matching cart lines. If
        /// the service returns modifier options, they are offered in an action sheet with a "New
        /// Instruction" choice that opens a free-text prompt. With no options, the prompt is shown
        /// directly. Choosing Cancel, dismissing, or leaving the text blank all leave
        /// SelectedModifier empty, so the matched lines' Remark is cleared.
        /// </summary>
        private async void ViewItemModifiers(object obj)
        {
            if (IsBusy)
            {
                return;
            }
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert!", "Please check Internet connection!", "OK");
                return;
            }

            try
            {
                IsBusy = true;
                const string Cancel = "Cancel";
                const string NotHere = "New Instruction";
                string SelectedModifier = "";
                // If the argument is not a Product, PRD is null, and the next line throws; the
                // catch then shows the modifier alert.
                Product PRD = obj as Product;
                string ModifierDesc = PRD.Name;
                List<KeyDescDetails> lstmodifiers = await App.ClubService.getModifiers("KOTITEMREM");
                if (lstmodifiers != null && lstmodifiers.Count > 0)
                {
                    string[] acceptableAnswers = lstmodifiers.Select(x => x.DataDet).ToArray();
                    // DisplayActionSheet returns the caption of the button tapped, which is why
                    // the result is compared with the Cancel and NotHere captions below.
                    string result = await Application.Current.MainPage.DisplayActionSheet(ModifierDesc, Cancel, NotHere, acceptableAnswers);
                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        SelectedModifier = result;
                    }
                }
                else
                {
                    string result = await Application.Current.MainPage.DisplayPromptAsync(ModifierDesc,
                    "Please provide modifier of your choice.",
                    "OK", "Cancel");
                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        SelectedModifier = result;
                    }

                }
                if (SelectedModifier == NotHere)
                {
                    SelectedModifier = "";
                    string result = await Application.Current.MainPage.DisplayPromptAsync(ModifierDesc,
                                        "Please provide modifier of your choice.",
                                        "OK", "Cancel");
                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        SelectedModifier = result;
                    }
                }
                else if (SelectedModifier == Cancel)
                {
                    SelectedModifier = "";
                }
                // Every cart line with the same Id and Uom gets the remark. Apostrophes are
                // replaced with spaces before it is stored.
                foreach (var item in WishlistDetails)
                {
                    if (PRD.Id == item.Id && PRD.Uom == item.Uom)
                    {
                        item.Remark = SelectedModifier.Replace("'", " ");
                    }
                }

            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Alert!", "There was some issue while adding modifiers!", "OK");
                return;
            }
            finally
            {
                IsBusy = false;
            }

        }

        /// <summary>
        /// Non-delivery order; no delivery address is attached to the rows.
        /// </summary>
        private async void PlaceOrderClicked(object obj)
        {
            await PlaceFoodOrder(obj,false);
        }
        /// <summary>
        /// Checks the cart, location and payment, builds one order row per cart line, and submits
        /// the rows. The endpoint is chosen by order type and payment code. Any early return still
        /// reaches finally, which clears IsBusy. An exception's message is shown in an Error alert.
        /// </summary>
        private async Task PlaceFoodOrder(object obj,bool isFoodDelivery)
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                // An empty cart cannot be ordered, so the modal cart page is closed as well as
                // alerting.
                if (WishlistDetails == null || WishlistDetails.Count <= 0)
                {
                    await Shell.Current.DisplayAlert("Alert!", "Your cart is empty!", "OK");
                    await Application.Current.MainPage.Navigation.PopModalAsync();
                    return;
                }
                if (string.IsNullOrEmpty(PosCode))
                {
                    await Shell.Current.DisplayAlert("Alert!", "Your location is not valid!", "OK");
                    await Application.Current.MainPage.Navigation.PopModalAsync();
                    return;
                }
                // Advance-booking orders skip every payment-mode and balance check. Their rows
                // carry an empty PaymentMode when none was chosen.
                if (OrderType != "Advance Booking")
                {
                    // With no payment code chosen, the payment types are loaded if missing so the
                    // picker has choices. The order then stops and asks the user to pick one.
                    if (PaymentMode == null || string.IsNullOrEmpty(PaymentMode.PaymentCode))
                    {
                        if (PaymentTypes == null || PaymentTypes.Count <= 0)
                        {
                            List<CLUBAPP.Models.PaymentMode> oPaymentModelist = await App.ClubService.getWebPaymentModeAll();
                            PaymentTypes = new ObservableCollection<CLUBAPP.Models.PaymentMode>(oPaymentModelist);
                        }
                        await Shell.Current.DisplayAlert("Invalid payment mode!", "Please select payment mode!", "OK");
                        return;
                    }
                    else if (PaymentMode.PaymentCode.Trim().ToUpper() != "ONLINE")
                    {
                        MemberCredits = await App.ClubService.GetMemberDetail(MCode, CardCode);
                        if (MemberCredits == null || string.IsNullOrEmpty(MemberCredits.CardCode))
                        {
                            await Shell.Current.DisplayAlert("Credits Not Found!", "Failed to get member credit details, please try again.", "OK");
                            return;
                        }
                        // Credit needs CreditAllowedYn set to "Y". If CheckCreditLimitYn is "Y",
                        // TotalPrice may not exceed CreditBal: a total of 262.5 against a balance
                        // of 200 is refused, and 200 against 200 passes. Without the limit flag
                        // there is no balance check.
                        if (PaymentMode.PaymentCode.Trim().ToUpper() == "CREDIT")
                        {
                            if (MemberCredits.CreditAllowedYn.Trim().ToUpper() != "Y")
                            {
                                await Shell.Current.DisplayAlert("Credit Not Allowed!", "Payment mode credit is not allowed!", "OK");
                                return;
                            }
                            else
                            {
                                if (MemberCredits.CheckCreditLimitYn.Trim().ToUpper() == "Y")
                                {
                                    if (TotalPrice > MemberCredits.CreditBal)
                                    {
                                        await Shell.Current.DisplayAlert("Insufficient funds!", "Insufficient credit balance!", "OK");
                                        return;
                                    }
                                }
                            }
                        }
                        else if (PaymentMode.PaymentCode.Trim().ToUpper() == "SMART CARD")
                        {
                            if (MemberCredits.AllowZeroSmartBal.Trim().ToUpper() != "Y")
                            {
                                if (TotalPrice > MemberCredits.SmartBal)
                                {
                                    await Shell.Current.DisplayAlert("Insufficient balance!", "Insufficient smart card balance,please topup your card!", "OK");
                                    return;
                                }
                            }
                        }
                    }
                }

                // One row per cart line. Amount is the line's pre-tax value (price × quantity) and
                // TaxAmount is the line tax stored by UpdatePrice. TotalAmount repeats the whole
                // cart's TotalPrice on every row.
                List<CLUBAPP.Models.FoodOrder.ProductOrderPayment> lstPRD = new List<ProductOrderPayment>();
                foreach (var item in WishlistDetails)
                {
                    ProductOrderPayment prd = new ProductOrderPayment();
                    prd.MemCode = this.MCode;
                    prd.CardCode = this.CardCode;
                    prd.PosCode = this.PosCode;
                    prd.ItemCode = item.Id;
                    prd.Modifier = item.Remark;
                    prd.OrderStatus = "Placed";
                    prd.OrderType = OrderType;
                    prd.ItemPosCode = item.ItemPosCode;
                    prd.Qty = item.TotalQuantity;
                    prd.BaseRate = item.ActualPrice;
                    prd.TableNo = TableNo;
                    prd.Uom = item.Uom;

                    if (PaymentMode != null)
                    {
                        prd.PaymentMode = string.IsNullOrEmpty(PaymentMode.PaymentCode) ? ""
                            : PaymentMode.PaymentCode;
                    }
                    else
                    {
                        prd.PaymentMode = "";
                    }
                    prd.TotalAmount = TotalPrice;
                    prd.Amount = item.ActualPrice * item.TotalQuantity;
                    prd.TaxAmount = item.TaxAmount;
                    // The pickup time is sent as hours and minutes of the TimeSpan; for example,
                    // 14:05 becomes "14:05".
                    if (IsCustomPickupTime)
                    {
                        prd.Udf1 = this.TakeAwayTime.ToString("hh\\:mm");
                    }
                    if (OrderType == "Advance Booking")
                    {
                        prd.Udf2 = EventId;
                    }
                    if (OrderType == "Mini Party")
                    {
                        prd.Udf3 = SessionId;
                    }
                    // Delivery orders carry the chosen address's AutoId.
                    // PlaceOrderDelivery_Clicked checks that an address is selected before calling
                    // this method.
                    if (isFoodDelivery)
                    {
                        prd.Udf4 = SelectedDeliveryAddress.AutoId.ToString();
                    }

                    lstPRD.Add(prd);
                }
                if (lstPRD.Count > 0)
                {
                    // Connectivity is checked only here, just before submission. Service calls
                    // made during validation above run without this check.
                    if (isConnection())
                    {
                        KeyDescDetails kySuccess = new KeyDescDetails();
                        if (OrderType == "Advance Booking")
                        {
                            kySuccess = await App.ClubService.PlaceFooOrder_Event(lstPRD);
                            if (kySuccess != null)
                            {
                                // Success is a DataKey equal to "success", ignoring case and
                                // surrounding spaces. The cart is then cleared and the totals
                                // reset, and two modal pages are popped for delivery orders, one
                                // otherwise. Any other key is shown to the user, and the cart is
                                // kept.
                                if (kySuccess.DataKey.ToLower().Trim() == "success")
                                {
                                    WishlistDetails.Clear();
                                    UpdatePrice();
                                    await Shell.Current.DisplayAlert("ORDER PLACED", kySuccess.DataDet, "OK");
                                    if (isFoodDelivery)
                                    {
                                        await Application.Current.MainPage.Navigation.PopModalAsync();
                                        await Application.Current.MainPage.Navigation.PopModalAsync();
                                    }
                                    else
                                        await Application.Current.MainPage.Navigation.PopModalAsync();
                                }
                                else
                                {
                                    await Shell.Current.DisplayAlert(kySuccess.DataKey, kySuccess.DataDet, "OK");
                                }
                            }
                            else
                            {
                                await Shell.Current.DisplayAlert("Alert", "Something went wrong!", "OK");
                                return;
                            }
                        }
                        else
                        {
                            // The validation above guarantees a non-empty PaymentCode on this
                            // non-advance-booking path.
                            if (PaymentMode.PaymentCode.Trim().ToUpper() == "ONLINE")
                            {
                                kySuccess = await App.ClubService.PlaceFooOrder_Temp(lstPRD);
                                if (kySuccess != null)
                                {
                                    // On success DataDet holds the order reference returned by the
                                    // server. The member code, the total and that reference are
                                    // each passed through CryptoClass.encrypt, URL-escaped, and
                                    // sent as the zm, za and zo query parameters of the payment
                                    // page. The cart is not cleared on this path.
                                    if (kySuccess.DataKey.ToLower().Trim() == "success")
                                    {
                                        CryptoClass cr = new CryptoClass();
                                        string mbrcode = cr.encrypt(MCode, "YOUR_ENCRYPTION_KEY", "YOUR_ENCRYPTION_IV");
                                        string amt = cr.encrypt(TotalPrice.ToString(), "YOUR_ENCRYPTION_KEY", "YOUR_ENCRYPTION_IV");
                                        string odrmst = cr.encrypt(kySuccess.DataDet.Trim(), "YOUR_ENCRYPTION_KEY", "YOUR_ENCRYPTION_IV");

                                        var url = GlobalSetting.HostId + "/Mobile/FoodOrderPayment/Index" + "?zm=" + Uri.EscapeDataString(mbrcode) + "&za=" + Uri.EscapeDataString(amt) + "&zo=" + Uri.EscapeDataString(odrmst);
                                        await Application.Current.MainPage.Navigation.PushModalAsync(new PaymentWebViewPage(url, "F O O D   O R D E R"));
                                    }
                                    else
                                    {
                                        await Shell.Current.DisplayAlert(kySuccess.DataKey, kySuccess.DataDet, "OK");
                                    }
                                }
                                else
                                {
                                    await Shell.Current.DisplayAlert("Alert", "Something went wrong!", "OK");
                                    return;
                                }
                            }
                            else
                            {
                                // Non-online payment modes are submitted in one call. Success and
                                // failure are handled the same way as for advance-booking orders.
                                kySuccess = await App.ClubService.PlaceFooOrderPayment(lstPRD);
                                if (kySuccess != null)
                                {
                                    if (kySuccess.DataKey.ToLower().Trim() == "success")
                                    {
                                        WishlistDetails.Clear();
                                        UpdatePrice();
                                        await Shell.Current.DisplayAlert("ORDER PLACED", kySuccess.DataDet, "OK");
                                        if (isFoodDelivery)
                                        {
                                            await Application.Current.MainPage.Navigation.PopModalAsync();
                                            await Application.Current.MainPage.Navigation.PopModalAsync();
                                        }
                                        else
                                            await Application.Current.MainPage.Navigation.PopModalAsync();
                                    }
                                    else
                                    {
                                        await Shell.Current.DisplayAlert(kySuccess.DataKey, kySuccess.DataDet, "OK");
                                    }
                                }
                                else
                                {
                                    await Shell.Current.DisplayAlert("Alert", "Something went wrong!", "OK");
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                    }
                }
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Delivery orders need a selected address with a positive AutoId before the shared order
        /// flow runs with isFoodDelivery set.
        /// </summary>
        private async void PlaceOrderDelivery_Clicked(object obj)
        {
            if (SelectedDeliveryAddress == null || SelectedDeliveryAddress.AutoId <= 0)
            {
                await Shell.Current.DisplayAlert("Invalid Address!", "Please select delivery address!", "OK");
                return;
            }
            await PlaceFoodOrder(obj,true);
           

        }

        /// <summary>
        /// IsBusy is held while the address list page is pushed, so repeated taps cannot push it
        /// twice.
        /// </summary>
        private async void ViewAddressList(object obj)
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                await Application.Current.MainPage.Navigation.PushModalAsync(new DeliveryAddressList());
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Loads the member's delivery addresses and preselects the default one. There is no IsBusy
        /// check at entry, so the reload started from DeleteAddressButtonClicked runs even though
        /// that handler still has IsBusy set. An empty list shows a not-found alert and returns
        /// false.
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
                var mcode = UserInfo.GetMcode();
                List<DeliveryAddressModel> datalist = await App.ClubService.getMemberDeliveryAddressList(mcode);
                DeliveryAddressList = new ObservableCollection<DeliveryAddressModel>(datalist);
                if (DeliveryAddressList == null || DeliveryAddressList.Count <= 0)
                {
                    await Shell.Current.DisplayAlert("Data not found!", "Address list not found, server may not be reachable or address does not exist!", "OK");
                    return false;
                }
                // Picks the first address whose IsDefault is "Y" after trimming and upper-casing.
                // When none matches, the previous selection stays. The inner catch keeps a failure
                // here, such as an address whose IsDefault is null, from turning a successful load
                // into the connection alert.
                try
                {
                    var findDefaultAddress = DeliveryAddressList.FirstOrDefault(d => d.IsDefault.ToUpper().Trim() == "Y");
                    if (findDefaultAddress != null)
                    {
                        SelectedDeliveryAddress = findDefaultAddress;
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
        /// Opens the edit form for the tapped address. Arguments that are not a
        /// DeliveryAddressModel are ignored.
        /// </summary>
        private async void EditAddressButtonClicked(object obj)
        {
            DeliveryAddressModel data = obj as DeliveryAddressModel;
            if (data != null)
            {
                await Application.Current.MainPage.Navigation.PushModalAsync(new DeliveryAddressEditForm(data));
            }
        }

        /// <summary>
        /// Deletes an address after the user confirms. An AutoId of zero or less does nothing.
        /// Connectivity is checked only after confirmation. Here DataKey must equal "success"
        /// exactly, with case mattering, before the list is reloaded. Any other key shows the
        /// server's message. A null response or empty key shows a communication alert.
        /// </summary>
        private async void DeleteAddressButtonClicked(object obj)
        {
            if (IsBusy) return;
            DeliveryAddressModel data = obj as DeliveryAddressModel;
            if (data == null) return;
            IsBusy = true;
            try
            {
                int Id = data.AutoId;
                string userid = data.UserId;
                if (Id > 0)
                {
                    bool confirm = await Application.Current.MainPage.DisplayAlert("Confirm!", "Do you want to delete this address?", "Yes", "No");
                    if (confirm)
                    {
                        if (!isConnection())
                        {
                            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                            return;
                        }
                        KeyDescDetails dataAPI = await App.ClubService.VoidMemberDeliveryAddress(Id, userid);
                        if (dataAPI != null && !string.IsNullOrEmpty(dataAPI.DataKey))
                        {
                            if (dataAPI.DataKey == "success")
                            {
                                await Shell.Current.DisplayAlert(dataAPI.DataKey, dataAPI.DataDet, "OK");
                                LoadAddressCommand.Execute(false);
                            }
                            else
                            {
                                await Shell.Current.DisplayAlert(dataAPI.DataKey, dataAPI.DataDet, "OK");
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
        /// Opens the add-address form; no busy or connectivity check is made first.
        /// </summary>
        private async void AddAddressButtonClicked(object obj)
        {
            await Application.Current.MainPage.Navigation.PushModalAsync(new DeliveryAddressAdd());
        }

        /// <summary>
        /// Adds a product to the cart or updates its line. A zero quantity becomes 1. The product's
        /// tax rows are fetched and GetTaxOnAmount sets its one-unit tax. An empty tax list shows
        /// an alert and leaves the cart unchanged. IsBusy is released in finally before the cart is
        /// merged and UpdatePrice runs.
        /// </summary>
        private async void AddToCartClicked(object obj)
        {
            if (IsBusy)
            {
                return;
            }
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return;
            }
            double taxAmnt = 0;
            bool ItemExists = false;
            Product product = obj as Product;
            if (product != null)
            {
                if (product.TotalQuantity == 0) product.TotalQuantity = 1;
                try
                {
                    IsBusy = true;
                    List<ProductTaxDet> lsttaxdet = await App.ClubService.getItemTaxDet(product.Id, product.ItemPosCode, product.Uom);
                    if (lsttaxdet != null && lsttaxdet.Count > 0)
                    {
                        taxAmnt = GetTaxOnAmount(lsttaxdet);
                        product.OneQtyTaxAmount = taxAmnt;
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Alert", "Server may not be reachable, please try again!", "OK");
                        return;
                    }
                }
                finally
                {
                    IsBusy = false;
                }

                // A matching line (same Id and Uom) takes the new quantity instead of adding to
                // it: a line at 2 updated with quantity 3 becomes 3, not 5. A product with no
                // match is added as the same object, so later changes made to it through the
                // catalogue also change the cart line.
                if (WishlistDetails != null && WishlistDetails.Count > 0)
                {
                    foreach (var item in WishlistDetails)
                    {
                        if (item.Id == product.Id && item.Uom == product.Uom)
                        {
                            ItemExists = true;
                            item.TotalQuantity = product.TotalQuantity;
                            item.OneQtyTaxAmount = taxAmnt;
                        }
                    }
                    if (!ItemExists)
                    {
                        WishlistDetails.Add(product);
                    }
                }
                else
                {
                    WishlistDetails = new ObservableCollection<Product>();
                    WishlistDetails.Add(product);
                }
                UpdatePrice();
            }
        }
        /// <summary>
        /// Returns the tax for one unit, rounded to 2 places, and writes each row's own TaxAmount
        /// back into the list. The list must not be empty, since the base is the first row's Rate.
        /// Rows build on earlier amounts according to TaxOn: "0" uses only the base, "0A" adds the
        /// tax-1 amount, "0B" adds the tax-1 cess, and "1" to "2B" each add every earlier tier.
        /// TaxOn values not listed here add nothing.
        /// </summary>
        public double GetTaxOnAmount(List<ProductTaxDet> lsttaxdet)
        {
            double taxAmount = 0.0;
            double baseRate = lsttaxdet[0].Rate;
            string taxcde = "";

            double Tax1Amt = 0.0;
            double Tax1CessAmt = 0.0;
            double Tax1SurchargeAmt = 0.0;

            double Tax2Amt = 0.0;
            double Tax2CessAmt = 0.0;
            double Tax2SurchargeAmt = 0.0;

            double TaxOnTaxAmt = 0.0;
            double TaxOnTaxCessAmt = 0.0;
            double TaxOnTaxSurchargeAmt = 0.0;

            for (int i = 0; i < lsttaxdet.Count; i++)
            {
                // All tiers reset when the TaxCode differs from the previous row's code, so only
                // consecutive rows with the same code build on each other. Example with base 100:
                // code G with "0" at 5% gives 5, then G with "0A" at 10% gives (100+5)×10% = 10.5,
                // for 15.5 in total. If the second row had a different code, it would give 100×10%
                // = 10, for 15 in total.
                if (lsttaxdet[i].TaxCode != taxcde)
                {
                    taxcde = lsttaxdet[i].TaxCode;
                    Tax1Amt = 0.0;
                    Tax1CessAmt = 0.0;
                    Tax1SurchargeAmt = 0.0;

                    Tax2Amt = 0.0;
                    Tax2CessAmt = 0.0;
                    Tax2SurchargeAmt = 0.0;

                    TaxOnTaxAmt = 0.0;
                    TaxOnTaxCessAmt = 0.0;
                    TaxOnTaxSurchargeAmt = 0.0;
                }

                // A "CIGCESS" row, matched ignoring case, adds its TaxPercentage as a fixed amount
                // rather than a percentage, and it does not feed any tier.
                if (lsttaxdet[i].TaxCode.ToUpper() == "CIGCESS")
                {
                    double CIGTaxAmt = lsttaxdet[i].TaxPercentage;
                    lsttaxdet[i].TaxAmount = CIGTaxAmt;
                    taxAmount = taxAmount + CIGTaxAmt;
                    continue;
                }

                if (lsttaxdet[i].TaxOn == "0")
                {
                    double taxamt = baseRate * lsttaxdet[i].TaxPercentage / 100;
                    lsttaxdet[i].TaxAmount = taxamt;
                    Tax1Amt = Tax1Amt + taxamt;
                    taxAmount = taxAmount + taxamt;
                }
                else if (lsttaxdet[i].TaxOn == "0A")
                {
                    double taxamt = ((Tax1Amt + baseRate) * lsttaxdet[i].TaxPercentage / 100);
                    lsttaxdet[i].TaxAmount = taxamt;
                    Tax1CessAmt = Tax1CessAmt + taxamt;
                    taxAmount = taxAmount + taxamt;
                }
                else if (lsttaxdet[i].TaxOn == "0B")
                {
                    double taxamt = ((Tax1Amt + Tax1CessAmt + baseRate) * lsttaxdet[i].TaxPercentage / 100);
                    lsttaxdet[i].TaxAmount = taxamt;
                    Tax1SurchargeAmt = Tax1SurchargeAmt + taxamt;
                    taxAmount = taxAmount + taxamt;
                }
                else if (lsttaxdet[i].TaxOn == "1")
                {
                    double taxamt = ((Tax1Amt + Tax1CessAmt + Tax1SurchargeAmt + baseRate) * lsttaxdet[i].TaxPercentage / 100);
                    lsttaxdet[i].TaxAmount = taxamt;
                    Tax2Amt = Tax2Amt + taxamt;
                    taxAmount = taxAmount + taxamt;
                }
                else if (lsttaxdet[i].TaxOn == "1A")
                {
                    double taxamt = ((Tax1Amt + Tax1CessAmt + Tax1SurchargeAmt + Tax2Amt + baseRate) * lsttaxdet[i].TaxPercentage / 100);
                    lsttaxdet[i].TaxAmount = taxamt;
                    Tax2CessAmt = Tax2CessAmt + taxamt;
                    taxAmount = taxAmount + taxamt;
                }
                else if (lsttaxdet[i].TaxOn == "1B")
                {
                    double taxamt = ((Tax1Amt + Tax1CessAmt + Tax1SurchargeAmt + Tax2Amt + Tax2CessAmt + baseRate) * lsttaxdet[i].TaxPercentage / 100);
                    lsttaxdet[i].TaxAmount = taxamt;
                    Tax2SurchargeAmt = Tax2SurchargeAmt + taxamt;
                    taxAmount = taxAmount + taxamt;
                }
                else if (lsttaxdet[i].TaxOn == "2")
                {
                    double taxamt = ((Tax1Amt + Tax1CessAmt + Tax1SurchargeAmt + Tax2Amt + Tax2CessAmt + Tax2SurchargeAmt + baseRate) * lsttaxdet[i].TaxPercentage / 100);
                    lsttaxdet[i].TaxAmount = taxamt;
                    TaxOnTaxAmt = TaxOnTaxAmt + taxamt;
                    taxAmount = taxAmount + taxamt;
                }
                else if (lsttaxdet[i].TaxOn == "2A")
                {
                    double taxamt = ((Tax1Amt + Tax1CessAmt + Tax1SurchargeAmt + Tax2Amt + Tax2CessAmt + Tax2SurchargeAmt + TaxOnTaxAmt + baseRate) * lsttaxdet[i].TaxPercentage / 100);
                    lsttaxdet[i].TaxAmount = taxamt;
                    TaxOnTaxCessAmt = TaxOnTaxCessAmt + taxamt;
                    taxAmount = taxAmount + taxamt;
                }
                else if (lsttaxdet[i].TaxOn == "2B")
                {
                    double taxamt = ((Tax1Amt + Tax1CessAmt + Tax1SurchargeAmt + Tax2Amt + Tax2CessAmt + Tax2SurchargeAmt + TaxOnTaxAmt + TaxOnTaxCessAmt + baseRate) * lsttaxdet[i].TaxPercentage / 100);
                    lsttaxdet[i].TaxAmount = taxamt;
                    TaxOnTaxSurchargeAmt = TaxOnTaxSurchargeAmt + taxamt;
                    taxAmount = taxAmount + taxamt;
                }
            }
            // Rounding happens once, on the sum, not per row. Math.Round with two digits uses
            // banker's rounding by default.
            taxAmount = Math.Round(taxAmount, 2);
            return taxAmount;
        }
        /// <summary>
        /// Empties the cart and resets every total and the item count to zero.
        /// </summary>
        public void ClearWishList()
        {
            WishlistDetails.Clear();
            UpdatePrice();
        }
        #endregion
    }
}
