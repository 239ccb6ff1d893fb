/*
 * Common base for this library's exceptions, so callers can catch all of them with one handler.
 */
using System;

namespace Drarerex.Analytics.DataContract.Exceptions
{
    public class DataContractException : Exception
    {
        public DataContractException(string message) : base(message)
        {
        }

        public DataContractException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
