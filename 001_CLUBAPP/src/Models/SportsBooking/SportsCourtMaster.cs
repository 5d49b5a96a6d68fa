/*
 * Defines a court belonging to a sport, a booking date with its day label, and a container that
 * holds a court list and a date list together.
 */
using System;
using System.Collections.Generic;

namespace CLUBAPP.Models.SportsBooking
{
    public class SportsCourtMaster
    {

        public int CourtId { get; set; }
        public string CourtName { get; set; }
        public int SportId { get; set; }
      
    }


    public class SportsBookingDates
    {
        public DateTime BookingDate { get; set; }
        public string BookingDay { get; set; }

    }

    /// <summary>
    /// Both lists are plain properties with no initializer, so they stay null unless filled by the
    /// caller or by deserialization.
    /// </summary>
    public class SportsCourtDetail
    {
        public List<SportsCourtMaster> courtlist { get; set; }

        public List<SportsBookingDates> bookingdates { get; set; }
    }
}
