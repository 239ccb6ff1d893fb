using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.LicenseTool.BusinessLayer.ServiceExceptions
{
    /// <summary>
    /// Represents the errors that occur when request key has more computers.
    /// </summary>
    public class RequestKeyHasMoreComputersException : LocalizedException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestKeyHasMoreComputersException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="localizedMessage">The localized error message.</param>
        public RequestKeyHasMoreComputersException(string message, string localizedMessage)
            : base(message, localizedMessage)
        {
        }
    }
}
