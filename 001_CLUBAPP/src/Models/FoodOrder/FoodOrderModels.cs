using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace CLUBAPP.Models.FoodOrder
{
    /// <summary>
    /// The club's food order setup: OrderType "T" (takeaway), "D" (delivery) or "TD" (both).
    /// </summary>
    public class FoodOrderSetup
    {
        public string OrderType { get; set; }
    }

    /// <summary>
    /// An upcoming event that food can be booked for in advance.
    /// </summary>
    public class FoodOrderEvent
    {
        public string EventId { get; set; }
        public string EventName { get; set; }
    }

    /// <summary>
    /// A meal session that food can be ordered for (and of the club's daily food menu), with its
    /// serving hours. ActiveYn "Y" marks the session to select first.
    /// </summary>
    public class FoodOrderSession
    {
        public string SessionId { get; set; }
        public string SessionName { get; set; }
        public string Timings { get; set; }
        public string ActiveYn { get; set; }
    }

    /// <summary>
    /// One tax on an item. TaxOn gives the level the tax is charged on ("0" the rate, "1" the rate
    /// plus level 0 taxes, ...); TaxCode "CIGCESS" is a flat amount.
    /// </summary>
    public class ProductTaxDet
    {
        public double Rate { get; set; }
        public string TaxCode { get; set; }
        public string TaxOn { get; set; }
        public double TaxPercentage { get; set; }
        public double TaxAmount { get; set; }
    }

    /// <summary>
    /// A member's delivery address. IsDefault and Void hold "Y" or "N"; UserId is the member code,
    /// AddUserId the card code of who added it.
    /// </summary>
    public class DeliveryAddressModel
    {
        public int AutoId { get; set; }
        public string UserId { get; set; }
        public string AddUserId { get; set; }
        public string FullName { get; set; }
        public string MobileNo1 { get; set; }
        public string MobileNo2 { get; set; }
        public string EmailId { get; set; }
        public string Relation { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Landmark { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string PinCode { get; set; }
        public string GeoLocation { get; set; }
        public string AddressType { get; set; }
        public string IsDefault { get; set; }
        public string Void { get; set; }

        /// <summary>
        /// The address on one line, its filled parts joined by ", ".
        /// </summary>
        [JsonIgnore]
        public string FullAddress => string.Join(", ", new[] { Address1, Address2, Landmark, City, State, Country, PinCode }.Where(x => !string.IsNullOrWhiteSpace(x)));
    }

    /// <summary>
    /// An area food is delivered to; nothing reads a field of it yet.
    /// </summary>
    public class AreasOfDeleivery
    {
    }

    /// <summary>
    /// An orderable item of the single point of sale food order. The cart changes the quantity,
    /// remark and favourite of a shown item, so those raise PropertyChanged.
    /// </summary>
    public class Product : MvvmHelpers.ObservableObject
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Uom { get; set; }
        public string ItemPosCode { get; set; }
        public string ItemImage { get; set; }
        public bool IsVeg { get; set; }
        public bool IsNonVeg { get; set; }
        public bool HasServeTime { get; set; }
        public string ServingTime { get; set; }
        public double ActualPrice { get; set; }
        public double DiscountPrice { get; set; }
        public double DiscountPercent { get; set; }
        public double TaxAmount { get; set; }
        public double OneQtyTaxAmount { get; set; }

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
        /// The quantities the item's quantity picker offers.
        /// </summary>
        [JsonIgnore]
        public List<int> Quantities => Enumerable.Range(1, 10).ToList();
    }

    /// <summary>
    /// One page of an item search: the items and the number of items found in all.
    /// </summary>
    public class ProductPaging
    {
        public List<Product> items { get; set; }
        public int dataCnt { get; set; }
    }

    /// <summary>
    /// An item group offered as a filter.
    /// </summary>
    public class ProductGroups
    {
        public string GroupCode { get; set; }
        public bool IsSelected { get; set; }
    }

    /// <summary>
    /// One cart line as sent when an order of the single point of sale flow is placed. TotalAmount
    /// is the whole cart's total, on every line.
    /// </summary>
    public class ProductOrderPayment
    {
        public string MemCode { get; set; }
        public string CardCode { get; set; }
        public string PosCode { get; set; }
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
        public string Udf1 { get; set; }
        public string Udf2 { get; set; }
        public string Udf3 { get; set; }
        public string Udf4 { get; set; }
    }

    /// <summary>
    /// An order line sent to change an order: the item, its quantity and modifier.
    /// </summary>
    public class ProductOrder
    {
        public int OrderNo { get; set; }
        public string MemCode { get; set; }
        public string ItemCode { get; set; }
        public string Uom { get; set; }
        public int Qty { get; set; }
        public string Modifier { get; set; }
    }

    /// <summary>
    /// A point of sale; nothing reads a field of it yet.
    /// </summary>
    public class POSMaster
    {
    }

    /// <summary>
    /// A table of a point of sale; nothing reads a field of it yet.
    /// </summary>
    public class TableMaster
    {
    }

    /// <summary>
    /// One of the member's previous orders as listed, and the header of the order detail page.
    /// The View* flags tell which times to show; Cancelable, SendFeedback and FeedbackSent which
    /// actions.
    /// </summary>
    public class PrevOrderView
    {
        public int OrderNo { get; set; }
        public string OrderDate { get; set; }
        public string OrderType { get; set; }
        public string PosDesc { get; set; }
        public string TableNo { get; set; }
        public bool ViewTableNo { get; set; }
        public int TotalItems { get; set; }
        public string ItemDesc { get; set; }
        public string ExpectedTime { get; set; }
        public bool ViewExpectedTime { get; set; }
        public bool ViewDeliveryTime { get; set; }
        public string PickupTime { get; set; }
        public bool ViewPickupTime { get; set; }
        public string OrderStatus { get; set; }
        public string KotDet { get; set; }
        public string Reason { get; set; }
        public double TotalPrice { get; set; }
        public bool ItemEditAllowed { get; set; }
        public bool Cancelable { get; set; }
        public bool ViewFeedback { get; set; }
        public bool SendFeedback { get; set; }
        public bool FeedbackSent { get; set; }
        public int FEEDBACKRATING { get; set; }
        public string FEEDBACKTEXT { get; set; }
    }

    /// <summary>
    /// One item of a previous order. Editing the order changes its quantity and modifier, so those
    /// raise PropertyChanged.
    /// </summary>
    public class PrevOrderDetail : MvvmHelpers.ObservableObject
    {
        public string ItemCode { get; set; }
        public string Name { get; set; }
        public string ProdName { get; set; }
        public string Uom { get; set; }
        public string UomDesc { get; set; }
        public double ActualPrice { get; set; }
        public double Price { get; set; }
        public bool IsFree { get; set; }
        public string OrderStatus { get; set; }
        public string ItemImage { get; set; }
        public bool IsVeg { get; set; }
        public bool IsNonVeg { get; set; }
        public bool HasServeTime { get; set; }
        public string ServingTime { get; set; }
        public bool ItemEditAllowed { get; set; }

        int totalQuantity;
        public int TotalQuantity
        {
            get => totalQuantity;
            set => SetProperty(ref totalQuantity, value);
        }

        string modifier;
        public string Modifier
        {
            get => modifier;
            set => SetProperty(ref modifier, value);
        }

        /// <summary>
        /// The quantities the item's quantity picker offers.
        /// </summary>
        [JsonIgnore]
        public List<int> Quantities => Enumerable.Range(1, 10).ToList();
    }
}
