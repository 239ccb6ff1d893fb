/*
 * Calendar helpers for the start and end of a day, week, month and year, with weeks running Monday
 * to Sunday. Starts return midnight. Ends return the span's last millisecond, except that any end
 * after DateTime.Now is replaced by DateTime.Now, so an end is never in the future. Results are
 * built with the input's Kind, apart from a clamped end, which is DateTime.Now. DateTimePeriod
 * builds its period bounds from these.
 */
using System;

namespace DRAREREX.Intellect.DataTypes.Extensions
{
    public static class DateTimeHelper
    {
        public const int DaysInWeek = 7;

        public static DateTime GetStartOfDay(this DateTime d)
        {
            return new DateTime(d.Year, d.Month, d.Day, 0, 0, 0, 0, d.Kind);
        }

        public static DateTime GetEndOfDay(this DateTime d)
        {
            var time = new DateTime(d.Year, d.Month, d.Day, 23, 59, 59, 999, d.Kind);
            // The comparison ignores Kind, so a UTC input is clamped against local Now.
            if (time > DateTime.Now)
                return DateTime.Now;

            return time;
        }

        public static DateTime GetStartOfWeek(this DateTime d)
        {
            // Days back to Monday: Sunday (0) gives 6, Monday (1) gives 0, and Wednesday (3) gives
            // 2.
            var diffSundayToMonday = ((int) d.DayOfWeek + DaysInWeek - 1) % DaysInWeek;
            var start = d.Subtract(TimeSpan.FromDays(diffSundayToMonday));
            Guard.Verify(start.DayOfWeek == DayOfWeek.Monday, "GetStartOfWeek in:" + d + " out:" + start);
            return new DateTime(start.Year, start.Month, start.Day, 0, 0, 0, 0, d.Kind);
        }

        public static DateTime GetEndOfWeek(this DateTime d)
        {
            // Monday plus 6 days is that week's Sunday.
            var dow = GetStartOfWeek(d).AddDays(6); // sunday
            Guard.Verify(dow.DayOfWeek == DayOfWeek.Sunday, "GetEndOfWeek in:" + d + " out:" + dow);
            var time = new DateTime(dow.Year, dow.Month, dow.Day, 23, 59, 59, 999, d.Kind);

            if (time > DateTime.Now)
                return DateTime.Now;

            return time;
        }

        public static DateTime GetStartOfMonth(this DateTime d)
        {
            return new DateTime(d.Year, d.Month, 1, 0, 0, 0, 0, d.Kind);
        }

        public static DateTime GetEndOfMonth(this DateTime d)
        {
            // DaysInMonth gives the real last day, for example 29 for February in a leap year.
            var time = new DateTime(d.Year, d.Month, DateTime.DaysInMonth(d.Year, d.Month), 23, 59, 59, 999, d.Kind);

            if (time > DateTime.Now)
                return DateTime.Now;

            return time;
        }

        public static DateTime GetStartOfYear(this DateTime d)
        {
            return new DateTime(d.Year, 1, 1, 0, 0, 0, 0, d.Kind);
        }

        public static DateTime GetEndOfYear(this DateTime d)
        {
            var time = new DateTime(d.Year, 12, DateTime.DaysInMonth(d.Year, 12), 23, 59, 59, 999, d.Kind);

            if (time > DateTime.Now)
                return DateTime.Now;

            return time;
        }

        /// <summary>
        /// Sunday ranks after Saturday. Otherwise enum order decides, and only the sign of the
        /// result matters.
        /// </summary>
        public static int CompareDayOfWeek(this DayOfWeek x, DayOfWeek y)
        {
            // monday is 1, sunday is 0
            // zero is highest value
            if (x == y)
                return 0;
            if (x == 0)
                return 1;
            if (y == 0)
                return -1;
            return x.CompareTo(y);
        }

        public static DateTime Min(DateTime x, DateTime y)
        {
            return x < y ? x : y;
        }

        public static DateTime Max(DateTime x, DateTime y)
        {
            return x < y ? y : x;
        }

        /// <summary>
        /// Возвращает число месяца когда начинается к-ая неделя в месяце
        /// </summary>
        /// <param name="weekNumber">номер недели</param>
        /// <param name="activeDay">порядковый номер первого дня активной недели</param>
        public static int GetActiveDayNumberInMonth(this DateTime d, int weekNumber, DayOfWeek activeDay)
        {
            var start = GetStartOfMonth(d);
            var activeWeekCount = 0; // счетчик недель где есть активные дни
            // For a month starting on a Wednesday, with activeDay Monday and weekNumber 2, Mondays
            // fall on the 6th and 13th, so it returns 13. It throws when the nth occurrence is
            // missing, either because the month has fewer, or because the month's end was clamped
            // to now first.
            for (; start < GetEndOfMonth(d); start = start.AddDays(1))
            {
                if(start.DayOfWeek == activeDay)
                    activeWeekCount++;
                if(weekNumber == activeWeekCount)
                    return start.Day;
            }

            throw new ArgumentException("GetActiveDayNumberInMonth");
        }

        public static DateTime TrimMilliseconds(this DateTime dt)
        {
            // Rebuilding from components drops every tick below a whole second and keeps Kind.
            return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, 0, dt.Kind);
        }
    }
}
