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
        /// The version at the head of a text such as "4.6.0 NVIDIA 470.82" or "3.3 (Core Profile) Mesa"
        /// (the OpenGL version string): the leading digits and dots. Throws when there are none.
        /// </summary>
        public static Version ParseVersion(this string value)
        {
            return Version.Parse(new string(value.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray()).TrimEnd('.'));
        }
    }
}
