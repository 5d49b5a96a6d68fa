/*
 * Carries one player line of a sports booking request. It holds the slot being booked, the primary
 * member, and the individual player with contact details, friend link, and coach and marker ids.
 * Five spare UDF text fields travel along unchanged.
 */
using Newtonsoft.Json;
using System;

namespace CLUBAPP.Models.SportsBooking
{
    public class SportsBookingObj
    {
        public string RECORDTYPE { get; set; }
        public int SPORTID { get; set; }
        public int COURTID { get; set; }
        public int SLOTID { get; set; }
        public string BOOKINGDATE { get; set; }
        public string SLOT_TIME { get; set; }
        public string BOOKINGNO { get; set; }
        public string PRIMARYMCODE { get; set; }
        public string PRIMARYMNAME { get; set; }
        public string PRIMARYMEMAIL { get; set; }
        public string PRIMARYMOBILE { get; set; }
        public string TEMPBKNO { get; set; }
        public string PLAYERTYPE { get; set; }
        public string PLAYERNAME { get; set; }
        public string EMAIL { get; set; }
        public string MOBILE { get; set; }
        public string PLAYERNO { get; set; }
        public string FRIENDID { get; set; }
        public string ENROLLNO { get; set; }
        public string ADDUSER { get; set; }
        public string COACHID { get; set; }
        public string MARKERID { get; set; }

        public string UDF1 { get; set; }
        public string UDF2 { get; set; }
        public string UDF3 { get; set; }
        public string UDF4 { get; set; }
        public string UDF5 { get; set; }

        /// <summary>
        /// Reverses the usual flag test. Any player whose PLAYERTYPE, trimmed and upper-cased, is
        /// not "SELF" is editable, and that includes a null or empty one; only the "SELF" line is
        /// not editable.
        /// </summary>
        [JsonIgnore]
        public bool IsEditable
        {
            get
            {
                if (string.IsNullOrEmpty(PLAYERTYPE) || PLAYERTYPE.Trim().ToUpper() != "SELF")
                {
                    return true;
                }
                return false;
            }
        }

    }
}
