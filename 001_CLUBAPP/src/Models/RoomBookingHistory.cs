/*
 * Models one row of a member's room booking history, with every source field kept as a string,
 * plus display-only properties that Newtonsoft.Json ignores. The getters derive a room picture
 * from Base64 text, a cancelled flag from the status text, and whether cancellation may be offered
 * from the UPCO and status texts. Each getter swallows exceptions and returns a fallback.
 */
using System;

namespace CLUBAPP.Models
{
    public class RoomBookingHistory
    {

        /*source*/

        public string BookingId { get; set; }//.BOOKING_ID 
        public string BookingDate { get; set; }//.BOOKING_DATE 
        public string Mcode { get; set; }//.MCODE 
        public string Mname { get; set; }//.MNAME 
        public string Guest { get; set; }//.GUEST 
        public string CheckinDate { get; set; }//.CHECKIN_DATE 
        public string CheckOutDate { get; set; }//.CHECKOUT_DATE 
        public string RoomTypeCode { get; set; }//.RTYPE_CODE 
        public string RoomTypeDesc { get; set; }//.RTYPE_DESC 
        /// <summary>
        /// RoomsBooked and Advance are strings here, unlike the int and double fields of the
        /// cancellation record.
        /// </summary>
        public string RoomsBooked { get; set; }//.NOOFROOM 
        public string Advance { get; set; }//.ADVANCE 
        public string BookingStatus { get; set; }//.BOOKING_STATUS,
        public string CheckInNO { get; set; }//.CHECKIN_NO 
        public string PaymentMode { get; set; }//.PAYMENT_MODE 
        public string TransId { get; set; }//.TRANS_ID 
        public string TransStatus { get; set; }//.TRANSSTATUS
        public string Rtype { get; set; }//.Rtype,
        public string RoomImg { get; set; }//.ROOM_IMG
        public string UPCO { get; set; }//.UPCO

        //Display

        [Newtonsoft.Json.JsonIgnore]
        public ImageSource RoomImage
        {
            get
            {
                try
                {
                    // Malformed Base64 throws FormatException, which is caught below, so the
                    // default room picture is returned; a null or empty RoomImg goes straight to
                    // that default.
                    if ((this.RoomImg != null) && (!string.IsNullOrEmpty(this.RoomImg)))
                    {
                        var imageBytes = Convert.FromBase64String(this.RoomImg);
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

        [Newtonsoft.Json.JsonIgnore]
        public Boolean IsCancelled
        {
            get
            {

                try
                {
                    // Cancellation is read from BookingStatus rather than a flag, so " cancelled"
                    // gives true; a null or empty status gives false.
                    if ((!string.IsNullOrEmpty(this.BookingStatus)) && (this.BookingStatus.ToUpper().Trim() == "CANCELLED"))
                    {
                        return true;
                    }

                }
                catch
                {
                }
                return false;
            }
        }




        [Newtonsoft.Json.JsonIgnore]
        public Boolean IsCancelAllowed
        {
            get
            {

                try
                {
                    // True only for a row that is both upcoming and booked; a null UPCO or
                    // BookingStatus throws inside the try and gives false.
                    if ((this.UPCO.Trim().ToUpper() == "UPCOMING") && (this.BookingStatus.ToUpper().Trim() == "BOOKED"))
                    {
                        return true;
                    }

                }
                catch
                {
                }
                return false;
            }
        }


    }
}
