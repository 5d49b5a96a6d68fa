/*
 * Flattens a table booking together with its restaurant, slot and cancellation fields, keeping
 * every value as a string, and offers a joined time range for display.
 */
using Newtonsoft.Json;

namespace CLUBAPP.Models.OldTableBooking
{
    public class TableBookingDetail
    {
        public string BookingNo { get; set; }
        public string BookingDate { get; set; }
        public string RestId { get; set; }
        public string RestName { get; set; }
        public string SlotId { get; set; }
        public string FromTime { get; set; }
        public string ToTime { get; set; }
        public string Mcode { get; set; }
        public string GuestType { get; set; }
        public string Pax { get; set; }
        public string BookingStatus { get; set; }
        public string Remarks { get; set; }
        public string CancelFlag { get; set; }
        public string CanceledBy { get; set; }
        public string CanceledOn { get; set; }
        public string CancelRemarks { get; set; }

        /// <summary>
        /// Not serialized. When both times are non-empty it joins them as FromTime, two spaces, To,
        /// two spaces, ToTime; otherwise it returns FromTime unchanged, which may itself be null.
        /// </summary>
        [JsonIgnore]
        public string CombinedTimes
        {
            get
            {
                try
                {
                    if (!string.IsNullOrEmpty(FromTime) && !string.IsNullOrEmpty(ToTime))
                    {
                        return FromTime + "  To  " + ToTime;
                    }
                    return FromTime;
                }
                catch { }
                return null;
            }
        }
    }
}
