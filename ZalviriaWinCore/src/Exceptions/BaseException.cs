using System;

namespace Zalviria.Win.Core.Exceptions
{
    /// <summary>
    /// Base of the application's exceptions: a message and an optional numeric code.
    /// </summary>
    public class BaseException : Exception
    {
        private int _code;

        public BaseException()
        {
        }

        public BaseException(string message)
            : base(message)
        {
        }

        public BaseException(int code, string message)
            : base(message)
        {
            _code = code;
        }

        public BaseException(string message, Exception inner)
            : base(message, inner)
        {
        }

        public BaseException(int code, string message, Exception inner)
            : base(message, inner)
        {
            _code = code;
        }

        /// <summary>
        /// The numeric code given when the exception was raised (0 when none was given).
        /// </summary>
        public int Code
        {
            get { return _code; }
        }
    }
}
