/*
 * A plain exception deriving from ApplicationException that adds no members of its own. Its four
 * constructors, including the serialization one, pass their arguments straight to the base.
 */
using System;
using System.Runtime.Serialization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    internal class MultipleDeclarationsException : ApplicationException
    {
        public MultipleDeclarationsException()
        {
        }

        public MultipleDeclarationsException(string message)
            : base(message)
        {
        }

        public MultipleDeclarationsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public MultipleDeclarationsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
