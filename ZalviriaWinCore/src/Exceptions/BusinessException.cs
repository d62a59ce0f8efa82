/*
 * Derives from BaseException and passes each constructor's code, message and inner exception
 * straight through, so callers can catch it apart from other BaseException types.
 */
using System;

namespace Zalviria.Win.Core.Exceptions
{
    public class BusinessException : BaseException
    {
        public BusinessException()
        {
        }

        /// <summary>
        /// Code stays 0 in the overloads that take no code.
        /// </summary>
        public BusinessException(string message)
            : base(message)
        {
        }

        public BusinessException(int code, string message)
            : base(code, message)
        {
        }

        public BusinessException(string message, System.Exception inner)
            : base(message, inner)
        {
        }

        public BusinessException(int code, string message, System.Exception inner)
            : base(code, message, inner)
        {
        }
    }
}
