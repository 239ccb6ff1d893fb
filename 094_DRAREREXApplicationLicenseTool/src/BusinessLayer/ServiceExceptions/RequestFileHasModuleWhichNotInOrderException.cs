using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.LicenseTool.BusinessLayer.ServiceExceptions
{
    /// <summary>
    /// Represents the errors that occur when request file has module which is not in order.
    /// </summary>
    public class RequestFileHasModuleWhichNotInOrderException : LocalizedException
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="RequestFileHasModuleWhichNotInOrderException"/> class.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		/// <param name="localizedMessage">The localized error message.</param>
		public RequestFileHasModuleWhichNotInOrderException(string message, string localizedMessage)
			: base(message, localizedMessage)
		{
		}
    }
}
