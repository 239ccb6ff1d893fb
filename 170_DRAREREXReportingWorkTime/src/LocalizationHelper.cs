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
            string res = Resources.ResourceManager.GetString(name, Resources.Culture);
            if (!String.IsNullOrEmpty(res)) return res;
            return name;
        }
        public static string GetTemplateContent(string templateKey)
        {
            
            string rt = "DRAREREX.Reporting.WorkTime." + templateKey;

            Assembly asm = Assembly.GetExecutingAssembly();
            Stream stream = asm.GetManifestResourceStream(rt);
            string text = new StreamReader(stream).ReadToEnd();
            return text; 
        }

        public static String LocalizedDayOfWeek(DayOfWeek x)
        {
            var ci = Resources.Culture ?? Thread.CurrentThread.CurrentCulture;
            var res = ci.DateTimeFormat.GetDayName(x);
            return res;
        }

        public static String LocalizedMonth(Int32 month)
        {
            var ci = Resources.Culture ?? Thread.CurrentThread.CurrentCulture;
            var res = ci.DateTimeFormat.GetMonthName(month);
            return res;
        }
    }
}
