/*
 * Defines an exception whose five constructors forward whatever they take (a message, an integer
 * code and an inner exception, in the given combinations) unchanged to BaseException; the type
 * adds no state or behaviour of its own.
 */
using System;

namespace Zalviria.Win.Core.Exceptions
{
    public class ValidationException : BaseException
    {
        public ValidationException()
        {
        }

        public ValidationException(string message)
            : base(message)
        {
        }

        public ValidationException(int code, string message)
            : base(code, message)
        {
        }

        public ValidationException(string message, System.Exception inner)
            : base(message, inner)
        {
        }

        public ValidationException(int code, string message, System.Exception inner)
            : base(code, message, inner)
        {
        }
    }
}
