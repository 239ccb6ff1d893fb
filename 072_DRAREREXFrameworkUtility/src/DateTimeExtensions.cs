using System.Globalization;

namespace DRAREREX.Framework.Utility
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The UTC moment a count of milliseconds since 1970-01-01 00:00 UTC stands for.
        /// </summary>
        public static DateTime FromUnixTimeMilliseconds(this double milliseconds)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(milliseconds);
        }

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

        private static readonly string[] TimestampFormats = { "yyyyMMddTHHmmss.FFFFFF", "yyyyMMddTHHmmss" };

        /// <summary>
        /// The UTC moment of a server timestamp ("20240301T140509.120000"); throws FormatException on other text.
        /// </summary>
        public static DateTime ParseTimestamp(this string timestamp)
        {
            return DateTime.ParseExact(timestamp, TimestampFormats, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }

        /// <summary>
        /// As ParseTimestamp, false for null or other text.
        /// </summary>
        public static bool TryParseTimestamp(this string timestamp, out DateTime time)
        {
            return DateTime.TryParseExact(timestamp, TimestampFormats, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out time);
        }
    }
}
