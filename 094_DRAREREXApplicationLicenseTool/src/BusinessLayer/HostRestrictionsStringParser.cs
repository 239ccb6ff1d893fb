/*
 * Reads, replaces, appends and removes integer-valued "tag=number" pairs inside a comma-separated
 * host restrictions string. All three public methods locate a pair through findMatchedGroup. That
 * helper checks the input for spaces, builds a regex for the tag and returns either the digits
 * group or the whole pair group. Callers then rebuild the string around that group's Index and
 * Length. No state is kept between calls.
 */
using System.Text.RegularExpressions;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Application.LicenseTool.BusinessLayer
{
    public static class HostRestrictionsStringParser
    {
        #region Match group names

        /// <summary>
        /// Both alternatives of the generated pattern reuse these names: ValueGroup holds only the
        /// digits, and KeyValueGroup holds the whole pair together with the commas that adjoin it.
        /// </summary>
        private const string VALUE_GROUP = "ValueGroup";
        private const string KEY_VALUE_GROUP = "KeyValueGroup";

        #endregion
        public static bool TryGetRestriction(
            string hostRestrictionsString,
            string restrictionTag,
            out int restrictionValue)
        {
            var group = findMatchedGroup(hostRestrictionsString, restrictionTag, VALUE_GROUP);

            // The value is reset to 0, so a missing tag yields false with 0; int.TryParse also
            // gives 0 and false when the digits overflow int.
            restrictionValue = 0;
            return group != null && int.TryParse(group.Value, out restrictionValue);
        }

        public static string SetRestriction(
            string hostRestrictionsString,
            string restrictionTag,
            int restrictionValue,
            bool toOverwriteValueIfExists)
        {
            var valueGroup = findMatchedGroup(hostRestrictionsString, restrictionTag, VALUE_GROUP);

            // A found value that does not parse as int, such as one too long for int, is treated
            // as absent, and the code falls through to appending a new pair.
            if (valueGroup != null && int.TryParse(valueGroup.Value, out var existedRestrictionValue))
            {
                if (toOverwriteValueIfExists)
                {
                    existedRestrictionValue = restrictionValue;
                }

                // When not overwriting, the old value is written back, so the text only changes if
                // the digits had a non-canonical form ("007" becomes "7").
                return hostRestrictionsString.Substring(0, valueGroup.Index)
                    + existedRestrictionValue
                    + hostRestrictionsString.Substring(valueGroup.Index + valueGroup.Length);
            }

            // A trailing '=' needs no comma: "keys=" with tag b and value 3 gives "keys=b=3",
            // while "keys=a=5" gives "keys=a=5,b=3" and an empty string gives ",b=3".
            var separator = hostRestrictionsString.EndsWith("=") ? string.Empty : ",";
            return hostRestrictionsString + separator + $"{restrictionTag}={restrictionValue}";
        }

        public static string RemoveRestriction(string hostRestrictionsString, string restrictionTag)
        {
            var keyValueGroup = findMatchedGroup(hostRestrictionsString, restrictionTag, KEY_VALUE_GROUP);

            if (keyValueGroup != null)
            {
                // Example: in "keys=a=5,b=7", removing a cuts "a=5," and gives "keys=b=7", while
                // removing b cuts ",b=7" and gives "keys=a=5".
                return hostRestrictionsString.Substring(0, keyValueGroup.Index)
                    + hostRestrictionsString.Substring(keyValueGroup.Index + keyValueGroup.Length);
            }

            return hostRestrictionsString;
        }
        
        #region private members

        private static Group findMatchedGroup(string hostRestrictionsString, string restrictionTag, string groupName)
        {
            checkInputRestrictionsString(hostRestrictionsString);

            var pattern = generatePattern(restrictionTag);
            var regex = new Regex(pattern);

            // Returns the group from the first match in which the requested named group took part,
            // or null if no match has it.
            for (var match = regex.Match(hostRestrictionsString); match.Success; match = match.NextMatch())
            {
                if (match.Groups[groupName].Success)
                {
                    return match.Groups[groupName];
                }
            }

            return null;
        }

        private static void checkInputRestrictionsString(string hostRestrictionsString)
        {
            // A null input throws here, because Contains is called on it before any matching.
            if (hostRestrictionsString.Contains(" "))
            {
                Guard.LogAndFail(
                    "[{0}] Unexpected characters were detected in the restrictions string: '{1}'; parsing may work incorrectly.",
                    nameof(HostRestrictionsStringParser),
                    hostRestrictionsString);
            }
        }
        
        private static string generatePattern(string keyName)
	    {
		    // The first alternative finds the tag right after at least one '=' and pulls trailing
		    // commas into the pair; the second finds it right after commas. The tag text goes into
		    // the pattern unchanged and only matches directly after '=' or ',', so "a" does not
		    // match inside "ba=5".
		    return ".*[=]+"
                + $"(?<{KEY_VALUE_GROUP}>" + keyName + "=" + $"(?<{VALUE_GROUP}>\\d+)" + "[,]*)"
                + ".*"
                + "|"
                + ".*"
                + "(?<" + KEY_VALUE_GROUP + ">[,]+" + keyName + "=" + $"(?<{VALUE_GROUP}>\\d+)" + ")"
                + ".*";
	    }

        #endregion private members
    }
}
