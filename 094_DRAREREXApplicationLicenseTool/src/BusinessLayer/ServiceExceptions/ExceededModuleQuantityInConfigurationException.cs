using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.LicenseTool.BusinessLayer.ServiceExceptions
{
    /// <summary>
    /// Represents the errors that occur when exceeded module quantity in configuration.
    /// </summary>
    public class ExceededModuleQuantityInConfigurationException : LocalizedException
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="ExceededModuleQuantityInConfigurationException"/> class.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		/// <param name="localizedMessage">The localized error message.</param>
		public ExceededModuleQuantityInConfigurationException(string message, string localizedMessage)
			: base(message, localizedMessage)
		{
		}
    }
}
