/*
 * Holds one restaurant time slot with its validity range and times, and adds a display-only time
 * string that Newtonsoft.Json skips.
 */
using System;

namespace CLUBAPP.Models
{
    public class RestaurantSlotsApp
    {
        public int SlotId { get; set; }//.SLOT_ID 
        public int RestId { get; set; }//.REST_ID 
        public string SlotType { get; set; }//.SLOT_TYPE 
        /// <summary>
        /// ValidFrom and ValidTo stay strings; nothing here parses or checks them.
        /// </summary>
        public string ValidFrom { get; set; }//.VALID_FROM 
        public string ValidTo { get; set; }//.VALID_TO 
        public string FromTime { get; set; }//.FROM_TIME 
        public string ToTime { get; set; }//.TO_TIME 
        public string Void { get; set; }//.VOID 
        public string AddUserId { get; set; }//.ADD_USER_ID 

        //display
        
        [Newtonsoft.Json.JsonIgnore]
        public string CombinedTimes
        {
            get
            {
                try
                {
                    // Gives "FromTime  To  ToTime" when both are set, for example "12:00  To
                    // 15:00"; otherwise it returns FromTime as is, possibly null.
                    if ((!string.IsNullOrEmpty(this.FromTime) && (!string.IsNullOrEmpty(this.ToTime))))
                    {
                        return this.FromTime + "  To  " + this.ToTime;
                    }
                    else
                    {
                        return this.FromTime;
                    }
                }
                catch
                {
                }

                return null;
            }
        }
    }
}
