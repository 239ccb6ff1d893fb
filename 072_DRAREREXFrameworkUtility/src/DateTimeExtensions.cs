using System.Globalization;

namespace DRAREREX.Framework.Utility
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The moment to the millisecond, culture-independent, for logs and debug texts,
        /// e.g. "2024-03-01 14:05:09.120".
        /// </summary>
        public static string ToShortString(this DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// True for the unset value, default(DateTime).
        /// </summary>
        public static bool IsEmpty(this DateTime dateTime)
        {
            return dateTime == default;
        }
    }
}
