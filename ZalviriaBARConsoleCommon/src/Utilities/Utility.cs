using System;
using System.Security;
using Microsoft.Win32;
using System.Windows.Forms;
using Zalviria.Logging;

namespace Zalviria.BAR.Console.Common.Utilities
{
    #region Utility Class

    /// <summary>
    /// Class : Utility
    /// </summary>
    public class Utility
    {
        #region	Methods
        /// <summary>
        /// Returns the format string used for displaying dates.
        /// </summary>
        /// <returns>string</returns>
        public static string DateFormat()
        {
            // MMM takes month abbreviations from the current culture, and dd always pads the day
            // to two digits.
            return "MMM dd, yyyy";
        }
        /// <summary>
        /// Returns the format string used for displaying dates with time.
        /// </summary>
        /// <returns>string</returns>
        public static string DateTimeFormat()
        {
            // hh is the 12-hour clock, so tt must stay; without it morning and evening times
            // display identically.
            return "MMM dd, yyyy hh:mm:ss tt";
        }
        #endregion Methods
    }

    #endregion Utility Class
}
