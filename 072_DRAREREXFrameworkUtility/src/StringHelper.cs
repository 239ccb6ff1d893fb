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
    }
}
