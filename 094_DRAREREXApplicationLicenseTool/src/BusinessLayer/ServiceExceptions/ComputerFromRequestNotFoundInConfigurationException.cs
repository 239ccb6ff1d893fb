using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.LicenseTool.BusinessLayer.ServiceExceptions
{
    /// <summary>
    /// Represents the errors that occur when computer from request not found in configuration.
    /// </summary>
    public class ComputerFromRequestNotFoundInConfigurationException : LocalizedException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComputerFromRequestNotFoundInConfigurationException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="localizedMessage">The localized error message.</param>
        public ComputerFromRequestNotFoundInConfigurationException(string message, string localizedMessage)
            : base(message, localizedMessage)
        {
        }
    }
}
