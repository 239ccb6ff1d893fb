/*
 * Resolves display text for reports: a resource string by key with the key itself as the fallback,
 * embedded template text by name, and day and month names in the resources culture or else the
 * thread's culture.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;

namespace DRAREREX.Reporting.Pos
{
    public class LocalizationHelper
    {
        public static string GetLocalizedName(string name)
        {
            string localizedName = Resources.ResourceManager.GetString(
                name, Resources.Culture);

            // A null and an empty resource value are both treated as not found.
            if (!string.IsNullOrEmpty(localizedName))
            {
                return localizedName;
            }

            // Если ресурс не найден - выводим на отчет то, что в шаблоне.
            return name;
        }

        public static string GetTemplateContent(string templateKey)
        {
            // Manifest resource names carry the namespace prefix, so a key of "Report.html" is
            // looked up as "DRAREREX.Reporting.Pos.Report.html" in this assembly.
            var key = "DRAREREX.Reporting.Pos." + templateKey;
            var myAssembly = Assembly.GetExecutingAssembly();
            var myStream = myAssembly.GetManifestResourceStream(key);

            return new StreamReader(myStream).ReadToEnd();

        }
        public static string LocalizedDayOfWeek(DayOfWeek x)
        {
            // When Resources.Culture is null, the calling thread's culture decides the language of
            // the day name.
            CultureInfo curCulture = Resources.Culture ?? Thread.CurrentThread.CurrentCulture;
            string text = curCulture.DateTimeFormat.GetDayName(x);
            return text;
        }

        public static string LocalizedMonth(int month)
        {
            CultureInfo curCulture = Resources.Culture ?? Thread.CurrentThread.CurrentCulture;
            // GetMonthName accepts 1 to 13, where 13 gives the empty name used by 12-month
            // calendars; values outside that range throw.
            string text = curCulture.DateTimeFormat.GetMonthName(month);
            return text;
        }
    }
}
