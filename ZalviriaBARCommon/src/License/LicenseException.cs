using System;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.BAR.License.Exceptions
{
    /// <summary>
    /// Raised when the licence refuses an action or a licence document cannot be applied.
    /// </summary>
    [Serializable]
    public class LicenseException : BaseException
    {
        public LicenseException(int code, string message)
            : base(code, message)
        {
        }
    }
}
