using System.Globalization;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Switches a culture's date formatting between the Persian and the Gregorian calendar.
    /// </summary>
    public static class PersianCultureHelper
    {
        /// <summary>
        /// Only cultures that list the Persian calendar among their optional calendars (fa-IR) can
        /// take it; for others, and for read-only cultures, the calendar is left and a warning logged.
        /// </summary>
        public static void FixCultureForSupportPersianCalendar(CultureInfo culture)
        {
            if (!culture.IsReadOnly && culture.OptionalCalendars.Any(calendar => calendar is PersianCalendar))
            {
                culture.DateTimeFormat.Calendar = new PersianCalendar();
                return;
            }
            Log.Warn($"[PersianCultureHelper]: culture '{culture.Name}' can't use the Persian calendar.");
        }

        public static void FixCultureForSupportGregorianCalendar(CultureInfo culture)
        {
            if (!culture.IsReadOnly)
            {
                culture.DateTimeFormat.Calendar = new GregorianCalendar();
            }
        }
    }
}
