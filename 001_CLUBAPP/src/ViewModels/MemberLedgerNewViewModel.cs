/*
 * Shows a member's ledger for a date range and a popup with the details of one voucher. The range
 * runs from the most recent April 1 up to today. The load command fetches the ledger rows for the
 * member code. It then builds a closing-balance text marked Dr or Cr, and a whole-number PayAmount
 * from a positive balance. The bill-detail command takes a tapped MemberLedger row. For a POS bill
 * it fetches and sums the bill's lines; for any other voucher it builds one line from the row's
 * debit and credit. Both commands return early while IsBusy is set, and both check for an internet
 * connection first.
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
    public class MemberLedgerNewViewModel : BaseViewModel
    {

        #region Fields
        /// <summary>
        /// Visibility flag for the bill-detail popup. It is set true only after BillDetails and
        /// TotBillAmount are filled, and it is cleared by the close command, by an empty POS lookup
        /// or by a row with no description.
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
        /// Reset to zero at the start of each non-empty load before the balance is read, and reset
        /// again when a load fails.
        /// </summary>
        private int _PayAmount;

        #endregion

        #region CollectionFields
        /// <summary>
        /// Rows from the last successful load, kept in the order the service returned them. The
        /// closing-balance logic reads only the first and last rows, and a failed load empties the
        /// list.
        /// </summary>
        public ObservableRangeCollection<MemberLedger> MemLedger { get; } = new();
        /// <summary>
        /// Lines shown in the popup. This is either the fetched items of a POS bill or a single
        /// line built for an OTHER voucher.
        /// </summary>
        public ObservableRangeCollection<AllTransBillDetail> BillDetails { get; } = new();
        #endregion


        #region Constructor
        /// <summary>
        /// Sets the default range to run from the most recent April 1 up to today. UserInfo
        /// supplies the card code, member code and name that the service calls use.
        /// </summary>
        public MemberLedgerNewViewModel()
        {
            Title = "Ledger";
            ClosingAmount = "0.00";
            TodaysDate = DateTime.Now.Date;
            ToDate = TodaysDate;
            MinDate = TodaysDate;
            UserCardCode = UserInfo.GetCardCode();
            Mcode = UserInfo.GetMcode();
            UserName = UserInfo.GetUserName();
            // Months before April belong to the range that began the previous April. For example,
            // any date from January to March of year Y gives April 1 of Y-1, and any date from
            // April to December of Y gives April 1 of Y.
            if (MinDate.Month < 4)
            {
                MinDate = new DateTime(MinDate.Year - 1, 4, 1);
            }
            else
            {
                MinDate = new DateTime(MinDate.Year, 4, 1);
            }
            // FromDate is set only after MinDate is final, so the default range starts on that
            // April 1 rather than on today.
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
        /// IsPosBill, IsGuestBill and IsOtherBill act as a single choice: setting one to true
        /// clears the other two, while setting one to false leaves the others as they are. The
        /// nested setters stop after one level, because a cleared flag is false and so clears
        /// nothing further.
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
        /// Each command is created on first read through ??=, so the view always binds to the same
        /// instance.
        /// </summary>
        ICommand loadMemberLedgerCommand;
        public ICommand LoadMemberLedgerCommand =>
            loadMemberLedgerCommand ??= new Command<bool>(async (bool f) => await ExecuteLoadMemberLedgerAsync());

        /// <summary>
        /// Expects the tapped MemberLedger row as its parameter. The handler ignores any other
        /// object.
        /// </summary>
        Command viewBillDetailCommand;
        public Command ViewBillDetailCommand =>
            viewBillDetailCommand ??= new Command(ViewBillDetailButtonClicked);

        Command popupBillDetailCloseCommand;
        public Command PopupBillDetailCloseCommand =>
            popupBillDetailCloseCommand ??= new Command(CloseBillDetailPopup);
        #endregion

        #region Methods
        /// <summary>
        /// Returns false if a load is already running, if there is no internet, or if the fetch
        /// throws. Otherwise it returns true, including when the range has no rows, in which case
        /// NoData is set.
        /// </summary>
        async Task<bool> ExecuteLoadMemberLedgerAsync(bool force = false)
        {
            if (IsBusy)
                return false;

            // The connectivity check runs before anything is reset, so going offline shows an
            // alert and keeps the current list and balance.
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                return false;
            }

            try
            {
                NoData = false;
                IsBusy = true;

                // Dates are sent to the service as yyyy-MM-dd strings. ReplaceRange swaps in the
                // whole result with one change notification.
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

                    // Picks the closing row by comparing the first and last voucher dates. If the
                    // first is later, the list runs newest-first and the first row's BALANCE is
                    // used. Otherwise, including when the dates are equal, the last row's BALANCE
                    // is used. The rows in between are never read.
                    if (firstRecordDate > lastRecordDate)
                    {
                        var balanceAmount = MemLedger.FirstOrDefault().BALANCE;
                        // A positive balance is shown as a debit with Dr; a zero or negative
                        // balance is negated and shown with Cr. For example, 1500.5 gives " ₹
                        // 1500.50 Dr", -250 gives " ₹ 250.00 Cr" and 0 gives " ₹ 0.00 Cr". The
                        // separators follow the current culture.
                        if (balanceAmount > 0)
                        {
                            ClosingAmount = " ₹ " + string.Format("{0:0.00}", Convert.ToDouble(balanceAmount)).ToString() + " Dr";
                            // PayAmount is rounded to a whole number by Convert.ToInt32, which
                            // rounds halves to even. For example, 1234.5 gives 1234. It is zero
                            // when the balance is a credit.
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
                // Any exception clears the list, the closing text and the pay amount before the
                // alert appears. NoData keeps the false value set at the start of the try.
                MemLedger.Clear();
                ClosingAmount = "0.00";
                PayAmount = 0;
                await Shell.Current.DisplayAlert("Alert", "Server is not reachable at time, or data doesn't exist!", "OK");
                return false;
            }
            finally
            {
                // Clearing IsBusy in finally means a later load or bill tap still runs after an
                // exception.
                IsBusy = false;
            }
            return true;
        }
        /// <summary>
        /// Command handler for a tapped ledger row. A null or non-ledger parameter does nothing. A
        /// tap while IsBusy is set, whether from a ledger load or another lookup, also does
        /// nothing.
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
                    // The total is reset before the lookup, so the previous voucher's sum is not
                    // carried over.
                    TotBillAmount = " ₹ 0.00";
                    VoucherNo = memData.VOUCHERNO;
                    string voucherType = string.Empty;
                    var VoucherDate = memData.DispVoucherDate;
                    var Desc = memData.DESCRIPTION;
                    // The description decides the voucher type after it is trimmed and
                    // lower-cased. Text containing "bill" is POS BILL, exactly "opl" is OPL, and
                    // anything else is OTHER. For example, " Bar Bill " is POS BILL and
                    // "Subscription" is OTHER. A null or empty description leaves the type empty,
                    // which closes the popup below.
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
                    // Only POS BILL and OTHER have branches here. An OPL type matches neither, so
                    // no details load and the popup keeps its current state.
                    if (!string.IsNullOrEmpty(voucherType))
                    {
                        if (voucherType == "POS BILL")
                        {
                            // Fetches the POS bill's lines by voucher number, type, member code
                            // and card code, replacing any earlier lines.
                            BillDetails.ReplaceRange(await App.ClubService.GetAllTransBillDetailApi(VoucherNo, voucherType, Mcode, UserCardCode));

                            if (BillDetails != null && BillDetails.Count > 0)
                            {
                                // The total is the plain sum of AMOUNT over every returned line.
                                // For example, lines of 120.5 and 79.5 give " ₹ 200.00".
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
                                // The single line's amount comes from the row itself. If both
                                // sides are positive, the amount is debit minus credit, kept
                                // signed in AMOUNT but shown unsigned: debit 200 and credit 500
                                // give AMOUNT -300 and the text "300.00". If only the debit is
                                // positive, the debit is used. Otherwise the credit is used, which
                                // can be 0 and give "0.00".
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
                                // Clear followed by Replace leaves exactly one line in
                                // BillDetails, so the popup shows only this built entry.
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
        /// Hides the popup only. BillDetails and TotBillAmount stay until the next lookup.
        /// </summary>
        private void CloseBillDetailPopup(object obj)
        {
            PopupBillDetail = false;
        }
        /// <summary>
        /// Only full internet access counts as connected. Every other NetworkAccess value, such as
        /// local-only or constrained access, is treated as offline.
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
