/*
 * Represents one row of a member's past sports bookings, with sport, court, slot, an optional
 * coach and marker, and the players packed into one comma-separated string. Two unserialized
 * helpers turn the raw Editable flag into a bool and split the player text into a list.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CLUBAPP.Models.SportsBooking
{
    public class SportsBookingHistoryList
    {
        public int AUTOID { get; set; }
        public string BOOKINGTYPE { get; set; }
        public string PRIMARYMCODE { get; set; }
        public string PRIMARYMNAME { get; set; }
        public int BOOKINGNO { get; set; }
        public string BOOKINGDATE { get; set; }
        public int SPORTID { get; set; }
        public string SPORTNAME { get; set; }
        public int COURTID { get; set; }
        public string COURTNAME { get; set; }
        public int SLOTID { get; set; }
        public string SLOTTIME { get; set; }
        public string ADDDATE_TIME { get; set; }
        public string Editable { get; set; }
        public string PlayerDesc { get; set; }
        public int TotalPlayers { get; set; }
        public string CoachId { get; set; }
        public string CoachName { get; set; }
        public string MarkerId { get; set; }
        public string MarkerName { get; set; }




        /// <summary>
        /// True only when Editable, trimmed and upper-cased, equals "Y", so " y " counts. Null,
        /// empty or any other value gives false.
        /// </summary>
        [JsonIgnore]
        public bool IsEditable
        {
            get
            {
                if (string.IsNullOrEmpty(Editable) || Editable.Trim().ToUpper() != "Y")
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Splits on every comma with no trimming, so "Ann, Bob" gives "Ann" and " Bob".
        /// </summary>
        [JsonIgnore]
        public List<string> PlayerList
        {
            get
            {
                return PlayerDesc.Split(',').ToList();
            }
        }
    }
}
