/*
 * Derives from BaseException and passes each constructor's code, message and inner exception
 * straight through, so callers can catch it apart from other BaseException types.
 */
using System;

namespace Zalviria.Win.Core.Exceptions
{
    public class DatabaseException : BaseException
    {
        public DatabaseException()
        {
        }

        /// <summary>
        /// Code stays 0 in the overloads that take no code.
        /// </summary>
        public DatabaseException(string message)
            : base(message)
        {
        }

        public DatabaseException(int code, string message)
            : base(code, message)
        {
        }

        public DatabaseException(string message, System.Exception inner)
            : base(message, inner)
        {
        }

        public DatabaseException(int code, string message, System.Exception inner)
            : base(code, message, inner)
        {
        }
    }
}
