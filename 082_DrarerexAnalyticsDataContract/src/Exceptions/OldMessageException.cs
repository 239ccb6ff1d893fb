/*
 * Error with a message only, derived from DataContractException.
 */
namespace Drarerex.Analytics.DataContract.Exceptions
{
    public class OldMessageException : DataContractException
    {
        public OldMessageException(string message) : base(message)
        {
        }
    }
}
