/*
 * Fills the properties of a report object from a flat list of named template values. A static
 * table, built once in the type initializer, maps report property names to converter delegates.
 * Convert walks that table, looks up each name by reflection on the report's runtime type, and
 * calls the delegate only when the property exists. Each converter reads the first matching
 * template value and writes it through reflection, logging a warning when no value is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.WebUI.ReportViewer.Models;
using System.Reflection;
using DRAREREX.Utility.Logging;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Code
{
    public static class ReportTemplateToReportConverter
    {
        /// <summary>
        /// Option name under which convertPeriod reads the day count it stores in the period's
        /// NDaysAgo.
        /// </summary>
        public const string NDaysAgoInputName = "days_ago";
        /// <summary>
        /// The key is a report property name. Each delegate gets the report, that property's
        /// PropertyInfo and the whole value list, and picks its own option name.
        /// </summary>
        private static Dictionary<string, Action<IReport, PropertyInfo, IEnumerable<TemplateProperyValue>>> _convertes =
            new Dictionary<string, Action<IReport, PropertyInfo, IEnumerable<TemplateProperyValue>>>();

        /// <summary>
        /// Registers seven converters: three copy strings, three parse booleans and one sets the
        /// period. A key must match a property name on the report type, or that entry is skipped.
        /// </summary>
        static ReportTemplateToReportConverter()
        {
            _convertes.Add("Department", (report, property, values) => convertString(report, property, "department_id", values));
            _convertes.Add("Region", (report, property, values) => convertString(report, property, "region_id", values));
            _convertes.Add("Person", (report, property, values) => convertString(report, property, "person_id", values));
            _convertes.Add("OnlyWorkingRegion", (report, property, values) => convertBoolean(report, property, "working_region", values));
            _convertes.Add("DisplayEntersAndExits", (report, property, values) => convertBoolean(report, property, "display_enters_exits", values));
            _convertes.Add("Compressed", (report, property, values) => convertBoolean(report, property, "compressed_report", values));
            _convertes.Add("Period", (report, property, values) => convertPeriod(report, property, values));
        }

        /// <summary>
        /// A report lacking one of the registered properties, for example Person, just skips that
        /// converter, and no warning is logged.
        /// </summary>
        public static void Convert(IReport report, IEnumerable<TemplateProperyValue> values) 
        {
            foreach (var convert in _convertes)
            {
                PropertyInfo info = report.GetType().GetProperty(convert.Key);
                if (info != null)
                {
                    Action<IReport, PropertyInfo, IEnumerable<TemplateProperyValue>> d = convert.Value;
                    d(report, info, values);
                }
            }
        }

        private static void convertString(IReport report, PropertyInfo property, string optionName, IEnumerable<TemplateProperyValue> values)
        {
            // Only the first value with this name is used; later duplicates are ignored.
            var value = values.Where(v => v.Name == optionName);
            if (value.Any())
            {
                property.SetValue(report, value.First().Value, null);
                Log.Info("Converter: property \"{0}\" to \"{1}.{2}\"=\"{3}\" converted.", optionName, report.GetType().ToString(), property.Name, property.GetValue(report, null));
            }
            else 
            {
                Log.Warn("Converter: source property \"{0}\" for \"{1}.{2}\" not found.", optionName, report.GetType().ToString(), property.Name);
            }
        }

        private static void convertBoolean(IReport report, PropertyInfo property, string optionName, IEnumerable<TemplateProperyValue> values)
        {
            var value = values.Where(v => v.Name == optionName);
            if (value.Any())
            {
                bool result;
                // A failed parse leaves result false, so "1" or "yes" stores false, while "true"
                // or "True" stores true.
                bool.TryParse(value.First().Value, out result);
                property.SetValue(report, result, null);
                Log.Info("Converter: property \"{0}\" to \"{1}.{2}\"={3} converted.", optionName, report.GetType().ToString(), property.Name, property.GetValue(report, null));
            }
            else
            {
                Log.Warn("Converter: source property \"{0}\" for \"{1}.{2}\" not found.", optionName, report.GetType().ToString(), property.Name);
            }
        }

        private static void convertPeriod(IReport report, PropertyInfo property, IEnumerable<TemplateProperyValue> values)
        {
            // Either name is accepted; if both are present, whichever comes first in the list
            // decides the period type.
            var value = values.Where(v => (v.Name == "current_date_periodType") || (v.Name == "date_periodType"));
            if (value.Any())
            {
                // The current Period value is read and its members updated; no new value is
                // written back through the property.
                object o = property.GetValue(report, null);
                DateTimePeriod dp = (DateTimePeriod)o;

                // Enum.Parse here is case-sensitive and throws on a name that DatePeriodType does
                // not define.
                dp.CurrentPeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), value.First().Value);
                Log.Info("Converter: property \"{0}\" to \"{1}.Period.CurrentPeriodType\"={2} converted.", value.First().Name, report.GetType().ToString(), dp.CurrentPeriodType.ToString());

                // The day count is read only when a period type was found. An unparseable count
                // leaves days at 0, so "abc" gives NDaysAgo = 0.
                var valueNDaysAgo = values.Where(v => v.Name == NDaysAgoInputName);
                if (valueNDaysAgo.Any())
                {
                    int days = 0;
                    int.TryParse(valueNDaysAgo.First().Value, out days);
                    dp.NDaysAgo = days;
                    Log.Info("Converter: property \"{0}\" to \"{1}.Period.NDaysAgo\"={2} converted.", NDaysAgoInputName, report.GetType().ToString(), dp.NDaysAgo.ToString());
                }

                
            }
            else
            {
                Log.Warn("Converter: source property \"current_date_periodType\" or \"date_periodType\" for \"{0}.{1}\" not found.", report.GetType().ToString(), property.Name);
            }
        }
    }
}
