/*
 * Plain data records for table bookings: a booking header with totals and cancellation fields,
 * rows per guest type, rows per tax, and a combined read model for listing bookings. Only the read
 * model has logic, in getter-only properties that derive display values from its string fields.
 * Those properties are marked JsonIgnore, so Newtonsoft.Json skips them when serializing and
 * deserializing, and only the source fields are carried. Each getter recomputes its value on every
 * read and turns any exception into a fallback result instead of letting it escape.
 */
using System;

namespace CLUBAPP.Models
{
    /// <summary>
    /// Booking header; its Pax maps to the TOTAL_PERSONS column, while the detail row's Pax maps to
    /// PAX, so the two hold separate figures.
    /// </summary>
    public class BookTableHdr_Loc
    {
        /*source*/

        public int AutoId { get; set; }//.AUTO_ID
        public int BookingNo { get; set; }//.BOOKING_NO
        public string Mcode { get; set; }//.MCODE
        public string CardCode { get; set; }//.CARD_CODE
        public int RestId { get; set; }//.REST_ID
        public string RestName { get; set; }//.REST_NAME
        public int SlotId { get; set; }//.SLOT_ID
        public string BookingDate { get; set; }//.BOOKING_DATE
        public string FromTime { get; set; }//.FROM_TIME
        public string ToTime { get; set; }//.TO_TIME
        public string Remarks { get; set; }//.REMARKS
        public string BookingStatus { get; set; }//.BOOKING_STATUS
        public string CancelFlag { get; set; }//.CANCEL_FLAG
        public string CanceledBy { get; set; }//.CANCELLED_BY
        public string CanceledOn { get; set; }//.CANCELLED_ON
        public string CancelRemarks { get; set; }//.CANCEL_REMARKS
        public int Pax { get; set; }//.TOTAL_PERSONS
        public string PaymentMode { get; set; }//.PAYMENT_MODE
        public double TotalAmount { get; set; }//.TOTAL_AMOUNT
        public double TotalTax { get; set; }//.TOTAL_TAX
        public double BillAmount { get; set; }//.BILL_AMOUNT
        public string RestType { get; set; }//.REST_TYPE
        public string Void { get; set; }//.VOID
        public string AddUserId { get; set; }//.ADD_USER_ID
    }
    /// <summary>
    /// One row per guest type, sharing BookingNo with the header it belongs to.
    /// </summary>
    public class BookTableDet_Loc
    {
        /*source*/

        public int AutoId { get; set; }//.AUTO_ID
        public int BookingNo { get; set; }//.BOOKING_NO
        public string GuestType { get; set; }//.GUEST_TYPE
        public int Pax { get; set; }//.PAX
        public string Void { get; set; }//.VOID
        public string AddUserId { get; set; }//.ADD_USER_ID
    }

    /// <summary>
    /// Tax line for a booking, keyed by the same BookingNo as the header; TaxAmt is stored as
    /// received and is not computed here from Rate, Qty and TaxPercent.
    /// </summary>
    public class BookTableDetTax_Loc
    {
        /*source*/

        public int AutoId { get; set; }//.AUTO_ID
        public int BookingNo { get; set; }//.BOOKING_NO
        public string BookingDate { get; set; }//.BOOKING_DATE
        public int LocationId { get; set; }//.LOCATION_ID
        public string TaxCode { get; set; }//.TAX_CODE
        public string TaxOn { get; set; }//.TAX_ON
        public double Rate { get; set; }//.RATE
        public int Qty { get; set; }//.QTY
        public double TaxPercent { get; set; }//.TAX_PERCENT
        public double TaxAmt { get; set; }//.TAX_AMT
        public int SlNo { get; set; }//.SL_NO
        public string Add_User { get; set; }//.ADD_USER
    }

    /// <summary>
    /// Flattened read model mixing header, detail and restaurant fields; it keeps both Pax and
    /// TotalPersons, mapped from different columns.
    /// </summary>
    public class TableBookingDetailLocApp
    {

        /*source*/

        public int BookingNo { get; set; }//.BOOKING_NO
        public string BookingDate { get; set; }//.BOOKING_DATE
        public int RestId { get; set; }//.REST_ID
        public string RestName { get; set; }//.REST_NAME
        public string RestImage { get; set; }//.RESTIMAGE
        public int SlotId { get; set; }//.SLOT_ID
        public string FromTime { get; set; }//.FROM_TIME
        public string ToTime { get; set; }//.TO_TIME
        public string Mcode { get; set; }//.MCODE
        public string GuestType { get; set; }//.GUEST_TYPE
        public int Pax { get; set; }//.PAX
        public string BookingStatus { get; set; }//.BOOKING_STATUS
        public string Remarks { get; set; }//.REMARKS
        public string CancelFlag { get; set; }//.CANCEL_FLAG
        public string CanceledBy { get; set; }//.CANCELLED_BY
        public string CanceledOn { get; set; }//.CANCELLED_ON
        public string CancelRemarks { get; set; }//.CANCEL_REMARKS
        public string RestType { get; set; }//.REST_TYPE
        public int TotalPersons { get; set; }//.TOTAL_PERSONS
        public string PaymentMode { get; set; }//.PAYMENT_MODE
        public double TotalAmount { get; set; }//.TOTAL_AMOUNT
        public double TotalTax { get; set; }//.TOTAL_TAX
        public double BillAmount { get; set; }//.BILL_AMOUNT
        public string UPCO { get; set; }//.UPCO

        public string Udf1 { get; set; }//.UDF1
        public string Udf2 { get; set; }//.UDF2
        public string Udf3 { get; set; }//.UDF3
        public string Udf4 { get; set; }//.UDF4
        public string Udf5 { get; set; }//.UDF5

        /*display*/

        [Newtonsoft.Json.JsonIgnore]
        public ImageSource RestPhoto
        {
            get
            {
                try
                {
                    // The Base64 text in RestImage is decoded on every read; a malformed string
                    // makes Convert.FromBase64String throw FormatException, and the catch below
                    // turns that into the default picture. The returned source's factory hands
                    // back the same MemoryStream each time it is invoked.
                    if ((this.RestImage != null) && (!string.IsNullOrEmpty(this.RestImage)))
                    {
                        var imageBytes = Convert.FromBase64String(this.RestImage);
                        var imgStream = new System.IO.MemoryStream(imageBytes);
                        return ImageSource.FromStream(() => imgStream);
                    }
                    else
                    {
                        // A null or empty RestImage goes straight to the bundled default file.
                        return ImageSource.FromFile("tablebooking_img_default.jpg");
                    }
                }
                catch
                {
                }

                return ImageSource.FromFile("tablebooking_img_default.jpg");
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public Boolean IsCancelled
        {
            get
            {
                try
                {
                    // Case and surrounding spaces are ignored, so " y " counts as cancelled; a
                    // null or empty flag, or any other value such as "N", gives false.
                    if ((!string.IsNullOrEmpty(this.CancelFlag)) && (this.CancelFlag.ToUpper().Trim() == "Y"))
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
                    // UPCO and BookingStatus must both match after trimming and upper-casing, so
                    // "upcoming " with "Booked" gives true; a null in either field throws
                    // NullReferenceException inside the try and ends up as false.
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

        [Newtonsoft.Json.JsonIgnore]
        public string CombinedTimes
        {
            get
            {
                try
                {
                    // With both times present the result is, for example, "19:00  To  21:00", with
                    // two spaces on each side; if either is missing, FromTime is returned
                    // unchanged and may itself be null or empty.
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
