/*
 * Holds seat counts for one restaurant, slot and date; AvailableSeats is stored as received and is
 * not computed from the other two counts.
 */
namespace CLUBAPP.Models
{
    public class SeatsAvailable
    {
        public int RestId { get; set; }//.REST_ID
        public int SlotId { get; set; }//.SLOT_ID
        public string BookingDate { get; set; }//.BOOKING_DATE
        public int TotalSeats { get; set; }//.TOTAL_SEATS
        public int BookedSeats { get; set; }//.BOOKED_SEATS
        public int AvailableSeats { get; set; }//.AVAILABLE_SEATS
    }
}
