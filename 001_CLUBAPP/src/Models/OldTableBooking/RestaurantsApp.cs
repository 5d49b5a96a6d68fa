/*
 * Describes a restaurant with its capacity, advance-booking window and a picture held as Base64
 * text, and turns that text into an image source on demand.
 */
using Newtonsoft.Json;
using System;
using System.IO;

namespace CLUBAPP.Models.OldTableBooking
{
    public class RestaurantsApp
    {
        public int RestId { get; set; }
        public string RestName { get; set; }
        public int TotalPax { get; set; }
        public int DaysAdvBooking { get; set; }
        public string RestImage { get; set; }   
        public string Void { get; set; }
        public string AddUserId { get; set; }

        /// <summary>
        /// Not serialized; each read decodes RestImage afresh. A null or empty value gives the
        /// bundled club1.jpg, and text that is not valid Base64 makes Convert.FromBase64String
        /// throw, which the catch swallows, so null is returned.
        /// </summary>
        [JsonIgnore]
        public ImageSource RestPic
        {
            get
            {
                try
                {
                    if (!string.IsNullOrEmpty(RestImage))
                    {
                        var stream = new MemoryStream(Convert.FromBase64String(RestImage));
                        return ImageSource.FromStream(() => stream);
                    }

                    return ImageSource.FromFile("club1.jpg");
                }
                catch { }

                return null;

            }
        }
    }
}
