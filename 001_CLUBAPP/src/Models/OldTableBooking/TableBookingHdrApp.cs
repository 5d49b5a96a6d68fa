/*
 * Holds the header of a table booking: member code, restaurant, slot, date and time range, status
 * and cancellation details. Identifiers are integers here, while dates and times stay strings, so
 * callers parse them themselves.
 */
using System;

namespace CLUBAPP.Models.OldTableBooking
{
    public class TableBookingHdrApp
    {
        public int AutoId { get; set; }
        public int BookingNo { get; set; }
        public string Mcode { get; set; }
        public int RestId { get; set; }
        public string RestName { get; set; }
        public int SlotId { get; set; }
        public string BookingDate { get; set; }
        public string FromTime { get; set; }
        public string ToTime { get; set; }
        public string Remarks { get; set; }
        public string BookingStatus { get; set; }
        public string CancelFlag { get; set; }
        public string CanceledBy { get; set; }
        public string CanceledOn { get; set; }
        public string CancelRemarks { get; set; }
        public string Void { get; set; }
        public string AddUserId { get; set; }

    }
}
