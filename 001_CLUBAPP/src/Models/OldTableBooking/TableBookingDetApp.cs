/*
 * Holds one detail row of a table booking, with guest type and party size, linked to a header by
 * BookingNo.
 */
using MvvmHelpers;
using System;

namespace CLUBAPP.Models.OldTableBooking
{
    public class TableBookingDetApp
    {
        public int AutoId { get; set; }
        public int BookingNo { get; set; }
        public string GuestType { get; set; }
        public int Pax { get; set; }
        public string Void { get; set; }
        public string AddUserId { get; set; }
    }
}
