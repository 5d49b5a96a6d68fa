using System.Collections.Generic;

namespace CLUBAPP.Models.FoodOrder.ServiceLoc
{
    /// <summary>
    /// A service location (dining area or takeaway point) food is ordered for.
    /// </summary>
    public class ServiceLocationMaster
    {
        public string LocCode { get; set; }
        public string LocName { get; set; }
    }

    /// <summary>
    /// One choice of the item filter: FILTERTYPE is the group ("POS", "FOOD PREFERENCE", ...),
    /// FILTERCODE the value sent with the item search. The filter page ticks and clears
    /// IsSelected, so it raises PropertyChanged.
    /// </summary>
    public class ItemFilterModel : MvvmHelpers.ObservableObject
    {
        public string FILTERTYPE { get; set; }
        public string FILTERCODE { get; set; }

        bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }
    }

    /// <summary>
    /// An orderable item of a service location's menu, with its price, tax, promotion and the
    /// quantity in the cart. The cart changes the quantity, price, remark, favourite and promotion
    /// flags of a shown item, so those raise PropertyChanged.
    /// </summary>
    public class ProductLoc : MvvmHelpers.ObservableObject
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Uom { get; set; }
        public string ItemPosCode { get; set; }
        public string ItemGroup { get; set; }
        public string Description { get; set; }
        public string Summary { get; set; }
        public string ItemImage { get; set; }
        public bool IsVeg { get; set; }
        public bool IsNonVeg { get; set; }
        public bool HasServeTime { get; set; }
        public string ServingTime { get; set; }
        public int MaxQty { get; set; }

        double actualPrice;
        public double ActualPrice
        {
            get => actualPrice;
            set => SetProperty(ref actualPrice, value);
        }

        double discountPrice;
        public double DiscountPrice
        {
            get => discountPrice;
            set => SetProperty(ref discountPrice, value);
        }

        public double DiscountPercent { get; set; }
        public double TaxAmount { get; set; }
        public double OneQtyTaxAmount { get; set; }
        public double OneQtyPromoTaxAmount { get; set; }

        int totalQuantity;
        public int TotalQuantity
        {
            get => totalQuantity;
            set => SetProperty(ref totalQuantity, value);
        }

        string remark;
        public string Remark
        {
            get => remark;
            set => SetProperty(ref remark, value);
        }

        bool isFavourite;
        public bool IsFavourite
        {
            get => isFavourite;
            set => SetProperty(ref isFavourite, value);
        }

        /// <summary>
        /// PromoType "0" takes PromoDiscPercent off the price, "F" sells at PromoLessPrice; a
        /// promotion applies once TotalQuantity reaches PromoOnQty.
        /// </summary>
        public bool HasPromotion { get; set; }
        public string PromoType { get; set; }
        public string PromoCode { get; set; }
        public double PromoRate { get; set; }
        public int PromoOnQty { get; set; }
        public double PromoDiscPercent { get; set; }
        public double PromoLessPrice { get; set; }
        public string PromoImageFile { get; set; }
        public string PromoDescText { get; set; }

        bool isPromoApplied;
        public bool IsPromoApplied
        {
            get => isPromoApplied;
            set => SetProperty(ref isPromoApplied, value);
        }

        bool isDiscountPromoApplied;
        public bool IsDiscountPromoApplied
        {
            get => isDiscountPromoApplied;
            set => SetProperty(ref isDiscountPromoApplied, value);
        }

        bool isComboPromoApplied;
        public bool IsComboPromoApplied
        {
            get => isComboPromoApplied;
            set => SetProperty(ref isComboPromoApplied, value);
        }
    }

    /// <summary>
    /// One page of an item search: the items and the number of items found in all.
    /// </summary>
    public class ProductPagingLoc
    {
        public List<ProductLoc> items { get; set; }
        public int dataCnt { get; set; }
    }

    /// <summary>
    /// One cart line as sent when an order is placed. TotalAmount is the whole cart's total, on
    /// every line; HasPromo and IsPromoItem hold "Y" or "N".
    /// </summary>
    public class ProductOrderPaymentLoc
    {
        public string MemCode { get; set; }
        public string CardCode { get; set; }
        public string LocCode { get; set; }
        public string TableNo { get; set; }
        public string OrderType { get; set; }
        public string OrderStatus { get; set; }
        public string PaymentMode { get; set; }
        public string ItemCode { get; set; }
        public string ItemPosCode { get; set; }
        public string Uom { get; set; }
        public int Qty { get; set; }
        public double BaseRate { get; set; }
        public double Amount { get; set; }
        public double TaxAmount { get; set; }
        public double TotalAmount { get; set; }
        public string Modifier { get; set; }
        public string Expected_Pickup_Time { get; set; }
        public string SessionId { get; set; }
        public string AddressId { get; set; }
        public string Udf2 { get; set; }
        public string HasPromo { get; set; }
        public string PromoType { get; set; }
        public string PromoCode { get; set; }
        public string IsPromoItem { get; set; }
    }
}
