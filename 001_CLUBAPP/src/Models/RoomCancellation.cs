/*
 * Carries the data for cancelling a room booking: the booking's identity and dates, earlier refund
 * and charge figures, the current charge and refund, the deduction rule that applies, and a
 * message type and text. The class has no logic, and every value is assigned from outside.
 */
namespace CLUBAPP.Models
{
    public class RoomCancellation
    {
        public string BookingId { get; set; }//.BOOKING_ID 
        public string BookingDate { get; set; }//.BOOKING_DATE 
        public string Mcode { get; set; }//.MCODE 
        public string Mname { get; set; }//.MNAME 
        public string Guest { get; set; }//.GUEST 
        public string CheckinDate { get; set; }//.CHECKIN_DATE 
        public string CheckOutDate { get; set; }//.CHECKOUT_DATE 
        public string CancelDate { get; set; }

        public string RoomTypeCode { get; set; }//.RTYPE_CODE 
        public string RoomTypeDesc { get; set; }//.RTYPE_DESC 
        public int RoomsBooked { get; set; }//.NOOFROOM 
        public double Advance { get; set; }//.ADVANCE 
        public string BookingStatus { get; set; }//.BOOKING_STATUS,
        public string CheckInNO { get; set; }//.CHECKIN_NO 
        public string PaymentMode { get; set; }//.PAYMENT_MODE 
        public string TransId { get; set; }//.TRANS_ID 
        public string GuestType { get; set; }//.GTYPE_CODE,,

        /// <summary>
        /// The earlier figures, current balance, charge and refund are stored as given; the class
        /// does not compute any one from the others.
        /// </summary>
        public double PrevRefundAmt { get; set; }//.PRevRefund,
        public double PrevCancelChrg { get; set; }//.PREVCANCHRGS,
        public double CurBal { get; set; }//.CURBAL,
        public double CancelChrg { get; set; }//.CANCELCHARGE,
        public double RefundAmt { get; set; }//.REFUNDAMOUNT
        public int DeductHrs { get; set; }//.DEDUCT_HRS
        /// <summary>
        /// DeductHrs, DeductType and DeductPercent describe the deduction as delivered; no code
        /// here applies them.
        /// </summary>
        public string DeductType { get; set; }//.DEDUCT_TYPE
        public double DeductPercent { get; set; }//.DEDUCT_PERCENT
        public string MsgType { get; set; }//.MSG_TYPE
        public string Msg { get; set; }//.MSG
    }
}
