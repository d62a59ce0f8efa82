/*
 * Formats numbers as two-decimal strings with thousands separators, labels signed amounts as debit
 * or credit, and supplies fixed date format patterns.
 */
namespace Zalviria.Alert.Services.Common.Utilities
{
    public class Utility
    {
        public static string RoundOff2Decimal(double value)
        {
            // Invariant culture keeps the comma grouping and dot decimal whatever the thread
            // culture is, so 1234.567 gives "1,234.57".
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:#,0.00}", value);
        }
        public static string ConvertoDebitCredit(double value)
        {
            // Negative amounts print as their absolute value with " Dr." and zero or positive ones
            // with " Cr.", so -1234.5 gives "1,234.50 Dr.".
            return string.Format("{0}{1}", RoundOff2Decimal(value < 0 ? value * -1 : value), value < 0 ? " Dr." : " Cr.");
        }
        public static string DateFormat
        {
            get { return "MMM dd, yyyy"; }
        }
        public static string DateFormatForBusy
        {
            get { return "dd-MM-yyyy"; }
        }
        public static string DateTimeFormat
        {
            get { return "MMM dd, yyyy hh:mm:ss tt"; }
        }
    }
}
