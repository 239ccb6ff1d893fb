/*
 * Static helpers that format database values or second counts as hour:minute, date or date-time
 * text, using "-" or an empty string when the value isn't a DateTime.
 */
using System;
using DRAREREX.Reporting.Plugin.Code;

namespace DRAREREX.Reporting.Plugin
{
	public class OperationsDateTime
	{
		public static string ToTimeString(object objDate, bool showSecond = false)
		{
			if ((objDate == DBNull.Value) ||
				!(objDate is DateTime))
			{
				return "-";
			}
			var dt = (DateTime)objDate;
			var ts = dt.TimeOfDay;
			if (showSecond)
			{
				// Width-2 fields are padded with spaces and then with zeros, so 09:05:07 gives
				// "9:05:07"; hours stay unpadded.
				return String.Format("{0}:{1,2}:{2,2}", ts.Days*24 + ts.Hours, ts.Minutes, ts.Seconds).Replace(' ', '0');
			}
			return String.Format("{0}:{1,2}", ts.Days*24 + ts.Hours, ts.Minutes).Replace(' ', '0');
		}
        public static string ToTimeString(int? second)
        {
            if (!second.HasValue)
            {
                return "-";
            }
            return ToTimeString(second.Value);
        }
        /// <summary>
        /// Seconds are dropped, e.g. 3725 gives "1:02" and 90000 gives "25:00" because days fold
        /// into hours.
        /// </summary>
        public static string ToTimeString(int second)
        {
            var ts = new TimeSpan(0, 0, second);
            return String.Format("{0}:{1,2}", ts.Days*24 + ts.Hours, ts.Minutes).Replace(' ', '0');
        }

		public static string ToDateString(object objDate)
		{
			if ((objDate == DBNull.Value) ||
				!(objDate is DateTime))
			{
				return "-";
			}
			return ((DateTime)objDate).ToString(DateTimeFormat.Date);
		}
		/// <summary>
		/// Unlike ToDateString, null or non-DateTime input gives an empty string rather than "-".
		/// </summary>
		public static string ToDateTimeString(object objDate)
		{
            if (objDate != null && objDate is DateTime)
                return ((DateTime)objDate).ToString(DateTimeFormat.DateShortAndTimeShort);
            else
                return string.Empty;
		}
	}
}
