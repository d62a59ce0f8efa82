using System.Text.RegularExpressions;

namespace Zalviria.Win.Core.Utilities
{
    /// <summary>
    /// Validates text against regular expressions.
    /// </summary>
    public static class RegexUtility
    {
        private const string EMAIL_PATTERN = @"^[A-Za-z0-9._%+\-]+@[A-Za-z0-9\-]+(\.[A-Za-z0-9\-]+)*\.[A-Za-z]{2,}$";

        /// <summary>
        /// True when the text is one e-mail address (local part, @, domain with a dot); null or
        /// empty text is not valid.
        /// </summary>
        public static bool IsValidEmail(string email)
        {
            if (string.IsNullOrEmpty(email))
                return false;

            return Regex.IsMatch(email, EMAIL_PATTERN);
        }
    }
}
