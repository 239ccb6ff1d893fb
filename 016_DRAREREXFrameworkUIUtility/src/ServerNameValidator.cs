/*
 * Returns a localized error text unless the value is 1 to 128 ASCII letters, digits and inner
 * hyphen runs of at most 61, starting and ending alphanumeric; otherwise returns an empty string.
 */
using System.Text.RegularExpressions;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.Utility
{
    public class ServerNameValidator
    {
        public string Validate(string value)
        {
            const string pattern = @"^(?=.{1,128}$)[a-zA-Z0-9](-{0,61}[a-zA-Z0-9])*$";

            bool match = Regex.Match(value, pattern).Success;
            if (!match)
            {
                return StringResources.Validator_IncorrectServerName;
            }
            return string.Empty;
        }
    }
}
