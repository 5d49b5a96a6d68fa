/*
 * Holds one tax rule for a location and item type, with the rate, percentage and tax amount as
 * received; nothing here multiplies them out.
 */
namespace CLUBAPP.Models
{
    public class TableBookingTax
    {
        public int LocationId { get; set; }//.LOCATION_ID
        public string ItemTypeCode { get; set; }//.ITEM_TYPE_CODE, 
        public string ItemTypeDesc { get; set; }//.ITEM_TYPE_DESC, 
        public string TaxCode { get; set; }//.TAX_CODE, 
        public string TaxOn { get; set; }//.TAX_ON, 
        public double TaxPerCentage { get; set; }//.TAX_PERCENTAGE,
        public string ChargeCode { get; set; }//.CHARGE_CODE
        public double Rate { get; set; }//.RATE 
        public double TaxAmount { get; set; }//.TAX_AMOUNT,
    }
}
