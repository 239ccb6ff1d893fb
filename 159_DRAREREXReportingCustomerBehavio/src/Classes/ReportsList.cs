/*
 * Lists the report classes of this assembly that sit in the Models namespace and derive directly
 * from BasicHeatMapReport. Each list maps a type name to the display name from that type's report
 * metadata attribute. The property returns every such report, and the method returns only those
 * named in a given list. Both scan the assembly with reflection on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;

namespace DRAREREX.Reporting.CustomerBehaviorPlugin.Classes
{
    internal class ReportsList
    {
        /// <summary>
        /// Rebuilt on every read. Because the whole branch on AccessKey and
        /// NoActiveIfAccexxKeyEnable adds the same entry in every case, every type that passes the
        /// filter ends up in the result.
        /// </summary>
        public static Dictionary<string, string> CustomerBehaviorReportList
        {
            get
            {
                Dictionary<string, string> reportList = new Dictionary<string, string>();
                // BaseType is compared by simple name, so only direct subclasses match and deeper
                // descendants are left out.
                List<Type> types = Assembly.GetExecutingAssembly().GetTypes().Where(t => t.Namespace == "DRAREREX.Reporting.CustomerBehaviorPlugin.Models" && t.BaseType.Name == "BasicHeatMapReport").ToList();
                foreach (var t in types)
                {
                    var attribute = ReportDescriptor.GetReportMetadataAttribute(t);
                    if (!string.IsNullOrEmpty(attribute.AccessKey))
                    {
                        if (!attribute.NoActiveIfAccexxKeyEnable)
                        {
                            reportList.Add(t.Name, attribute.DisplayName);
                        }
                        else if (attribute.NoActiveIfAccexxKeyEnable)
                        {
                            reportList.Add(t.Name, attribute.DisplayName);
                        }
                    }
                    else
                    {
                        reportList.Add(t.Name, attribute.DisplayName);
                    }
                }

                return reportList;
            }
        }

        /// <summary>
        /// Same scan as CustomerBehaviorReportList, narrowed to the type names in reports. Names in
        /// the list that match no report type are ignored. For example, ["ZoneHeatMapReport",
        /// "Foo"] yields a single entry.
        /// </summary>
        public static Dictionary<string, string> CustomerBehaviorReportListMethod(List<string> reports)
        {
            Dictionary<string, string> reportList = new Dictionary<string, string>();
            List<Type> types = Assembly.GetExecutingAssembly().GetTypes().Where(t => t.Namespace == "DRAREREX.Reporting.CustomerBehaviorPlugin.Models" && t.BaseType.Name == "BasicHeatMapReport").ToList();
            foreach (var t in types)
            {
                // Matching is exact and case-sensitive on the type name, which is the key stored
                // for user rights.
                if (reports.Contains(t.Name))
                {
                    var attribute = ReportDescriptor.GetReportMetadataAttribute(t);
                    if (!string.IsNullOrEmpty(attribute.AccessKey))
                    {
                        if (!attribute.NoActiveIfAccexxKeyEnable)
                        {
                            reportList.Add(t.Name, attribute.DisplayName);
                        }
                        else if (attribute.NoActiveIfAccexxKeyEnable)
                        {
                            reportList.Add(t.Name, attribute.DisplayName);
                        }
                    }
                    else
                    {
                        reportList.Add(t.Name, attribute.DisplayName);
                    }
                }
            }

            return reportList;
        }
    }
}
