using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace CLUBAPP.Models
{
    /// <summary>
    /// A golf course that tee times can be booked on.
    /// </summary>
    public class TeeBookingCourseMaster
    {
        public string CourseId { get; set; }
        public string CourseName { get; set; }
    }

    /// <summary>
    /// A course's booking rules: holes, and how many players (members and guests) one booking
    /// takes, with the peak time minimum.
    /// </summary>
    public class TeeBookingCourseConfig
    {
        public string CourseId { get; set; }
        public int TotalHoles { get; set; }
        public int MaxPlayers { get; set; }
        public int MinPlayers { get; set; }
        public int MinPlayersPeakTime { get; set; }
        public int NoOfMembers { get; set; }
        public int NoOfGuest { get; set; }
    }

    /// <summary>
    /// A course's setup as the server sends it (the lower-case names are its JSON names): the
    /// rules, the starter points and the dates that can be booked.
    /// </summary>
    public class TeeBookingCourseSetup
    {
        public TeeBookingCourseConfig coursedet { get; set; }
        public List<KeyDescDetails> startergpoints { get; set; }
        public List<TeeBookingDates> bookingdates { get; set; }
    }

    /// <summary>
    /// A date that can be booked and its day name.
    /// </summary>
    public class TeeBookingDates
    {
        public DateTime BookingDate { get; set; }
        public string BookingDay { get; set; }
    }

    /// <summary>
    /// One online tee slot and how far it is booked. For a partly booked slot ACTIONN carries the
    /// booking number to join, PlayerList the players already in it; DETAILS tells why a slot is
    /// not free (e.g. "booking in progress").
    /// </summary>
    public class TeeBookingSlotStatus
    {
        public string SLOT_TIME { get; set; }
        public string ACTIONN { get; set; }
        public string DETAILS { get; set; }
        public int MAX_PLAYER_PER_SLOT { get; set; }
        public int TOTALSLOTBOOKED { get; set; }
        public string PlayerList { get; set; }
        public bool IsAvailable { get; set; }
        public bool IsPartialAvailable { get; set; }
    }

    /// <summary>
    /// One player's place in a manual (offline) tee slot.
    /// </summary>
    public class Manual_timing
    {
        public string SLOTTIME { get; set; }
        public string PLAYERNO { get; set; }
        public string STATUS { get; set; }
        public string MNAME { get; set; }

        /// <summary>
        /// Slot time and player number joined by a hyphen, e.g. "07:00-2".
        /// </summary>
        [JsonIgnore]
        public string SlotPlayers { get { return SLOTTIME + "-" + PLAYERNO; } }
    }

    /// <summary>
    /// Who holds a slot at the moment: BOOKINGTYPE "TEMP" is a temporary block.
    /// </summary>
    public class SlotStatusCheck
    {
        public string BOOKINGTYPE { get; set; }
    }

    /// <summary>
    /// The answer to a tee time OTP request: status "0" is success.
    /// </summary>
    public class TeeTimeOtpResponse
    {
        public string status { get; set; }
        public string msg { get; set; }
        public string Otp { get; set; }
    }

    /// <summary>
    /// A member or dependant who can play, as found by code or by search.
    /// </summary>
    public class TeeBookingMemberObj
    {
        public int AutoId { get; set; }
        public string Mcode { get; set; }
        public string Mname { get; set; }
        public string Email { get; set; }
        public string CellNo { get; set; }
        public string Relation { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// Display text as name then code in brackets: "Mname [Mcode]".
        /// </summary>
        [JsonIgnore]
        public string MemberText { get { return Mname + " [" + Mcode + "]"; } }

        /// <summary>
        /// UI-only choice to also save the player as a friend, never serialized.
        /// </summary>
        [JsonIgnore]
        public bool AddToFriendList { get; set; } = false;
    }

    /// <summary>
    /// A friend saved by a member for one course.
    /// </summary>
    public class TeeBookingFriendObj
    {
        public int AutoId { get; set; }
        public string CourseId { get; set; }
        public string FriendId { get; set; }
        public string FriendName { get; set; }
        public string FriendEmail { get; set; }
        public string FriendCell { get; set; }
        public string Relation { get; set; }
        public string Type { get; set; }
        public string Mcode { get; set; }
    }

    /// <summary>
    /// A booking that already holds this player at that time: ApiStatus "ok" means one was found.
    /// </summary>
    public class TeePlayerDuplicacy
    {
        public string ApiStatus { get; set; }
        public string BOOKINGNO { get; set; }
        public string BOOKINGDATE { get; set; }
        public string SLOT_TIME { get; set; }
        public string PRIMARYMNAME { get; set; }
    }

    /// <summary>
    /// One row of a tee time booking: booking-level fields (course, starter point, date, slot,
    /// primary member) and one player's details. RECORDTYPE tells the header row from the player
    /// rows.
    /// </summary>
    public class TeeSlotBookingObj
    {
        public string RECORDTYPE { get; set; }
        public string COURSEID { get; set; }
        public string HOLENO { get; set; }
        public string STARTER_POINT { get; set; }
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
        public string UDF1 { get; set; }
        public string UDF2 { get; set; }
        public string UDF3 { get; set; }
        public string UDF4 { get; set; }
        public string UDF5 { get; set; }

        /// <summary>
        /// Client side: whether this row of a joined (partial) booking may be changed.
        /// </summary>
        [JsonIgnore]
        public bool IsPartialEditable { get; set; }
    }

    /// <summary>
    /// One tee time booking as listed for a member, with its players.
    /// </summary>
    public class TeeBookingHistoryList
    {
        public string BOOKINGNO { get; set; }
        public string BOOKINGTYPE { get; set; }
        public string COURSEID { get; set; }
        public string BOOKINGDATE { get; set; }
        public string SLOTTIME { get; set; }
        public string HOLES { get; set; }
        public string STARTER_POINT { get; set; }
        public string Editable { get; set; }
        public string PlayerDesc { get; set; }
        public bool CanUploadScore { get; set; }

        /// <summary>
        /// Editable only when Editable is "Y", trimmed and case-insensitive.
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
        /// The players of PlayerDesc, split on commas; no players give an empty list.
        /// </summary>
        [JsonIgnore]
        public List<string> PlayerList
        {
            get
            {
                return string.IsNullOrEmpty(PlayerDesc) ? new List<string>() : PlayerDesc.Split(',').ToList();
            }
        }
    }

    /// <summary>
    /// One player of a booking offered for cancellation; isEnabled is false for a player who may
    /// not be taken off.
    /// </summary>
    public class TeeTimePlayerSelection
    {
        public bool isSelected { get; set; }
        public bool isEnabled { get; set; }
        public string PlayerType { get; set; }
        public string PlayerName { get; set; }
        public string PlayerCode { get; set; }
        public string BookingNo { get; set; }
        public string CourseId { get; set; }
    }
}
