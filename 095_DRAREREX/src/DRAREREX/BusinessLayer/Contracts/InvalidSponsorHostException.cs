/*
 * Exception carrying an InvalidSponsorHostReason. Every constructor chains to the three-argument
 * one; when omitted, the reason defaults to InfrastructureFailed, the message to an empty string
 * and the inner exception to null.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts
{
    public class InvalidSponsorHostException : Exception
    {
        public InvalidSponsorHostException()
            : this(InvalidSponsorHostReason.InfrastructureFailed)
        {
        }

        /// <summary>
        /// Passes string.Empty, so the message is empty rather than the base class default.
        /// </summary>
        public InvalidSponsorHostException(InvalidSponsorHostReason reason)
            : this(reason, string.Empty)
        {
        }

        public InvalidSponsorHostException(string message)
            : this(InvalidSponsorHostReason.InfrastructureFailed, message)
        {
        }

        public InvalidSponsorHostException(InvalidSponsorHostReason reason, string message)
            : this(reason, message, null)
        {
        }

        public InvalidSponsorHostException(InvalidSponsorHostReason reason, string message, Exception innerException)
            : base(message, innerException)
        {
            Reason = reason;
        }

        public InvalidSponsorHostReason Reason { get; }
    }
}
