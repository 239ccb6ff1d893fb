using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.LicenseTool.BusinessLayer.ServiceExceptions
{
    /// <summary>
    ///NotEnoughModuleQuantityException
    /// </summary>
    public class NotEnoughModuleQuantityException : LocalizedException
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="NotEnoughModuleQuantityException"/> class.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		/// <param name="localizedMessage">The localized error message.</param>
		public NotEnoughModuleQuantityException(string message, string localizedMessage)
			: base(message, localizedMessage)
		{
		}
    }
}
