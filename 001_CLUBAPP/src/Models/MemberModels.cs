/*
 * Holds member card and account data as plain properties that Newtonsoft.Json can map. Properties
 * marked [JsonIgnore] derive display text, arrow image file names and flags from that data and are
 * left out of serialization. The ledger classes net debit against credit to pick an arrow and a Dr
 * or Cr label, each with its own small variant of the rule. MemberLedgerCsc lazily parses its
 * comma-separated OPTIONALAMT text into MemOptionalAmts items. Both of those classes raise
 * PropertyChanged for their selection state. Derived getters wrap their logic in try blocks and
 * fall back to a fixed value rather than throw.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;

namespace CLUBAPP.Models
{
    /// <summary>
    /// One card entry. Balance is held as a string and is never parsed or formatted here.
    /// </summary>
    public class CardListModel
    {
        public string CardCode { get; set; }

        public string SubCode { get; set; }

        public string Name { get; set; }

        public string Relation { get; set; }

        public string Balance { get; set; }

        public string MCode { get; set; }

        /// <summary>
        /// Card code with the name appended in brackets when Name has text. For example, CardCode
        /// "A12" and Name "Guest" give "A12 [Guest]", while a null or empty Name gives just "A12".
        /// </summary>
        [JsonIgnore]
        public string CombinedName
        {
            get
            {
                try
                {
                    if (Name != null && !string.IsNullOrEmpty(Name))
                    {
                        return CardCode + " [" + Name + "]";
                    }
                    else
                    {
                        return CardCode;
                    }
                }
                catch { }
                return null;
            }
        }
    }

    /// <summary>
    /// One card transaction. The display properties below read only Amount, never DrAmount or
    /// CrAmount, so Amount's sign alone decides direction: negative means debit, while zero or
    /// positive means credit.
    /// </summary>
    public class CardLedgerModel
    {
        public string CardCode { get; set; }

        public string TransDate { get; set; }

        public string TransNo { get; set; }

        public string Remarks { get; set; }

        public double DrAmount { get; set; }

        public double CrAmount { get; set; }

        public double Amount { get; set; }

        public double Balance { get; set; }

        public int Priority { get; set; }

        /// <summary>
        /// Transaction number with the remarks appended in brackets when Remarks has text. For
        /// example, "T9" with "Top-up" gives "T9 [Top-up]"; otherwise it is TransNo alone.
        /// </summary>
        [JsonIgnore]
        public string CombinedTransNo
        {
            get
            {
                try
                {
                    if (Remarks != null && !string.IsNullOrEmpty(Remarks))
                    {
                        return TransNo + " [" + Remarks + "]";
                    }
                    else
                    {
                        return TransNo;
                    }
                }
                catch { }
                return null;
            }
        }

        /// <summary>
        /// Up arrow for a negative Amount and down arrow otherwise, so a zero amount shows the down
        /// arrow.
        /// </summary>
        [JsonIgnore]
        public string TransImage
        {
            get
            {
                try
                {
                    if (Amount < 0)
                    {
                        return "ic_uparrow.png";
                    }
                    else
                    {
                        return "ic_downarrow.png";
                    }
                }
                catch { }
                return "ic_uparrow.png";
            }
        }
        /// <summary>
        /// Signed rupee text built with the default double-to-string conversion, so there are no
        /// fixed decimals. Amount -250.5 gives "- ₹ 250.5", 100 gives "+ ₹ 100" and 0 gives "+ ₹
        /// 0".
        /// </summary>
        [JsonIgnore]
        public string DispAmountString
        {
            get
            {
                try
                {
                    if (Amount < 0)
                    {
                        return "- ₹ " + Math.Abs(Amount);
                    }
                    else
                    {
                        return "+ ₹ " + Amount;
                    }
                }
                catch { }
                return "+ ₹ ";
            }
        }
        /// <summary>
        /// Debit or credit caption chosen by the sign of Amount, split at zero in the same way as
        /// TransImage.
        /// </summary>
        [JsonIgnore]
        public string DetailTextString
        {
            get
            {
                try
                {
                    if (Amount < 0)
                    {
                        return "Debited from Smart Card";
                    }
                    else
                    {
                        return "Credited to Smart Card";
                    }
                }
                catch { }
                return " ";
            }
        }
    }

    /// <summary>
    /// One voucher line with separate debit and credit columns. The derived properties net the two
    /// amounts when both are positive.
    /// </summary>
    public class MemberLedger
    {
        public int AUTOID { get; set; }

        public string VOUCHERNO { get; set; }

        public DateTime VOUCHERDATE { get; set; }

        public string DESCRIPTION { get; set; }

        public string SLCODE { get; set; }

        public double DRAMOUNT { get; set; }

        public double CRAMOUNT { get; set; }

        public double BALANCE { get; set; }

        public string MNAME { get; set; }

        public DateTime FROMDATE { get; set; }

        public DateTime TODATE { get; set; }

        public string MonthBillUrl { get; set; }

        public string ModeOfPayment { get; set; }

        public string BillType { get; set; }

        /// <summary>
        /// With both amounts positive, the up arrow shows when debit exceeds credit and the down
        /// arrow when credit is larger or equal. With only debit positive it is the up arrow. Every
        /// other case gets the down arrow, including both amounts zero.
        /// </summary>
        [JsonIgnore]
        public string TransImage
        {
            get
            {
                try
                {
                    if (DRAMOUNT > 0 && CRAMOUNT > 0)
                    {
                        if (DRAMOUNT - CRAMOUNT > 0)
                        {
                            return "ic_uparrow.png";
                        }
                        else
                        {
                            return "ic_downarrow.png";
                        }
                    }
                    else if (DRAMOUNT > 0)
                    {
                        return "ic_uparrow.png";
                    }
                    else
                    {
                        return "ic_downarrow.png";
                    }
                }
                catch { }
                return "ic_uparrow.png";
            }
        }
        /// <summary>
        /// Two-decimal amount with a Dr or Cr suffix, following the same branches as TransImage.
        /// Debit 100 with credit 40 gives "60.00 Dr", debit 40 with credit 100 gives "60.00 Cr",
        /// debit 150 alone gives "150.00 Dr", and equal positive amounts or both zero give "0.00
        /// Cr".
        /// </summary>
        [JsonIgnore]
        public string DispAmountString
        {
            get
            {
                try
                {
                    if (DRAMOUNT > 0 && CRAMOUNT > 0)
                    {
                        double mAmt = DRAMOUNT - CRAMOUNT;
                        if (mAmt > 0)
                        {
                            return string.Format("{0:0.00}", Math.Abs(mAmt)) + " Dr";
                        }
                        else
                        {
                            return string.Format("{0:0.00}", Math.Abs(mAmt)) + " Cr";
                        }
                    }
                    else if (DRAMOUNT > 0)
                    {
                        return string.Format("{0:0.00}", Math.Abs(DRAMOUNT)) + " Dr";
                    }
                    else
                    {
                        return string.Format("{0:0.00}", Math.Abs(CRAMOUNT)) + " Cr";
                    }
                }
                catch { }
                return " ";
            }
        }
        /// <summary>
        /// Voucher date as day, abbreviated month name and four-digit year. No format provider is
        /// passed, so the month text follows the current culture.
        /// </summary>
        [JsonIgnore]
        public string DispVoucherDate
        {
            get
            {
                try
                {
                    if (VOUCHERDATE != null)
                    {
                        return VOUCHERDATE.ToString("dd-MMM-yyyy");
                    }
                }
                catch { }
                return " ";
            }
        }
        /// <summary>
        /// Description text, or "NA" when it is null or empty, so a bound label never shows blank.
        /// </summary>
        [JsonIgnore]
        public string DetailTextString
        {
            get
            {
                try
                {
                    if (!string.IsNullOrEmpty(DESCRIPTION))
                    {
                        return DESCRIPTION;
                    }
                    else
                    {
                        return "NA";
                    }
                }
                catch { }
                return "NA";
            }
        }


    }
    /// <summary>
    /// One selectable optional amount. Only IsOptionalAmtSelected raises PropertyChanged, so a view
    /// bound to OPTIONALAMT is not told when that value changes.
    /// </summary>
    public class MemOptionalAmts : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field; assign through the property so that listeners are notified.
        /// </summary>
        bool isOptionalAmtSelected = false;
        public bool IsOptionalAmtSelected
        {
            get
            {
                return isOptionalAmtSelected;
            }
            set
            {
                isOptionalAmtSelected = value;
                NotifyPropertyChanged(nameof(IsOptionalAmtSelected));
            }
        }

        /// <summary>
        /// Holds one parsed entry of MemberLedgerCsc.OPTIONALAMT when the item is built by
        /// GetOptionalAmounts.
        /// </summary>
        public double OPTIONALAMT { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name. The null-conditional call makes this do
        /// nothing when no handler is attached.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
    /// <summary>
    /// Ledger line used for bill payment selection. Besides the netted display values, it carries
    /// an outstanding amount, a voucher type and a comma-separated list of optional amounts. Only
    /// IsBillAmtSelected and OptionalAmounts notify listeners; the data fields are plain
    /// auto-properties.
    /// </summary>
    public class MemberLedgerCsc :INotifyPropertyChanged
    {
        public string VOUCHERNO { get; set; }

        public string VOUCHERTYPE { get; set; }

        public DateTime VOUCHERDATE { get; set; }

        public string DESCRIPTION { get; set; }

        public string SLCODE { get; set; }

        public double DRAMOUNT { get; set; }

        /// <summary>
        /// Comma-separated numbers kept as text. GetOptionalAmounts parses them into
        /// OptionalAmounts.
        /// </summary>
        public string OPTIONALAMT { get; set; }

        public double CRAMOUNT { get; set; }

        public double BALANCE { get; set; }

        /// <summary>
        /// Compared against zero by IsPaymentDue and not used by any display string.
        /// </summary>
        public double OUTSTANDING { get; set; }

        public DateTime FROMDATE { get; set; }

        public DateTime TODATE { get; set; }

        public string MonthBillUrl { get; set; }

        public string ModeOfPayment { get; set; }

        public string BillType { get; set; }

        /// <summary>
        /// Same rule as the ledger arrow: with both amounts positive, the down arrow covers credit
        /// greater than or equal to debit.
        /// </summary>
        [JsonIgnore]
        public string TransImage
        {
            get
            {
                try
                {
                    if (DRAMOUNT > 0 && CRAMOUNT > 0)
                    {
                        if (DRAMOUNT - CRAMOUNT > 0)
                        {
                            return "ic_uparrow.png";
                        }
                        else
                        {
                            return "ic_downarrow.png";
                        }
                    }
                    else if (DRAMOUNT > 0)
                    {
                        return "ic_uparrow.png";
                    }
                    else
                    {
                        return "ic_downarrow.png";
                    }
                }
                catch { }
                return "ic_uparrow.png";
            }
        }
        /// <summary>
        /// Netted two-decimal Dr or Cr text. For example, debit 500 with credit 120 gives "380.00
        /// Dr", and a credit of 75 alone gives "75.00 Cr".
        /// </summary>
        [JsonIgnore]
        public string DispAmountString
        {
            get
            {
                try
                {
                    if (DRAMOUNT > 0 && CRAMOUNT > 0)
                    {
                        double mAmt = DRAMOUNT - CRAMOUNT;
                        if (mAmt > 0)
                        {
                            return string.Format("{0:0.00}", Math.Abs(mAmt)) + " Dr";
                        }
                        else
                        {
                            return string.Format("{0:0.00}", Math.Abs(mAmt)) + " Cr";
                        }
                    }
                    else if (DRAMOUNT > 0)
                    {
                        return string.Format("{0:0.00}", Math.Abs(DRAMOUNT)) + " Dr";
                    }
                    else
                    {
                        return string.Format("{0:0.00}", Math.Abs(CRAMOUNT)) + " Cr";
                    }
                }
                catch { }
                return " ";
            }
        }
        [JsonIgnore]
        public string DispVoucherDate
        {
            get
            {
                try
                {
                    if (VOUCHERDATE != null)
                    {
                        return VOUCHERDATE.ToString("dd-MMM-yyyy");
                    }
                }
                catch { }
                return " ";
            }
        }
        [JsonIgnore]
        public string DetailTextString
        {
            get
            {
                try
                {
                    if (!string.IsNullOrEmpty(DESCRIPTION))
                    {
                        return DESCRIPTION;
                    }
                    else
                    {
                        return "NA";
                    }
                }
                catch { }
                return "NA";
            }
        }
        /// <summary>
        /// True only when both the debit and the outstanding amount are positive. A line whose
        /// OUTSTANDING is 0 is not due, whatever its debit.
        /// </summary>
        [JsonIgnore]
        public bool IsPaymentDue
        {
            get
            {
                try
                {                   
                    if (DRAMOUNT > 0 && OUTSTANDING > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch { }
                return false;
            }
        }

        /// <summary>
        /// True whenever OPTIONALAMT holds any text, even if none of its entries parse.
        /// OptionalAmounts can therefore be empty while this is true.
        /// </summary>
        [JsonIgnore]
        public bool IsOptionalAmount
        {
            get
            {
                try
                {
                    if (!string.IsNullOrEmpty(OPTIONALAMT))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch { }
                return false;
            }
        }

        /// <summary>
        /// True for voucher types "CBIL" or "SBIL", compared after trimming and upper-casing, so "
        /// cbil " also matches. A null VOUCHERTYPE throws inside the try block and yields false.
        /// </summary>
        [JsonIgnore]
        public bool IsNotMandatoryBill
        {
            get
            {
                try
                {
                    if (VOUCHERTYPE.Trim().ToUpper() == "CBIL" || VOUCHERTYPE.Trim().ToUpper() == "SBIL")
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch { }
                return false;
            }
        }
        /// <summary>
        /// Selection state for the whole bill line. It starts unselected and is not serialized.
        /// </summary>
        bool isBillAmtSelected = false;
        [JsonIgnore]
        public bool IsBillAmtSelected
        {
            get
            {
                return isBillAmtSelected;
            }
            set
            {
                isBillAmtSelected = value;
                NotifyPropertyChanged(nameof(IsBillAmtSelected));
            }
        }

        /// <summary>
        /// Cache behind OptionalAmounts; null means the list has not been built yet.
        /// </summary>
        List<MemOptionalAmts> optionalAmounts;

        /// <summary>
        /// Built from OPTIONALAMT on first read and then cached. Later changes to OPTIONALAMT are
        /// not reflected until this property is set to null. The first build raises no
        /// PropertyChanged; only the setter notifies.
        /// </summary>
        [JsonIgnore]
        public List<MemOptionalAmts> OptionalAmounts
        {
            get
            {
                return optionalAmounts ?? (optionalAmounts = GetOptionalAmounts());
            }
            set
            {
                optionalAmounts = value;
                NotifyPropertyChanged(nameof(OptionalAmounts));
            }
        }

        private List<MemOptionalAmts> GetOptionalAmounts()
        {
            List<MemOptionalAmts> mamts = new List<MemOptionalAmts>();
            try
            {
                if (!string.IsNullOrEmpty(OPTIONALAMT))
                {
                    string[] mElems = OPTIONALAMT.Split(',');
                    if (mElems.Length > 0)
                    {
                        for (int m = 0; m < mElems.Length; m++)
                        {
                            try
                            {
                                mamts.Add(new MemOptionalAmts() { IsOptionalAmtSelected = true, OPTIONALAMT = Convert.ToDouble(mElems[m]) });
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }
            return mamts;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
    /// <summary>
    /// One item row of a bill, with no derived values.
    /// </summary>
    public class BillDetail
    {
        public string BILLDETAILS { get; set; }

        public string ITEMDESC { get; set; }

        public string UOM { get; set; }

        public double QTY { get; set; }

        public double AMOUNT { get; set; }
    }

    /// <summary>
    /// One row of a transaction list. Its display rules differ from MemberLedger: equal debit and
    /// credit get the up arrow, amounts are not fixed to two decimals, and the detail text comes
    /// from PAYMENTMODE.
    /// </summary>
    public class MemberAllTransModel
    {
        public int ROWID { get; set; }      

        public string VOUCHERNO { get; set; }

        public DateTime VOUCHERDATE { get; set; }

        public string DESCRIPTION { get; set; }

        public string SLCODE { get; set; }

        public double DRAMOUNT { get; set; }

        public double CRAMOUNT { get; set; }

        public string ACCOUNTCODE { get; set; }

        public string PAYMENTMODE { get; set; }

        public string TRANSTYPE { get; set; }

        public string UDF1 { get; set; }

        public string UDF2 { get; set; }

        public string UDF3 { get; set; }
        public string UDF4 { get; set; }

        public string UDF5 { get; set; }


        /// <summary>
        /// The comparison here is &gt;=, so equal positive debit and credit give the up arrow,
        /// although DispAmountString labels that case Cr.
        /// </summary>
        [JsonIgnore]
        public string TransImage
        {
            get
            {
                try
                {
                    if (DRAMOUNT > 0 && CRAMOUNT > 0)
                    {
                        if (DRAMOUNT - CRAMOUNT >= 0)
                        {
                            return "ic_uparrow.png";
                        }
                        else
                        {
                            return "ic_downarrow.png";
                        }
                    }
                    else if (DRAMOUNT > 0)
                    {
                        return "ic_uparrow.png";
                    }
                    else
                    {
                        return "ic_downarrow.png";
                    }
                }
                catch { }
                return "ic_uparrow.png";
            }
        }
        /// <summary>
        /// Uses the default double-to-string text, and only the netted case gets the rupee prefix.
        /// Debit 100 with credit 40 gives "₹ 60 Dr", debit 75.5 alone gives "75.5 Dr", and credit
        /// 20 alone gives "20 Cr".
        /// </summary>
        [JsonIgnore]
        public string DispAmountString
        {
            get
            {
                try
                {
                    if (DRAMOUNT > 0 && CRAMOUNT > 0)
                    {
                        double mAmt = DRAMOUNT - CRAMOUNT;
                        if (mAmt > 0)
                        {
                            return "₹ " + Math.Abs(mAmt) + " Dr";
                        }
                        else
                        {
                            return "₹ " + Math.Abs(mAmt) + " Cr";
                        }
                    }
                    else if (DRAMOUNT > 0)
                    {
                        return Math.Abs(DRAMOUNT) + " Dr";
                    }
                    else
                    {
                        return Math.Abs(CRAMOUNT) + " Cr";
                    }
                }
                catch { }
                return " ";
            }
        }
        [JsonIgnore]
        public string DispVoucherDate
        {
            get
            {
                try
                {
                    if (VOUCHERDATE != null)
                    {
                        return VOUCHERDATE.ToString("dd-MMM-yyyy");
                    }
                }
                catch { }
                return " ";
            }
        }
        /// <summary>
        /// Shows the payment mode instead of DESCRIPTION, or "NA" when it is null or empty.
        /// </summary>
        [JsonIgnore]
        public string DetailTextString
        {
            get
            {
                try
                {
                    if (!string.IsNullOrEmpty(PAYMENTMODE))
                    {
                        return PAYMENTMODE;
                    }
                    else
                    {
                        return "NA";
                    }
                }
                catch { }
                return "NA";
            }
        }


    }
    /// <summary>
    /// Item row of a transaction's bill, with five extra free-text fields.
    /// </summary>
    public class AllTransBillDetail
    {
        public string BILLDETAILS { get; set; }

        public string DESC { get; set; }

        public string UOM { get; set; }

        public double QTY { get; set; }

        public double AMOUNT { get; set; }

        public string UDF1 { get; set; }

        public string UDF2 { get; set; }

        public string UDF3 { get; set; }

        public string UDF4 { get; set; }

        public string UDF5 { get; set; }

        /// <summary>
        /// Two-decimal rupee text for a positive AMOUNT, so 12.5 gives "₹ 12.50". Zero and negative
        /// amounts both show "₹ 0.00".
        /// </summary>
        [JsonIgnore]
        public string DispAmountString
        {
            get
            {
                try
                {
                    if (AMOUNT > 0)
                    {
                        return "₹ " + String.Format("{0:0.00}", AMOUNT);
                    }
                    else
                    {
                        return "₹ 0.00";
                    }
                }
                catch { }
                return "₹ 0.00";
            }
        }

        /// <summary>
        /// Plain settable text with no link to AMOUNT. It holds only what callers assign and is
        /// excluded from JSON.
        /// </summary>
        [JsonIgnore]
        public string AmountString { get; set; }
    }
}
