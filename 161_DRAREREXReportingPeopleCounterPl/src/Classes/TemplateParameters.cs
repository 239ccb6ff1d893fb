/*
 * Adds a start date, an end date, a title and a time-period string to the ATemplateParameters
 * base.
 */
using DRAREREX.Reporting.Plugin.Code;
using System;

namespace DRAREREX.Reporting.PeopleCounterPlugin.Classes
{
    public class TemplateParameters : ATemplateParameters
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Title { get; set; }
        public string TimePeriod { get; set; }
    }
}
