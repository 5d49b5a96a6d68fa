/*
 * Represents one court slot on a booking date with its status, holder and player number, and
 * derives availability and a label from them.
 */
using Newtonsoft.Json;
using System;

namespace CLUBAPP.Models.SportsBooking
{
    public class Sports_Manual_timing
    {

        public DateTime BOOKINGDATE { get; set; }
        public string SPORTID { get; set; }
        public string COURTID { get; set; }
        public string SLOTTIME { get; set; }
        public string STATUS { get; set; }
        public string MNAME { get; set; }
        public string PLAYERTYPE { get; set; }
        public string BTN { get; set; }
        public string PLAYERNO { get; set; }


        /// <summary>
        /// True only when STATUS, trimmed and upper-cased, is "AVAILABLE".
        /// </summary>
        [JsonIgnore]
        public bool IsAvailable
        {
            get
            {
                if (string.IsNullOrEmpty(STATUS) || STATUS.Trim().ToUpper() != "AVAILABLE")
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Joins slot time and player number with a hyphen, so "07:00" and "2" give "07:00-2".
        /// </summary>
        [JsonIgnore]
        public string SlotPlayers { get { return SLOTTIME + "-" + PLAYERNO; } }

    }
}
