/*
 * Rewrites date patterns in .NET notation into a different token notation. For example, "dddd,
 * MMMM d, yyyy" becomes "DD, MM d, yy". ReplaceDateFormat only uppercases the day and year
 * letters.
 */
using System;

namespace DRAREREX.Reporting.Plugin.Helpers
{
    public static class DateFormatHelper
    {
        public static string ConvertDateFormat(string format)
        {
            string result = format;

            result = result.Replace("dddd", "DD");
            result = result.Replace("ddd", "D");

            // Only one month rule applies, longest token first, so "MMMM" is not partly rewritten
            // by a shorter rule; "dd.MM.yyyy" becomes "dd.mm.yy".
            if (result.Contains("MMMM"))
            {
                result = result.Replace("MMMM", "MM");
            }
            else if (result.Contains("MMM"))
            {
                result = result.Replace("MMM", "M");
            }
            else if(result.Contains("MM"))
            {
                result = result.Replace("MM", "mm");
            }
            else
            {
                result = result.Replace("M", "m");
            }

            result = result.Contains("yyyy") ? result.Replace("yyyy", "yy") : result.Replace("yy", "y");

            return result;
        }

        public static string ReplaceDateFormat(string format)
        {
            // Every 'd' and 'y' is uppercased: "dd.MM.yyyy" becomes "DD.MM.YYYY".
            return format.Replace('d', 'D').Replace('y', 'Y');
        }
    }
}
