/*
 * Bundles one booking header with its list of guest detail rows.
 */
using System.Collections.Generic;

namespace CLUBAPP.Models.OldTableBooking
{
    public class TableBookingApp
    {

        public TableBookingHdrApp bookinghdr { get; set; }

        public List<TableBookingDetApp> bookingdet { get; set; }

    }
}
