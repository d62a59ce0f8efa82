/*
 * Static helpers for busy-format data that share no state and need no call order.
 * ValidateFinancialYear checks whether a date lies in a financial year, and GetFinancialMonth
 * turns a date into a month index counted from the year's start month. GetVoucherNumber builds a
 * voucher number from a BusyConfiguration, a counter and a year, and GetReferenceNumber appends a
 * serial number to it. The remaining methods map numeric master, voucher, country and state codes
 * to display text. Both number builders work to a 25-character width, so a voucher number that was
 * left-padded with spaces can be passed to GetReferenceNumber and cut back to 25 by dropping
 * leading blanks.
 */
using System;
using Zalviria.Data.Tally;
using Zalviria.Win.Core;

namespace Zalviria.Data.Store.Busy {
    /// <summary>
    /// This class encapsulates common utility functions needs to handle busy data
    /// </summary>
    internal static partial class BusyUtility {
        /// <summary>
        /// Get wheather the transaction date falls in a financial year
        /// </summary>
        /// <param name="financialYearStartDate">Financial year start date.</param>
        /// <param name="financialYearEndDate">Financial year end date.</param>
        /// <param name="transactionDateTime">The transaction date.</param>
        public static bool ValidateFinancialYear(DateTime financialYearStartDate, DateTime financialYearEndDate, DateTime transactionDateTime) {
            // The result stays false unless the truncated transaction date falls inside the closed
            // range from start to end.
            bool valid = false;
            // Drops the time of day so that a transaction late on the last day still counts. For
            // example, an end date of 31 March 2024 at midnight would otherwise reject 31 March
            // 2024 at 18:00. The bounds themselves are not truncated, so a start date that carries
            // a time of day excludes earlier transactions on that same day.
            DateTime transactionDate = new DateTime(transactionDateTime.Year, transactionDateTime.Month, transactionDateTime.Day);
            // Both bounds are inclusive, so transactions on the first and on the last day of the
            // year are valid.
            if (transactionDate >= financialYearStartDate && transactionDate <= financialYearEndDate) {
                valid = true;
            }
            return valid;
        }
        /// <summary>
        /// Get wheather the transaction date falls in a financial year
        /// </summary>
        /// <param name="financialYearStartDate">Financial year start date.</param>
        /// <param name="transactionDate">The transaction date.</param>
        public static bool ValidateFinancialYear(DateTime financialYearStartDate, DateTime transactionDate) {
            // Works like the three-argument overload, but derives the end of the year from the
            // start date instead of taking it as an argument.
            bool valid = false;
            transactionDate = new DateTime(transactionDate.Year, transactionDate.Month, transactionDate.Day);
            // The last day is one year after the start, less one day. For example, a start of 1
            // April 2023 gives 1 April 2024 after AddMonths(12), then 31 March 2024.
            DateTime financialYearEndDate = financialYearStartDate.AddMonths(12).AddDays(-1);
            // Both ends are inclusive, as in the overload above.
            if (transactionDate >= financialYearStartDate && transactionDate <= financialYearEndDate) {
                valid = true;
            }
            return valid;
        }
        /// <summary>
        /// Get financial month given financial year start date and transaction date.
        /// </summary>
        /// <param name="financialYearStartDate">Financial year start date.</param>
        /// <param name="transactionDate">Transaction date.</param>
        public static int GetFinancialMonth(DateTime financialYearStartDate, DateTime transactionDate) {
            // Only the months and years of the two dates are used. Days and times of day play no
            // part in the result.
            int financialMonth = 0;
            // This offset is the number of calendar months before the start month. An April start
            // gives 3 and a January start gives 0.
            int periodsFromAprilMonth = financialYearStartDate.Month - 1;
            // Only the calendar years are compared, so any later calendar year adds 12 months. For
            // example, with an April start, February of the next year gives 2 + 12 - 3 = 11.
            if (transactionDate.Year > financialYearStartDate.Year) {
                financialMonth = transactionDate.Month + 12 - periodsFromAprilMonth;
            } else {
                // For the same calendar year as the start, an April start and June give 6 - 3 = 3.
                // A month before the start month in that year gives 0 or less.
                financialMonth = transactionDate.Month - periodsFromAprilMonth;
            }
            return financialMonth;
        }
        /// <summary>
        /// Get voucher number using data configuration, automatic number and financial year start month.
        /// </summary>
        /// <param name="dataConfiguration">Data configuration.</param>
        /// <param name="autoNumber">Automatic number.</param>
        /// <param name="financialYear">Financial year.</param>
        public static string GetVoucherNumber(BusyConfiguration dataConfiguration, int autoNumber, short financialYear) {
            // The counter is offset by L2, so autoNumber 1 yields L2 itself. For example, L2 = 100
            // and autoNumber = 5 give "104".
            string voucherNumber = string.Empty;
            // Append and pad recursive number
            voucherNumber = (dataConfiguration.L2 + (autoNumber - 1)).ToString();
            // Pad recursive number with zeros
            if (dataConfiguration.B1) {
                // Left-pads to width I3 with the first character of C3. For example, I3 = 5 with a
                // '0' fill turns "104" into "00104". A string that is already I3 long or longer is
                // left unchanged, and an empty C3 makes the indexer throw.
                voucherNumber = voucherNumber.PadLeft(dataConfiguration.I3, dataConfiguration.C3[0]);
            }
            // Code to append and pad financial year
            if (dataConfiguration.I7 == 1) { // Append prefix
                // If I2 is not 1, 2 or 3, appendString stays empty, and neither a date part nor C4
                // is added.
                string appendString = string.Empty;
                if (dataConfiguration.I2 == 1) { // Handle Date
                    // The date comes from the current clock through DateTime.Now, not from any
                    // transaction date, so the same counter can produce different numbers on
                    // different days.
                    appendString = DateTime.Now.Date.ToString("yyyyMMdd") + dataConfiguration.C4;
                } else if (dataConfiguration.I2 == 2) { // Handle Month
                    appendString = DateTime.Now.Date.ToString("MM-yyyy") + dataConfiguration.C4;
                } else if (dataConfiguration.I2 == 3) { // Handle Financial Year
                    // Builds a year span from the year and the last two digits of the next one.
                    // For example, 2023 gives "2023" + "-" + "24", which is "2023-24".
                    // financialYear + 1 needs at least two digits, or Substring(2) throws.
                    appendString = financialYear.ToString() + "-" + (financialYear + 1).ToString().Substring(2) + dataConfiguration.C4;
                }
                // The layout here is the date part followed by C4, then the counter, then C1.
                voucherNumber = appendString + voucherNumber + dataConfiguration.C1;
            } else if (dataConfiguration.I7 == 2) {// Append Suffix
                string appendString = string.Empty;
                if (dataConfiguration.I2 == 1) { // Handle Date
                    // The suffix branch reverses the order, so C4 comes before the date text
                    // instead of after it.
                    appendString = dataConfiguration.C4 + DateTime.Now.Date.ToString("yyyyMMdd");
                } else if (dataConfiguration.I2 == 2) { // Handle Month
                    appendString = dataConfiguration.C4 + DateTime.Now.Date.ToString("MM-yyyy");
                } else if (dataConfiguration.I2 == 3) { // Handle Financial Year
                    appendString = dataConfiguration.C4 + financialYear.ToString() + "-" + (financialYear + 1).ToString().Substring(2);
                }
                // The layout here is C2, then the counter, then C4 followed by the date part.
                voucherNumber = dataConfiguration.C2 + voucherNumber + appendString;
            } else {
                // Join prefix and voucher number
                voucherNumber = dataConfiguration.C2 + voucherNumber + dataConfiguration.C1;
            }
            // Right-aligns the result in 25 characters. For example, "2023-24-00104" (13
            // characters) gets 12 leading spaces. A result longer than 25 is returned whole and
            // not cut.
            if (voucherNumber.Length < 25)
                voucherNumber = voucherNumber.PadLeft(25, ' ');
            return voucherNumber;
        }
        /// <summary>
        /// Get reference number
        /// </summary>
        /// <param name="voucherNumber">Voucher number.</param>
        /// <param name="serialNumber">Serial number.</param>
        public static string GetReferenceNumber(string voucherNumber, int serialNumber) {
            // Combines voucher number with vouche serial number to make 
            // unique inventory reference number
            string referenceNumber = string.Empty;
            // A null voucherNumber formats as an empty string, giving for example "/3".
            referenceNumber = string.Format("{0}/{1}", voucherNumber, serialNumber);
            // When the result is over 25 characters, only the leading excess is inspected. For
            // example, a 25-character voucher with 20 leading spaces and serial 3 gives 27
            // characters, and the 2 excess characters are spaces. Dropping them leaves exactly 25.
            if (referenceNumber.Length > 25) {
                int difference = referenceNumber.Length - 25;
                string subString = referenceNumber.Substring(0, difference);
                if (string.IsNullOrWhiteSpace(subString)) {
                    referenceNumber = referenceNumber.Substring(difference);
                } else {
                    // The excess contains visible characters, so dropping it would change the
                    // voucher part. In that case the method throws instead of truncating.
                    throw new ArgumentException("Reference number is too large.");
                }
            }
            return referenceNumber;
        }
        /// <summary>
        /// Get master name.
        /// </summary>
        /// <param name="type">Master type.</param>
        /// <param name="shortName">Boolean value that represents wheter to get the short name.</param>
        public static string GetMasterName(short type, bool shortName = true) {
            string masterName = string.Empty;
            // Types without a case, and cases 3, 4, 5 and 10, return the empty string. Types 6, 8
            // and 21 return the same text whatever shortName is.
            switch (type) {
                case 2:
                    masterName = shortName ? "Acc" : "Account";
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
                case 6:
                    masterName = shortName ? "Item" : "Item";
                    break;
                case 7:
                    masterName = shortName ? "Cur" : "Currency";
                    break;
                case 8:
                    masterName = shortName ? "Unit" : "Unit";
                    break;
                case 10:
                    break;
                case 11:
                    masterName = shortName ? "MC" : "Material Centre";
                    break;
                case 9:
                    masterName = shortName ? "BS" : "Bill Sundry";
                    break;
                case 21:
                    masterName = shortName ? "Series" : "Series";
                    break;
            }
            return masterName;
        }
        /// <summary>
        /// Get voucher name.
        /// </summary>
        /// <param name="type">Voucher type.</param>
        /// <param name="shortName">Value that indicates wheter to return the short name.</param>
        public static string GetVoucherName(this short type, bool shortName = true) {
            // Declared with this, so a caller can write type.GetVoucherName(). Codes 6, 7 and any
            // code outside 1 to 19 return the empty string. Sale returns the same text in both
            // forms.
            string voucherName = string.Empty;
            switch (type) {
                case 1:
                    voucherName = shortName ? "Opbl" : "Opening Balance";
                    break;
                case 2:
                    voucherName = shortName ? "Purc" : "Purchase";
                    break;
                case 3:
                    voucherName = shortName ? "Slrt" : "Sale Return";
                    break;
                case 4:
                    voucherName = shortName ? "Mtrc" : "Material Receipt";
                    break;
                case 5:
                    voucherName = shortName ? "Sttf" : "Stock Transfer";
                    break;
                case 8:
                    voucherName = shortName ? "Sjrl" : "Stock Journal";
                    break;
                case 9:
                    voucherName = shortName ? "Sale" : "Sale";
                    break;
                case 10:
                    voucherName = shortName ? "Prrt" : "Purchase Return";
                    break;
                case 11:
                    voucherName = shortName ? "Mtis" : "Material Issue";
                    break;
                case 12:
                    voucherName = shortName ? "Slod" : "Sale Order";
                    break;
                case 13:
                    voucherName = shortName ? "Prod" : "Purchase Order";
                    break;
                case 14:
                    voucherName = shortName ? "Rcpt" : "Receipt";
                    break;
                case 15:
                    voucherName = shortName ? "Cntr" : "Contra";
                    break;
                case 16:
                    voucherName = shortName ? "Jrnl" : "Journal";
                    break;
                case 17:
                    voucherName = shortName ? "Drnt" : "Debit Note";
                    break;
                case 18:
                    voucherName = shortName ? "Crnt" : "Credit Note";
                    break;
                case 19:
                    voucherName = shortName ? "Pymt" : "Payment";
                    break;
            }
            return voucherName;
        }
        /// <summary>
        /// Get country name, given country code
        /// </summary>
        /// <param name="code">Country code</param>
        public static string GetCountryName(int code) {
            string countryName = string.Empty;
            // The default branch returns "India" for every code not listed, including 0 and 1,
            // while -1 maps to "Others". The method therefore never returns an empty string.
            switch (code) {
                case 3:
                    countryName = "Nepal";
                    break;
                case 2:
                    countryName = "Pakistan";
                    break;
                case 4:
                    countryName = "Singapore";
                    break;
                case 5:
                    countryName = "Sri Lanka";
                    break;
                case 6:
                    countryName = "Nigeria";
                    break;
                case 9:
                    countryName = "Ghana";
                    break;
                case 8:
                    countryName = "United States of America";
                    break;
                case 7:
                    countryName = "United Kingdom";
                    break;
                case 10:
                    countryName = "Bangladesh";
                    break;
                case 11:
                    countryName = "Bhutan";
                    break;
                case 12:
                    countryName = "Maldives";
                    break;
                case 13:
                    countryName = "U.A.E";
                    break;
                case 14:
                    countryName = "Oman";
                    break;
                case 15:
                    countryName = "Abu Dhabi";
                    break;
                case 16:
                    countryName = "Saudi Arabia";
                    break;
                case 17:
                    countryName = "Kenya";
                    break;
                case 18:
                    countryName = "Tanzania";
                    break;
                case 19:
                    countryName = "Botswana";
                    break;
                case 20:
                    countryName = "Kuwait";
                    break;
                case 21:
                    countryName = "Malawi";
                    break;
                case -1:
                    countryName = "Others";
                    break;
                case 22:
                    countryName = "Uganda";
                    break;
                case 23:
                    countryName = "Rwanda";
                    break;
                case 24:
                    countryName = "Ethiopia";
                    break;
                case 25:
                    countryName = "South Sudan";
                    break;
                case 26:
                    countryName = "Sierra Leone";
                    break;
                case 27:
                    countryName = "Libya";
                    break;
                case 28:
                    countryName = "Canada";
                    break;
                case 29:
                    countryName = "Sudan";
                    break;
                case 30:
                    countryName = "Australia";
                    break;
                case 31:
                    countryName = "Hong Kong";
                    break;
                case 32:
                    countryName = "Malaysia";
                    break;
                case 33:
                    countryName = "Bahrain";
                    break;
                case 34:
                    countryName = "Qatar";
                    break;
                case 35:
                    countryName = "Philippines";
                    break;
                case 36:
                    countryName = "Congo";
                    break;
                case 37:
                    countryName = "Zambia";
                    break;
                case 38:
                    countryName = "Egypt";
                    break;
                case 39:
                    countryName = "Gambia";
                    break;
                default:
                    countryName = "India";
                    break;
            }
            return countryName;
        }
        /// <summary>
        /// Get state name, given state code and country code.
        /// </summary>
        /// <param name="stateCode">State code</param>
        /// <param name="countryCode">Country code</param>
        public static string GetStateName(int stateCode, int countryCode) {
            string stateName = string.Empty;
            // Only country codes 1 and 2 give a name. Country 2 returns the same fixed text
            // whatever stateCode is, and any other country returns the empty string.
            if (countryCode == 2) // Pakistan
                stateName = "Lahore";
            else if (countryCode == 1) {//India
                // State codes run from 1 to 36, with 36 listed out of order. An unknown code falls
                // back to "Delhi", the same text as code 10, so a caller cannot tell the two apart
                // from the result.
                switch (stateCode) {
                    case 1:
                        stateName = "Andaman & Nicobar Island";
                        break;
                    case 2:
                        stateName = "Andhra Pradesh";
                        break;
                    case 3:
                        stateName = "Arunachal Pradesh";
                        break;
                    case 4:
                        stateName = "Assam";
                        break;
                    case 5:
                        stateName = "Bihar";
                        break;
                    case 6:
                        stateName = "Chandigarh";
                        break;
                    case 7:
                        stateName = "Chhattisgarh";
                        break;
                    case 8:
                        stateName = "Dadra & Nagar Haveli";
                        break;
                    case 9:
                        stateName = "Daman & Diu";
                        break;
                    case 10:
                        stateName = "Delhi";
                        break;
                    case 11:
                        stateName = "Goa";
                        break;
                    case 12:
                        stateName = "Gujarat";
                        break;
                    case 13:
                        stateName = "Haryana";
                        break;
                    case 14:
                        stateName = "Himachal Pradesh";
                        break;
                    case 15:
                        stateName = "Jammu & Kashmir";
                        break;
                    case 16:
                        stateName = "Jharkhand";
                        break;
                    case 17:
                        stateName = "Karnataka";
                        break;
                    case 18:
                        stateName = "Kerala";
                        break;
                    case 19:
                        stateName = "Lakshdweep";
                        break;
                    case 20:
                        stateName = "Madhya Pradesh";
                        break;
                    case 21:
                        stateName = "Maharashtra";
                        break;
                    case 22:
                        stateName = "Manipur";
                        break;
                    case 23:
                        stateName = "Meghalaya";
                        break;
                    case 24:
                        stateName = "Mizoram";
                        break;
                    case 25:
                        stateName = "Nagaland";
                        break;
                    case 26:
                        stateName = "Odisha";
                        break;
                    case 27:
                        stateName = "Puducherry";
                        break;
                    case 28:
                        stateName = "Punjab";
                        break;
                    case 29:
                        stateName = "Rajasthan";
                        break;
                    case 30:
                        stateName = "Sikkim";
                        break;
                    case 31:
                        stateName = "Tamil Nadu";
                        break;
                    case 36:
                        stateName = "Telangana";
                        break;
                    case 32:
                        stateName = "Tripura";
                        break;
                    case 33:
                        stateName = "Uttarakhand";
                        break;
                    case 34:
                        stateName = "Uttar Pradesh";
                        break;
                    case 35:
                        stateName = "West Bengal";
                        break;
                    default:
                        stateName = "Delhi";
                        break;
                }
            }
            return stateName;
        }
    }
}
