/*
 * Backs the screen titled "Credit Bills". It loads a member's ledger rows for a date range that
 * defaults to the most recent April 1 through today. From those rows it builds a closing-balance
 * text marked Dr or Cr, and a whole-number PayAmount when the balance is a debit. When a row is
 * tapped, a popup lists either the fetched lines of a POS bill or a single line built from the
 * row's debit and credit. The load and the lookup share IsBusy, so neither starts while the other
 * is running, and each checks for internet first.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using MvvmHelpers;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;

namespace CLUBAPP.ViewModels
{
    public class MemberLedgerOthrViewModel : BaseViewModel
    {

        #region Fields
        /// <summary>
        /// Controls the bill-detail popup. It becomes true only once BillDetails and TotBillAmount
        /// are filled, and it becomes false through the close command, an empty POS lookup or a row
        /// without a description.
        /// </summary>
        private bool _PopupBillDetail;
        private string _VoucherNo;
        private string _TotBillAmount;
        private bool _IsPosBill;
        private bool _IsGuestBill;
        private bool _IsOtherBilll;
        private bool _NoData;

        private string _UserCardCode;
        private string _Mcode;
        private string _UserName;
        private string _ClosingAmount;
        private DateTime _FromDate;
        private DateTime _ToDate;
        private DateTime _TodaysDate;
        private DateTime _MinDate;
        /// <summary>
        /// Set to zero before each non-empty result is examined and again after a failed load. It
        /// only receives a value when the balance is a debit.
        /// </summary>
        private int _PayAmount;

        #endregion

        #region CollectionFields
        /// <summary>
        /// Ledger rows from the most recent successful load, in service order. The closing balance
        /// comes from either the first or the last row only, and an exception empties the list.
        /// </summary>
        public ObservableRangeCollection<MemberLedger> MemLedger { get; } = new();
        /// <summary>
        /// The popup's lines: either a POS bill's fetched items or one line built for an OTHER
        /// voucher.
        /// </summary>
        public ObservableRangeCollection<AllTransBillDetail> BillDetails { get; } = new();
        #endregion

        #region Constructor
        /// <summary>
        /// Defaults the range to run from the latest April 1 to today. The card code, member code
        /// and user name are read once from UserInfo and are used in every service call.
        /// </summary>
        public MemberLedgerOthrViewModel()
        {
            Title = "Credit Bills";
            ClosingAmount = "0.00";
            TodaysDate = DateTime.Now.Date;
            ToDate = TodaysDate;
            MinDate = TodaysDate;
            UserCardCode = UserInfo.GetCardCode();
            Mcode = UserInfo.GetMcode();
            UserName = UserInfo.GetUserName();
            // A date in January to March belongs to the range that began the April before. For
            // example, March of year Y gives April 1 of Y-1, while May of Y gives April 1 of Y.
            if (MinDate.Month < 4)
            {
                MinDate = new DateTime(MinDate.Year - 1, 4, 1);
            }
            else
            {
                MinDate = new DateTime(MinDate.Year, 4, 1);
            }
            // FromDate is assigned after MinDate is adjusted, so the default start is April 1 and
            // not today.
            FromDate = MinDate;
        }
        #endregion

        #region Properties
        public bool PopupBillDetail
        {
            get => _PopupBillDetail;
            set { SetProperty(ref _PopupBillDetail, value); }
        }
        public string VoucherNo
        {
            get => _VoucherNo;
            set { SetProperty(ref _VoucherNo, value); }
        }
        public string TotBillAmount
        {
            get => _TotBillAmount;
            set { SetProperty(ref _TotBillAmount, value); }
        }
        /// <summary>
        /// These three flags form one choice. Setting one to true sets the other two to false, and
        /// setting one to false changes nothing else. Recursion ends after one step, because each
        /// cleared flag is false and clears nothing.
        /// </summary>
        public bool IsPosBill
        {
            get => _IsPosBill;
            set
            {
                SetProperty(ref _IsPosBill, value);
                if (_IsPosBill)
                {
                    IsGuestBill = false;
                    IsOtherBill = false;
                }
            }
        }
        public bool IsGuestBill
        {
            get => _IsGuestBill;
            set
            {
                SetProperty(ref _IsGuestBill, value);
                if (_IsGuestBill)
                {
                    IsPosBill = false;
                    IsOtherBill = false;
                }
            }
        }
        public bool IsOtherBill
        {
            get => _IsOtherBilll;
            set
            {
                SetProperty(ref _IsOtherBilll, value);
                if (_IsOtherBilll)
                {
                    IsPosBill = false;
                    IsGuestBill = false;
                }
            }
        }
        public bool NoData
        {
            get => _NoData;
            set { SetProperty(ref _NoData, value); }
        }

        public string UserCardCode
        {
            get => _UserCardCode;
            set { SetProperty(ref _UserCardCode, value); }
        }
        public string Mcode
        {
            get => _Mcode;
            set { SetProperty(ref _Mcode, value); }
        }
        public string UserName
        {
            get => _UserName;
            set { SetProperty(ref _UserName, value); }
        }
        public string ClosingAmount
        {
            get => _ClosingAmount;
            set { SetProperty(ref _ClosingAmount, value); }
        }
        public DateTime FromDate
        {
            get => _FromDate;
            set { SetProperty(ref _FromDate, value); }
        }
        public DateTime ToDate
        {
            get => _ToDate;
            set { SetProperty(ref _ToDate, value); }
        }
        public DateTime TodaysDate
        {
            get => _TodaysDate;
            set { SetProperty(ref _TodaysDate, value); }
        }
        public DateTime MinDate
        {
            get => _MinDate;
            set { SetProperty(ref _MinDate, value); }
        }
        public int PayAmount
        {
            get => _PayAmount;
            set { SetProperty(ref _PayAmount, value); }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each command is built once on first access via ??=, so every binding sees the same
        /// instance.
        /// </summary>
        ICommand loadMemberLedgerCommand;
        public ICommand LoadMemberLedgerCommand =>
            loadMemberLedgerCommand ??= new Command<bool>(async (bool f) => await ExecuteLoadMemberLedgerAsync());

        /// <summary>
        /// The command parameter must be the tapped MemberLedger row. Any other object is ignored.
        /// </summary>
        Command viewBillDetailCommand;
        public Command ViewBillDetailCommand =>
            viewBillDetailCommand ??= new Command(ViewBillDetailButtonClicked);

        Command popupBillDetailCloseCommand;
        public Command PopupBillDetailCloseCommand =>
            popupBillDetailCloseCommand ??= new Command(CloseBillDetailPopup);
        #endregion

        // TO LOAD Member Ledger Data
        #region Methods
        async Task<bool> ExecuteLoadMemberLedgerAsync(bool force = false)
        {
            // Returns false for a load already in progress, for no internet, or for an exception.
            // A range with no rows still returns true, with NoData set.
            if (IsBusy)
                return false;

            // Checked before any state is reset, so an offline tap only shows an alert and keeps
            // the current rows and balance.
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                return false;
            }

            try
            {
                NoData = false;
                IsBusy = true;

                // Sends the range as yyyy-MM-dd strings and replaces the whole list in one
                // notification.
                MemLedger.ReplaceRange(await App.ClubService.GetMemberLedgerByDate(Mcode, FromDate.ToString("yyyy-MM-dd"), ToDate.ToString("yyyy-MM-dd")));

                #region CODE FOR GETTING CLOSING AMOUNT AND DETERMINE IF CLOSING AMOUNT IS DEBIT OR CREDIT AS PER CONDITION

                if (MemLedger != null && MemLedger.Count > 0)
                {
                    NoData = false;
                    var dateToday = DateTime.Now.Date;
                    var firstRecordDate = DateTime.Now.Date;
                    var lastRecordDate = DateTime.Now.Date;
                    firstRecordDate = MemLedger.FirstOrDefault().VOUCHERDATE.Date;
                    lastRecordDate = MemLedger.LastOrDefault().VOUCHERDATE.Date;
                    PayAmount = 0;

                    // Finds the newest row from the first and last voucher dates. A later first
                    // date means the list runs newest-first, so the first row's BALANCE is used.
                    // Otherwise, equal dates included, the last row's BALANCE is used. No middle
                    // row is looked at.
                    if (firstRecordDate > lastRecordDate)
                    {
                        var balanceAmount = MemLedger.FirstOrDefault().BALANCE;
                        // Positive means debit and is shown as it is with Dr. Zero or negative is
                        // negated and shown with Cr. For example, 980.5 gives " ₹ 980.50 Dr", -75
                        // gives " ₹ 75.00 Cr" and 0 gives " ₹ 0.00 Cr", with culture-dependent
                        // separators.
                        if (balanceAmount > 0)
                        {
                            ClosingAmount = " ₹ " + string.Format("{0:0.00}", Convert.ToDouble(balanceAmount)).ToString() + " Dr";
                            // This is rounded to an int with banker's rounding. For example, 980.5
                            // gives 980. It is zero when the balance is a credit.
                            PayAmount = Convert.ToInt32(Math.Abs(balanceAmount));
                        }
                        else
                            ClosingAmount = " ₹ " + string.Format("{0:0.00}", Convert.ToDouble(balanceAmount * -1)).ToString() + " Cr";
                    }
                    else
                    {
                        var balanceAmount = MemLedger.LastOrDefault().BALANCE;
                        if (balanceAmount > 0)
                        {
                            ClosingAmount = " ₹ " + string.Format("{0:0.00}", Convert.ToDouble(balanceAmount)).ToString() + " Dr";
                            PayAmount = Convert.ToInt32(Math.Abs(balanceAmount));
                        }
                        else
                            ClosingAmount = " ₹ " + string.Format("{0:0.00}", Convert.ToDouble(balanceAmount * -1)).ToString() + " Cr";
                    }
                }
                else
                    NoData = true;
                #endregion
            }
            catch (Exception ex)
            {
                // An exception resets the rows, the closing text and the pay amount before the
                // alert. NoData stays false, as set at the start of the try.
                MemLedger.Clear();
                ClosingAmount = "0.00";
                PayAmount = 0;
                await Shell.Current.DisplayAlert("Alert", "Server is not reachable at time, or data doesn't exist!", "OK");
                return false;
            }
            finally
            {
                // Always cleared in finally, so later loads and taps are not blocked after a
                // failure.
                IsBusy = false;
            }
            return true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Handles a tap on a ledger row. It does nothing when the parameter is not a MemberLedger
        /// or when IsBusy is already set by a load or an earlier lookup.
        /// </summary>
        async void ViewBillDetailButtonClicked(object obj)
        {
            var memData = obj as MemberLedger;

            if (memData != null)
            {
                if (IsBusy)
                    return;
                if (!isConnection())
                {
                    await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                    return;
                }
                try
                {
                    IsBusy = true;
                    // Resetting the total first keeps the previous voucher's sum from lingering.
                    TotBillAmount = " ₹ 0.00";
                    VoucherNo = memData.VOUCHERNO;
                    string voucherType = string.Empty;
                    var VoucherDate = memData.DispVoucherDate;
                    var Desc = memData.DESCRIPTION;
                    // Classifies the voucher from its trimmed, lower-cased description. Any text
                    // containing "bill" becomes POS BILL, exactly "opl" becomes OPL, and the rest
                    // become OTHER. For example, "Room Bill" is POS BILL and "Locker Fee" is
                    // OTHER. Without a description the type stays empty and the popup is closed
                    // below.
                    if (Desc != null)
                    {
                        if (!string.IsNullOrEmpty(Desc))
                        {
                            if (Desc.Trim().ToLower().Contains("bill"))
                            {
                                IsPosBill = true;
                                voucherType = "POS BILL";
                            }
                            else if (Desc.Trim().ToLower() == "opl")
                            {
                                IsOtherBill = true;
                                voucherType = "OPL";
                            }
                            else
                            {
                                IsOtherBill = true;
                                voucherType = "OTHER";
                            }
                        }
                    }
                    // Only the POS BILL and OTHER types have branches. For OPL nothing loads and
                    // the popup keeps its state.
                    if (!string.IsNullOrEmpty(voucherType))
                    {
                        if (voucherType == "POS BILL")
                        {
                            // Fetches the POS bill's lines by voucher number, type, member code
                            // and card code, replacing the earlier lines.
                            BillDetails.ReplaceRange(await App.ClubService.GetAllTransBillDetailApi(VoucherNo, voucherType, Mcode, UserCardCode));

                            if (BillDetails != null && BillDetails.Count > 0)
                            {
                                // Totals the AMOUNT of every returned line. For example, 45 plus
                                // 55.25 shows " ₹ 100.25".
                                Double AmtSum = 0;
                                foreach (AllTransBillDetail bill in BillDetails)
                                {
                                    AmtSum = AmtSum + bill.AMOUNT;
                                }
                                TotBillAmount = " ₹ " + string.Format("{0:0.00}", AmtSum);
                                PopupBillDetail = true;
                            }
                            else
                            {
                                PopupBillDetail = false;
                                await Shell.Current.DisplayAlert("Alert", "Server is not reachable at time, or data doesn't exist!", "OK");
                            }
                        }
                        else if (voucherType == "OTHER")
                        {
                            {
                                // Builds the amount from the row. With both sides positive, AMOUNT
                                // is debit minus credit and keeps its sign, while the text drops
                                // it: debit 300 and credit 100 give 200 and "200.00", and the
                                // reverse gives -200 and "200.00". With only a positive debit the
                                // debit is used. Otherwise the credit is used, possibly 0.
                                string strAmt = "0.00"; double dblAmtValue = 0;
                                if (memData.DRAMOUNT > 0 && memData.CRAMOUNT > 0)
                                {
                                    dblAmtValue = (memData.DRAMOUNT - memData.CRAMOUNT);
                                    if (dblAmtValue >= 0)
                                        strAmt = string.Format("{0:0.00}", Math.Abs((memData.DRAMOUNT - memData.CRAMOUNT)));
                                    else
                                        strAmt = string.Format("{0:0.00}", Math.Abs((memData.DRAMOUNT - memData.CRAMOUNT)));
                                }
                                else if (memData.DRAMOUNT > 0)
                                {
                                    strAmt = string.Format("{0:0.00}", Math.Abs(memData.DRAMOUNT));
                                    dblAmtValue = memData.DRAMOUNT;
                                }
                                else
                                {
                                    strAmt = string.Format("{0:0.00}", Math.Abs(memData.CRAMOUNT));
                                    dblAmtValue = memData.CRAMOUNT;
                                }
                                AllTransBillDetail detail = new AllTransBillDetail();
                                detail.BILLDETAILS = VoucherNo;
                                detail.AmountString = strAmt;
                                detail.AMOUNT = dblAmtValue;
                                detail.DESC = Desc;
                                detail.UOM = "";
                                detail.QTY = 1;
                                // Leaves BillDetails holding exactly this one built line.
                                BillDetails?.Clear();
                                BillDetails.Replace(detail);
                                TotBillAmount = " ₹ " + strAmt;
                                PopupBillDetail = true;
                            }
                        }
                    }
                    else
                        PopupBillDetail = false;
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }
        /// <summary>
        /// Hides the popup and keeps BillDetails and the total until the next tap.
        /// </summary>
        private void CloseBillDetailPopup(object obj)
        {
            PopupBillDetail = false;
        }
        /// <summary>
        /// Counts only NetworkAccess.Internet as online. Local-only, constrained, none and unknown
        /// access all return false.
        /// </summary>
        public bool isConnection()
        {
            var current = Connectivity.NetworkAccess;
            if (current != NetworkAccess.Internet)            
                return false;
            
            return true;
        }
        #endregion

    }
}
