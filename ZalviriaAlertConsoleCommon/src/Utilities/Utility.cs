/*
 * Provides fixed date and date-time format patterns with abbreviated month, two-digit day,
 * four-digit year and a 12-hour clock.
 */
namespace Zalviria.Alert.Console.Common.Utilities
{
    public class Utility
    {
        public static string DateFormat()
        {
            return "MMM dd, yyyy";
        }

        public static string DateTimeFormat()
        {
            // The month abbreviation from MMM and the AM/PM marker from tt come from the culture
            // used when formatting.
            return "MMM dd, yyyy hh:mm:ss tt";
        }
    }
}
