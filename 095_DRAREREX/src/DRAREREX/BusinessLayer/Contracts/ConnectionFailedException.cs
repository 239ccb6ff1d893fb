/*
 * Exception whose only addition is a required message passed to the base Exception.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts
{
    public class ConnectionFailedException : Exception
    {
        public ConnectionFailedException(string message)
            : base(message)
        {
        }
    }
}
