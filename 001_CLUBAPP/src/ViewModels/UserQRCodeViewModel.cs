/*
 * Backs a member QR code screen: the constructor fills display defaults, today's date text, the
 * stored user identifiers and a reporting period, and the load command then fetches a QR payload
 * and the member's balances from App.ClubService. The load runs in a fixed order: the QR request
 * must succeed before member info is requested, and any failure in that step shows an alert and
 * stops. Each amount is kept in two string forms, a plain one and a partly hidden one. Each
 * "IsMasked" flag drives its "IsUnMasked" partner, so the view can toggle between them.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using MvvmHelpers;
using CLUBAPP.Helpers;
using CLUBAPP.Models;



namespace CLUBAPP.ViewModels
{
    public class UserQRCodeViewModel : BaseViewModel
    {
        string _UserName;
        string _CompanyName;
        string _Mcode;
        string _UserId;
        string _CurrentDate;
        string _CurrentDay;
        /// <summary>
        /// The IsMasked/IsUnMasked flag pairs are kept as opposites by the IsMasked setters, so
        /// only the IsMasked flag should be assigned directly.
        /// </summary>
        bool _SmartBalIsMasked;
        bool _NoData;
        bool _SmartBalIsUnMasked;
        bool _ClosingAmtIsMasked;
        bool _ClosingAmtIsUnMasked;
        string _ClosingAmount;
        string _MaskedClosingAmount;
        string _SmartBalance;
        string _MaskedSmartBalance;
        DateTime _FromDate;
        DateTime _ToDate;
        DateTime _TodaysDate;
        string _CurrentStatus;
        string _StatusIcon;
        string _StatusTextColor;
        MemberInfoApp _MemberDetail;
        string _QRCodeText;
        ICommand loadMembersInfoCommand;

        public UserQRCodeViewModel()
        {
            var curDate = DateTime.Now;
            curDate = curDate.Date;
            CurrentDate = curDate.ToString("dd MMMM yyyy");
            // This replaces the plain date text set just above with the suffixed form, such as
            // "01ˢᵗ" followed by month and year, so the suffixed form is what the view shows.
            CurrentDate = getFormatedDate();
            curDate = DateTime.Now;
            CurrentDay = curDate.DayOfWeek.ToString();
            CompanyName = "Harborview Members Society";
            UserName = UserInfo.GetUserName();
            ClosingAmount = "0.00";
            MaskedClosingAmount = " ₹ XX.XX";
            ClosingAmtIsMasked = true;
            SmartBalance = "0.00";
            MaskedSmartBalance = " ₹ XX.XX";
            SmartBalIsMasked = true;
            CurrentStatus = "";
            NoData = false;

            // ToDate is today at midnight, and FromDate below is the most recent April 1 on or
            // before it.
            curDate = DateTime.Now;
            TodaysDate = curDate.Date;
            ToDate = TodaysDate;
            UserId = UserInfo.GetCardCode();
            Mcode = UserInfo.GetMcode();

            curDate = TodaysDate;
            // January to March belong to the period that began the previous April. A February date
            // gives April 1 of the previous year, and a May date gives April 1 of the same year.
            if (curDate.Month < 4)
            {
                curDate = TodaysDate;
                FromDate = new DateTime(curDate.Year - 1, 4, 1);
            }
            else
            {
                curDate = TodaysDate;
                FromDate = new DateTime(curDate.Year, 4, 1);
            }



        }


        /// <summary>
        /// The suffix is chosen from the day number and then inserted as literal text inside the
        /// "dd ... MMMM yyyy" format string.
        /// </summary>
        private string getFormatedDate()
        {

            string dayNumberSuffix;
            DateTime today = DateTime.Now;
            dayNumberSuffix = getDayNumberSuffix(today.Day);
            today = DateTime.Now;
            today = today.Date;
            return today.ToString("dd" + dayNumberSuffix + " MMMM yyyy");




        }


        private string getDayNumberSuffix(int day)
        {
            // Days 11 to 13 take "th" even though their last digit is 1 to 3, so they are checked
            // before the last-digit switch. For example, 11 gives ᵗʰ, 21 gives ˢᵗ and 22 gives ⁿᵈ.
            if (day >= 11 && day <= 13)
            {
                return "ᵗʰ";
            }
            switch (day % 10)
            {
                case 1:
                    return "ˢᵗ";
                case 2:
                    return "ⁿᵈ";
                case 3:
                    return "ʳᵈ";
                default:
                    return "ᵗʰ";
            }
        }

        public bool SmartBalIsMasked
        {
            get => _SmartBalIsMasked;
            set
            {
                // Setting the masked flag also sets SmartBalIsUnMasked to the opposite value.
                SetProperty(ref _SmartBalIsMasked, value);
                SmartBalIsUnMasked = !_SmartBalIsMasked;
            }
        }

        public bool NoData
        {
            get => _NoData;
            set
            {
                SetProperty(ref _NoData, value);
            }
        }

        public bool SmartBalIsUnMasked
        {
            get => _SmartBalIsUnMasked;
            set
            {
                SetProperty(ref _SmartBalIsUnMasked, value);
            }
        }

        public bool ClosingAmtIsMasked
        {
            get => _ClosingAmtIsMasked;
            set
            {
                SetProperty(ref _ClosingAmtIsMasked, value);
                ClosingAmtIsUnMasked = !_ClosingAmtIsMasked;
            }
        }

        public bool ClosingAmtIsUnMasked
        {
            get => _ClosingAmtIsUnMasked;
            set
            {
                SetProperty(ref _ClosingAmtIsUnMasked, value);
            }
        }

        public string ClosingAmount
        {
            get => _ClosingAmount;
            set
            {
                SetProperty(ref _ClosingAmount, value);
            }
        }

        public string MaskedClosingAmount
        {
            get => _MaskedClosingAmount;
            set
            {
                SetProperty(ref _MaskedClosingAmount, value);
            }
        }

        public string SmartBalance
        {
            get => _SmartBalance;
            set
            {
                SetProperty(ref _SmartBalance, value);
            }
        }
        public string MaskedSmartBalance
        {
            get => _MaskedSmartBalance;
            set
            {
                SetProperty(ref _MaskedSmartBalance, value);
            }
        }

        public DateTime FromDate
        {
            get => _FromDate;
            set
            {
                SetProperty(ref _FromDate, value);
            }
        }

        public DateTime ToDate
        {
            get => _ToDate;
            set
            {
                SetProperty(ref _ToDate, value);
            }
        }


        public DateTime TodaysDate
        {
            get => _TodaysDate;
            set
            {
                SetProperty(ref _TodaysDate, value);
            }
        }

        /// <summary>
        /// Setting the status also picks the icon and text color. The match ignores case and
        /// surrounding spaces, so " Active " counts as active. Only "active" and "live" get the
        /// unlock icon, while every other value, including null and empty, gets the lock icon and
        /// "#FF0000".
        /// </summary>
        public string CurrentStatus
        {
            get => _CurrentStatus;
            set
            {
                SetProperty(ref _CurrentStatus, value);
                string status = (_CurrentStatus ?? "").ToLower().Trim();
                if (status == "active" ||
                   status == "live")
                {
                    StatusIcon = "ic_unlock_yellow.png";
                    StatusTextColor = "#006400";
                }
                else
                {
                    StatusIcon = "ic_lock_pink.png";
                    StatusTextColor = "#FF0000";
                }
            }
        }

        public string StatusIcon
        {
            get => _StatusIcon;
            set
            {
                SetProperty(ref _StatusIcon, value);

            }
        }

        public string StatusTextColor
        {
            get => _StatusTextColor;
            set
            {
                SetProperty(ref _StatusTextColor, value);

            }
        }
        public string CurrentDate
        {
            get => _CurrentDate;
            set
            {
                SetProperty(ref _CurrentDate, value);
            }
        }
        public string CurrentDay
        {
            get => _CurrentDay;
            set
            {
                SetProperty(ref _CurrentDay, value);
            }
        }

        public string Mcode
        {
            get => _Mcode;
            set
            {
                SetProperty(ref _Mcode, value);
            }
        }

        public string UserName
        {
            get => _UserName;
            set
            {
                SetProperty(ref _UserName, value);
            }
        }

        public string UserId
        {
            get => _UserId;

            set
            {
                SetProperty(ref _UserId, value);
            }
        }

        public string CompanyName
        {
            get => _CompanyName;

            set
            {
                SetProperty(ref _CompanyName, value);
            }
        }


        public MemberInfoApp MemberDetail
        {
            get => _MemberDetail;

            set
            {
                SetProperty(ref _MemberDetail, value);
            }
        }

        public string QRCodeText
        {
            get => _QRCodeText;
            set
            {
                SetProperty(ref _QRCodeText, value);
            }
        }

        /// <summary>
        /// The command is created once, on first access, and reused after that. Its bool argument
        /// is received, but the load always runs with force at its default.
        /// </summary>
        public ICommand LoadMembersInfoCommand =>
            loadMembersInfoCommand ??
            (loadMembersInfoCommand = new Command<bool>(async f => await ExecuteLoadMembersInfoAsync()));

        async Task<bool> ExecuteLoadMembersInfoAsync(bool force = false)
        {
            // A second call made while a load is in progress returns false at once instead of
            // starting another request.
            if (IsBusy)
                return false;

            try
            {
                IsBusy = true;

                QRRequestModel qrReqObj = new QRRequestModel();
                // This asks for a QR code valid for 60 minutes from now. The card code is sent
                // both as CARDCODE and as USERID.
                qrReqObj.QRTYPE = "MINUTEWISE";
                qrReqObj.VALIDMINS = 60;
                qrReqObj.VALIDFROM = DateTime.Now;
                qrReqObj.VALIDTO = DateTime.Now.AddMinutes(qrReqObj.VALIDMINS);
                qrReqObj.MCODE = Mcode;
                qrReqObj.CARDCODE = UserId;
                qrReqObj.REFERENCETYPE = "";
                qrReqObj.REFERENCEID = "";
                qrReqObj.REFMSG = "";
                qrReqObj.USERID = UserId;


                QRCodeResult genQr = await App.ClubService.getMemberQrcode(qrReqObj);

                // A null result is treated as the server being unreachable. A result whose Msgtp
                // is anything other than "success" shows Msgtp and Message in an alert. In both
                // cases the method returns before member info is fetched, and the finally block
                // still runs.
                if (genQr != null)
                {
                    if (genQr.Msgtp == "success")
                    {
                        QRCodeText = genQr.QRText;
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert(genQr.Msgtp, genQr.Message, "OK");
                        return false;
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("Invalid Response", "Server may not be reachable at this time!", "OK");
                    return false;
                }

                // These defaults are used whenever a balance is zero or not positive, and whenever
                // the formatted text is too short to mask.
                string ClosingAmtText = "0.00";
                string MaskedClosingAmtText = "XX.XX";
                string SmartBalAmtText = "0.00";
                string MaskedSmartBalAmtText = "XX.XX";

                MemberDetail = await App.ClubService.GetMemberInfo(Mcode, UserId);

                if (MemberDetail != null)
                {
                    CurrentStatus = MemberDetail.CurrentStatus;

                    double smartbal = MemberDetail.SmartBal;
                    // Only a positive smart balance replaces the "0.00" default, so zero or
                    // negative balances display as "0.00".
                    if (smartbal > 0)
                    {
                        SmartBalAmtText = String.Format("{0:0.00}", smartbal).ToString();
                        // Masking keeps the first character and the last four. For example,
                        // 12345.67 becomes "12345.67" (8 chars) and is shown as "1X,XX5.67". Text
                        // of 5 chars or fewer, such as "12.50", keeps the "XX.XX" mask.
                        if (SmartBalAmtText.Length > 5)
                        {
                            MaskedSmartBalAmtText =
                                 SmartBalAmtText.Substring(0, 1) + "X,XX" +
                                 SmartBalAmtText.Substring(SmartBalAmtText.Length - 4, 4);
                        }
                    }

                    SmartBalance =
                        " ₹ " +
                        SmartBalAmtText;
                    MaskedSmartBalance =
                        " ₹ " +
                        MaskedSmartBalAmtText;

                    double closingAmount = MemberDetail.OutStanding;
                    // The magnitude is formatted and masked here, and the sign is turned into a
                    // Dr/Cr label below. For example, -250.5 becomes "250.50", which is masked as
                    // "2X,XX0.50" and labelled Cr.
                    if (Math.Abs(closingAmount) > 0)
                    {
                        ClosingAmtText = String.Format("{0:0.00}", Math.Abs(closingAmount)).ToString();
                        if (ClosingAmtText.Length > 5)
                        {
                            MaskedClosingAmtText =
                                ClosingAmtText.Substring(0, 1) + "X,XX" +
                                ClosingAmtText.Substring(ClosingAmtText.Length - 4, 4);
                           
                        }
                    }

                    // Only a positive outstanding amount is labelled Dr. A zero or negative amount
                    // is labelled Cr.
                    if (closingAmount > 0)
                    {
                        ClosingAmount =
                            " ₹ " +
                            ClosingAmtText +
                            " Dr";

                        MaskedClosingAmount =
                            " ₹ " +
                            MaskedClosingAmtText +
                            " Dr";
                    }
                    else
                    {
                        ClosingAmount =
                           " ₹ " +
                           ClosingAmtText +
                           " Cr";

                        MaskedClosingAmount =
                            " ₹ " +
                            MaskedClosingAmtText +
                            " Cr";
                    }
                }
                else
                {
                    // With no member details the status is cleared, which selects the lock icon,
                    // and the amounts show their defaults without a Dr/Cr label.
                    CurrentStatus = "";
                    ClosingAmount =
                           " ₹ " +
                           ClosingAmtText;

                    MaskedClosingAmount =
                        " ₹ " +
                        MaskedClosingAmtText;

                    SmartBalance =
                           " ₹ " +
                           SmartBalAmtText;

                    MaskedSmartBalance =
                        " ₹ " +
                        MaskedSmartBalAmtText;
                };                  


            }
            catch (Exception)
            {

            }
            finally
            {



                // NoData follows whatever MemberDetail holds when the load ends. If the QR step
                // returned early, MemberDetail was not reassigned and keeps its earlier value.
                IsBusy = false;
                if (MemberDetail != null)
                {
                    NoData = false;
                }
                else
                {
                    NoData = true;
                }
            }
            return true;
        }



        public bool isConnection()
        {
            // Only full internet access counts as connected. Any other NetworkAccess value returns
            // false.
            if (Microsoft.Maui.Networking.Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                return false;
            }

            return true;
        }

       
    }
}
