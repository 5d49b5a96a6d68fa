/*
 * Describes a coach with a Base64 photo and turns it into an image source, falling back to a
 * bundled placeholder.
 */
using MvvmHelpers;
using Newtonsoft.Json;
using System;
using System.IO;


namespace CLUBAPP.Models.SportsBooking
{
    public class SportsCoachMaster : BaseViewModel
    {

        public int CoachId { get; set; }
        public string CoachName { get; set; }
        public string CoachImage { get; set; }

        public string UDF1 { get; set; }
        public string UDF2 { get; set; }
        public string UDF3 { get; set; }

        /// <summary>
        /// Not serialized; CoachImage is decoded on every read. An empty value and text that
        /// Convert.FromBase64String rejects both end at no_image.jpg, so a bad value shows the
        /// placeholder instead of failing.
        /// </summary>
        [JsonIgnore]
        public ImageSource CoachPhoto
        {
            get
            {
                try
                {
                    if (CoachImage != null & !string.IsNullOrEmpty(CoachImage))
                    {
                        var stream = new MemoryStream(Convert.FromBase64String(CoachImage));
                        return ImageSource.FromStream(() => stream);
                    }

                    return ImageSource.FromFile("no_image.jpg");
                }
                catch { }

                return ImageSource.FromFile("no_image.jpg");

            }
        }


    }
}
