// Stand-in for the outside Persian calendar library's date type: a moment that converts to and from DateTime and
// prints itself in the Persian (solar hijri) calendar.
using System;
using System.Globalization;

namespace Persian.Calendar
{
    public struct PersianDate
    {
        private static readonly System.Globalization.PersianCalendar Calendar = new System.Globalization.PersianCalendar();

        private readonly DateTime _dateTime;

        public PersianDate(DateTime dateTime)
        {
            _dateTime = dateTime;
        }

        public static explicit operator DateTime(PersianDate date) => date._dateTime;

        public static explicit operator PersianDate(DateTime dateTime) => new PersianDate(dateTime);

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:0000}/{1:00}/{2:00} {3:HH:mm:ss}",
                Calendar.GetYear(_dateTime), Calendar.GetMonth(_dateTime), Calendar.GetDayOfMonth(_dateTime), _dateTime);
        }
    }
}
