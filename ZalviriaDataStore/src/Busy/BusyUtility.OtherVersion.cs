/*
 * Static helpers for financial-year checks, financial month numbers, voucher and reference number
 * text, and voucher type names. The date checks compare calendar days: they drop the time from the
 * transaction but not from the bounds. Voucher numbers are built from a BusyConfiguration and
 * left-padded with spaces to 25 characters. GetReferenceNumber keeps a voucher number plus its
 * serial within that same 25-character width by trimming leading blanks.
 */
using System;
using Zalviria.Data;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;

namespace Zalviria.Data.Store.Busy
{
    internal static partial class BusyUtility
    {
        /// <summary>
        /// To validate financial year.
        /// </summary>
        /// <param name="financialYearStartDate">Start date of financial year [1-Apr-2013].</param>
        /// <param name="financialYearEndDate">End date of financial year [31-Mar-2014].</param>
        /// <param name="transactionDateTime">Transaction date to validate.</param>
        public static bool ValidateFinancialYear(DateTime financialYearStartDate, DateTime financialYearEndDate, DateTime transactionDateTime)
        {
            bool isValidFinancialYear = false;
            // Dropping the time lets a transaction late on the last day still pass when the end
            // date is at midnight.
            DateTime transactionDate = new DateTime(transactionDateTime.Year, transactionDateTime.Month, transactionDateTime.Day);
            // Both bounds are inclusive, so the first and last days of the year count as valid.
            if (transactionDate >= financialYearStartDate && transactionDate <= financialYearEndDate)
            {
                isValidFinancialYear = true;
            }
            return isValidFinancialYear;
        }

        /// <summary>
        /// To validate financial year.
        /// </summary>
        /// <param name="financialYearStartDate">Start date of financial year [1-Apr-2013].</param>
        /// <param name="transactionDate">Transaction date to validate.</param>
        public static bool ValidateFinancialYear(DateTime financialYearStartDate, DateTime transactionDate)
        {
            bool result = false;
            // The transaction is cut to its date, but financialYearStartDate keeps whatever time
            // it carries, and so does the end date derived from it.
            transactionDate = new DateTime(transactionDate.Year, transactionDate.Month, transactionDate.Day);
            // A 1 April start gives 1 April a year later minus one day, which is 31 March. A 1
            // January start gives 31 December of the same year.
            DateTime financialYearEndDate = financialYearStartDate.AddMonths(12).AddDays(-1);
            if (transactionDate >= financialYearStartDate && transactionDate <= financialYearEndDate)
            {
                result= true;
            }
            return result;
        }

        /// <summary>
        /// To get financial month number.
        /// </summary>
        /// <param name="financialYearStartDate">Start date of financial year [1-Apr-2013].</param>
        /// <param name="transactionDate">Transaction date to validate.</param>
        public static int GetFinancialMonth(DateTime financialYearStartDate, DateTime transactionDate)
        {
            int financialMonth = 0;
            // The offset is the start month minus one, so an April start gives 3.
            int financialYearStartMonth = financialYearStartDate.Month - 1;
            // Only the years are compared, so any transaction in a later calendar year is placed
            // after the start year's months. With an April start, June gives 6 - 3 = 3 and
            // February of the next year gives 2 + 12 - 3 = 11.
            if (transactionDate.Year > financialYearStartDate.Year)
            {
                financialMonth = transactionDate.Month + 12 - financialYearStartMonth;
            }
            else
            {
                financialMonth = transactionDate.Month - financialYearStartMonth;
            }
            return financialMonth;
        }

        /// <summary>
        /// To get voucher number.
        /// </summary>
        /// <param name="dataConfiguration">Series data configuration object.</param>
        /// <param name="autoNumber">Serial number to generate voucher number.</param>
        /// <returns>Voucher number</returns>
        public static string GetVoucherNumber(BusyConfiguration dataConfiguration, int autoNumber)
        {
            string voucherNumber = string.Empty;
            voucherNumber = (dataConfiguration.L2 + (autoNumber - 1)).ToString();
            // With B1 set, the number text is left-padded to I3 characters using the first
            // character of C3. C3 must not be empty, or indexing it throws. Text already I3 or
            // more characters long is left unchanged.
            if (dataConfiguration.B1)
            {
                voucherNumber = voucherNumber.PadLeft(dataConfiguration.I3, dataConfiguration.C3[0]);
            }
            // C2 goes before the number and C1 after it, outside any I3 padding.
            voucherNumber = dataConfiguration.C2 + voucherNumber + dataConfiguration.C1;
            // Shorter results are right-aligned in a 25-character field with leading spaces.
            // Results of 25 or more characters are returned as they are.
            if (voucherNumber.Length < 25) {
                voucherNumber = voucherNumber.PadLeft(25, ' ');
            }
            return voucherNumber;
        }

        /// <summary>
        /// To get reference number.
        /// </summary>
        /// <param name="voucherNumber">Reference voucher number.</param>
        /// <param name="serialNumber">Product serial number.</param>
        /// <returns>Reference number</returns>
        public static string GetReferenceNumber(string voucherNumber, int serialNumber)
        {
            string referenceNumber = string.Empty;
            referenceNumber = string.Format("{0}/{1}", voucherNumber, serialNumber);
            // For example, a space-padded 25-character voucher number with serial 3 gives 27
            // characters, so diff is 2. If those first 2 characters are blank, they are cut and
            // the result is 25 long. If any of them is not whitespace, an ArgumentException is
            // thrown instead of losing text.
            if (referenceNumber.Length > 25)
            {
                int diff = referenceNumber.Length - 25;
                string str = referenceNumber.Substring(0, diff);
                if (string.IsNullOrWhiteSpace(str))
                {
                    referenceNumber = referenceNumber.Substring(diff);
                }
                else
                {
                    throw new ArgumentException("Reference number is too large.");
                }
            }
            return referenceNumber;
        }

        /// <summary>
        /// To get voucher name.
        /// </summary>
        /// <param name="type">Voucher type.</param>
        /// <param name="shortName">True for short name else false for full name.</param>
        /// <returns>Voucher name.</returns>
        public static string GetVoucherName(short type, bool shortName = true)
        {
            string name = string.Empty;
            // type is matched against the enum values cast to int. A value with no case returns an
            // empty string.
            switch(type)
            {
                case (int)BusyVoucherType.OpeningBalance:
                    name = (shortName) ? "Opbl" : "Opening Balance";
                    break;
                case (int)BusyVoucherType.Purchase:
                    name = (shortName) ? "Purc" : "Purchase";
                    break;
                case (int)BusyVoucherType.SaleReturn:
                    name = (shortName) ? "Slrt" : "Sale Return";
                    break;
                case (int)BusyVoucherType.MaterialReceipt:
                    name = (shortName) ? "Mtrc" : "Material Receipt";
                    break;
                case (int)BusyVoucherType.StockTransfer:
                    name = (shortName) ? "Sttf" : "Stock Transfer";
                    break;
                case (int)BusyVoucherType.StockJournal:
                    name = (shortName) ? "Sjrl" : "Stock Journal";
                    break;
                case (int)BusyVoucherType.Sales:
                    // The short and full names are both Sale for this type.
                    name = (shortName) ? "Sale" : "Sale";
                    break;
                case (int)BusyVoucherType.PurchaseReturn:
                    name = (shortName) ? "Prrt" : "Purchase Return";
                    break;
                case (int)BusyVoucherType.MaterialIssue:
                    name = (shortName) ? "Mtis" : "Material Issue";
                    break;
                case (int)BusyVoucherType.SalesOrder:
                    name = (shortName) ? "Slod" : "Sale Order";
                    break;
                case (int)BusyVoucherType.PurchaseOrder:
                    name = (shortName) ? "Prod" : "Purchase Order";
                    break;
                case (int)BusyVoucherType.Receipt:
                    name = (shortName) ? "Rcpt" : "Receipt";
                    break;
                case (int)BusyVoucherType.Contra:
                    name = (shortName) ? "Cntr" : "Contra";
                    break;
                case (int)BusyVoucherType.Journal:
                    name = (shortName) ? "Jrnl" : "Journal";
                    break;
                case (int)BusyVoucherType.DebitNote:
                    name = (shortName) ? "Drnt" : "Debit Note";
                    break;
                case (int)BusyVoucherType.CreditNote:
                    name = (shortName) ? "Crnt" : "Credit Note";
                    break;
                case (int)BusyVoucherType.Payment:
                    name = (shortName) ? "Pymt" : "Payment";
                    break;
                default:
                    break;
            }
            return name;
        }
    }
}
