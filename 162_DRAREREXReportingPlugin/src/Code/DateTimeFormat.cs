using System.Globalization;

namespace DRAREREX.Reporting.Plugin.Code
{
    /// <summary>
    /// Date and time format strings of the reports, taken from the current culture when read (a
    /// request's culture may differ from the next one's); values typed in the pickers are parsed
    /// with the same strings.
    /// </summary>
    public static class DateTimeFormat
    {
        private static DateTimeFormatInfo current
        {
            get { return CultureInfo.CurrentCulture.DateTimeFormat; }
        }

        public static string Date { get { return current.ShortDatePattern; } }

        public static string Datepicker { get { return current.ShortDatePattern; } }

        public static string DateAndTime { get { return current.LongDatePattern + " " + current.LongTimePattern; } }

        public static string DateShortAndTime { get { return current.ShortDatePattern + " " + current.LongTimePattern; } }

        public static string DateShortAndTimeShort { get { return current.ShortDatePattern + " " + current.ShortTimePattern; } }

        public static string DateWithoutYearAndTime { get { return current.MonthDayPattern + " " + current.ShortTimePattern; } }

        public static string DayAndMonth { get { return current.MonthDayPattern; } }

        public static string DayAndTime { get { return "dd " + current.ShortTimePattern; } }

        public static string MonthAndYear { get { return current.YearMonthPattern; } }

        public static string Timepicker { get { return current.ShortTimePattern; } }

        public static string TimepickerWithSeconds { get { return current.LongTimePattern; } }

        /// <summary>
        /// Month and year in digits, with the culture's date separator ("/" in a format string).
        /// </summary>
        public static string MonthPicker { get { return "MM/yyyy"; } }

        public static string YearPicker { get { return "yyyy"; } }

        /// <summary>
        /// No characters that a file name cannot hold.
        /// </summary>
        public static string DateTimeInFileName { get { return "yyyy-MM-dd_HH-mm-ss"; } }
    }
}
