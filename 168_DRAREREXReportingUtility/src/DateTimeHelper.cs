/*
 * Extension methods give the day, week, month and year bounds of a DateTime, keeping its Kind:
 * starts at midnight, ends at 23:59:59.999. Weeks run Monday to Sunday, and GetEndOfWeek builds on
 * GetStartOfWeek. CompareDayOfWeek orders Sunday last to match. GetActiveDayNumberInMonth walks
 * the month between its bounds to find the nth given weekday.
 */
using System;
using DRAREREX.Utility;

namespace DRAREREX.Reporting.Utility
{
    public static class DateTimeHelper
    {
        public const int DaysInWeek = 7;
        public static DateTime GetStartOfDay( this DateTime d )
        {
            return new DateTime( d.Year, d.Month, d.Day, 0, 0, 0, 0, d.Kind );
        }

        public static DateTime GetEndOfDay( this DateTime d )
        {
            return new DateTime( d.Year, d.Month, d.Day, 23, 59, 59, 999, d.Kind );
        }

        public static DateTime GetStartOfWeek( this DateTime d )
        {
            // Counts the days back to Monday: Sunday (0) gives (0+6)%7 = 6 and Wednesday (3) gives
            // 2, so every day maps to the Monday on or before it.
            int dowdelta = ( (int) d.DayOfWeek + DaysInWeek - 1 ) % DaysInWeek;
            DateTime t = d.Subtract( TimeSpan.FromDays( dowdelta ) );
            Guard.Verify( t.DayOfWeek == DayOfWeek.Monday, "GetStartOfWeek in:" + d.ToString() + " out:" + t.ToString() );
            return new DateTime( t.Year, t.Month, t.Day, 0, 0, 0, 0, d.Kind );
        }

        public static DateTime GetEndOfWeek( this DateTime d )
        {
            // The Monday start plus six days lands on Sunday, then is pushed to the last
            // millisecond of that day.
            DateTime t =  GetStartOfWeek( d ).AddDays( DaysInWeek - 1 );
            Guard.Verify( t.DayOfWeek == DayOfWeek.Sunday, "GetEndOfWeek in:" + d.ToString() + " out:" + t.ToString() );
            return new DateTime( t.Year, t.Month, t.Day, 23, 59, 59, 999, d.Kind );
        }

        public static DateTime GetStartOfMonth( this DateTime d )
        {
            return new DateTime( d.Year, d.Month, 1, 0, 0, 0, 0, d.Kind );
        }

        public static DateTime GetEndOfMonth( this DateTime d )
        {
            return new DateTime( d.Year, d.Month, DateTime.DaysInMonth( d.Year, d.Month ), 23, 59, 59, 999, d.Kind );
        }

        public static DateTime GetStartOfYear( this DateTime d )
        {
            return new DateTime( d.Year, 1, 1, 0, 0, 0, 0, d.Kind );
        }

        public static DateTime GetEndOfYear( this DateTime d )
        {
            return new DateTime( d.Year, 12, DateTime.DaysInMonth( d.Year, 12 ), 23, 59, 59, 999, d.Kind );
        }

        public static int CompareDayOfWeek( DayOfWeek x, DayOfWeek y )
        {
            const DayOfWeek dowStart = DayOfWeek.Sunday;  // Forced placed to follow DOWs in.
            if ( x == y ) return 0;
            // Sunday sorts after every other day, so Sunday against Saturday returns 1, matching
            // Monday-first weeks.
            if ( x == dowStart ) return 1;
            if ( y == dowStart ) return -1;
            return x.CompareTo( y );
        }

        public static DateTime Min( DateTime x, DateTime y )
        {
            return x < y ? x : y;
        }

        public static DateTime Max( DateTime x, DateTime y )
        {
            return x < y ? y : x;
        }

        public static int GetActiveDayNumberInMonth( this DateTime d, int weekNumber, DayOfWeek activeDay )
        {
            DateTime t = GetStartOfMonth( d );
            int weeks = 0;
            // The end bound is 23:59:59.999, so midnight of the last day still passes and that day
            // is checked.
            while ( t < GetEndOfMonth( d ) )
            {
                if ( t.DayOfWeek == activeDay )
                    weeks++;
                if ( weekNumber == weeks )
                {
                    return t.Day;
                }
                t = t.AddDays( 1 );
            }
            // Reached when the month has too few matches, such as a fifth Monday in a month with
            // four.
            throw new ArgumentException( "GetActiveDayNumberInMonth" );
        }
    }
}
