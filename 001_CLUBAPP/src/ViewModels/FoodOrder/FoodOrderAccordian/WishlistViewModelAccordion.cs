/*
 * Runs a member's food-order cart: it loads menu items for a selected point of sale, prices
 * products added to the cart, and places the order. Menu loads call App.ClubService, group the
 * products by ItemGroup and apply the veg and non-veg flags, then fill MenuItems. AddToCartClicked
 * fetches rate and tax rows for one product, computes its one-unit tax and promo rate with
 * GetTaxOnAmount, and merges it into WishlistDetails. UpdatePrice then rebuilds every total from
 * that cart. PlaceFoodOrder checks the payment mode and balances, builds one upload row per cart
 * line, and either opens an online payment page or posts the order directly. IsBusy is shared by
 * most commands as a re-entry guard.
 */
using CLUBAPP.Controls;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.Models.FoodOrder;
using CLUBAPP.Models.FoodOrder.FoodMenuAccordion;
using CLUBAPP.Models.FoodOrder.ServiceLoc;
using CLUBAPP.Views.FoodOrder;
using CLUBAPP.Views.FoodOrder.FoodOrderAccordian;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace CLUBAPP.ViewModels.FoodOrder.FoodOrderAccordian;

/// <summary>
/// Almost every public property raises NotifyPropertyChanged with its own name, and some setters
/// also update other properties (IsBusy, IsLoadingItems, OrderType, DeliveryType,
/// ViewTakeaWayAndDeliveryOption, SelectedPos). A maintainer adding a property should follow the
/// same pattern so that bindings refresh.
/// </summary>
public class WishlistViewModelAccordion : BaseViewModelNew
{
    private string loccode;
    private string locdesc;
    private string tableno;
    private string ordertype;
    private string selectedPaymentId;
    private string selectedPaymentName;
    private double totalitemAmount;
    private double totaltaxAmount;
    private double totalPrice;
    private double discountPrice;
    private double discountPercent;
    /// <summary>
    /// Running sum of each cart line's DiscountPercent. UpdatePrice fills it and turns it into the
    /// average held in DiscountPercent. It is not bound and raises no notification.
    /// </summary>
    private double percent;
    /// <summary>
    /// Total quantity across cart lines. It is nullable and written through a private setter that
    /// does not notify.
    /// </summary>
    private int? cartItemCount;
    private bool isOpen;
    private bool isBusy;
    private bool isNotBusy;
    private bool isLoadingItems;
    private bool isCartHasItem;
    private bool viewTableNo;
    private bool viewCustomPickupTime;
    private bool isCustomPickupTime;
    private TimeSpan takeAwayTime;
    private bool viewTakeaWayOption;
    private bool viewHomeDeliveryOption;
    private bool viewTakeaWayAndDeliveryOption;
    private bool viewPlaceOrderOption;
    private string deliveryType;
    private AccordionMenuPos _SelectedPos;
    private MemberDetails _MemberCredits;
    private PaymentMode paymentmode;
    private ObservableCollection<PaymentMode> paymenttypes;
    private ObservableCollection<string> sortOptions;
    private Command addFavouriteCommand;
    private Command cardItemCommand;
    private Command addToCartCommand;
    private Command deleteCommand;
    private Command quantitySelectedCommand;
    private Command backButtonCommand;
    private Command sortCommand;
    private Command removeCommand;
    private Command placeOrderCommand;
    private Command placeDeliveryOrderCommand;
    private Command getModifierCommand;
    private Command viewDeliveryAddressCommand;
    private Command cartQuantitySelectedCommand;
    private Command editAddressCommand;
    private Command deleteAddressCommand;
    private Command addAddressCommand;
    public string MCode { get; set; }
    public string MName { get; set; }
    public string CardCode { get; set; }
    private FoodOrderSetup orderSetup { get; set; }
    /// <summary>
    /// Starts as an empty collection, so Count checks and Remove calls work before anything has
    /// been added to the cart.
    /// </summary>
    private ObservableCollection<ProductLoc> wishlistDetails = [];
    private ObservableCollection<DeliveryAddressModel> deliveryAddressList = [];
    private bool _PopupCartDetail;
    private ObservableCollection<AccordionMenuPos> categoryMenulist;
    private ObservableCollection<MenuGroupAndItems> menuItems;
    private bool _NoData;
    private bool _ShowFoodPreference;
    /// <summary>
    /// Starts true to mirror isLoadingItems, which starts false; the IsLoadingItems setter keeps
    /// the two opposite after that.
    /// </summary>
    private bool isNotLoadingItems = true;
    /// <summary>
    /// With isVeg and isNonVeg both true, the menu loaders apply no food-type filter.
    /// </summary>
    private bool isVeg = true;
    private bool isNonVeg = true;
    private DeliveryAddressModel selectedDeliveryAddress;
    private Command loadItemFromCategoryFormCommand;
    private Command loadItemCommand;
    private Command loadAddressCommand;
    private Command popupCartDetailCloseCommand;
    private Command viewPopupCartDetailCommand;

    /// <summary>
    /// MCode and CardCode are read once here and reused for member-detail lookups and every order
    /// row. PaymentMode starts as an empty object rather than null, so PlaceFoodOrder's payment
    /// check rejects it through its empty PaymentCode. The default pickup time is the current time
    /// of day.
    /// </summary>
    public WishlistViewModelAccordion()
    {
        IsNotBusy = true;
        MName = UserInfo.GetUserName();
        MCode = UserInfo.GetMcode();
        CardCode = UserInfo.GetCardCode();
        ShowFoodPreference = true;
        PaymentMode = new PaymentMode();

        //Pick-Up Time
        TakeAwayTime = DateTime.Now.TimeOfDay;
    }

    /// <summary>
    /// Acts as the re-entry guard for most commands: they return at once while it is true. Setting
    /// it also sets IsNotBusy to the opposite value, so views can bind to either.
    /// </summary>
    public bool IsBusy
    {
        get => isBusy;
        set
        {
            isBusy = value;
            IsNotBusy = !isBusy;
            NotifyPropertyChanged("IsBusy");
        }
    }

    public bool IsNotBusy
    {
        get => isNotBusy;
        set
        {
            isNotBusy = value;
            NotifyPropertyChanged("IsNotBusy");
        }
    }

    /// <summary>
    /// Also flips IsNotLoadingItems, so a loading indicator and the item list can bind to opposite
    /// flags.
    /// </summary>
    public bool IsLoadingItems
    {
        get => isLoadingItems;
        set
        {
            isLoadingItems = value;
            IsNotLoadingItems = !isLoadingItems;
            NotifyPropertyChanged("IsLoadingItems");
        }
    }

    public bool IsNotLoadingItems
    {
        get => isNotLoadingItems;
        set
        {
            isNotLoadingItems = value;
            NotifyPropertyChanged("IsNotLoadingItems");
        }
    }

    public bool IsCartHasItem
    {
        get => isCartHasItem;
        set
        {
            isCartHasItem = value;
            NotifyPropertyChanged("IsCartHasItem");
        }
    }

    public bool ViewTableNo
    {
        get => viewTableNo;
        set
        {
            viewTableNo = value;
            NotifyPropertyChanged("ViewTableNo");
        }
    }

    public bool ViewCustomPickupTime
    {
        get => viewCustomPickupTime;
        set
        {
            viewCustomPickupTime = value;
            NotifyPropertyChanged("ViewCustomPickupTime");
        }
    }

    public bool IsCustomPickupTime
    {
        get => isCustomPickupTime;
        set
        {
            isCustomPickupTime = value;
            NotifyPropertyChanged("IsCustomPickupTime");
        }
    }
    /// <summary>
    /// Sent as Expected_Pickup_Time only when IsCustomPickupTime is true at order time.
    /// </summary>
    public TimeSpan TakeAwayTime
    {
        get => takeAwayTime;
        set
        {
            takeAwayTime = value;
            NotifyPropertyChanged("TakeAwayTime");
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

    public string LocCode
    {
        get { return loccode; }
        set
        {
            loccode = value;
            NotifyPropertyChanged("LocCode");
        }
    }

    public string LocDesc
    {
        get { return locdesc; }
        set
        {
            locdesc = value;
            NotifyPropertyChanged("LocDesc");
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
    /// Also drives the pickup-time picker. PlaceFoodOrder copies this value onto each order row,
    /// and the value "Advance Booking" skips payment validation there.
    /// </summary>
    public string OrderType
    {
        get { return ordertype; }
        set
        {
            ordertype = value;
            NotifyPropertyChanged("OrderType");
            // The comparison is exact and case-sensitive: only "Takeaway" shows the custom pickup
            // time; any other value, including null, hides it.
            ViewCustomPickupTime = ordertype == "Takeaway" ? true : false;
        }
    }

    /// <summary>
    /// Maps a delivery code to visible options. "TD" shows both takeaway and home delivery, "D"
    /// shows delivery only, and "T" shows takeaway only. Any other value, including null or empty,
    /// hides both. The combined flag is set for the three known codes, and through its setter that
    /// hides the plain place-order option.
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
        get => viewHomeDeliveryOption;
        set
        {
            viewHomeDeliveryOption = value;
            NotifyPropertyChanged("ViewHomeDeliveryOption");
        }
    }
    public bool ViewTakeaWayOption
    {
        get => viewTakeaWayOption;
        set
        {
            viewTakeaWayOption = value;
            NotifyPropertyChanged("ViewTakeaWayOption");
        }
    }

    public bool ViewTakeaWayAndDeliveryOption
    {
        get => viewTakeaWayAndDeliveryOption;
        set
        {
            viewTakeaWayAndDeliveryOption = value;
            NotifyPropertyChanged("ViewTakeaWayAndDeliveryOption");
            // Keeps ViewPlaceOrderOption the exact opposite of this flag. Either the plain
            // place-order button or the takeaway/delivery options are shown, never both, as long
            // as both flags are set through this setter.
            ViewPlaceOrderOption = !viewTakeaWayAndDeliveryOption;
        }
    }

    public bool ViewPlaceOrderOption
    {
        get => viewPlaceOrderOption;
        set
        {
            viewPlaceOrderOption = value;
            NotifyPropertyChanged("ViewPlaceOrderOption");
        }
    }

    public bool PopupCartDetail
    {
        get => _PopupCartDetail;
        set
        {
            _PopupCartDetail = value;
            NotifyPropertyChanged("PopupCartDetail");
        }
    }

    public bool IsNonVeg
    {
        get => isNonVeg;
        set
        {
            isNonVeg = value;
            NotifyPropertyChanged("IsNonVeg");
        }
    }

    public bool IsVeg
    {
        get => isVeg;
        set
        {
            isVeg = value;
            NotifyPropertyChanged("IsVeg");
        }
    }

    public ObservableCollection<AccordionMenuPos> CategoryMenulist
    {
        get => categoryMenulist;
        set
        {
            categoryMenulist = value;
            NotifyPropertyChanged("CategoryMenulist");
        }
    }

    public ObservableCollection<MenuGroupAndItems> MenuItems
    {
        get => menuItems;
        set
        {
            menuItems = value;
            NotifyPropertyChanged("MenuItems");
        }
    }

    public bool NoData
    {
        get => _NoData;
        set
        {
            _NoData = value;
            NotifyPropertyChanged("NoData");
        }
    }

    /// <summary>
    /// Assigning a point of sale raises its notification first, then ResetSelectedPos adjusts the
    /// food-preference controls for the new value.
    /// </summary>
    public AccordionMenuPos SelectedPos
    {
        get => _SelectedPos;
        set
        {
            _SelectedPos = value;
            NotifyPropertyChanged("SelectedPos");
            ResetSelectedPos();
        }
    }

    /// <summary>
    /// For PosCode "BR", the veg/non-veg choice is hidden and both flags are forced back to true,
    /// so the next menu load takes the unfiltered branch. Any other non-null point of sale shows
    /// the choice again. A null SelectedPos leaves ShowFoodPreference as it was.
    /// </summary>
    private void ResetSelectedPos()
    {
        if (SelectedPos != null)
        {
            if (!string.IsNullOrEmpty(SelectedPos.PosCode) && SelectedPos.PosCode == "BR")
            {
                ShowFoodPreference = false;
                IsVeg = true;
                IsNonVeg = true;
            }
            else
            {
                ShowFoodPreference = true;
            }
        }
    }

    public bool ShowFoodPreference
    {
        get => _ShowFoodPreference;
        set
        {
            _ShowFoodPreference = value;
            NotifyPropertyChanged("ShowFoodPreference");
        }
    }

    public FoodOrderSetup OrderSetup
    {
        get => orderSetup;
        set
        {
            orderSetup = value;
            NotifyPropertyChanged("OrderSetup");
        }
    }

    /// <summary>
    /// Compares by reference, so assigning the same object again raises no notification, while a
    /// freshly fetched object always does.
    /// </summary>
    public MemberDetails MemberCredits
    {
        get => _MemberCredits;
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
    /// Also compared by reference. PlaceFoodOrder reads PaymentCode from whatever object is bound
    /// here.
    /// </summary>
    public PaymentMode PaymentMode
    {
        get => paymentmode;
        set
        {
            if (paymentmode == value)
                return;

            paymentmode = value;
            NotifyPropertyChanged("PaymentMode");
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
            NotifyPropertyChanged("PaymentTypes");
        }
    }
    public DeliveryAddressModel SelectedDeliveryAddress
    {
        get => selectedDeliveryAddress;
        set
        {
            selectedDeliveryAddress = value;
            NotifyPropertyChanged("SelectedDeliveryAddress");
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
            NotifyPropertyChanged("SortOptions");
        }
    }

    /// <summary>
    /// Holds the cart itself. Most methods that change it call UpdatePrice afterwards so the totals
    /// stay in step; replacing the collection raises a notification only when a different instance
    /// is assigned.
    /// </summary>
    public ObservableCollection<ProductLoc> WishlistDetails
    {
        get => wishlistDetails;
        set
        {
            if (wishlistDetails == value)
                return;

            wishlistDetails = value;
            NotifyPropertyChanged("WishlistDetails");
        }
    }

    /// <summary>
    /// The total setters skip notification when the value is unchanged. UpdatePrice adds into these
    /// setters one cart line at a time, so each addition raises its own notification.
    /// </summary>
    public double TotalItemAmount
    {
        get
        {
            return totalitemAmount;
        }
        set
        {
            if (totalitemAmount == value)
                return;

            totalitemAmount = value;
            NotifyPropertyChanged("TotalItemAmount");
        }
    }
    public double TotalTaxAmount
    {
        get
        {
            return totaltaxAmount;
        }
        set
        {
            if (totaltaxAmount == value)
                return;

            totaltaxAmount = value;
            NotifyPropertyChanged("TotalTaxAmount");
        }
    }
    public double TotalPrice
    {
        get
        {
            return totalPrice;
        }
        set
        {
            if (totalPrice == value)
                return;

            totalPrice = value;
            NotifyPropertyChanged("TotalPrice");
        }
    }
    public double DiscountPrice
    {
        get
        {
            return discountPrice;
        }
        set
        {
            if (discountPrice == value)
                return;

            discountPrice = value;
            NotifyPropertyChanged("DiscountPrice");
        }
    }
    public double DiscountPercent
    {
        get
        {
            return discountPercent;
        }
        set
        {
            if (discountPercent == value)
                return;

            discountPercent = value;
            NotifyPropertyChanged("DiscountPercent");
        }
    }
    /// <summary>
    /// The private setter assigns the field without calling NotifyPropertyChanged. UpdatePrice and
    /// CartQuantitySelected are the code here that writes it.
    /// </summary>
    public int? CartItemCount
    {
        get
        {
            return cartItemCount;
        }
        private set => cartItemCount = value;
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

    /// <summary>
    /// Each command is created on first access through ??= and cached, so a binding always gets the
    /// same instance.
    /// </summary>
    public Command AddFavouriteCommand => addFavouriteCommand ??= new Command(AddFavouriteClicked);
    public Command CardItemCommand => cardItemCommand ??= new Command(CartClicked);
    public Command AddToCartCommand => addToCartCommand ??= new Command(AddToCartClicked);
    public Command DeleteCommand => deleteCommand ??= new Command(DeleteClicked);
    public Command QuantitySelectedCommand => quantitySelectedCommand ??= new Command(QuantitySelected);
    public Command CartQuantitySelectedCommand => cartQuantitySelectedCommand ??= new Command(CartQuantitySelected);
    public Command BackButtonCommand => backButtonCommand ??= new Command(BackButtonClicked);
    public Command SortCommand => sortCommand ??= new Command(SortClicked);
    /// <summary>
    /// The Command&lt;bool&gt; wrappers ignore their bool parameter and always call the loaders
    /// with force left at false. LoadItemFromCategoryFormCommand also alerts on an empty result and
    /// opens FoodItemsList. LoadItemCommand only refreshes MenuItems in place.
    /// </summary>
    public Command LoadItemFromCategoryFormCommand => loadItemFromCategoryFormCommand ??= new Command<bool>(async (bool f) => await ExecuteLoadItemFromCategoryFormAsync());
    public Command LoadItemCommand => loadItemCommand ??= new Command<bool>(async (bool f) => await ExecuteLoadItemsAsync());
    public Command RemoveCommand => removeCommand ??= new Command(RemoveClicked);
    public Command GetModifierCommand => getModifierCommand ??= new Command(ViewItemModifiers);
    public Command PlaceOrderCommand => placeOrderCommand ??= new Command(PlaceOrderClicked);
    public Command PlaceDeliveryOrderCommand => placeDeliveryOrderCommand ??= new Command(PlaceOrderDelivery_Clicked);
    public Command ViewDeliveryAddressCommand => viewDeliveryAddressCommand ??= new Command(ViewAddressList);
    public Command LoadAddressCommand => loadAddressCommand ??= new Command<bool>(async (bool f) => await ExecuteLoadAddressAsync());
    public Command EditAddressCommand => editAddressCommand ??= new Command(EditAddressButtonClicked);
    public Command DeleteAddressCommand => deleteAddressCommand ??= new Command(DeleteAddressButtonClicked);
    public Command AddNewAddressCommand => addAddressCommand ??= new Command(AddAddressButtonClicked);
    public Command PopupCartDetailCloseCommand => popupCartDetailCloseCommand ??= new Command(CloseCartDetailPopup);
    public Command ViewPopupCartDetailCommand => viewPopupCartDetailCommand ??= new Command(ViewCartDetailPopup);
    /// <summary>
    /// Only toggles the flag bound to the cart-detail popup; no data is touched.
    /// </summary>
    private void CloseCartDetailPopup(object obj)
    {
        PopupCartDetail = false;
    }
    private void ViewCartDetailPopup(object obj)
    {
        PopupCartDetail = true;
    }
    private void SortClicked(object attachedObject)
    {
    }

    /// <summary>
    /// Removes the given cart line and recomputes the totals. When the last line goes, an alert is
    /// shown and the top modal page is popped. Both calls are started without await, so the pop
    /// begins while the alert is still being shown.
    /// </summary>
    private void RemoveClicked(object obj)
    {
        if (obj is ProductLoc product)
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

    /// <summary>
    /// Only flips the product's local favourite flag; no server call is made here.
    /// </summary>
    private void AddFavouriteClicked(object obj)
    {
        if (obj is ProductLoc product)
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
    /// Pops the topmost modal page; nothing in the cart or the totals is reset.
    /// </summary>
    private void BackButtonClicked(object obj)
    {
        Application.Current.MainPage.Navigation.PopModalAsync();
    }

    private void QuantitySelected(object selectedItem)
    {
    }

    /// <summary>
    /// Runs after a quantity is picked for a cart line. A quantity of 0 is raised to 1, the
    /// quantities of all lines are summed, and the prices are recomputed. For example, lines with
    /// quantities 2 and 3 give CartItemCount 5. UpdatePrice computes the same sum, and the
    /// assignment after it overwrites that with this method's total.
    /// </summary>
    private void CartQuantitySelected(object selectedItem)
    {
        var cartItems = 0;
        if (selectedItem is ProductLoc product)
        {
            if (product.TotalQuantity == 0) {
                product.TotalQuantity = 1;
            }

            if (WishlistDetails != null && WishlistDetails.Count > 0)
            {
                foreach (var prod in WishlistDetails)
                {
                    cartItems += prod.TotalQuantity;
                }
            }
            UpdatePrice();
            cartItemCount = cartItemCount.GetValueOrDefault();
            CartItemCount = cartItems;
        }
    }

    /// <summary>
    /// Rebuilds all totals from scratch by walking the cart. A promoted line whose quantity reaches
    /// PromoOnQty is priced at PromoRate with its promo tax. Every other line is priced at
    /// ActualPrice with its normal one-unit tax times quantity. Example: ActualPrice 100, PromoRate
    /// 90, PromoOnQty 2, OneQtyPromoTaxAmount 4.5 and quantity 3 give line tax 13.5, item amount
    /// 270 and price 283.5. Quantity 1 falls back to 100 plus the normal tax. The per-unit values
    /// it reads are set by AddToCartClicked.
    /// </summary>
    public void UpdatePrice()
    {
        // Totals are zeroed first; without this, every call would add the cart on top of the
        // previous totals.
        ResetPriceValue();
        int totalCartItems = 0;
        if (WishlistDetails != null && WishlistDetails.Count > 0)
        {
            foreach (ProductLoc product in WishlistDetails)
            {
                // A line at quantity 0 is counted as 1 and written back, so no cart line is priced
                // at zero quantity.
                if (product.TotalQuantity == 0)
                {
                    product.TotalQuantity = 1;
                }

                if (product.HasPromotion)
                {
                    // The promo applies only from PromoOnQty units upward. Below that threshold
                    // the line keeps its actual price and all three promo flags are cleared.
                    if (product.TotalQuantity >= product.PromoOnQty)
                    {
                        product.DiscountPrice = product.PromoRate;
                        product.TaxAmount = Math.Round(product.OneQtyPromoTaxAmount * product.TotalQuantity, 2);
                        product.IsPromoApplied = true;
                        // When PromoRate equals ActualPrice the promo does not lower the price, so
                        // the line is marked as a combo promo instead of a discount promo.
                        if (product.DiscountPrice != product.ActualPrice)
                        {
                            product.IsDiscountPromoApplied = true;
                        }
                        else
                        {
                            product.IsComboPromoApplied = true;
                        }
                    }
                    else
                    {
                        product.DiscountPrice = product.ActualPrice;
                        product.TaxAmount = Math.Round(product.OneQtyTaxAmount * product.TotalQuantity, 2);
                        product.IsPromoApplied = false;
                        product.IsDiscountPromoApplied = false;
                        product.IsComboPromoApplied = false;
                    }
                    TotalItemAmount += product.DiscountPrice * product.TotalQuantity;
                    TotalTaxAmount += product.TaxAmount;
                    TotalPrice += (product.DiscountPrice * product.TotalQuantity) + product.TaxAmount;
                    // Accumulates the price actually charged per unit times quantity. In the
                    // non-promo branch it reads product.DiscountPrice, which AddToCartClicked sets
                    // to the fetched rate.
                    DiscountPrice += product.DiscountPrice * product.TotalQuantity;
                    percent += product.DiscountPercent;
                    totalCartItems += product.TotalQuantity;
                }
                else
                {
                    product.IsPromoApplied = false;
                    product.IsDiscountPromoApplied = false;
                    product.IsComboPromoApplied = false;
                    product.TaxAmount = Math.Round(product.OneQtyTaxAmount * product.TotalQuantity, 2);
                    TotalItemAmount += product.ActualPrice * product.TotalQuantity;
                    TotalTaxAmount += product.TaxAmount;
                    // Here the line price is (ActualPrice + OneQtyTaxAmount) × quantity. For
                    // example, price 50 with tax 2.5 at quantity 2 adds 105 to TotalPrice, 100 to
                    // TotalItemAmount and 5 to TotalTaxAmount.
                    TotalPrice += (product.ActualPrice + product.OneQtyTaxAmount) * product.TotalQuantity;
                    DiscountPrice += product.DiscountPrice * product.TotalQuantity;
                    percent += product.DiscountPercent;
                    totalCartItems += product.TotalQuantity;
                }
            }
            // Averages the per-line DiscountPercent over the number of cart lines, not over units.
            // Lines at 10 and 0 give 5, whatever their quantities. An empty cart skips this block,
            // and ResetPriceValue has already left DiscountPercent at 0.
            DiscountPercent = percent > 0 ? percent / WishlistDetails.Count : 0;
        }

        // A null count becomes 0 before the new total is stored. An empty or null cart therefore
        // always ends with CartItemCount 0.
        cartItemCount = cartItemCount.GetValueOrDefault();
        CartItemCount = totalCartItems;
    }

    /// <summary>
    /// The bound totals are zeroed through their setters, which raise notifications only when a
    /// value actually changes. The private percent accumulator is cleared as well, so averaging
    /// starts fresh.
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
    /// Returns true only when NetworkAccess is exactly Internet. Constrained or local-only access
    /// is treated the same as no connection.
    /// </summary>
    public bool isConnection()
    {
        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            return false;

        return true;
    }

    /// <summary>
    /// Loads the menu for the selected point of sale and opens the item list page when anything was
    /// found. It returns false only when already busy or offline; after a load attempt it returns
    /// true even if the server failed. Exceptions are only logged, and the finally block then
    /// reports NoData.
    /// </summary>
    private async Task<bool> ExecuteLoadItemFromCategoryFormAsync(bool force = false)
    {
        if (IsBusy)
            return false;

        if (!isConnection())
        {
            await Shell.Current.DisplayAlert("Alert!", "Please check Internet connection!", "OK");
            return false;
        }

        try
        {
            IsBusy = true;
            IsLoadingItems = true;
            // MenuItems is replaced before fetching, so the old menu vanishes at once, and a
            // failed or empty load leaves an empty collection for the NoData check.
            MenuItems = new CustomObservableCollection<MenuGroupAndItems>();

            //LoadOrderSetup & PaymentMode & MemberCredits If Needed
            if (PaymentTypes == null || PaymentTypes.Count <= 0)
            {
                // Payment modes and member details are fetched only while missing. A member record
                // whose Mname is empty counts as missing.
                List<PaymentMode> lpm = await App.ClubService.getWebPaymentModeAll();
                PaymentTypes = new ObservableCollection<PaymentMode>(lpm);
            }
            if (MemberCredits == null || string.IsNullOrEmpty(MemberCredits.Mname))
            {
                MemberCredits = await App.ClubService.GetMemberDetail(MCode, CardCode);
            }

            //Load ProductLoc With Selected Order Type
            if (SelectedPos != null && !string.IsNullOrEmpty(SelectedPos.PosCode))
            {
                // Without a SelectedPos that has a PosCode, nothing is fetched and no alert is
                // shown; the finally block then sets NoData.
                List<ProductLoc> orderProducts = await App.ClubService.GetAccordionFoodOrderItems(SelectedPos.PosCode);
                if (orderProducts != null && orderProducts.Count > 0)
                {
                    List<KeyDescDetails> orderProductListByItemGroup;
                    // Filter choice: both flags true, or both false, list every product; only
                    // isVeg keeps products flagged IsVeg; only isNonVeg keeps products flagged
                    // IsNonVeg. The same choice is repeated when each group's list is built below.
                    if (isVeg && isNonVeg)
                    {
                        // One entry per ItemGroup, with the matching count stored as a string. For
                        // example, three products in group G give DataKey G and DataDet "3".
                        // GroupBy keeps groups in the order they first appear in the server list.
                        orderProductListByItemGroup = orderProducts.GroupBy(t => t.ItemGroup).Select(t => new KeyDescDetails
                        {
                            DataKey = t.Key,
                            DataDet = t.Count().ToString()
                        }).ToList();
                    }
                    else if (isVeg)
                    {
                        orderProductListByItemGroup = orderProducts.Where(t => t.IsVeg).GroupBy(t => t.ItemGroup).Select(t => new KeyDescDetails
                        {
                            DataKey = t.Key,
                            DataDet = t.Count().ToString()
                        }).ToList();
                    }
                    else if (isNonVeg)
                    {
                        orderProductListByItemGroup = orderProducts.Where(t => t.IsNonVeg).GroupBy(t => t.ItemGroup).Select(t => new KeyDescDetails
                        {
                            DataKey = t.Key,
                            DataDet = t.Count().ToString()
                        }).ToList();
                    }
                    else
                    {
                        orderProductListByItemGroup = orderProducts.GroupBy(t => t.ItemGroup).Select(t => new KeyDescDetails
                        {
                            DataKey = t.Key,
                            DataDet = t.Count().ToString()
                        }).ToList();
                    }
                    // Each group's item list is filtered again with the same predicate as the
                    // grouping, so its length matches the count shown as MenuItemCount.
                    foreach (KeyDescDetails grp in orderProductListByItemGroup)
                    {
                        MenuGroupAndItems itemGroup = new MenuGroupAndItems();
                        itemGroup.MenuItemGroup = grp.DataKey;
                        itemGroup.MenuItemCount = grp.DataDet;
                        if (isVeg && isNonVeg)
                        {
                            itemGroup.MenuItemList = new ObservableCollection<ProductLoc>(orderProducts.Where(x => x.ItemGroup == grp.DataKey).ToList());
                        }
                        else if (isVeg)
                        {
                            itemGroup.MenuItemList = new ObservableCollection<ProductLoc>(orderProducts.Where(x => x.ItemGroup == grp.DataKey && x.IsVeg == true).ToList());
                        }
                        else if (isNonVeg)
                        {
                            itemGroup.MenuItemList = new ObservableCollection<ProductLoc>(orderProducts.Where(x => x.ItemGroup == grp.DataKey && x.IsNonVeg == true).ToList());
                        }
                        else
                        {
                            itemGroup.MenuItemList = new ObservableCollection<ProductLoc>(orderProducts.Where(x => x.ItemGroup == grp.DataKey).ToList());
                        }
                        MenuItems.Add(itemGroup);
                    }
                }
                else
                {
                    // Shown only when the server returns null or an empty list for a valid point
                    // of sale.
                    await Shell.Current.DisplayAlert("Data not found!", "Menu Items not found for selected category!", "OK");
                }
            }
        }
        catch (Exception ex)
        {
            Debug.WriteLine($"Error occurred while loading row-material list in ExecuteLoadItemFromCategoryFormAsync: {ex}");
        }
        finally
        {
            IsBusy = false;
            IsLoadingItems = false;
            // Runs after success or a logged exception alike. NoData mirrors whether any group was
            // built, and only a non-empty menu pushes FoodItemsList modally.
            if (MenuItems == null || MenuItems.Count <= 0)
            {
                NoData = true;
            }
            else
            {
                NoData = false;
                await Application.Current.MainPage.Navigation.PushModalAsync(new FoodItemsList());
            }
        }
        return true;
    }

    /// <summary>
    /// Performs the same load as ExecuteLoadItemFromCategoryFormAsync for the current page. It
    /// gives no empty-result alert and pushes no page, so it suits refreshing after the veg/non-veg
    /// flags or the point of sale change.
    /// </summary>
    private async Task<bool> ExecuteLoadItemsAsync(bool force = false)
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
            MenuItems = new CustomObservableCollection<MenuGroupAndItems>();
            
            //LoadOrderSetup & PaymentMode & MemberCredits If Needed
            if (PaymentTypes == null || PaymentTypes.Count <= 0)
            {
                List<PaymentMode> lpm = await App.ClubService.getWebPaymentModeAll();
                PaymentTypes = new ObservableCollection<PaymentMode>(lpm);
            }
            if (MemberCredits == null || string.IsNullOrEmpty(MemberCredits.Mname))
            {
                MemberCredits = await App.ClubService.GetMemberDetail(MCode, CardCode);
            }

            //Load ProductLoc With Selected Order Type
            if (SelectedPos != null && !string.IsNullOrEmpty(SelectedPos.PosCode))
            {
                // Returns the full product list for the point of sale; grouping and filtering
                // happen locally below.
                List<ProductLoc> orderProducts = await App.ClubService.GetAccordionFoodOrderItems( SelectedPos.PosCode);
                if (orderProducts != null && orderProducts.Count > 0)
                {
                    List<KeyDescDetails> orderProductListByItemGroup;
                    if (isVeg && isNonVeg)
                    {
                        orderProductListByItemGroup = orderProducts.GroupBy(t => t.ItemGroup).Select(t => new KeyDescDetails
                        {
                            DataKey = t.Key,
                            DataDet = t.Count().ToString()
                        }).ToList();
                    }
                    else if (isVeg)
                    {
                        orderProductListByItemGroup = orderProducts.Where(t => t.IsVeg).GroupBy(t => t.ItemGroup).Select(t => new KeyDescDetails
                        {
                            DataKey = t.Key,
                            DataDet = t.Count().ToString()
                        }).ToList();
                    }
                    else if (isNonVeg)
                    {
                        orderProductListByItemGroup = orderProducts.Where(t => t.IsNonVeg).GroupBy(t => t.ItemGroup).Select(t => new KeyDescDetails
                        {
                            DataKey = t.Key,
                            DataDet = t.Count().ToString()
                        }).ToList();
                    }
                    else
                    {
                        orderProductListByItemGroup = orderProducts.GroupBy(t => t.ItemGroup).Select(t => new KeyDescDetails
                        {
                            DataKey = t.Key,
                            DataDet = t.Count().ToString()
                        }).ToList();
                    }
                    foreach (KeyDescDetails grp in orderProductListByItemGroup)
                    {
                        MenuGroupAndItems itemGroup = new MenuGroupAndItems();
                        itemGroup.MenuItemGroup = grp.DataKey;
                        itemGroup.MenuItemCount = grp.DataDet;
                        if (isVeg && isNonVeg)
                        {
                            itemGroup.MenuItemList = new ObservableCollection<ProductLoc>(orderProducts.Where(x => x.ItemGroup == grp.DataKey).ToList());
                        }
                        else if (isVeg)
                        {
                            itemGroup.MenuItemList = new ObservableCollection<ProductLoc>(orderProducts.Where(x => x.ItemGroup == grp.DataKey && x.IsVeg == true).ToList());
                        }
                        else if (isNonVeg)
                        {
                            itemGroup.MenuItemList = new ObservableCollection<ProductLoc>(orderProducts.Where(x => x.ItemGroup == grp.DataKey && x.IsNonVeg == true).ToList());
                        }
                        else
                        {
                            itemGroup.MenuItemList = new ObservableCollection<ProductLoc>(orderProducts.Where(x => x.ItemGroup == grp.DataKey).ToList());
                        }
                        MenuItems.Add(itemGroup);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.WriteLine($"Error occurred while loading row-material list in ExecuteLoadItemsAsync: {ex}");
        }
        finally
        {
            // The busy and loading flags are always cleared, and NoData reflects the groups built,
            // even after an exception.
            IsBusy = false;
            IsLoadingItems = false;
            if (MenuItems == null || MenuItems.Count <= 0)
            {
                NoData = true;
            }
            else
            {
                NoData = false;
            }
        }
        return true;
    }

    /// <summary>
    /// Lets the user attach an instruction to a cart line. Preset modifiers are fetched and offered
    /// in an action sheet with a "New Instruction" option that opens a free-text prompt. When no
    /// presets come back, the prompt opens directly. The chosen text, with single quotes replaced
    /// by spaces, is stored as Remark on every cart line with the same Id and Uom.
    /// </summary>
    async void ViewItemModifiers(object obj)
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
            // Button labels are compared with the returned text, so a preset whose text equals
            // "Cancel" or "New Instruction" is handled as that button.
            var Cancel = "Cancel";
            var NotHere = "New Instruction";
            var SelectedModifier = "";
            // A non-product argument makes PRD null; the first use then throws, and the catch
            // block shows the modifier alert.
            ProductLoc PRD = obj as ProductLoc;
            var ModifierDesc = PRD.Name;
            List<KeyDescDetails> ls = await App.ClubService.getModifiers("KOTITEMREM");
            if (ls != null && ls.Count > 0)
            {
                string[] ArrayModifiers = ls.Select(x => x.DataDet).ToArray();
                string action = await Application.Current.MainPage.DisplayActionSheet(ModifierDesc.ToString(), Cancel, NotHere, ArrayModifiers);
                if (!string.IsNullOrWhiteSpace(action))
                    SelectedModifier = action;
            }
            else
            {
                var promptResult = await Application.Current.MainPage.DisplayPromptAsync(ModifierDesc.ToString(), "Please provide modifier of your choice.", "OK", "Cancel", default, -1, null, "");
                if (!string.IsNullOrWhiteSpace(promptResult))
                    SelectedModifier = promptResult;
            }

            // Choosing Cancel, dismissing a prompt, or entering only whitespace leaves
            // SelectedModifier as "". The loop below still runs, so the line's existing Remark is
            // cleared.
            if (SelectedModifier == NotHere)
            {
                SelectedModifier = "";
                var modifiedPromptResult = await Application.Current.MainPage.DisplayPromptAsync(ModifierDesc.ToString(), "Please provide modifier of your choice.", "OK", "Cancel", default, -1, null, "");
                if (!string.IsNullOrWhiteSpace(modifiedPromptResult))
                    SelectedModifier = modifiedPromptResult;
            }
            else if (SelectedModifier == Cancel)
                SelectedModifier = "";
            //Clicked On OK
            foreach (var prd in WishlistDetails)
            {
                if (PRD.Id == prd.Id && PRD.Uom == prd.Uom)
                {
                    prd.Remark = SelectedModifier.Replace("'", " ");
                }
            }
        }
        catch (Exception ex)
        {
            _ = ex;
            await Shell.Current.DisplayAlert("Modifier Issue", "There was some issue while adding modifiers!", "OK");
        }
        finally
        {
            // Runs on every path, including after the alert in the catch block, so the guard is
            // always released.
            IsBusy = false;
        }
    }

    /// <summary>
    /// Pickup orders pass false, so no delivery address is attached to the rows.
    /// </summary>
    private async void PlaceOrderClicked(object obj)
    {
        await PlaceFoodOrder(obj, false);
    }

    /// <summary>
    /// Validates, builds and sends an order from the current cart, in this order: empty cart,
    /// location, payment mode and balances, then the upload. IsBusy is set before the try, and
    /// every early return passes through the finally block, which always releases it.
    /// isFoodDelivery adds the address id and decides how many pages are popped after success.
    /// </summary>
    private async Task PlaceFoodOrder(object obj, bool isFoodDelivery)
    {
        if (IsBusy)
            return;

        IsBusy = true;
        try
        {
            //Empty Cart Validation
            if (WishlistDetails == null || WishlistDetails.Count <= 0)
            {
                // An empty cart closes the cart page straight away instead of sending anything.
                await Shell.Current.DisplayAlert("Your cart is empty!", "CONTINUE TO ADD ITEMS", "OK");
                await Application.Current.MainPage.Navigation.PopModalAsync();
                return;
            }

            //Outlet Validation
            if (string.IsNullOrEmpty(LocCode))
            {
                await Shell.Current.DisplayAlert("Your location is not valid!", "GO BACK", "OK");
                await Application.Current.MainPage.Navigation.PopModalAsync();
                return;
            }


            //Payment Mode & Credit Balance Validation
            if (OrderType != "Advance Booking")
            {
                // Every order type except "Advance Booking" needs a payment mode with a code. When
                // none is chosen, the payment list is loaded if missing so the picker has options,
                // and the method stops so the user can choose one and tap again.
                if (PaymentMode == null || string.IsNullOrEmpty(PaymentMode.PaymentCode))
                {
                    if (PaymentTypes == null || PaymentTypes.Count <= 0)
                    {
                        List<PaymentMode> lpm = await App.ClubService.getWebPaymentModeAll();
                        PaymentTypes = new ObservableCollection<PaymentMode>(lpm);
                    }
                    await Shell.Current.DisplayAlert("Invalid payment mode!", "Please select payment mode!", "OK");
                    return;
                }
                // For any code other than ONLINE, the member details are fetched fresh so the
                // balances checked below are current. A record without a CardCode stops the order.
                if (PaymentMode.PaymentCode.Trim().ToUpper() != "ONLINE")
                {
                    MemberCredits = await App.ClubService.GetMemberDetail(MCode, CardCode);
                    if (MemberCredits == null || string.IsNullOrEmpty(MemberCredits.CardCode))
                    {
                        await Shell.Current.DisplayAlert("Credits Not Found!", "Failed to get member credit details, please try again.", "OK");
                        return;
                    }
                }
                if (PaymentMode.PaymentCode.Trim().ToUpper() == "CREDIT")
                {
                    // Credit payment needs CreditAllowedYn to be "Y". When CheckCreditLimitYn is
                    // "Y", the cart total must not exceed CreditBal: a total of 500 against a
                    // balance of 450 is refused, while exactly 450 passes.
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
                    // The smart card balance is checked only when a zero balance is not allowed. A
                    // total of 300 against a SmartBal of 250 is refused. Codes other than ONLINE,
                    // CREDIT and SMART CARD get no balance check.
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

            //Cart Details To Upload
            List<ProductOrderPaymentLoc> cartItems = new List<ProductOrderPaymentLoc>();
            // Builds one upload row per cart line. Line values come from the prices UpdatePrice
            // last set; the order-level values repeat on every row.
            foreach (ProductLoc prd in WishlistDetails)
            {
                ProductOrderPaymentLoc cartItem = new ProductOrderPaymentLoc();
                cartItem.MemCode = MCode;
                cartItem.CardCode = CardCode;
                cartItem.LocCode = LocCode;
                cartItem.ItemCode = prd.Id;
                cartItem.Modifier = prd.Remark;
                cartItem.OrderStatus = "Placed";
                cartItem.OrderType = OrderType;
                cartItem.ItemPosCode = prd.ItemPosCode;
                cartItem.Qty = prd.TotalQuantity;
                // BaseRate is the per-unit price actually charged, so it is the promo rate when a
                // promo applied and the actual rate otherwise.
                cartItem.BaseRate = Math.Round(prd.DiscountPrice, 2);
                cartItem.TableNo = TableNo;
                cartItem.Uom = prd.Uom;
                if (PaymentMode != null)
                {
                    cartItem.PaymentMode = string.IsNullOrEmpty(PaymentMode.PaymentCode) ? "" : PaymentMode.PaymentCode;
                }
                else
                {
                    cartItem.PaymentMode = "";
                }
                // Every row carries the whole cart's TotalPrice, while Amount is only this line's
                // price times quantity. With a cart total of 283.5, each row's TotalAmount is
                // 283.5.
                cartItem.TotalAmount = Math.Round(TotalPrice, 2);
                cartItem.Amount = Math.Round(prd.DiscountPrice * prd.TotalQuantity, 2);
                cartItem.TaxAmount = Math.Round(prd.TaxAmount, 2);
                if (IsCustomPickupTime)
                {
                    // Formats the TimeSpan as two-digit hours and minutes: 14 hours 5 minutes
                    // becomes "14:05".
                    cartItem.Expected_Pickup_Time = TakeAwayTime.ToString(@"hh\:mm");
                }
                if (isFoodDelivery)
                {
                    // Delivery orders always carry an address here, because
                    // PlaceOrderDelivery_Clicked rejects a missing address or one with AutoId 0 or
                    // below before calling this method.
                    cartItem.AddressId = SelectedDeliveryAddress.AutoId.ToString();
                }
                if (prd.IsPromoApplied)
                {
                    cartItem.HasPromo = "Y";
                    cartItem.PromoType = prd.PromoType;
                    cartItem.PromoCode = prd.PromoCode;
                    // The promo fields are filled only for lines where UpdatePrice marked the
                    // promo as applied. IsPromoItem is "N" in both branches.
                    cartItem.IsPromoItem = "N";
                }
                else
                {
                    cartItem.HasPromo = "N";
                    cartItem.PromoType = "";
                    cartItem.PromoCode = "";
                    cartItem.IsPromoItem = "N";
                }
                cartItems.Add(cartItem);
            }

            if (cartItems.Count > 0)
            {
                // Connectivity is checked again just before sending, since the validation above
                // may have taken time.
                if (isConnection())
                {
                    KeyDescDetails kdd = new KeyDescDetails();
                    // The online path first records the order through PlaceFooOrder_TempLoc. On
                    // success, the member code, the cart total and the returned DataDet are each
                    // encrypted with CryptoClass, escaped for use as query values, and passed to
                    // the payment web page. The cart is not cleared on this path.
                    if (PaymentMode?.PaymentCode?.Trim().ToUpper() == "ONLINE")
                    {
                        kdd = await App.ClubService.PlaceFooOrder_TempLoc(cartItems);
                        if (kdd != null)
                        {
                            // DataKey is trimmed and lower-cased before the comparison, so
                            // "Success" or " SUCCESS " also count as success; any other key is
                            // shown to the user with its DataDet.
                            if (kdd.DataKey.ToLower().Trim() == "success")
                            {
                                CryptoClass PayEncyrpt = new CryptoClass();
                                var p1 = PayEncyrpt.encrypt(MCode, "YOUR_ENCRYPTION_KEY", "YOUR_ENCRYPTION_IV");
                                var p2 = PayEncyrpt.encrypt(TotalPrice.ToString(), "YOUR_ENCRYPTION_KEY", "YOUR_ENCRYPTION_IV");
                                var p3 = PayEncyrpt.encrypt(kdd.DataDet.Trim(), "YOUR_ENCRYPTION_KEY", "YOUR_ENCRYPTION_IV");
                                string url = $"{GlobalSetting.HostId}/Mobile/FoodOrderPayment/Index?zm={Uri.EscapeDataString(p1)}&za={Uri.EscapeDataString(p2)}&zo={Uri.EscapeDataString(p3)}";
                                await Application.Current.MainPage.Navigation.PushModalAsync(new PaymentWebViewPage(url, "F O O D   O R D E R"));
                            }
                            else
                            {
                                await Shell.Current.DisplayAlert(kdd.DataKey, kdd.DataDet, "OK");
                            }
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert("Alert", "Something went wrong!", "OK");
                        }
                    }
                    else
                    {
                        // Every other payment mode posts the order directly. On success, the cart
                        // is emptied and the totals are recomputed before the confirmation alert.
                        kdd = await App.ClubService.PlaceFooOrderPaymentLoc(cartItems);
                        if (kdd != null)
                        {
                            if (kdd.DataKey.ToLower().Trim() == "success")
                            {
                                WishlistDetails.Clear();
                                UpdatePrice();
                                await Shell.Current.DisplayAlert("ORDER PLACED", kdd.DataDet, "OK");
                                // Delivery orders pop three modal pages and pickup orders pop two;
                                // both then pop two pages from the regular stack.
                                if (isFoodDelivery)
                                {
                                    await Application.Current.MainPage.Navigation.PopModalAsync();
                                    await Application.Current.MainPage.Navigation.PopModalAsync();
                                    await Application.Current.MainPage.Navigation.PopModalAsync();
                                    await Application.Current.MainPage.Navigation.PopAsync();
                                    await Application.Current.MainPage.Navigation.PopAsync();
                                }
                                else
                                {
                                    await Application.Current.MainPage.Navigation.PopModalAsync();
                                    await Application.Current.MainPage.Navigation.PopModalAsync();
                                    await Application.Current.MainPage.Navigation.PopAsync();
                                    await Application.Current.MainPage.Navigation.PopAsync();
                                }
                            }
                            else
                            {
                                await Shell.Current.DisplayAlert(kdd.DataKey, kdd.DataDet, "OK");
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
        catch (Exception ex)
        {
            // Any exception, including one thrown while navigating, is shown as its raw message;
            // the finally block still clears IsBusy.
            await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// The address check runs before the busy guard in PlaceFoodOrder, so a missing address is
    /// reported even while another command is busy.
    /// </summary>
    private async void PlaceOrderDelivery_Clicked(object obj)
    {
        if (SelectedDeliveryAddress == null || SelectedDeliveryAddress.AutoId <= 0) {
            await Shell.Current.DisplayAlert("Invalid Address!", "Please select delivery address!", "OK");
            return;
        }

        await PlaceFoodOrder(obj, true);
    }

    /// <summary>
    /// Only opens the address list page; the guard stops a double tap from pushing it twice.
    /// </summary>
    private async void ViewAddressList(object obj)
    {
        if (IsBusy)
            return;

        IsBusy = true;
        try
        {
            await Application.Current.MainPage.Navigation.PushModalAsync(new DeliveryAddressLis_Accordion());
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
    /// Loads the member's saved delivery addresses and preselects the default one. There is no
    /// IsBusy check at entry, but the flag is set while loading. The member code is read again from
    /// UserInfo rather than from MCode. A null list from the service makes the ObservableCollection
    /// constructor throw, which lands in the outer catch and shows the connection alert.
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
            var mc = UserInfo.GetMcode();
            List<DeliveryAddressModel> la = await App.ClubService.getMemberDeliveryAddressList(mc);
            DeliveryAddressList = new ObservableCollection<DeliveryAddressModel>(la);
            // An empty result alerts and returns false. The finally block still clears IsBusy.
            if (DeliveryAddressList == null || DeliveryAddressList.Count <= 0)
            {
                await Shell.Current.DisplayAlert("Data not found!", "Address list not found, server may not be reachable or address does not exist!", "OK");
                return false;
            }
            else
            {
                try
                {
                    // Picks the first address whose IsDefault is "Y" after trimming and
                    // upper-casing. When none matches, the current selection is kept. The inner
                    // try swallows any exception, so a bad IsDefault value cannot abort the load.
                    var defaultAddress = DeliveryAddressList.FirstOrDefault(d => d.IsDefault.ToUpper().Trim() == "Y");
                    if (defaultAddress != null)
                    { 
                        SelectedDeliveryAddress = defaultAddress;
                    }
                }
                catch {}
            }
        }
        catch (Exception ex)
        {
            _ = ex;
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
    /// Pushes the edit form with the tapped address object; there is no busy guard and no reload on
    /// return.
    /// </summary>
    private async void EditAddressButtonClicked(object obj)
    {
        DeliveryAddressModel address = obj as DeliveryAddressModel;
        if (address != null)
        {
            await Application.Current.MainPage.Navigation.PushModalAsync(new DeliveryAddressEditForm(address));
        }
    }

    /// <summary>
    /// Deletes a saved address after the user confirms. Only an AutoId above 0 is sent, and
    /// connectivity is checked only after confirmation. The exact key "success" (case-sensitive
    /// here, unlike the order paths) shows the result and reloads the list; any other key is shown
    /// as returned.
    /// </summary>
    private async void DeleteAddressButtonClicked(object obj)
    {
        if (IsBusy)
        {
            return;
        }
        DeliveryAddressModel address = obj as DeliveryAddressModel;
        if (address != null)
        {
            IsBusy = true;
            try
            {
                var id = address.AutoId;
                var userid = address.UserId;
                if (id > 0)
                {
                    bool answer = await Application.Current.MainPage.DisplayAlert("Confirm!", "Do you want to delete this address?", "Yes", "No");
                    if (answer)
                    {
                        if (!isConnection())
                        {
                            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                            return;
                        }
                        KeyDescDetails kdd = await App.ClubService.VoidMemberDeliveryAddress(id, userid);
                        if (kdd != null && !string.IsNullOrEmpty(kdd.DataKey))
                        {
                            if (kdd.DataKey == "success")
                            {
                                await Shell.Current.DisplayAlert(kdd.DataKey, kdd.DataDet, "OK");
                                // Execute starts the reload without awaiting it, so this method
                                // carries on to its finally block while the address list is still
                                // loading.
                                LoadAddressCommand.Execute(false);
                            }
                            else
                            {
                                await Shell.Current.DisplayAlert(kdd.DataKey, kdd.DataDet, "OK");
                            }
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert($"Communication Issue", "There was some issue while communicating with server!", "OK");
                            return;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                _ = ex;
                await Shell.Current.DisplayAlert("Connection Error", "There was some issue while connecting to server!", "OK");
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }

    /// <summary>
    /// Only opens the add-address page; the list here is not reloaded from this method.
    /// </summary>
    private async void AddAddressButtonClicked(object obj)
    {
        await Application.Current.MainPage.Navigation.PushModalAsync(new DeliveryAddressAdd());
    }

    /// <summary>
    /// Prices a product before it goes into the cart. Its rate and tax rows are fetched, row 0's
    /// rate becomes both ActualPrice and DiscountPrice, and the one-unit tax comes from
    /// GetTaxOnAmount. A promotion of type "0" or "F" then recomputes the promo rate and promo tax.
    /// Finally the product is merged into WishlistDetails and UpdatePrice refreshes the totals. A
    /// failed fetch alerts and leaves the cart unchanged.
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

        var TaxAmount = 0.00;
        var ItemExists = false;
        if (obj is ProductLoc product)
        {
            if (product.TotalQuantity == 0)
            {
                product.TotalQuantity = 1;
            }

            try
            {
                IsBusy = true;
                var lsttaxdet = await App.ClubService.getItemTaxDet(product.Id, product.ItemPosCode, product.Uom);
                if (lsttaxdet != null && lsttaxdet.Count > 0)
                {
                    // An empty list goes to the else branch below, so lsttaxdet[0] exists here.
                    // IsBusy is still reset in the finally block.
                    product.ActualPrice = lsttaxdet[0].Rate;
                    // Without a promotion, PromoRate and OneQtyPromoTaxAmount are left equal to
                    // the normal rate and tax, so UpdatePrice charges the same either way.
                    product.DiscountPrice = lsttaxdet[0].Rate;
                    if (lsttaxdet.Count > 0) {
                        TaxAmount = Math.Round(GetTaxOnAmount(lsttaxdet),2);
                        product.OneQtyTaxAmount = TaxAmount;
                    } else {
                        TaxAmount = 0.00;
                        product.OneQtyTaxAmount = TaxAmount;
                    }
                    product.OneQtyPromoTaxAmount = TaxAmount;
                    product.PromoRate = product.ActualPrice;
                    if (product.HasPromotion)
                    {
                        // Type "0" takes PromoDiscPercent off the rate: a rate of 200 with 10
                        // percent gives a discount of 20 and a new rate of 180. Promo types other
                        // than "0" and "F" keep the normal rate and tax.
                        if (product.PromoType.Trim().ToUpper() == "0")
                        {
                            var actualPrice = lsttaxdet[0].Rate;
                            var discAmount = Math.Round(actualPrice * product.PromoDiscPercent / 100, 2);
                            var newRate = actualPrice - discAmount;
                            // GetTaxOnAmount reads its base price from row 0's Rate, so the rate
                            // is overwritten on the fetched rows before the tax is computed again
                            // at the discounted price.
                            for (int i = 0; i < lsttaxdet.Count; i++)
                            {
                                lsttaxdet[i].Rate = newRate;
                            }
                            TaxAmount = Math.Round(GetTaxOnAmount(lsttaxdet),2);
                            product.OneQtyPromoTaxAmount = TaxAmount;
                            product.PromoRate = newRate;
                        }
                        else if (product.PromoType.Trim().ToUpper() == "F")
                        {
                            // Type "F" uses PromoLessPrice directly as the promoted unit rate, and
                            // the tax is recomputed on that rate.
                            var actualPrice = product.PromoLessPrice;
                            for (int i = 0; i < lsttaxdet.Count; i++)
                            {
                                lsttaxdet[i].Rate = actualPrice;
                            }
                            TaxAmount = Math.Round(GetTaxOnAmount(lsttaxdet),2);
                            product.OneQtyPromoTaxAmount = TaxAmount;
                            product.PromoRate = actualPrice;
                        }
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("Alert", "Server may not be reachable, please try again!", "OK");
                    // Returning inside the try still runs the finally block, so IsBusy is released
                    // and nothing is merged into the cart.
                    return;
                }
            }
            finally 
            { 
                IsBusy = false; 
            }

            // A line that already exists with the same Id and Uom takes over the new quantity and
            // tax. The quantity replaces the old one rather than adding to it, and the incoming
            // object itself is not added. Otherwise the product object becomes a new cart line.
            if (WishlistDetails != null && WishlistDetails.Count > 0)
            {
                foreach (ProductLoc prd in WishlistDetails)
                {
                    if (prd.Id == product.Id && prd.Uom == product.Uom)
                    {
                        ItemExists = true;
                        prd.TotalQuantity = product.TotalQuantity;
                        prd.OneQtyTaxAmount = product.OneQtyTaxAmount;
                    }
                }
                if(!ItemExists)
                    WishlistDetails.Add(product);
            }
            else
            {
                // A new collection is assigned when the cart is null or empty; the setter raises a
                // notification because the instance is different.
                WishlistDetails = new ObservableCollection<ProductLoc>();
                WishlistDetails.Add(product);
            }
            UpdatePrice();
        }
    }

    /// <summary>
    /// Computes the tax on one unit, using row 0's Rate as the base price, and writes each row's
    /// share back into its TaxAmount. At least one row is required. Rows are read in list order,
    /// and each TaxOn level taxes the price plus everything earlier levels added under the same
    /// TaxCode. Example with one TaxCode and a price of 100: TaxOn "0" at 5 percent gives 5, then
    /// TaxOn "0A" at 10 percent gives (100 + 5) × 10% = 10.5, for a total of 15.5.
    /// </summary>
    public double GetTaxOnAmount(List<ProductTaxDet> lsttaxdet)
    {
        double totTaxAmt = 0.00;
        double actualprice = lsttaxdet[0].Rate;
        string taxCode = "";
        double BT = 0.0;
        double AC1 = 0.0;
        double BC1 = 0.0;
        double AB = 0.0;
        double A1 = 0.0;
        double B1 = 0.0;
        double A = 0.0;
        double B = 0.0;
        double AB1 = 0.0;
        double AT = 0.0;
        double AP = 0.0;
        double BP = 0.0;
        double A1P = 0.0;
        double ABP = 0.0;
        double AB1P = 0.0;
        double AB1A1P = 0.0;
        double AB1B1P = 0.0;
        double AB1A1B1 = 0.0;
        for (int i = 0; i < lsttaxdet.Count; i++)
        {
            // A change of TaxCode between consecutive rows clears every accumulator, so
            // compounding happens only within a run of rows sharing a code. If the two rows in the
            // example had different codes, the second would give 10% of 100 = 10, for a total of
            // 15.
            if (lsttaxdet[i].TaxCode != taxCode)
            {
                taxCode = lsttaxdet[i].TaxCode;
                BT = 0.0;
                AC1 = 0.0;
                BC1 = 0.0;
                AB = 0.0;
                A1 = 0.0;
                B1 = 0.0;
                A = 0.0;
                B = 0.0;
                AB1 = 0.0;
                AT = 0.0;
                AP = 0.0;
                BP = 0.0;
                A1P = 0.0;
                ABP = 0.0;
                AB1P = 0.0;
                AB1A1P = 0.0;
                AB1B1P = 0.0;
                AB1A1B1 = 0.0;
            }
            // Rows whose code matches "CIGCESS" in any letter case add their TaxPercentage as a
            // flat amount, not a percentage, and skip the TaxOn switch.
            if (lsttaxdet[i].TaxCode.ToUpper() == "CIGCESS")
            {
                var cigCess = lsttaxdet[i].TaxPercentage;
                lsttaxdet[i].TaxAmount = cigCess;
                totTaxAmt += cigCess;
                continue;
            }
            // Each case taxes the price plus the sums of all levels before it, in the order "0",
            // "0A", "0B", "1", "1A", "1B", "2", "2A", "2B", and adds its own result to the next
            // level's running sum. A TaxOn value not listed adds nothing and leaves that row's
            // TaxAmount unchanged.
            switch (lsttaxdet[i].TaxOn)
            {
                case "0":
                    BT = actualprice * lsttaxdet[i].TaxPercentage / 100;
                    lsttaxdet[i].TaxAmount = BT;
                    BP += BT;
                    totTaxAmt += BT;
                    break;
                case "0A":
                    AC1 = (BP + actualprice) * lsttaxdet[i].TaxPercentage / 100;
                    lsttaxdet[i].TaxAmount = AC1;
                    AP += AC1;
                    totTaxAmt += AC1;
                    break;
                case "0B":
                    BC1 = (BP + AP + actualprice) * lsttaxdet[i].TaxPercentage / 100;
                    lsttaxdet[i].TaxAmount = BC1;
                    A1P += BC1;
                    totTaxAmt += BC1;
                    break;
                case "1":
                    AB = (BP + AP + A1P + actualprice) * lsttaxdet[i].TaxPercentage / 100;
                    lsttaxdet[i].TaxAmount = AB;
                    ABP += AB;
                    totTaxAmt += AB;
                    break;
                case "1A":
                    A1 = (BP + AP + A1P + ABP + actualprice) * lsttaxdet[i].TaxPercentage / 100;
                    lsttaxdet[i].TaxAmount = A1;
                    AB1P += A1;
                    totTaxAmt += A1;
                    break;
                case "1B":
                    B1 = (BP + AP + A1P + ABP + AB1P + actualprice) * lsttaxdet[i].TaxPercentage / 100;
                    lsttaxdet[i].TaxAmount = B1;
                    AB1A1P += B1;
                    totTaxAmt += B1;
                    break;
                case "2":
                    A = (BP + AP + A1P + ABP + AB1P + AB1A1P + actualprice) * lsttaxdet[i].TaxPercentage / 100;
                    lsttaxdet[i].TaxAmount = A;
                    AB1B1P += A;
                    totTaxAmt += A;
                    break;
                case "2A":
                    B = (BP + AP + A1P + ABP + AB1P + AB1A1P + AB1B1P + actualprice) * lsttaxdet[i].TaxPercentage / 100;
                    lsttaxdet[i].TaxAmount = B;
                    AB1A1B1 += B;
                    totTaxAmt += B;
                    break;
                case "2B":
                    AB1 = (BP + AP + A1P + ABP + AB1P + AB1A1P + AB1B1P + AB1A1B1 + actualprice) * lsttaxdet[i].TaxPercentage / 100;
                    lsttaxdet[i].TaxAmount = AB1;
                    AT += AB1;
                    totTaxAmt += AB1;
                    break;
            }
        }
        // The total is rounded to two decimals here; callers round again, which does not change
        // the value.
        totTaxAmt = Math.Round(totTaxAmt, 2);
        return totTaxAmt;
    }
    /// <summary>
    /// Empties the cart and recomputes the totals, so every amount and CartItemCount return to
    /// zero.
    /// </summary>
    public void ClearWishList()
    {
        WishlistDetails.Clear();
        UpdatePrice();
    }
}
