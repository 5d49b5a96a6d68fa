/*
 * Describes a marker with a Base64 photo and turns it into an image source, falling back to a
 * bundled placeholder.
 */
using MvvmHelpers;
using Newtonsoft.Json;
using System;
using System.IO;


namespace CLUBAPP.Models.SportsBooking
{
    public class SportsMarkerMaster : BaseViewModel
    {

        public int MarkerId { get; set; }
        public string MarkerName { get; set; }
        public string MarkerImage { get; set; }

        public string UDF1 { get; set; }
        public string UDF2 { get; set; }
        public string UDF3 { get; set; }

        /// <summary>
        /// Not serialized; MarkerImage is decoded on every read. An empty value and text that
        /// Convert.FromBase64String rejects both end at no_image.jpg, so a bad value shows the
        /// placeholder instead of failing.
        /// </summary>
        [JsonIgnore]
        public ImageSource MarkerPhoto
        {
            get
            {
                try
                {
                    if (MarkerImage != null & !string.IsNullOrEmpty(MarkerImage))
                    {
                        var stream = new MemoryStream(Convert.FromBase64String(MarkerImage));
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
