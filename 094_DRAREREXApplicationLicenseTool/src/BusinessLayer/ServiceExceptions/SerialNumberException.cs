using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.LicenseTool.BusinessLayer.ServiceExceptions
{
    /// <summary>
    /// Represents serial number exception.
    /// </summary>
    public class SerialNumberException : LocalizedException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SerialNumberException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="localizedMessage">The localized error message.</param>
        public SerialNumberException(string message, string localizedMessage)
            : base(message, localizedMessage)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SerialNumberException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="localizedMessage">The localized error message.</param>
        /// <param name="innerException">Inner exception.</param>
        public SerialNumberException(string message, string localizedMessage, Exception innerException)
            : base(message, localizedMessage, innerException)
        {
        }
    }
}
