using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using CLUBAPP.Models;
using MvvmHelpers;
using System.Windows.Input;
using Microsoft.Maui.Networking;
using CLUBAPP.Helpers;
using CommunityToolkit.Mvvm.ComponentModel;

namespace CLUBAPP.ViewModels
{
    public class MemberAllTransViewModel : MvvmHelpers.BaseViewModel
    {
        public const string ALLTRANS = "ALL TRANSACTIONS";

        // observable collections
        public ObservableRangeCollection<MemberAllTransModel> MemLedger { get; } = new ObservableRangeCollection<MemberAllTransModel>();            //Used to store List filterd values of Ledger
        public ObservableRangeCollection<MemberAllTransModel> MemLedgerAll { get; } = new ObservableRangeCollection<MemberAllTransModel>();         //Contains Original List cannot be filterd.
        public ObservableRangeCollection<AllTransBillDetail> BillDetails { get; } = new ObservableRangeCollection<AllTransBillDetail>();            //Contains Popup List

        public ObservableRangeCollection<KeyDescDetails> PayModes { get; } = new ObservableRangeCollection<KeyDescDetails>();          //Used in Picker, Contaisn Paymode List from Ledger data

        //Constructor
        public MemberAllTransViewModel()
        {
            Title = "My Transactions";
            TodaysDate = DateTime.Now.Date;
            ToDate = TodaysDate;
            MinDate = TodaysDate;
            UserId = UserInfo.GetCardCode();
            Mcode = UserInfo.GetMcode();
            UserName = UserInfo.GetUserName();

            // The financial year starts on 1 April, so January to March still belong to the year
            // that began last April. Example: on 15 Feb 2025, FromDate is 1 Apr 2024 and MinDate
            // is 1 Apr 2023; on 10 May 2025, FromDate is 1 Apr 2025 and MinDate is 1 Apr 2024.
            if (TodaysDate.Month < 4)               //If Month is < April, Reduce Year by 1 and Append 01/04/
            {
                MinDate = new DateTime(TodaysDate.Year - 2, 04, 01);
                FromDate = new DateTime(TodaysDate.Year - 1, 04, 01);
            }
            else
            {
                MinDate = new DateTime(TodaysDate.Year - 1, 04, 01);
                FromDate = new DateTime(TodaysDate.Year, 04, 01);
            }
        }

        //Properties
        private bool _NoData;
        public bool NoData
        {           //Bind with no data label, to show "No Data Found" label if data list is empty
            get => _NoData;             //Returns true or false
            set => SetProperty(ref _NoData, value);
        }

        private bool _PopupBillDetail;
        public bool PopupBillDetail
        {       //Show or Hides BillDetail Popup
            get => _PopupBillDetail;
            set => SetProperty(ref _PopupBillDetail, value);
        }

        private string _VoucherNo;
        public string VoucherNo
        {             //Form BillDetailPopup Title
            get => _VoucherNo;
            set => SetProperty(ref _VoucherNo, value);
        }
        private string _TotBillAmount;
        public string TotBillAmount
        {        //Shown in BilldetailPopup bottom label as TOTAL Amount
            get => _TotBillAmount;
            set => SetProperty(ref _TotBillAmount, value);
        }

        private bool _IsPosBill;
        /// <summary>
        /// IsPosBill, IsGuestBill and IsOtherBill are kept mutually exclusive: setting one to true
        /// clears the other two, so the popup columns follow only the bill type clicked last.
        /// Setting one to false does not touch the others.
        /// </summary>
        public bool IsPosBill
        {                 // If Clicked BillDetail is POS, Hide Member No at columns of the Popup and vice versa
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

        private bool _IsGuestBill;
        public bool IsGuestBill
        {               // If Clicked BillDetail is Guest Bill, Hide Member No at columns of the Popup and vice versa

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

        private bool _IsOtherBilll;
        public bool IsOtherBill
        {               //If Clicked Bill Detail is other Bill, Hide the Member Code at the columns of the popup.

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


        private string _UserId;
        public string UserId
        {                 //User Id of the Logged In User from Preferences

            get => _UserId;
            set => SetProperty(ref _UserId, value);
        }

        private string _Mcode;
        public string Mcode
        {                //Member Code of the Logged in User
            get => _Mcode;
            set => SetProperty(ref _Mcode, value);
        }

        private string _UserName;
        public string UserName
        {              //Member name of the logged in name prefixed with MR or Ms as appropriate
            get => _UserName;
            set => SetProperty(ref _UserName, value);
        }

        private KeyDescDetails _SelectedFilter;
        public KeyDescDetails SelectedFilter
        {      //PayMode selected in the Picker to Filter Values

            get => _SelectedFilter;
            set
            {
                SetProperty(ref _SelectedFilter, value);
                // Filtering runs on every assignment, including a null selection, so the filter is
                // applied as soon as the picker changes.
                FilterLedger(_SelectedFilter?.DataDet);
            }
        }

        /// <summary>
        /// Rebuilds MemLedger from MemLedgerAll, which holds the last server result and is never
        /// filtered itself. A null or empty paymode leaves MemLedger unchanged, which happens when
        /// the picker selection is cleared while PayModes is being reloaded.
        /// </summary>
        public void FilterLedger(string paymode)
        {
            if (!string.IsNullOrEmpty(paymode))
            {
                if (paymode == ALLTRANS)
                {
                    if (MemLedgerAll != null)
                        MemLedger.ReplaceRange(MemLedgerAll);
                }
                else
                {
                    MemLedger.ReplaceRange(MemLedgerAll.Where(t => t.PAYMENTMODE == paymode));
                }
            }
        }

        private DateTime _FromDate;
        public DateTime FromDate
        {                  //Transaction Fromdate Bind with CalendarWidget
            get => _FromDate;
            set => SetProperty(ref _FromDate, value);
        }

        private DateTime _ToDate;
        public DateTime ToDate
        {                    //Transaction Todate Bind with CalendarWidget
            get => _ToDate;
            set => SetProperty(ref _ToDate, value);
        }

        private DateTime _TodaysDate;
        public DateTime TodaysDate
        {              //Today's Date of the Device/Phone

            get => _TodaysDate;
            set => SetProperty(ref _TodaysDate, value);
        }

        private DateTime _MinDate;
        public DateTime MinDate
        {                  //MinDate = Current From Date - 1 Year

            get => _MinDate;
            set => SetProperty(ref _MinDate, value);
        }

        private ICommand loadMemberLedgerCommand;
        /// <summary>
        /// The bool parameter from the command is ignored; the load always runs with the default
        /// force value.
        /// </summary>
        public ICommand LoadMemberLedgerCommand =>
            loadMemberLedgerCommand ??
            (loadMemberLedgerCommand = new Command<bool>(async (f) => await ExecuteLoadMemberLedgerAsync()));


        private ICommand loadBillDetailCommand;
        public ICommand LoadBillDetailCommand =>                    //Used In Pulltorefresh in AllTransView
            loadBillDetailCommand ??
            (loadBillDetailCommand = new Command<bool>(async (f) => await ExecuteLoadMemberLedgerAsync()));


        private Command viewBillDetailCommand;
        public Command ViewBillDetailCommand =>        //Calls BilltDetail data from Image button in Ledger columns
           viewBillDetailCommand ??
           (viewBillDetailCommand = new Command(ViewBillDetailButtonClicked));


        private Command popupBillDetailCloseCommand;
        public Command PopupBillDetailCloseCommand =>
            popupBillDetailCloseCommand ??
            (popupBillDetailCloseCommand = new Command(CloseBillDetailPopup));


        /// <summary>
        /// Returns false without loading when a load is already running or there is no internet;
        /// otherwise reloads the whole ledger for FromDate to ToDate and returns true even if the
        /// service call threw.
        /// </summary>
        private async Task<bool> ExecuteLoadMemberLedgerAsync(bool force = false)
        {
            // IsBusy guards against overlapping loads, for example pull-to-refresh firing while a
            // previous fetch is still in progress.
            if (IsBusy)
                return false;
            else
            {
                if (!isConnection())
                {                                               //Require Internet Connection
                    await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                    return false;
                }
            }

            try
            {
                NoData = false;
                IsBusy = true;

                List<KeyDescDetails> pays = new List<KeyDescDetails>();   //To Store Paymodes
                // Both lists are cleared before the fetch so a failed or empty result never leaves
                // the previous range's rows or paymodes on screen.
                MemLedger.Clear();
                PayModes.Clear();

                // Dates are sent as yyyy-MM-dd, for example 2024-04-01, independent of the device
                // culture.
                MemLedgerAll.ReplaceRange(await App.ClubService.GetMemberAllTransByDate(Mcode, FromDate.ToString("yyyy-MM-dd"), ToDate.ToString("yyyy-MM-dd")));        //Set Original List

                if (MemLedgerAll != null && MemLedgerAll.Count > 0)
                {                     //If Original List has data, Copy the List to filter able List
                    MemLedger.ReplaceRange(MemLedgerAll);
                    // ALLTRANS must match the sentinel checked in FilterLedger; choosing it
                    // restores the unfiltered list instead of filtering on a mode named "ALL
                    // TRANSACTIONS".
                    pays.Add(new KeyDescDetails { DataKey = ALLTRANS, DataDet = ALLTRANS });             // Add All Transactions to the List of Payment Modes
                    // Each distinct PAYMENTMODE in the loaded list becomes one picker entry after
                    // the ALL TRANSACTIONS entry, so the picker only offers modes that actually
                    // occur in the current date range.
                    pays.AddRange(MemLedger.GroupBy(t => t.PAYMENTMODE).Select(t => new KeyDescDetails { DataKey = t.Key, DataDet = t.Key }).ToList());    //Save paymode at DataDet, ADD PAYMODES Available in the Original List
                    PayModes.ReplaceRange(pays);                                                                                  //Copy PayMode to Observable Collection that is Binded in Picker Source

                    NoData = false;         //Data exists
                }
                else
                {
                    // NoData is also left false when the call throws, because the exception is
                    // swallowed before this branch is reached.
                    NoData = true;          //No Data Exists for the search
                }

            }
            catch (Exception ex)
            {

            }
            finally
            {
                // Resetting IsBusy in finally lets the next refresh or bill tap run even after a
                // failure.
                IsBusy = false;
            }

            return true;
        }

        /// <summary>
        /// Only MemberAllTransModel items are handled; any other command parameter does nothing.
        /// Shares IsBusy with the ledger load, so a bill cannot be opened while the list is
        /// loading.
        /// </summary>
        private async void ViewBillDetailButtonClicked(object obj)        //Popup To Show Detail when Clicked on Each Item
        {
            if (obj is MemberAllTransModel ledger)
            {

                if (IsBusy)
                    return;
                else
                {
                    if (!isConnection())
                    {                                               //Require Internet Connection
                        await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                        return;
                    }
                }

                try
                {
                    IsBusy = true;

                    // The total is reset first so a failed or empty fetch does not show the
                    // previous bill's amount.
                    TotBillAmount = " ₹ 0.00";

                    VoucherNo = ledger.VOUCHERNO;        //Display VoucherNo in the Popup Title

                    // TRANSTYPE is compared exactly, including case; any value other than "POS
                    // BILL" or "GUEST ENTRY" is treated as another bill.
                    if (ledger.TRANSTYPE == "POS BILL")
                    {
                        IsPosBill = true;
                    }
                    else if (ledger.TRANSTYPE == "GUEST ENTRY")
                    {
                        IsGuestBill = true;
                    }
                    else
                    {
                        IsOtherBill = true;
                    }

                    BillDetails.ReplaceRange(await App.ClubService.GetAllTransBillDetailApi(ledger.VOUCHERNO, ledger.TRANSTYPE, Mcode, UserId));     //Get List from Service

                    if (BillDetails != null && BillDetails.Count > 0)           //Items Exists for the Clicked Bill Item
                    {
                        // Sums AMOUNT over every line item. Example: lines of 120.5 and 79.5 give
                        // " ₹ 200.00".
                        double x = 0;
                        foreach (var b in BillDetails)
                        {
                            x = x + b.AMOUNT;
                        }
                        TotBillAmount = " ₹ " + string.Format("{0:0.00}", x);  //Set Label to Show Total and Format to 0.00
                        PopupBillDetail = true;                                  //Enable the Popup to Show PopUp BillDetail, Bind with the ListView
                    }
                    else
                    {
                        // An empty result hides the popup and shows an alert instead, so the popup
                        // never opens with no lines.
                        PopupBillDetail = false;            //Close Popup                  // No Data Exists in the BillsDetail
                        await Shell.Current.DisplayAlert("Alert", "Server is not reachable at time, or data doesn't exist!", "OK");
                    }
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

        private void CloseBillDetailPopup(object obj)        //Close BillDetailPopup (Called in X Button of the Popup in AllTransView)
        {
            PopupBillDetail = false;
        }

        /// <summary>
        /// Only full internet access counts as connected; constrained, local-only or unknown access
        /// states all return false.
        /// </summary>
        public bool isConnection()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                //No Internet Connection
                return false;
            }
            return true;
        }
    }

}
