using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.LicenseTool.BusinessLayer.ServiceExceptions
{
    /// <summary>
    /// Represents the errors that occur when configuriation not found by serial number.
    /// </summary>
    public class ConfiguriationNotFoundBySerialNumberException : LocalizedException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfiguriationNotFoundBySerialNumberException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="localizedMessage">The localized error message.</param>
        public ConfiguriationNotFoundBySerialNumberException(string message, string localizedMessage)
            : base(message, localizedMessage)
        {
        }
    }
}
