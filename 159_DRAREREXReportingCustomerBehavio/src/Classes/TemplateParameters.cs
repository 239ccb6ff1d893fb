/*
 * Holds the date range, title and weekday selection that a report template receives, as a subclass
 * of the plugin's ATemplateParameters.
 */
using System;
using System.Security;
using System.Web;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Code;

namespace DRAREREX.Reporting.CustomerBehaviorPlugin.Classes
{
    public class TemplateParameters : ATemplateParameters
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Title { get; set; }
        public string WeekDays { get; set; }
    }
}
