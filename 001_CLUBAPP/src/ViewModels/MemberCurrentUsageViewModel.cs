/*
 * Loads a member's current-usage data from the club service and shapes it for a MAUI view: two
 * summary objects, a ledger list, a closing-balance string and a total of debits.
 * LoadMemberLedgerCommand checks IsBusy and network access, resets the visibility flags, then
 * fills MemLedger and the derived fields. ViewBillDetailCommand takes a tapped ledger row and
 * classifies it by its description. It then either fetches item lines from the service or builds
 * one line from the row, and opens a popup that PopupBillDetailCloseCommand hides. IsBusy is
 * shared, so a bill-detail tap is ignored while a load is running, and a load is ignored while a
 * bill-detail request runs.
 */
using System.Net;
using System.Text.Json;
using System.Windows.Input;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.Services;
using CLUBAPP.Views;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;

namespace CLUBAPP.ViewModels
{
    public class MemberCurrentUsageViewModel : MvvmHelpers.BaseViewModel
    {
        /// <summary>
        /// Takes the member's card code, Mcode and name from UserInfo and sets ToDate to today.
        /// FromDate and MinDate are set to April 1 of the year that the current April-to-March
        /// period started in.
        /// </summary>
        public MemberCurrentUsageViewModel()
        {
            Title = "Current Usages";
            ClosingAmount = "0.00";
            TodaysDate = DateTime.Now.Date;
            ToDate = TodaysDate;
            MinDate = TodaysDate;
            UserCardCode = UserInfo.GetCardCode();
            Mcode = UserInfo.GetMcode();
            UserName = UserInfo.GetUserName();
            // Empty instances give the bindings non-null objects before the first load replaces
            // them.
            _MucDet = new MucDet();
            _CurrentUsageDet = new CurrentUsageDet();

            // January to March falls in the period that began the previous April, so a February
            // date gives April 1 of the prior year, while a June date gives April 1 of the same
            // year.
            if (MinDate.Month < 4)
            {
                MinDate = new DateTime(MinDate.Year - 1, 4, 1);
            }
            else
            {
                MinDate = new DateTime(MinDate.Year, 4, 1);
            }
            FromDate = MinDate;
        }

        /// <summary>
        /// Filled only by ViewBillDetailButtonClicked, either with the service's item lines or with
        /// one line built from the tapped row.
        /// </summary>
        public MvvmHelpers.ObservableRangeCollection<AllTransBillDetail> BillDetails { get; } = new MvvmHelpers.ObservableRangeCollection<AllTransBillDetail>();

        /// <summary>
        /// Replaced as a whole on each load; its first and last entries decide which running
        /// balance becomes ClosingAmount.
        /// </summary>
        public MvvmHelpers.ObservableRangeCollection<CurrentUsageLedger> MemLedger { get; } = new MvvmHelpers.ObservableRangeCollection<CurrentUsageLedger>();
        MucDet mucdet;
        public MucDet _MucDet
        {
            get { return mucdet; }
            set { SetProperty(ref mucdet, value); }
        }

        CurrentUsageDet cuddet;
        public CurrentUsageDet _CurrentUsageDet
        {
            get { return cuddet; }
            set { SetProperty(ref cuddet, value); }
        }

        bool _popupbillDetail;
        public bool PopupBillDetail
        {
            get { return _popupbillDetail; }
            set { SetProperty(ref _popupbillDetail, value); }
        }

        string _voucherNo;
        public string VoucherNo
        {
            get { return _voucherNo; }
            set { SetProperty(ref _voucherNo, value); }
        }

        string _totBillAmount;
        public string TotBillAmount
        {
            get { return _totBillAmount; }
            set { SetProperty(ref _totBillAmount, value); }
        }

        /// <summary>
        /// Setting any of the three bill flags to true clears the other two, so at most one is
        /// true. Setting false cascades nothing, so the nested setter calls stop after one level.
        /// </summary>
        bool _isPosBill;
        public bool IsPosBill {
            get { return _isPosBill; }
            set
            {
                SetProperty(ref _isPosBill, value);
                if (_isPosBill)
                {
                    IsGuestBill = false;
                    IsOtherBill = false;
                }
            }
        }


        bool _isGuestBill;
        public bool IsGuestBill
        {
            get { return _isGuestBill; }
            set
            {
                SetProperty(ref _isGuestBill, value);
                if (_isGuestBill)
                {
                    IsPosBill = false;
                    IsOtherBill = false;
                }
            }
        }

        bool _isOtherBilll;
        public bool IsOtherBill
        {
            get { return _isOtherBilll; }
            set
            {
                SetProperty(ref _isOtherBilll, value);
                if (_isOtherBilll)
                {
                    IsPosBill = false;
                    IsGuestBill = false;
                }
            }
        }

        /// <summary>
        /// True only when the last load returned a muc part; a failed or empty load leaves it false
        /// from the reset.
        /// </summary>
        bool _hasMUC;
        public bool HasMUC
        {
            get { return _hasMUC; }
            set { SetProperty(ref _hasMUC, value); }
        }

        /// <summary>
        /// True only when the last load returned a cud part.
        /// </summary>
        bool _hasCUD;
        public bool HasCUD
        {
            get { return _hasCUD; }
            set { SetProperty(ref _hasCUD, value); }
        }

        /// <summary>
        /// Set only when the service returns null or an empty ledger; if the call throws it stays
        /// false from the reset.
        /// </summary>
        bool _noData;
        public bool NoData
        {
            get { return _noData; }
            set { SetProperty(ref _noData, value); }
        }

        string _userCardCode;
        public string UserCardCode
        {
            get { return _userCardCode; }
            set { SetProperty(ref _userCardCode, value); }
        }

        string _mCode;
        public string Mcode
        {
            get { return _mCode; }
            set { SetProperty(ref _mCode, value); }
        }

        string _userName;
        public string UserName
        {
            get { return _userName; }
            set { SetProperty(ref _userName, value); }
        }

        /// <summary>
        /// Starts as "0.00"; after a non-empty load it holds a rupee-sign amount with a Dr or Cr
        /// suffix.
        /// </summary>
        string _closingAmount;
        public string ClosingAmount
        {
            get { return _closingAmount; }
            set { SetProperty(ref _closingAmount, value); }
        }

        DateTime _fromDate;
        public DateTime FromDate
        {
            get { return _fromDate; }
            set { SetProperty(ref _fromDate, value); }
        }

        DateTime _toDate;
        public DateTime ToDate
        {
            get { return _toDate; }
            set { SetProperty(ref _toDate, value); }
        }

        DateTime _todaysDate;
        public DateTime TodaysDate
        {
            get { return _todaysDate; }
            set { SetProperty(ref _todaysDate, value); }
        }

        DateTime _minDate;
        public DateTime MinDate
        {
            get { return _minDate; }
            set { SetProperty(ref _minDate, value); }
        }

        /// <summary>
        /// Sum of the positive DRAMOUNT values in the loaded ledger; zero before any non-empty
        /// load.
        /// </summary>
        double _payAmount;
        public double PayAmount
        {
            get { return _payAmount; }
            set { SetProperty(ref _payAmount, value); }
        }

        ICommand loadMemberLedgerCommand;
        /// <summary>
        /// Created on first access and cached. The bool command parameter is not passed on, so
        /// ExecuteLoadMemberLedgerAsync runs with its default argument and its result is discarded.
        /// </summary>
        public ICommand LoadMemberLedgerCommand 
        {
            get {
                return loadMemberLedgerCommand ?? (loadMemberLedgerCommand = new Command<bool>(async (f) => await
                       ExecuteLoadMemberLedgerAsync()));
            }
        }

        Command viewBillDetailCommand;
        public Command ViewBillDetailCommand {
            get { return viewBillDetailCommand ?? (viewBillDetailCommand = new Command(ViewBillDetailButtonClicked)); }
        }

        Command popupBillDetailCloseCommand;
        public Command PopupBillDetailCloseCommand {
            get { return popupBillDetailCloseCommand ?? (popupBillDetailCloseCommand = new Command(CloseBillDetailPopup)); }
        }


        /// <summary>
        /// Returns false when it skips work because a load is running or there is no internet;
        /// otherwise true, even when the service call threw and the exception was swallowed.
        /// </summary>
        async Task<bool> ExecuteLoadMemberLedgerAsync(bool force = false)
        {
            if (IsBusy)
            {
                return false;
            }

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                return false;
            }

            try
            {
                // Flags are cleared before the call so stale panels hide during the load and stay
                // hidden if it fails.
                HasCUD = false;
                HasMUC = false;
                NoData = false;
                IsBusy = true;

                MemberCurrentUsages usage = await App.ClubService.GetMemberCurrentUsages(Mcode);
                if (usage != null)
                {
                    if (usage.muc != null)
                    {
                        _MucDet = usage.muc;
                        HasMUC = true;
                    }
                    else
                    {
                        HasMUC = false;
                    }

                    if (usage.cud != null)
                    {
                        _CurrentUsageDet = usage.cud;
                        HasCUD = true;
                    }
                    else
                    {
                        HasCUD = false;
                    }

                    MemLedger.ReplaceRange(usage.curledger);
                    if (MemLedger != null && MemLedger.Count > 0)
                    {
                        NoData = false;
                        PayAmount = 0.00;
                        // The ledger's sort direction is not fixed, so the first and last voucher
                        // dates are compared to find the most recent entry. If the first is later,
                        // the list is newest-first and its first BALANCE is the closing one; equal
                        // dates use the last entry.
                        DateTime topdate = MemLedger.FirstOrDefault().VOUCHERDATE.Date;
                        DateTime bottomdate = MemLedger.LastOrDefault().VOUCHERDATE.Date;

                        if (topdate > bottomdate)
                        {
                            double _closeBal = MemLedger.FirstOrDefault().BALANCE;
                            // A positive balance is a debit. Zero or negative is shown as a credit
                            // with the sign flipped, so -250.5 becomes " ₹ 250.50 Cr" and 0
                            // becomes " ₹ 0.00 Cr".
                            if (_closeBal > 0)
                            {
                                ClosingAmount = " ₹ " + string.Format("{0:0.00}", _closeBal).ToString() + " Dr";
                            }
                            else
                            {
                                ClosingAmount = " ₹ " + string.Format("{0:0.00}", (_closeBal * -1)).ToString() + " Cr";
                            }
                        }
                        else
                        {
                            double _closeBal = MemLedger.LastOrDefault().BALANCE;
                            if (_closeBal > 0)
                            {
                                ClosingAmount = " ₹ " + string.Format("{0:0.00}", _closeBal).ToString() + " Dr";
                            }
                            else
                            {
                                ClosingAmount = " ₹ " + string.Format("{0:0.00}", (_closeBal * -1)).ToString() + " Cr";
                            }
                        }

                        // Only positive debits count, so rows with DRAMOUNT 100, 0 and 50.25 give
                        // PayAmount 150.25; credits are not subtracted.
                        double _amount = 0.00;
                        foreach (var item in MemLedger)
                        {
                            if (item.DRAMOUNT > 0)
                            {
                                _amount += item.DRAMOUNT;
                            }
                        }

                        PayAmount = _amount;
                    }
                    else
                    {
                        NoData = true;
                    }
                }
                else
                {
                    NoData = true;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }

            return true;
        }

        /// <summary>
        /// obj is the tapped ledger row; anything that is not a CurrentUsageLedger is ignored.
        /// Exceptions inside the try are swallowed, and IsBusy is always released.
        /// </summary>
        async void ViewBillDetailButtonClicked(object obj)
        {
            CurrentUsageLedger currUsageLedger = obj as CurrentUsageLedger;
            if (currUsageLedger != null)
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
                    // Reset first so a failed or empty fetch never shows the previous bill's
                    // total.
                    TotBillAmount = " ₹ 0.00";
                    VoucherNo = currUsageLedger.VOUCHERNO;
                    string termDesc = string.Empty;

                    // A trimmed description containing "bill" in any case is a POS bill, and
                    // exactly "opl" is OPL. Any other non-empty text is OTHER, and a null or empty
                    // description leaves termDesc empty. An OPL row sets IsOtherBill but matches
                    // neither branch below, so the popup state is left unchanged.
                    string desc = currUsageLedger.DESCRIPTION;
                    if (desc != null && !string.IsNullOrEmpty(desc))
                    {
                        if (desc.Trim().ToLower().Contains("bill"))
                        {
                            IsPosBill = true;
                            termDesc = "POS BILL";
                        }
                        else if (desc.Trim().ToLower() == "opl")
                        {
                            IsOtherBill = true;
                            termDesc = "OPL";
                        }
                        else
                        {
                            IsOtherBill = true;
                            termDesc = "OTHER";
                        }
                    }

                    if (!string.IsNullOrEmpty(termDesc))
                    {
                        if (termDesc == "POS BILL")
                        {
                            // Item lines are fetched by voucher, term, Mcode and card code, and
                            // their AMOUNT values are summed. Lines of 120 and 80.5 give " ₹
                            // 200.50". An empty result closes the popup and shows an alert
                            // instead.
                            BillDetails.ReplaceRange(await App.ClubService.GetAllTransBillDetailApi(VoucherNo, termDesc, Mcode, UserCardCode));
                            if (BillDetails != null && BillDetails.Count > 0)
                            {
                                double _totAmt = 0.00;
                                foreach (var item in BillDetails)
                                {
                                    _totAmt += item.AMOUNT;
                                }
                                TotBillAmount = " ₹ " + string.Format("{0:0.00}", _totAmt);

                                PopupBillDetail = true;
                            }
                            else
                            {
                                PopupBillDetail = false;
                                await Shell.Current.DisplayAlert("Alert", "Server is not reachable at time, or data doesn't exist!", "OK");
                            }
                        }
                        else if (termDesc == "OTHER")
                        {
                            // No service call here: one display line is built from the row's own
                            // amounts. If both debit and credit are positive, the net is shown as
                            // an absolute value while AMOUNT keeps the sign, so DR 300 and CR 500
                            // show "200.00" with AMOUNT -200. Otherwise the debit is used if
                            // positive, and the credit if not.
                            BillDetails.Clear();
                            string dispamount = "0.00";
                            double _amt = 0.00;
                            if (currUsageLedger.DRAMOUNT > 0 && currUsageLedger.CRAMOUNT > 0)
                            {
                                double _bal = currUsageLedger.DRAMOUNT - currUsageLedger.CRAMOUNT;
                                if (_bal >= 0)
                                {
                                    dispamount = string.Format("{0:0.00}", Math.Abs(_bal));
                                    _amt = _bal;
                                }
                                else
                                {
                                    dispamount = string.Format("{0:0.00}", Math.Abs(_bal));
                                    _amt = _bal;
                                }
                            }
                            else if (currUsageLedger.DRAMOUNT > 0)
                            {
                                dispamount = string.Format("{0:0.00}", Math.Abs(currUsageLedger.DRAMOUNT));
                                _amt = currUsageLedger.DRAMOUNT;
                            }
                            else
                            {
                                dispamount = string.Format("{0:0.00}", Math.Abs(currUsageLedger.CRAMOUNT));
                                _amt = currUsageLedger.CRAMOUNT;
                            }

                            AllTransBillDetail ob = new AllTransBillDetail();
                            ob.BILLDETAILS = VoucherNo;
                            ob.AmountString = dispamount;
                            ob.AMOUNT = _amt;
                            ob.DESC = desc;
                            ob.UOM = "";
                            ob.QTY = 1;
                            // Replace clears the collection and leaves this single line, so
                            // earlier POS lines never remain.
                            BillDetails.Replace(ob);
                            TotBillAmount = " ₹ " + dispamount;
                            PopupBillDetail = true;
                        }
                    }
                    else
                    {
                        // A row without a description has nothing to show, so any open popup is
                        // hidden.
                        PopupBillDetail = false;
                    }

                }
                catch (Exception)
                {
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Only hides the popup; BillDetails and TotBillAmount keep their values until the next tap
        /// resets them.
        /// </summary>
        void CloseBillDetailPopup(object obj)
        {
            PopupBillDetail = false;
        }

        /// <summary>
        /// True only for full internet access; constrained, local-only or no access all count as
        /// offline for both commands.
        /// </summary>
        public bool isConnection()
        {
            if (Connectivity.NetworkAccess != Microsoft.Maui.Networking.NetworkAccess.Internet)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }


}
