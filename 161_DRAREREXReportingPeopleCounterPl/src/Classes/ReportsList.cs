/*
 * Builds a map from report class name to display name by reflecting over the executing assembly. A
 * type qualifies when its namespace equals the Reports namespace exactly and its direct base type
 * is named ReportBase or ReportBaseWithTree. The display name comes from
 * ReportDescriptor.GetReportMetadataAttribute. The property returns every qualifying report, and
 * the method keeps only the names it is given. Both rescan the assembly on every call.
 */
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.PeopleCounterPlugin.Reports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;



namespace DRAREREX.Reporting.PeopleCounterPlugin.Classes
{
    class ReportsList
    {


        public static Dictionary<string, string> PeopleCounterReportList
        {
            get
            {
                var reportList = new Dictionary<string, string>();

                // Get all reports
                var reports =
                    Assembly.GetExecutingAssembly()
                    .GetTypes()
                    .Where(t =>
                        string.Equals(t.Namespace, "DRAREREX.Reporting.PeopleCounterPlugin.Reports", StringComparison.Ordinal)
                        &&
                        (t.BaseType.Name == "ReportBase" || t.BaseType.Name == "ReportBaseWithTree")
                        )
                    .ToList();

                foreach (Type type in reports)
                {
                    var metadata = ReportDescriptor.GetReportMetadataAttribute(type);
                    // All three branches add the same entry, so the outcome does not depend on
                    // AccessKey or NoActiveIfAccexxKeyEnable.
                    if (!String.IsNullOrEmpty(metadata.AccessKey))
                    {
                        if (!metadata.NoActiveIfAccexxKeyEnable)
                        {
                            // Dictionary.Add throws if two qualifying types share the same simple
                            // name.
                            reportList.Add(type.Name, metadata.DisplayName);
                        }
                        else if (metadata.NoActiveIfAccexxKeyEnable)
                        {
                            reportList.Add(type.Name, metadata.DisplayName);
                        }
                    }
                    else
                    {
                        reportList.Add(type.Name, metadata.DisplayName);
                    }
                }

                return reportList;
            }
        }

        /// <summary>
        /// Keeps only the types whose simple name appears in reports, compared case-sensitively.
        /// Names that match no type are ignored, and an empty list gives an empty dictionary. The
        /// output follows the GetTypes order, not the order of the input list.
        /// </summary>
        public static Dictionary<string, string> PeopleCounterReportListMethod(List<string> reports)
        {
            var reportList = new Dictionary<string, string>();

            var report =
                Assembly.GetExecutingAssembly().GetTypes().Where(t =>
                        string.Equals(t.Namespace, "DRAREREX.Reporting.PeopleCounterPlugin.Reports", StringComparison.Ordinal)
                        &&
                        (t.BaseType.Name == "ReportBase" || t.BaseType.Name == "ReportBaseWithTree")
                        ).ToList();

            foreach (var type in report)
            {
                if (reports.Contains(type.Name))
                {
                    var metadata = ReportDescriptor.GetReportMetadataAttribute(type);
                    if (!String.IsNullOrEmpty(metadata.AccessKey))
                    {
                        if (!metadata.NoActiveIfAccexxKeyEnable)
                        {
                            reportList.Add(type.Name, metadata.DisplayName);
                        }
                        else if (metadata.NoActiveIfAccexxKeyEnable)
                        {
                            reportList.Add(type.Name, metadata.DisplayName);
                        }
                    }
                    else
                    {
                        reportList.Add(type.Name, metadata.DisplayName);
                    }
                }
            }

            return reportList;
        }
    }
}
