/*
 * Drives a smart card ledger screen: it loads the member's cards, the chosen card's balance and
 * its ledger for a date range, and opens a bill detail popup for one ledger row. What a user may
 * see depends on the last two characters of their own card code. A code ending in "00" can view
 * any card returned for the member. Any other code sees only its own card, and choosing another
 * card gives a balance of "0" and an empty ledger. LoadEventsCommand does the first full load, and
 * LoadCardLedgerCommand reloads the balance and ledger for the current SelectedCardCode and dates.
 * All work is gated by IsBusy, and exceptions are caught and dropped, so a failed call leaves
 * whatever was set before it.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using CLUBAPP;
using CLUBAPP.Data;
using CLUBAPP.Models;
using CLUBAPP.Helpers;
using MvvmHelpers;
using CommunityToolkit.Maui;
using Microsoft.Maui.ApplicationModel.Communication;
using NLog;
using Newtonsoft.Json;
using System.Net.Http.Json;

namespace CLUBAPP.ViewModels
{
    /// <summary>
    /// UserCardCode comes from UserInfo and must hold at least two characters, because every load
    /// reads its last two with Substring. SelectedCardCode is the card whose balance and ledger are
    /// fetched; a view can change it before running LoadCardLedgerCommand.
    /// </summary>
    public class SmartCardLdgrViewModel : BaseViewModel
    {
        private bool _PopupBillDetail;
        private string _VoucherNo;
        private string _TotBillAmount;
        private bool _IsPosBill;
        private bool _IsGuestBill;
        private bool _IsOtherBilll;
        private bool _NoData;
        private string _UserName;
        private string _Mcode;
        private CardListModel _SelectedCard;
        private string _UserCardCode;
        private string _SelectedCardCode;
        private string _SmartBal;
        private DateTime _FromDate;
        private DateTime _ToDate;
        private DateTime _TodaysDate;
        private int _RechargeAmount;

        /// <summary>
        /// Each load fills these with ReplaceRange, which swaps the whole contents in one step, so
        /// bound lists refresh once per load rather than once per item.
        /// </summary>
        public ObservableRangeCollection<CardListModel> MemCards { get; } = new ObservableRangeCollection<CardListModel>();
        public ObservableRangeCollection<CardLedgerModel> CardLedger { get; } = new ObservableRangeCollection<CardLedgerModel>();
        public ObservableRangeCollection<AllTransBillDetail> BillDetails { get; } = new ObservableRangeCollection<AllTransBillDetail>();

        /// <summary>
        /// The default range runs from 1 April of the current April-to-March year up to today. In
        /// February (month 2 &lt; 4), FromDate becomes 1 April of the previous year. In May it
        /// becomes 1 April of this year.
        /// </summary>
        public SmartCardLdgrViewModel()
        {
            Title = "Smart Card Ledger";
            UserCardCode = UserInfo.GetCardCode();
            SelectedCardCode = UserCardCode;
            SmartBal = "0.00";
            TodaysDate = DateTime.Now.Date;
            ToDate = TodaysDate;
            Mcode = UserInfo.GetMcode();
            UserName = UserInfo.GetUserName();
            if (TodaysDate.Month < 4)
            {
                FromDate = new DateTime(TodaysDate.Year - 1, 4, 1);
            }
            else
            {
                FromDate = new DateTime(TodaysDate.Year, 4, 1);
            }
        }

        public bool PopupBillDetail
        {
            get { return _PopupBillDetail; }
            set { SetProperty(ref _PopupBillDetail, value); }
        }

        public string VoucherNo
        {
            get { return _VoucherNo; }
            set { SetProperty(ref _VoucherNo, value); }
        }

        public string TotBillAmount
        {
            get { return _TotBillAmount; }
            set { SetProperty(ref _TotBillAmount, value); }
        }

        /// <summary>
        /// IsPosBill, IsGuestBill and IsOtherBill act as one choice: setting any of them to true
        /// clears the other two. Setting one to false changes nothing else, so the nested setters
        /// stop after one step and never loop.
        /// </summary>
        public bool IsPosBill
        {
            get { return _IsPosBill; }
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
            get { return _IsGuestBill; }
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
            get { return _IsOtherBilll; }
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
            get { return _NoData; }
            set { SetProperty(ref _NoData, value); }
        }

        public string UserName
        {
            get { return _UserName; }
            set { SetProperty(ref _UserName, value); }
        }

        public string Mcode
        {
            get { return _Mcode; }
            set { SetProperty(ref _Mcode, value); }
        }

        public CardListModel SelectedCard
        {
            get { return _SelectedCard; }
            set { SetProperty(ref _SelectedCard, value); }
        }

        public string UserCardCode
        {
            get { return _UserCardCode; }
            set { SetProperty(ref _UserCardCode, value); }
        }

        public string SelectedCardCode
        {
            get { return _SelectedCardCode; }
            set { SetProperty(ref _SelectedCardCode, value); }
        }

        public string SmartBal
        {
            get { return _SmartBal; }
            set { SetProperty(ref _SmartBal, value); }
        }

        public DateTime FromDate
        {
            get { return _FromDate; }
            set { SetProperty(ref _FromDate, value); }
        }

        public DateTime ToDate
        {
            get { return _ToDate; }
            set { SetProperty(ref _ToDate, value); }
        }

        public DateTime TodaysDate
        {
            get { return _TodaysDate; }
            set { SetProperty(ref _TodaysDate, value); }
        }

        public int RechargeAmount
        {
            get { return _RechargeAmount; }
            set { SetProperty(ref _RechargeAmount, value); }
        }

        ICommand loadEventsCommand;
        /// <summary>
        /// The bool command parameter is ignored. The command is built on first access and then
        /// reused.
        /// </summary>
        public ICommand LoadEventsCommand => loadEventsCommand ?? (loadEventsCommand = new Command<bool>(async (f) => await ExecuteLoadCardDetails()));

        ICommand loadCardLedgerCommand;
        public ICommand LoadCardLedgerCommand => loadCardLedgerCommand ?? (loadCardLedgerCommand = new Command<bool>(async (f) => await ExecuteLoadCardLedgerAsync()));

        Command viewBillDetailCommand;
        /// <summary>
        /// The command parameter must be the tapped CardLedgerModel; any other object makes the
        /// handler do nothing.
        /// </summary>
        public Command ViewBillDetailCommand => viewBillDetailCommand ?? (viewBillDetailCommand = new Command(ViewBillDetailButtonClicked));

        Command popupBillDetailCloseCommand;
        public Command PopupBillDetailCloseCommand => popupBillDetailCloseCommand ?? (popupBillDetailCloseCommand = new Command(CloseBillDetailPopup));

        /// <summary>
        /// Returns the cards the current user may pick from. For a code ending in "00", the loop
        /// sets SelectedCard to the user's own card when it is in the list, and that card is then
        /// moved to index 0. For other codes, the list is cut down to entries whose CardCode equals
        /// UserCardCode exactly. For example, "…01" keeps one card, or none if the service does not
        /// return it.
        /// </summary>
        private async Task<List<CardListModel>> GetCardList()
        {
            var SubCode = UserCardCode.Substring(UserCardCode.Length - 2);
            var r = await App.ClubService.GetMemberCardList(Mcode);
            if (SubCode == "00")
            {
                foreach (var m in r)
                {
                    if (m.CardCode == UserCardCode)
                    {
                        SelectedCard = m;
                        break;
                    }
                }
                if (SelectedCard != null && !string.IsNullOrEmpty(SelectedCard.CardCode))
                {
                    r.Remove(SelectedCard);
                    r.Insert(0, SelectedCard);
                }
            }
            else
            {
                if (r.Count > 0)
                {
                    r.RemoveAll(x => x.CardCode != UserCardCode);
                }
            }
            return r;
        }

        /// <summary>
        /// Runs the first load in this order: card list, matching SelectedCard, balance and ledger,
        /// then the server's date. Returns false only when IsBusy is already set or there is no
        /// Internet, and shows an alert in the second case. It returns true even when an exception
        /// was swallowed part way through.
        /// </summary>
        async Task<bool> ExecuteLoadCardDetails(bool force = false)
        {
            if (IsBusy) return false;
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                return false;
            }
            try
            {
                IsBusy = true;
                MemCards.ReplaceRange(await GetCardList());
                if (MemCards != null && MemCards.Count > 0)
                {
                    // The match ignores case and surrounding spaces, so " ab01" matches "AB01".
                    // With no match, SelectedCard becomes null.
                    SelectedCard = MemCards.FirstOrDefault(X => X.CardCode.Trim().ToUpper() == SelectedCardCode.Trim().ToUpper());
                }
                // This is the same access rule as GetCardList. A "00" code may load any selected
                // card, while other codes get real data only for their own card.
                if (UserCardCode.Substring(UserCardCode.Length - 2) == "00")
                {
                    // The balance is shown as the DataDet string from the service. Both ledger
                    // dates are sent as yyyy-MM-dd.
                    SmartBal = (await App.ClubService.GetSmartBal(SelectedCardCode)).DataDet;
                    CardLedger.ReplaceRange(await App.ClubService.GetMemberCardLedger(SelectedCardCode, FromDate.ToString("yyyy-MM-dd"), ToDate.ToString("yyyy-MM-dd")));
                }
                else
                {
                    if (SelectedCardCode == UserCardCode)
                    {
                        var SmartCmd = await App.ClubService.GetSmartBal(SelectedCardCode);
                        SmartBal = SmartCmd.DataDet;
                        CardLedger.ReplaceRange(await App.ClubService.GetMemberCardLedger(SelectedCardCode, FromDate.ToString("yyyy-MM-dd"), ToDate.ToString("yyyy-MM-dd")));
                    }
                    else
                    {
                        SmartBal = "0";
                        CardLedger.Clear();
                    }
                }
                // Only TodaysDate is replaced by the server date. FromDate and ToDate keep the
                // values they had, so the current query range does not move.
                TodaysDate = await App.ClubService.GetServerDate();
            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;
            }
            return true;
        }

        /// <summary>
        /// Reloads the balance and ledger for SelectedCardCode and the FromDate–ToDate range, using
        /// the same access rule as the first load. Without Internet it returns false quietly, with
        /// no alert.
        /// </summary>
        async Task<bool> ExecuteLoadCardLedgerAsync(bool force = false)
        {
            if (IsBusy) return false;
            if (!isConnection()) return false;
            try
            {
                // NoData is cleared before the calls start. If one of them throws, it stays false
                // even though nothing new was shown.
                NoData = false;
                IsBusy = true;
                if (UserCardCode.Substring(UserCardCode.Length - 2) == "00")
                {
                    SmartBal = (await App.ClubService.GetSmartBal(SelectedCardCode)).DataDet;
                    CardLedger.ReplaceRange(await App.ClubService.GetMemberCardLedger(SelectedCardCode, FromDate.ToString("yyyy-MM-dd"), ToDate.ToString("yyyy-MM-dd")));
                }
                else
                {
                    if (SelectedCardCode == UserCardCode)
                    {
                        var SmartCmd = await App.ClubService.GetSmartBal(SelectedCardCode);
                        SmartBal = SmartCmd.DataDet;
                        CardLedger.ReplaceRange(await App.ClubService.GetMemberCardLedger(SelectedCardCode, FromDate.ToString("yyyy-MM-dd"), ToDate.ToString("yyyy-MM-dd")));
                    }
                    else
                    {
                        SmartBal = "0";
                        CardLedger.Clear();
                    }
                }
                // NoData is true only after a load that finished with an empty ledger, including
                // the case where a non-"00" user picked another member's card.
                if (CardLedger != null && CardLedger.Count > 0)
                {
                    NoData = false;
                }
                else
                {
                    NoData = true;
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;
            }
            return true;
        }

        /// <summary>
        /// The handler is async void because a Command invokes it directly. Nothing awaits it, and
        /// its errors are caught inside.
        /// </summary>
        private async void ViewBillDetailButtonClicked(object obj)
        {
            var CardLdgr = obj as CardLedgerModel;
            if (CardLdgr != null)
            {
                if (IsBusy) return;
                if (!isConnection())
                {
                    await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                    return;
                }
                try
                {
                    IsBusy = true;
                    // The total is reset first, so a failed lookup never shows the previous bill's
                    // amount.
                    TotBillAmount = " \u20b9 " + "0.00";
                    VoucherNo = CardLdgr.TransNo;
                    var strBillType = string.Empty;
                    var TransDate = CardLdgr.TransDate;
                    var _Remarks = CardLdgr.Remarks;
                    // The bill type is taken from the trimmed, lower-cased Remarks, and the checks
                    // run in order. Text containing "bill" gives POS BILL, so " Bar Bill " and
                    // even "opl bill" land there. Exactly "opl" gives OPL. Any other non-empty
                    // text gives OTHER. OPL also sets IsOtherBill, not IsPosBill.
                    if (_Remarks != null && !string.IsNullOrEmpty(_Remarks))
                    {
                        if (_Remarks.Trim().ToLower().Contains("bill"))
                        {
                            IsPosBill = true;
                            strBillType = "POS BILL";
                        }
                        else if (_Remarks.Trim().ToLower() == "opl")
                        {
                            IsOtherBill = true;
                            strBillType = "OPL";
                        }
                        else
                        {
                            IsOtherBill = true;
                            strBillType = "OTHER";
                        }
                    }
                    // With null or empty Remarks no type is chosen, and the popup is closed
                    // without any server call.
                    if (!string.IsNullOrEmpty(strBillType))
                    {
                        if (strBillType == "POS BILL" || strBillType == "OPL")
                        {
                            // POS and OPL bills are fetched from the server. The total is the sum
                            // of AMOUNT over the returned lines.
                            BillDetails.ReplaceRange(await App.ClubService.GetAllTransBillDetailApi(VoucherNo, strBillType, Mcode, UserCardCode));
                            if (BillDetails != null && BillDetails.Count > 0)
                            {
                                double DBAmount = 0;
                                foreach (AllTransBillDetail obj1 in BillDetails)
                                {
                                    DBAmount = DBAmount + obj1.AMOUNT;
                                }
                                TotBillAmount = " \u20b9 " + string.Format("{0:0.00}", DBAmount);
                                PopupBillDetail = true;
                            }
                            else
                            {
                                PopupBillDetail = false;
                                // An empty server result for a POS or OPL bill shows an alert
                                // instead of an empty popup.
                                await Shell.Current.DisplayAlert("Alert", "Server is not reachable at time, or data doesn't exist!", "OK");
                            }
                        }
                        else if (strBillType == "OTHER")
                        {
                            // An OTHER entry has no server detail, so a single detail line is
                            // built from the ledger row itself. The sign is dropped: an Amount of
                            // -250 is shown as 250, with a total of " ₹ 250.00".
                            var dtBill1 = new AllTransBillDetail();
                            dtBill1.BILLDETAILS = VoucherNo;
                            dtBill1.AMOUNT = Math.Abs(CardLdgr.Amount);
                            dtBill1.DESC = _Remarks;
                            dtBill1.UOM = "";
                            dtBill1.QTY = 1;
                            BillDetails.Clear();
                            BillDetails.Replace(dtBill1);
                            TotBillAmount = " \u20b9 " + string.Format("{0:0.00}", dtBill1.AMOUNT);
                            PopupBillDetail = true;
                        }
                    }
                    else
                    {
                        PopupBillDetail = false;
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

        /// <summary>
        /// Only hides the popup. BillDetails, VoucherNo and TotBillAmount stay as they are until
        /// the next row is opened.
        /// </summary>
        private void CloseBillDetailPopup(object obj)
        {
            PopupBillDetail = false;
        }

        /// <summary>
        /// Returns true only for full NetworkAccess.Internet. Local-only or constrained access
        /// counts as offline.
        /// </summary>
        public bool isConnection()
        {
            NetworkAccess accessType = Microsoft.Maui.Networking.Connectivity.NetworkAccess;
            if (accessType != NetworkAccess.Internet)
                return false;
            return true;
        }
    }
}
