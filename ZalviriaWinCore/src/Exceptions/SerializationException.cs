/*
 * Marks a failed serialization. Each of the five constructors hands its message, int code and
 * inner exception, when given, unchanged to the BaseException constructor with the same
 * parameters, adding nothing else.
 */
using System;

namespace Zalviria.Win.Core.Exceptions
{
    public class SerializationException : BaseException
    {
        public SerializationException()
        {
        }

        public SerializationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The code is a plain int, so any number is accepted, not only ExceptionCode values.
        /// </summary>
        public SerializationException(int code, string message)
            : base(code, message)
        {
        }

        public SerializationException(string message, System.Exception inner)
            : base(message, inner)
        {
        }

        public SerializationException(int code, string message, System.Exception inner)
            : base(code, message, inner)
        {
        }
    }
}
