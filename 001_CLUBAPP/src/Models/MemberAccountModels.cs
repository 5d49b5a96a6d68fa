using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace CLUBAPP.Models
{
    /// <summary>
    /// A member of the member directory. NameSort is the first letter of FirstName, the heading
    /// the directory groups under ("?" when there is no first name).
    /// </summary>
    public class MemberData
    {
        public string Mcode { get; set; }
        public string Mname { get; set; }
        public string FirstName { get; set; }
        public string Category { get; set; }
        public string CellNo { get; set; }
        public string CellNoText { get; set; }
        public string EmailText { get; set; }
        public bool IsSpouse { get; set; }
        public string SpouseName { get; set; }
        public string SpouseCellNoText { get; set; }

        [JsonIgnore]
        public string NameSort => string.IsNullOrWhiteSpace(FirstName) ? "?" : FirstName[0].ToString().ToUpper();
    }

    /// <summary>
    /// A member's or spouse's photo for the directory. PersonImage is the image as an absolute URL
    /// or as base64 data; DisplayImage is what the image page shows.
    /// </summary>
    public class MemberSpouseImage
    {
        public string PersonName { get; set; }
        public string PersonImage { get; set; }

        [JsonIgnore]
        public ImageSource DisplayImage
        {
            get
            {
                if (string.IsNullOrEmpty(PersonImage))
                    return null;
                if (Uri.TryCreate(PersonImage, UriKind.Absolute, out Uri uri))
                    return ImageSource.FromUri(uri);
                byte[] data = Convert.FromBase64String(PersonImage);
                return ImageSource.FromStream(() => new MemoryStream(data));
            }
        }
    }

    /// <summary>
    /// The member's status and balances shown with the member's QR code.
    /// </summary>
    public class MemberInfoApp
    {
        public string CurrentStatus { get; set; }
        public double SmartBal { get; set; }
        public double OutStanding { get; set; }
    }

    /// <summary>
    /// A card holder's credit and smart card position, checked before an order or booking is
    /// charged. The *Yn fields hold "Y" or "N".
    /// </summary>
    public class MemberDetails
    {
        public string CardCode { get; set; }
        public string Mname { get; set; }
        public string CreditAllowedYn { get; set; }
        public string CheckCreditLimitYn { get; set; }
        public double CreditBal { get; set; }
        public string AllowZeroSmartBal { get; set; }
        public double SmartBal { get; set; }

        [JsonIgnore]
        public string CreditBalStr => string.Format("{0:0.00}", CreditBal);
    }

    /// <summary>
    /// A request a member sends to the club (room or banquet booking request). The request form
    /// shows Mcode, Mname and Msg and the view model fills them after the form is bound (it
    /// starts a new request after each one sent), so those raise PropertyChanged.
    /// </summary>
    public class MemberRequest : MvvmHelpers.ObservableObject
    {
        string mcode;
        public string Mcode
        {
            get => mcode;
            set => SetProperty(ref mcode, value);
        }

        string mname;
        public string Mname
        {
            get => mname;
            set => SetProperty(ref mname, value);
        }

        string msg;
        public string Msg
        {
            get => msg;
            set => SetProperty(ref msg, value);
        }

        public string RequestType { get; set; }
        public string Sub { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public int NoOfRooms { get; set; }
        public int TotPax { get; set; }
    }

    /// <summary>
    /// A member's last bill; nothing reads a field of it yet.
    /// </summary>
    public class MemberlastBillDetail
    {
    }

    /// <summary>
    /// What the member still owes on a month's bill.
    /// </summary>
    public class CurrentMonthBillDues
    {
        public double Outstanding { get; set; }
    }

    /// <summary>
    /// The contact details on record for a user; nothing reads a field of it yet.
    /// </summary>
    public class MemberEmailCheck
    {
    }

    /// <summary>
    /// A month for which bills can be viewed; MonthName is also the month the bill link is asked
    /// for.
    /// </summary>
    public class BillViewMonth
    {
        public string MonthName { get; set; }
        public string MenuId { get; set; }
    }

    /// <summary>
    /// A way to pay (e.g. "ONLINE", "CREDIT", "SMART CARD") and its display name.
    /// </summary>
    public class PaymentMode
    {
        public string PaymentCode { get; set; }
        public string PaymentName { get; set; }
    }

    /// <summary>
    /// A request for a member QR code valid for VALIDMINS minutes.
    /// </summary>
    public class QRRequestModel
    {
        public string QRTYPE { get; set; }
        public int VALIDMINS { get; set; }
        public DateTime VALIDFROM { get; set; }
        public DateTime VALIDTO { get; set; }
        public string MCODE { get; set; }
        public string CARDCODE { get; set; }
        public string REFERENCETYPE { get; set; }
        public string REFERENCEID { get; set; }
        public string REFMSG { get; set; }
        public string USERID { get; set; }
    }

    /// <summary>
    /// The answer to a QR code request: Msgtp "success" with the code's text, or a message.
    /// </summary>
    public class QRCodeResult
    {
        public string Msgtp { get; set; }
        public string Message { get; set; }
        public string QRText { get; set; }
    }

    /// <summary>
    /// A member's current usage: the minimum usage charge, the usage total and the ledger rows.
    /// </summary>
    public class MemberCurrentUsages
    {
        public MucDet muc { get; set; }
        public CurrentUsageDet cud { get; set; }
        public List<CurrentUsageLedger> curledger { get; set; }
    }

    /// <summary>
    /// The minimum usage charge.
    /// </summary>
    public class MucDet
    {
        public string MucDesc { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>
    /// The usage total for the current period.
    /// </summary>
    public class CurrentUsageDet
    {
        public string UsageType { get; set; }
        public double Usage_Amount { get; set; }
    }

    /// <summary>
    /// One row of the current usage ledger.
    /// </summary>
    public class CurrentUsageLedger
    {
        public string VOUCHERNO { get; set; }
        public DateTime VOUCHERDATE { get; set; }
        public string DESCRIPTION { get; set; }
        public double DRAMOUNT { get; set; }
        public double CRAMOUNT { get; set; }
        public double BALANCE { get; set; }
    }

    /// <summary>
    /// What the member types on the forgot password page.
    /// </summary>
    public class ForgotPassowrd
    {
        public string userid { get; set; }
        public string email { get; set; }
        public string cellno { get; set; }
    }

    /// <summary>
    /// The answer of the password services: status ("0" is success), msg, and the OTP sent.
    /// </summary>
    public class ForgotPassResponse
    {
        public string status { get; set; }
        public string msg { get; set; }
        public string Otp { get; set; }
    }

    /// <summary>
    /// The answer to a mobile login OTP request, with the user it logs in.
    /// </summary>
    public class MobileOtpResponse
    {
        public string status { get; set; }
        public string msg { get; set; }
        public string Otp { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
        public string UserBadge { get; set; }
        public string Cellno { get; set; }
        public string Email { get; set; }
        public string CurentStatus { get; set; }
    }
}
