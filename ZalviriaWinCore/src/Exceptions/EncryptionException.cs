/*
 * Marks a failed encryption. Each of the five constructors hands its message, int code and inner
 * exception, when given, unchanged to the BaseException constructor with the same parameters.
 */
using System;

namespace Zalviria.Win.Core.Exceptions
{
    public class EncryptionException : BaseException
    {
        public EncryptionException()
        {
        }

        public EncryptionException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The code is a plain int, so any number is accepted, not only ExceptionCode values.
        /// </summary>
        public EncryptionException(int code, string message)
            : base(code, message)
        {
        }

        public EncryptionException(string message, System.Exception inner)
            : base(message, inner)
        {
        }

        public EncryptionException(int code, string message, System.Exception inner)
            : base(code, message, inner)
        {
        }
    }
}
