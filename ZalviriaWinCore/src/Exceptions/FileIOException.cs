/*
 * Marks a failed file read or write. Each of the five constructors passes its message, int code
 * and inner exception, when given, unchanged to the matching BaseException constructor.
 */
using System;

namespace Zalviria.Win.Core.Exceptions
{
    public class FileIOException : BaseException
    {
        public FileIOException()
        {
        }

        public FileIOException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The code is a plain int, so any number is accepted, not only ExceptionCode values.
        /// </summary>
        public FileIOException(int code, string message)
            : base(code, message)
        {
        }

        public FileIOException(string message, System.Exception inner)
            : base(message, inner)
        {
        }

        public FileIOException(int code, string message, System.Exception inner)
            : base(code, message, inner)
        {
        }
    }
}
