/*
 * Reports seat counts for one restaurant, slot and booking date; all three counts are stored as
 * received and none is computed here.
 */
namespace CLUBAPP.Models.OldTableBooking
{
    public class SeatsAvailable
    {
        public int RestId { get; set; }
        public int SlotId { get; set; }
        public string BookingDate { get; set; }
        public int TotalSeats { get; set; }
        public int BookedSeats { get; set; }
        public int AvailableSeats { get; set; }
    }
}
