/*
 * Models golf tournaments as a bare schedule entry and a detailed entry whose date and flag
 * strings become display text and yes/no states. The registration and cancellation properties
 * build on each other, with CanRegister and CanCancel combining the plain Y/N flag checks. Date
 * comparisons use the device's local date.
 */
using Newtonsoft.Json;
using SQLite;
using System;

namespace CLUBAPP.Models
{
    /// <summary>
    /// A schedule entry whose start and end are kept as unparsed strings.
    /// </summary>
    public class GolfTournamentSchedule
    {
        public string TournamentId { get; set; }
        public string TournamentDesc { get; set; }
        public string StartDateTime { get; set; }
        public string EndDateTime { get; set; }
    }

    public class GolfTournamentDet
    {
        public string TournamentId { get; set; }
        public string CourseId { get; set; }
        public string TournamentType { get; set; }
        public string TournamentDesc { get; set; }
        public string TournamentName { get; set; }
        public string StartDateTime { get; set; }
        public string EndDateTime { get; set; }
        public string Type { get; set; }
        public string RegistrationAllowedYn { get; set; }
        public string CancellationAllowedYn { get; set; }
        public string MemRegistered { get; set; }
        public string RegistrationStatus { get; set; }

        /// <summary>
        /// Parses StartDateTime with the current culture and drops the time. Convert.ToDateTime
        /// returns DateTime.MinValue for null and throws for empty or unparseable text.
        /// </summary>
        [JsonIgnore]
        public DateTime StartDate
        {
            get { return Convert.ToDateTime(StartDateTime).Date; }

        }

        [JsonIgnore]
        public DateTime CurrentDate
        {
            get { return DateTime.Now.Date; }

        }


        /// <summary>
        /// Shows "Not announced" unless both ends are present. Otherwise it formats each end as
        /// 12-hour time, so 14:30 and 17:00 become "02:30 PM–05:00 PM", joined by an en dash with
        /// no spaces.
        /// </summary>
        [JsonIgnore]
        public string TournamentTimes
        {
            get
            {
                if (string.IsNullOrEmpty(StartDateTime) || string.IsNullOrEmpty(EndDateTime))
                {
                    return "Not announced";
                }

                else {
                    var startTimes = Convert.ToDateTime(StartDateTime).ToString("hh:mm tt");
                    var endTimes = Convert.ToDateTime(EndDateTime).ToString("hh:mm tt");

                    return startTimes + "–" + endTimes;
                }

            }
        }

        /// <summary>
        /// Like the other flag checks here, this is true only for "Y" after trimming and
        /// upper-casing, so "y" also counts.
        /// </summary>
        [JsonIgnore]
        public bool IsRegistrationAllowed
        {
            get
            {
                if (string.IsNullOrEmpty(RegistrationAllowedYn) || RegistrationAllowedYn.Trim().ToUpper() != "Y")
                {
                    return false;
                }
                return true;
            }
        }

        [JsonIgnore]
        public bool IsCancellationAllowed
        {
            get
            {
                if (string.IsNullOrEmpty(CancellationAllowedYn) || CancellationAllowedYn.Trim().ToUpper() != "Y")
                {
                    return false;
                }
                return true;
            }
        }

        [JsonIgnore]
        public bool IsRegistered
        {
            get
            {
                if (string.IsNullOrEmpty(MemRegistered) || MemRegistered.Trim().ToUpper() != "Y")  // if MemRegistered = Y it means registered
                {
                    return false;
                }
                return true;
            }
        }


        /// <summary>
        /// Cancelling needs both an existing registration and the cancellation flag.
        /// </summary>
        [JsonIgnore]
        public bool CanCancel
        {
            get
            {
                if (!IsRegistered || !IsCancellationAllowed)
                {
                    return false;
                }
                return true;
            }
        }


        /// <summary>
        /// Registering needs the flag on and no existing registration, so a registered member sees
        /// CanRegister as false even while registration is open.
        /// </summary>
        [JsonIgnore]
        public bool CanRegister
        {
            get
            {
                if (!IsRegistrationAllowed || IsRegistered)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// True only when the start date is strictly before today; a tournament that starts today
        /// does not count.
        /// </summary>
        [JsonIgnore]
        public bool IsFactSheet
        {
            get
            {
                if (StartDate < CurrentDate)
                {
                    return true;
                }

                return false;
            }

        }

        /// <summary>
        /// Gives "Request Sent" when registered and an empty string otherwise, matching
        /// IsRegistered case for case.
        /// </summary>
        [JsonIgnore]
        public string RegistrationSent
        {
            get
            {
                if (string.IsNullOrEmpty(MemRegistered) || MemRegistered.Trim().ToUpper() != "Y")  // if MemRegistered = Y it means registered
                {
                    return "";
                }
                return "Request Sent";
            }
        }

    }
}
