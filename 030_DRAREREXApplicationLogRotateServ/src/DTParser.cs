/*
 * Converts a DateTime to and from fixed-width "yyyyMMdd'T'HHmmss" text, reading each field from a
 * fixed offset.
 */
using System;

namespace DRAREREX.Application.LogRotateService
{
	class DTParser
	{
		public static string ToString(DateTime dt)
		{
			return dt.ToString("yyyyMMdd'T'HHmmss");
		}

		public static DateTime FromString(string s)
		{
			try
			{
				// Null or empty input gives DateTime(0) instead of an error.
				if (s == null || s.Length==0) return new DateTime(0);
				int year = int.Parse(s.Substring(0,4));
				int month = int.Parse(s.Substring(4,2));
				int day = int.Parse(s.Substring(6,2));
				// Index 8 is the 'T' separator, which is skipped and not checked.
				int hour = int.Parse(s.Substring(9,2));
				int minute = int.Parse(s.Substring(11,2));
				int second = int.Parse(s.Substring(13,2));
				return new DateTime(year,month,day,hour,minute,second);
			}
			catch (Exception)
			{
				// Short input, non-digits and out-of-range values all end up here as one
				// FormatException that shows the input.
				throw new FormatException(string.Format("PosixTime parse error: '{0}'",s));
			}
		}
	}
}
