/*
 * Describes a member or family entry that can be picked for a sports booking.
 */
using Newtonsoft.Json;
using System;

namespace CLUBAPP.Models.SportsBooking
{
    public class SportsBookingMemberObj
    {
        public int AutoId { get; set; }
        public string Mcode { get; set; }
        public string Mname { get; set; }
        public string Email { get; set; }
        public string CellNo { get; set; }
        public string Relation { get; set; }
        public string Type { get; set; }
        public string PrimaryCode { get; set; }

        /// <summary>
        /// Renders the name followed by the code in brackets, for example "Ann [M12]".
        /// </summary>
        [JsonIgnore]
        public string MemberText { get { return Mname + " [" + Mcode + "]"; } }

        /// <summary>
        /// A screen-only choice flag, left out of JSON and false until set.
        /// </summary>
        [JsonIgnore]
        public bool AddToFriendList { get; set; } = false;


    }
}
