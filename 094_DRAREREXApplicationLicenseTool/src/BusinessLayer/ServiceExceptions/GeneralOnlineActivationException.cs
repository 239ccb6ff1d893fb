using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.LicenseTool.BusinessLayer.ServiceExceptions
{
    /// <summary>
    /// Error, that cannot be determined by other kind of exceptions
    /// </summary>
    public class GeneralOnlineActivationException : LocalizedException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralOnlineActivationException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="localizedMessage">The localized error message.</param>
        public GeneralOnlineActivationException(string message, string localizedMessage)
            : base(message, localizedMessage)
        {
        }
    }
}
