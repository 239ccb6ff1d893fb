using System;
using System.Globalization;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Application.LogRotate
{
    /// <summary>
    /// Formats a string resource for the log and for the user. A name that is no resource is taken
    /// as the format itself, e.g. "Can't apply settings '{0}'".
    /// </summary>
    public static class LogHelper
    {
        /// <summary>
        /// The resource in the invariant culture, formatted with args: the text the log gets.
        /// </summary>
        public static string GetInvariantFormattedResource(string resourceName, params object[] args)
        {
            return getFormattedResource(resourceName, CultureInfo.InvariantCulture, args);
        }

        /// <summary>
        /// Logs the error with the invariant text and shows the user the text of the current culture
        /// with the exception's message.
        /// </summary>
        public static void LogErrorAndShowMessageBox(Exception e, string resourceName, params object[] args)
        {
            Log.Error(e, GetInvariantFormattedResource(resourceName, args));
            string text = getFormattedResource(resourceName, CultureInfo.CurrentUICulture, args);
            MessageBox.Show(text + Environment.NewLine + e.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private static string getFormattedResource(string resourceName, CultureInfo culture, object[] args)
        {
            string format = StringResources.ResourceManager.GetString(resourceName, culture) ?? resourceName;
            return string.Format(culture, format, args);
        }
    }
}
