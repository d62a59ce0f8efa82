using System;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.Alert.License.Exceptions
{
    /// <summary>
    /// Raised when the product is used without a valid licence or a licence cannot be applied.
    /// </summary>
    [Serializable]
    public class LicenseException : BaseException
    {
        public LicenseException(int code, string message)
            : base(code, message)
        {
        }

        public LicenseException(int code, string message, Exception inner)
            : base(code, message, inner)
        {
        }
    }
}
