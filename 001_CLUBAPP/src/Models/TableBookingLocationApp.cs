/*
 * Describes a table-booking location with its booking windows, capacity, rate and tax, plus a
 * display picture built from Base64 text that Newtonsoft.Json skips.
 */
using System;

namespace CLUBAPP.Models
{
    public class TableBookingLocationApp
    {
        /*source*/

        public int LocCode { get; set; }//.CLOCODE
        public string LocName { get; set; }//.CLONAME,
        public string RestImage { get; set; }//.RESTIMAGE
        /// <summary>
        /// The advance-day and before-hours limits are only stored; no code here enforces them.
        /// </summary>
        public int DaysAdvBooking { get; set; }//.DAYSADVBOK
        public int BookBeforeHrs { get; set; }//.BOOKBEFHRS
        public int CancelBeforeHrs { get; set; }//.CANCELBEFHRS
        /// <summary>
        /// TotalPax, ReservedPax and MaxGuest are separate counts; none is derived from another
        /// here.
        /// </summary>
        public int TotalPax { get; set; }//.TOTALPAX
        public int ReservedPax { get; set; }//.RESERVEDPAX
        public int MaxGuest { get; set; }//.MAXGUEST
        public double Rate { get; set; }//.RATE
        public double TaxAmt { get; set; }//.TAXAMT
        public string Udf1 { get; set; }//.UDF1
        public string Udf2 { get; set; }//.UDF2
        public string Udf3 { get; set; }//.UDF3

        /*display*/
        [Newtonsoft.Json.JsonIgnore]
        public ImageSource RestPic
        {
            get
            {
                try
                {
                    // Decoded on every read; a malformed string throws FormatException, which is
                    // caught below, and null or empty text also gives the default room image file.
                    if ((this.RestImage != null) && (!string.IsNullOrEmpty(this.RestImage)))
                    {
                        var imageBytes = Convert.FromBase64String(this.RestImage);
                        var imgStream = new System.IO.MemoryStream(imageBytes);
                        return ImageSource.FromStream(() => imgStream);
                    }
                    else
                    {
                        return ImageSource.FromFile("room_img_default.jpg");
                    }
                }
                catch
                {
                }

                return ImageSource.FromFile("room_img_default.jpg");
            }
        }
    }
}
