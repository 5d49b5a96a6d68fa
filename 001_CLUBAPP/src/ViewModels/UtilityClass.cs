/*
 * Computes the total tax for a booking from a list of tax rows. It writes each row's own amount
 * back into the list and returns the sum rounded to two decimals. Every percentage is taken of the
 * first row's Rate plus the amounts of earlier levels. This compounding only runs within a stretch
 * of consecutive rows that share a TaxCode, so later TaxOn levels build on earlier ones. A CIGCESS
 * row adds its TaxPerCentage as a fixed amount.
 */
using CLUBAPP.Models;

namespace CLUBAPP.ViewModels
{
    public static class UtilityClass
    {
        /// <summary>
        /// The list needs at least one row: lsttaxdet[0] throws ArgumentOutOfRangeException on an
        /// empty list. The list is changed in place, because each handled row gets its TaxAmount
        /// set.
        /// </summary>
        public static double GetTaxOnAmount(List<TableBookingTax> lsttaxdet)
        {
            double TaxDue = 0;
            // The first row's Rate is the base for every row, whatever Rate the later rows carry.
            Double taxableamt = lsttaxdet[0].Rate;
            string lastTaxcode = string.Empty;
            double taxamt, sumIGST, sumIGST1, p2, taxamtdue, remgstamt1, remgstamt2, remgstamt3, remgstamt4, remgstamt5, remgstamt6, remgstamt7, remgstamt8, remgstamt9, remgstamt10, remgstamt11, sumIGST3, p1;
            taxamt = 0; sumIGST = 0; sumIGST1 = 0; p2 = 0; taxamtdue = 0; remgstamt1 = 0; remgstamt2 = 0; remgstamt3 = 0; remgstamt4 = 0; remgstamt5 = 0; remgstamt6 = 0; remgstamt7 = 0; remgstamt8 = 0; remgstamt9 = 0; remgstamt10 = 0; remgstamt11 = 0; sumIGST3 = 0; p1 = 0;
            for (int i = 0; i < lsttaxdet.Count; i++)
            {
                // A TaxCode that differs from the previous row's resets all running sums.
                // Compounding therefore happens only among consecutive rows with the same code,
                // and a code interrupted by another one starts over from zero. This comparison is
                // case-sensitive, unlike the CIGCESS test below.
                if (lsttaxdet[i].TaxCode != lastTaxcode)
                {
                    lastTaxcode = lsttaxdet[i].TaxCode;
                    taxamt = 0; sumIGST = 0; sumIGST1 = 0; p2 = 0; taxamtdue = 0; remgstamt1 = 0; remgstamt2 = 0; remgstamt3 = 0; remgstamt4 = 0; remgstamt5 = 0; remgstamt6 = 0; remgstamt7 = 0; remgstamt8 = 0; remgstamt9 = 0; remgstamt10 = 0; remgstamt11 = 0; sumIGST3 = 0; p1 = 0;
                }
                if (lsttaxdet[i].TaxCode.ToUpper() == "CIGCESS")
                {
                    // For a cess row, TaxPerCentage is used as the amount itself, not as a
                    // percentage of the base.
                    taxamtdue = (lsttaxdet[i].TaxPerCentage);
                    lsttaxdet[i].TaxAmount = taxamtdue;
                    TaxDue += taxamtdue;
                }
                else
                {
                    // Each level adds its result to its own remgstamt bucket, and each later
                    // level's base is the Rate plus all earlier buckets. Example: with Rate 100, a
                    // "0" row at 9% gives 9, and a "0A" row of the same code at 10% then gives
                    // (9+100)*10/100 = 10.9, for a total of 19.9. A TaxOn value not listed here
                    // adds nothing and leaves that row's TaxAmount as it was.
                    switch (lsttaxdet[i].TaxOn)
                    {
                        case "0":
                            taxamt = taxableamt * lsttaxdet[i].TaxPerCentage / 100;
                            lsttaxdet[i].TaxAmount = taxamt;
                            remgstamt1 += taxamt;
                            TaxDue += taxamt;
                            break;
                        case "0A":
                            sumIGST = (remgstamt1 + taxableamt) * lsttaxdet[i].TaxPerCentage / 100;
                            lsttaxdet[i].TaxAmount = sumIGST;
                            remgstamt2 += sumIGST;
                            TaxDue += sumIGST;
                            break;
                        case "0B":
                            sumIGST1 = (remgstamt1 + remgstamt2 + taxableamt) * lsttaxdet[i].TaxPerCentage / 100;
                            lsttaxdet[i].TaxAmount = sumIGST1;
                            remgstamt3 += sumIGST1;
                            TaxDue += sumIGST1;
                            break;
                        // The "1" series builds on every "0"-series amount, and the "2" series
                        // extends the same chain in turn.
                        case "1":
                            p1 = (remgstamt1 + remgstamt2 + remgstamt3 + taxableamt) * lsttaxdet[i].TaxPerCentage / 100;
                            lsttaxdet[i].TaxAmount = p1;
                            remgstamt4 += p1;
                            TaxDue += p1;
                            break;
                        case "1A":
                            taxamt = (remgstamt1 + remgstamt2 + remgstamt3 + remgstamt4 + taxableamt) * lsttaxdet[i].TaxPerCentage / 100;
                            lsttaxdet[i].TaxAmount = taxamt;
                            remgstamt5 += taxamt;
                            TaxDue += taxamt;
                            break;
                        case "1B":
                            sumIGST = (remgstamt1 + remgstamt2 + remgstamt3 + remgstamt4 + taxableamt + remgstamt5) * lsttaxdet[i].TaxPerCentage / 100;
                            lsttaxdet[i].TaxAmount = sumIGST;
                            remgstamt6 += sumIGST;
                            TaxDue += sumIGST;
                            break;
                        case "2":
                            sumIGST3 = (remgstamt1 + remgstamt2 + remgstamt3 + remgstamt4 + taxableamt + remgstamt5 + remgstamt6) * lsttaxdet[i].TaxPerCentage / 100;
                            lsttaxdet[i].TaxAmount = sumIGST3;
                            remgstamt7 += sumIGST3;
                            TaxDue += sumIGST3;
                            break;
                        case "2A":
                            sumIGST1 = (remgstamt1 + remgstamt2 + remgstamt3 + remgstamt4 + taxableamt + remgstamt5 + remgstamt6 + remgstamt7) * lsttaxdet[i].TaxPerCentage / 100;
                            lsttaxdet[i].TaxAmount = sumIGST1;
                            remgstamt8 += sumIGST1;
                            TaxDue += sumIGST1;
                            break;
                        case "2B":
                            p2 = (remgstamt1 + remgstamt2 + remgstamt3 + remgstamt4 + taxableamt + remgstamt5 + remgstamt6 + remgstamt7 + remgstamt8) * lsttaxdet[i].TaxPerCentage / 100;
                            lsttaxdet[i].TaxAmount = p2;
                            remgstamt9 += p2;
                            TaxDue += p2;
                            break;
                    }
                }
            }
            // Only the total is rounded; each row's TaxAmount keeps full precision, so the rounded
            // rows may not add up exactly to this result.
            TaxDue = Math.Round(TaxDue, 2);
            return TaxDue;
        }
    }
}
