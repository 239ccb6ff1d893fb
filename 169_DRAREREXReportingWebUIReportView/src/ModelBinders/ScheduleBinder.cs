/*
 * Turns posted schedule form fields into a ScheduleItem. The start moment is the startdate field,
 * parsed with DateTimeFormat.Date in the current culture, plus the time of day from the starttime
 * field. The repeat settings are found indirectly. Every field prefixed with the chosen period key
 * and a dash becomes a pattern entry, with the prefix removed, and the entries are passed to
 * RepeatStrategy.Create.
 */
using System;
using System.Web.Mvc;
using DRAREREX.DbUtility.Entities;
using System.Collections.Specialized;
using DRAREREX.DbUtility;
using System.Web.Security;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Code;
using System.Globalization;

namespace DRAREREX.Reporting.WebUI.ReportViewer.ModelBinders
{
    public class ScheduleBinder : IModelBinder
    {
        public object BindModel(System.Web.Mvc.ControllerContext controllerContext, System.Web.Mvc.ModelBindingContext bindingContext)
        {
            return createScheduleItemFrom(controllerContext.HttpContext.Request.Form);
        }
        private string userName
        {
            get { return isAdmin() ? null : System.Web.HttpContext.Current.User.Identity.Name; } 
        }
        public bool isAdmin() {
            return Roles.IsUserInRole("Administrator");
        }
        private ScheduleItem createScheduleItemFrom(NameValueCollection collection)
        {
            ScheduleItem result = new ScheduleItem();

            DateTime date = DateTime.ParseExact(collection["startdate"], DateTimeFormat.Date, CultureInfo.CurrentCulture);
            // Only the time-of-day part of starttime is kept; any date part it carries is dropped.
            TimeSpan time = DateTime.Parse(collection["starttime"]).TimeOfDay;
            date = date.Add(time);

            string repeat = collection["RepeatPeriod"];
            // Two-step lookup: RepeatPeriod names another field, and that field holds the period
            // key. For example, RepeatPeriod "r" with field "r" = "p" makes field "p-Day" become
            // pattern key "Day".
            string period = collection[repeat];

            NameValueCollection pattern = new NameValueCollection();
            foreach (string key in collection.AllKeys)
            {
                if (key.StartsWith(period + "-"))
                {
                    string value = key.Substring(period.Length + 1);
                    pattern.Add(value, collection[key]);
                }
            }
            result.StartDateTime = date;
            ScheduleItem.Helper.Create(result).Strategy = RepeatStrategy.Create(period, pattern);
            // Null for administrators, the current identity name otherwise.
            result.UserName = userName;
            return result;
        }
    }
}
