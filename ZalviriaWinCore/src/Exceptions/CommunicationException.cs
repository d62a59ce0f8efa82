/*
 * Defines an exception whose constructors each pass their arguments straight to BaseException and
 * add nothing of their own, so message, code and inner exception handling all come from that base.
 */
namespace Zalviria.Win.Core.Exceptions
{
    using System;

    public class CommunicationException : BaseException
    {
        public CommunicationException()
        {
        }

        public CommunicationException(string message)
            : base(message)
        {
        }

        public CommunicationException(int code, string message)
            : base(code, message)
        {
        }

        public CommunicationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        public CommunicationException(int code, string message, Exception inner)
            : base(code, message, inner)
        {
        }
    }
}
