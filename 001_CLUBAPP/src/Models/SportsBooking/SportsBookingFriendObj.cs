/*
 * Holds one saved friend of a member for sports bookings, with contact details and relation; every
 * field except AutoId is a string.
 */
using System;

namespace CLUBAPP.Models.SportsBooking
{
    public class SportsBookingFriendObj
    {
        public int AutoId { get; set; }
        public string SportId { get; set; }
        public string FriendId { get; set; }
        public string FriendName { get; set; }
        public string FriendEmail { get; set; }
        public string FriendCell { get; set; }
        public string Relation { get; set; }
        public string Type { get; set; }
        public string Mcode { get; set; }
    }
}
