using System.Text.RegularExpressions;

namespace DRAREREX.Framework.Utility
{
    public static class StringHelper
    {
        /// <summary>
        /// Joins the strings with the separator; with skipEmpty, null and empty strings are left out.
        /// </summary>
        public static string Join(IEnumerable<string> values, string separator, bool skipEmpty = false)
        {
            return string.Join(separator, skipEmpty ? values.Where(value => !string.IsNullOrEmpty(value)) : values);
        }

        /// <summary>
        /// Joins the strings with the separator (", " by default); with includeEmpty false, null and empty strings are left out.
        /// </summary>
        public static string JoinToString(this IEnumerable<string> values, string separator = ", ", bool includeEmpty = true)
        {
            return Join(values, separator, !includeEmpty);
        }

        /// <summary>
        /// The text cut after each match of the separator pattern, each piece keeping its separator
        /// at its end: "ab cd\n" with "[\n\s]" gives "ab " and "cd\n". The last piece is
        /// what follows the last separator, left out when nothing does (an empty text gives no piece).
        /// </summary>
        public static List<string> SplitAndKeepSeparators(string text, string separatorPattern)
        {
            var result = new List<string>();
            int start = 0;
            foreach (Match match in Regex.Matches(text, separatorPattern))
            {
                int end = match.Index + match.Length;
                result.Add(text.Substring(start, end - start));
                start = end;
            }
            if (start < text.Length)
                result.Add(text.Substring(start));
            return result;
        }

        /// <summary>
        /// The text cut to maxLength characters; with addEllipsis a cut text ends in "...".
        /// A null or shorter text comes back as it is.
        /// </summary>
        public static string GetLimitedString(this string value, int maxLength, bool addEllipsis = true)
        {
            if (value == null || value.Length <= maxLength)
            {
                return value;
            }
            return addEllipsis ? value.Substring(0, maxLength) + "..." : value.Substring(0, maxLength);
        }

        /// <summary>
        /// The first maxLines strings, one a line; when there are more, a last line "..." tells so.
        /// </summary>
        public static string JoinToLimitedLines(IEnumerable<string> values, int maxLines)
        {
            var list = values.ToList();
            var lines = list.Take(maxLines).ToList();
            if (list.Count > maxLines)
            {
                lines.Add("...");
            }
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// The version at the head of a text such as "4.6.0 NVIDIA 470.82" or "3.3 (Core Profile) Mesa"
        /// (the OpenGL version string): the leading digits and dots. Throws when there are none.
        /// </summary>
        public static Version ParseVersion(this string value)
        {
            return Version.Parse(new string(value.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray()).TrimEnd('.'));
        }
    }
}
