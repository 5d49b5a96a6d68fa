/*
 * Describes a room type's availability counts and rates for one trade date, for single and double
 * occupancy, with display properties that Newtonsoft.Json skips. The display getters format the
 * single-occupancy rent and report whether each occupancy has a positive rent.
 */
using System;

namespace CLUBAPP.Models
{
    public class RoomStatusRate
    {
        /*source*/

        public string RoomType { get; set; }//.Room_Type
        public string RoomTypeDesc { get; set; }//.Room_desc
        public DateTime Trd_Date { get; set; }//.trd_date
        /// <summary>
        /// Counts are Int16, so values above 32767 cannot be held.
        /// </summary>
        public Int16 Total { get; set; }//.total
        public Int16 Confirmed { get; set; }//.confirmed
        public Int16 Provisional { get; set; }//.provision
        public Int16 Checkin { get; set; }//.Checkin
        public Int16 Blocked { get; set; }//.Blocked
        public Int16 Available { get; set; }//.available -IIF(RADDROOM.AVAILABLE_OVERRIDE = .T. , 1 , IIF(RADDROOM.STATUS = [Q] OR RADDROOM.STATUS = [B] , 0,ROOMAVAIL.ROOMS_AVAIL) )
        public string RateCode { get; set; }//.Rate_Code
        public double Rate { get; set; }//.Rate
        public double RoomRent { get; set; }//.Rent
        public double Extrabed { get; set; }//.extrabed
        public string GuestCode { get; set; }//.gtype_code
        public string DORateCode { get; set; }//.DO_Rate
        public double DORate { get; set; }//.DO_Rate
        public double DORoomRent { get; set; }//.DO_Rent
        public double DOExtrabed { get; set; }//.DO_extrabed
        public Int16 BookingAllowed { get; set; }//Sum of .total - Sum of (.blocked + .confirmed + .provision)

        /*display*/
        [Newtonsoft.Json.JsonIgnore]
        public string RoomTypeDetailText
        {
            get
            {
                try
                {
                    // Convert.ToString formats the double with the current culture, so 2500.5 can
                    // show as "2500.5" or "2500,5".
                    return Convert.ToString(this.RoomRent);
                }
                catch
                {
                }
                return "0";
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public Boolean IsSingleOccupancy
        {
            get
            {
                try
                {
                    // Only a positive rent counts; zero or a negative RoomRent gives false, so a
                    // zero rate hides single occupancy.
                    if (this.RoomRent > 0)
                        return true;
                }
                catch
                {
                }
                return false;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public Boolean IsDoubleOccupancy
        {
            get
            {
                try
                {
                    // Same test on DORoomRent, independent of RoomRent, so both flags can be true
                    // at once.
                    if (this.DORoomRent > 0)
                        return true;
                }
                catch
                {
                }
                return false;
            }
        }
    }
}
