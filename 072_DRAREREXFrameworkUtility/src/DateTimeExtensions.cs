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

        /// <summary>
        /// The server's posix time text of the moment, as ParseTimestamp reads it back ("20240301T140509.120000").
        /// </summary>
        public static string ToPosixString(this DateTime time)
        {
            return time.ToString("yyyyMMdd'T'HHmmss.ffffff", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The UTC moment of a posix time text; the same reading as ParseTimestamp.
        /// </summary>
        public static DateTime ParsePosixTime(this string posixTime)
        {
            return posixTime.ParseTimestamp();
        }

        /// <summary>
        /// The moment in UTC as posix time text, for the time fields of the server's requests.
        /// </summary>
        public static string ToUtcTimestamp(this DateTime time)
        {
            return time.ToUniversalTime().ToPosixString();
        }

        /// <summary>
        /// The moment in UTC as posix time text to the millisecond ("20240301T140509.120"), as ParseTimestamp reads it back.
        /// </summary>
        public static string ToUtcTimestampMilliseconds(this DateTime time)
        {
            return time.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss.fff", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The moment as the desktop shows it: short date and long time of the current culture ("G").
        /// </summary>
        public static string GetShortDateLongTimePreview(this DateTime time)
        {
            return time.ToString("G", CultureInfo.CurrentCulture);
        }

        private static readonly DateTime PosixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private static readonly ulong MaxTimestampQword = (ulong)(DateTime.MaxValue - PosixEpoch).Ticks / 10;

        /// <summary>
        /// The UTC moment of a native timestamp: microseconds since 1970-01-01 00:00 UTC, the precision of the
        /// posix time text. 0 stands for DateTime.MinValue, a count past DateTime.MaxValue for DateTime.MaxValue.
        /// </summary>
        public static DateTime FromTimestampQword(this ulong timestamp)
        {
            if (timestamp == 0)
                return DateTime.MinValue;
            return timestamp >= MaxTimestampQword ? DateTime.MaxValue : PosixEpoch.AddTicks((long)timestamp * 10);
        }

        /// <summary>
        /// The native timestamp of a moment (see FromTimestampQword); moments up to 1970-01-01 00:00 UTC give 0.
        /// </summary>
        public static ulong ToTimestampQword(this DateTime time)
        {
            var utc = time.ToUniversalTime();
            return utc <= PosixEpoch ? 0 : (ulong)(utc - PosixEpoch).Ticks / 10;
        }

        /// <summary>
        /// The current moment as <see cref="ToUtcTimestamp"/> writes it.
        /// </summary>
        public static string NowUtcTimestamp()
        {
            return DateTime.UtcNow.ToUtcTimestamp();
        }

        /// <summary>
        /// The time of day as the desktop shows it: long time of the current culture ("T").
        /// </summary>
        public static string GetLongTimePreview(this DateTime time)
        {
            return time.ToString("T", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The date as the desktop shows it: short date of the current culture ("d").
        /// </summary>
        public static string GetShortDatePreview(this DateTime time)
        {
            return time.ToString("d", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The one of the dates nearest the moment (the first of equally near ones); the dates must not be empty.
        /// </summary>
        public static DateTime FindClosestDate(this DateTime time, IEnumerable<DateTime> dates)
        {
            return dates.OrderBy(date => Math.Abs((date - time).Ticks)).First();
        }

        /// <summary>
        /// The moment in full, as a tooltip shows it: long date and long time of the current culture ("F").
        /// </summary>
        public static string GetFullDateTimePreview(this DateTime time)
        {
            return time.ToString("F", CultureInfo.CurrentCulture);
        }
    }
}
