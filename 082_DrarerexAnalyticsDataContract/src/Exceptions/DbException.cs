/*
 * Database-related error, derived from DataContractException so the shared catch also handles it.
 */
using System;

namespace Drarerex.Analytics.DataContract.Exceptions
{
    public class DbException : DataContractException
    {
        public DbException(string message) : base(message)
        {
        }
        public DbException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
