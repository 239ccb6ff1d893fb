/*
 * Static helpers that localize resource names, load embedded report templates, and give
 * culture-specific day and month names.
 */
using System;
using System.Text;
using DRAREREX.Reporting.WorkTime;
using System.Threading;
using System.Reflection;
using System.IO;

namespace DRAREREX.Reporting.WorkTime
{
    public class LocalizationHelper
    {
        public static string GetLocalizedName(string name)
        {
            // Falls back to the key itself when the resource is missing or empty, so callers
            // always get displayable text.
            string res = Resources.ResourceManager.GetString(name, Resources.Culture);
            if (!String.IsNullOrEmpty(res)) return res;
            return name;
        }
        public static string GetTemplateContent(string templateKey)
        {
            
            // Templates are embedded resources under this namespace prefix; for
            // Templates.about_users.rst the name becomes
            // DRAREREX.Reporting.WorkTime.Templates.about_users.rst.
            string resourceName = "DRAREREX.Reporting.WorkTime." + templateKey;

            Assembly asm = Assembly.GetExecutingAssembly();
            Stream stream = asm.GetManifestResourceStream(resourceName);
            return new StreamReader(stream).ReadToEnd();
        }

        public static String LocalizedDayOfWeek(DayOfWeek x)
        {
            // Resources.Culture is used when set; otherwise the thread's current culture is.
            var ci = Resources.Culture ?? Thread.CurrentThread.CurrentCulture;
            return ci.DateTimeFormat.GetDayName(x);
        }

        public static String LocalizedMonth(Int32 month)
        {
            var ci = Resources.Culture ?? Thread.CurrentThread.CurrentCulture;
            return ci.DateTimeFormat.GetMonthName(month);
        }
    }
}
