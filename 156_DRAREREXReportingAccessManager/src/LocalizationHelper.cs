/*
 * Static helpers for localized text: resource strings with a fallback to their key, embedded
 * report templates, and day and month names taken from the resource culture or, when it is null,
 * from the thread's culture.
 */
using System;
using System.IO;
using System.Reflection;

namespace DRAREREX.Reporting.AccessManager
{
    public class LocalizationHelper
    {
        public static string GetLocalizedName(string name)
        {
            var loclaized = Resources.ResourceManager.GetString(name, Resources.Culture);
            // A missing or empty resource falls back to the key itself.
            if (!string.IsNullOrEmpty(loclaized)) return loclaized;
            return name;
        }

        public static string GetTemplateContent(string templateKey)
        {
            // Templates are embedded resources prefixed with this namespace; if none matches,
            // GetManifestResourceStream returns null and the StreamReader constructor throws.
            var templateName = "DRAREREX.Reporting.AccessManager." + templateKey;

            var executingAssembly = Assembly.GetExecutingAssembly();
            var resourceStream = executingAssembly.GetManifestResourceStream(templateName);

            string result = new StreamReader(resourceStream).ReadToEnd();

            return result;
        }

        public static string LocalizedDayOfWeek(DayOfWeek x)
        {
            var culture = Resources.Culture ?? System.Threading.Thread.CurrentThread.CurrentCulture;
            return culture.DateTimeFormat.GetDayName(x);
        }

        public static string LocalizedMonth(int month)
        {
            var culture = Resources.Culture ?? System.Threading.Thread.CurrentThread.CurrentCulture;
            // month is 1-based, and values outside 1–13 throw ArgumentOutOfRangeException.
            return culture.DateTimeFormat.GetMonthName(month);
        }
    }
}
