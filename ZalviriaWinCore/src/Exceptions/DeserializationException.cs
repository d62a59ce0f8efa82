/*
 * Marks a failed deserialization. Each of the five constructors passes its message, int code and
 * inner exception, when given, unchanged to the BaseException constructor with the same
 * parameters, adding no state or checks of its own.
 */
using System;

namespace Zalviria.Win.Core.Exceptions
{
    public class DeserializationException : BaseException
    {
        public DeserializationException()
        {
        }

        public DeserializationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The code is a plain int, so any number is accepted, not only ExceptionCode values.
        /// </summary>
        public DeserializationException(int code, string message)
            : base(code, message)
        {
        }

        public DeserializationException(string message, System.Exception inner)
            : base(message, inner)
        {
        }

        public DeserializationException(int code, string message, System.Exception inner)
            : base(code, message, inner)
        {
        }
    }
}
