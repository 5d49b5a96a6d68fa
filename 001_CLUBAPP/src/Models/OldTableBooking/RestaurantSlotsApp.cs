/*
 * Describes one restaurant time slot whose validity window and times are plain strings, plus a
 * display string that joins the start and end times.
 */
using Newtonsoft.Json;
using System;

namespace CLUBAPP.Models.OldTableBooking
{
    public class RestaurantSlotsApp
    {
        public int SlotId { get; set; }
        public int RestId { get; set; }
        public string SlotType { get; set; }
        public string ValidFrom { get; set; }
        public string ValidTo { get; set; }
        public string FromTime { get; set; }
        public string ToTime { get; set; }
        public string Void { get; set; }
        public string AddUserId { get; set; }


        /// <summary>
        /// Not serialized. FromTime "7:00" and ToTime "9:00" give "7:00  To  9:00", with two spaces
        /// on each side of To; when either end is null or empty it falls back to FromTime alone.
        /// </summary>
        [JsonIgnore]
        public string CombinedTimes
        {
            get
            {
                try
                {
                    if (!string.IsNullOrEmpty(FromTime) && !string.IsNullOrEmpty(ToTime))
                    {
                        return FromTime + "  To  " + ToTime;
                    }
                    return FromTime;
                }
                catch { }
                return null;
            }
        }

    }
}
