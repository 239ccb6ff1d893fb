using System;
using DRAREREX.Utility;

namespace DRAREREX.Utility
{
    /// <summary>
    /// Exception with default message and message that must be displayed to the user
    /// </summary>
    public class LocalizedException : Exception
    {
        /// <summary>
        /// Get local message.
        /// </summary>
        public string LocalizedMessage { get; private set; }

        /// <summary>
        /// The localized text is required, and a null one is logged and rejected. The plain message
        /// is passed to the base unchecked.
        /// </summary>
        public LocalizedException(string message, string localizedMessage)
            : base(message)
        {
            LocalizedMessage = Guard.ArgumentNotNull(localizedMessage, "localizedMessage");
        }

        public LocalizedException(string message, string localizedMessage, Exception innerException)
            : base(message, innerException)
        {
            LocalizedMessage = Guard.ArgumentNotNull(localizedMessage, "localizedMessage");
        }
    }
}
