/*
 * Describes one court slot with its booking number, time text, action and holder's code, and
 * derives whether the slot can be booked.
 */
using MvvmHelpers;
using Newtonsoft.Json;
using System;

namespace CLUBAPP.Models.SportsBooking
{
    public class SportsSlotMaster
    {

        public int AUTOID { get; set; }
        public int SPORTID { get; set; }
        public int COURTID { get; set; }
        public int BOOKINGNO { get; set; }
        public int SLOTID { get; set; }
        public string SLOT_TIME { get; set; }
        public string ACTIONN { get; set; }
        public string DETAILS { get; set; }
        public string MCODE { get; set; }

        /// <summary>
        /// True only when ACTIONN, trimmed and upper-cased, is "BOOK"; any other action, or none,
        /// makes the slot unavailable.
        /// </summary>
        [JsonIgnore]
        public bool IsAvailable
        {
            get
            {
                if (string.IsNullOrEmpty(ACTIONN) || ACTIONN.Trim().ToUpper() != "BOOK")
                {
                    return false;
                }
                return true;
            }
        }

    }
}
