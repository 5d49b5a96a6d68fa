/*
 * Pairs a selectable booking date with a short label for display.
 */
using System;

namespace CLUBAPP.Models.OldTableBooking
{
    public class TableBookingDates
    {
        public DateTime Bookingdate { get; set; }
        public string ShortName { get; set; }
    }
}
