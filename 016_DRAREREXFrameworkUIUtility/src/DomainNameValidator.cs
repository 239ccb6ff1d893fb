/*
 * Checks a string against a host name pattern of dot-separated labels and returns an empty string
 * on a match or the caller's message otherwise.
 */
#region using

using System.Text.RegularExpressions;

#endregion // using

namespace DRAREREX.Framework.UI.Utility
{
    public class DomainNameValidator
    {
        #region Public

        public string Validate(string value, string message)
        {
            // Each label is 1 to 63 letters, digits or hyphens and cannot start or end with a
            // hyphen, so "a-b.example" matches while "-a.example" and "a..b" do not.
            var options = Regex.Match(
                value,
                @"^([a-zA-Z0-9]([a-zA-Z0-9\-]{0,61}[a-zA-Z0-9])?\.)*[a-zA-Z0-9]([a-zA-Z0-9\-]{0,61}[a-zA-Z0-9])?$");

            return options.Success
                ? string.Empty
                : message;
        }

        #endregion // Public
    }
}
