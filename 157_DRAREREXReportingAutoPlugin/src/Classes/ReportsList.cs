/*
 * Uses reflection to list the report types in this assembly's Models namespace, mapping each type
 * name to the DisplayName from its ReportMetadataAttribute. AutoReportList returns every such
 * type. AutoReportListMethod returns only those whose type name is in the given list.
 * AutoPluginImpl uses only the keys of either result as a user's report rights.
 */
using DRAREREX.Reporting.Plugin.Attributes;
using System.Collections.Generic;
using DRAREREX.Reporting.Plugin;
using System.Linq;
using System;
using System.Reflection;
using DRAREREX.Intellect.Auto;
using System.Web;

namespace DRAREREX.Reporting.AutoPlugin.Classes
{
    class ReportsList
    {
        public static Dictionary<string, string> AutoReportList
        {
            get
            {
                var dict = new Dictionary<string, string>();
                // Only the direct base class name is checked, so types that derive from ReportBase
                // or RecognizersReport further down the hierarchy are not picked up.
                var types = (Assembly.GetExecutingAssembly().GetTypes().Where(t => t.Namespace == "DRAREREX.Reporting.AutoPlugin.Models" && (t.BaseType.Name == "ReportBase" || 
                    t.BaseType.Name == "RecognizersReport"))).ToList();

                ReportMetadataAttribute rep;
                foreach (var item in types)
                {
                    rep = ReportDescriptor.GetReportMetadataAttribute(item);
                    // Both branches of the AccessKey check add the type with its DisplayName, so
                    // each selected type ends up in the dictionary.
                    if (!string.IsNullOrEmpty(rep.AccessKey))
                    {
                        if (!rep.NoActiveIfAccexxKeyEnable)
                        {
                            dict.Add(item.Name, rep.DisplayName);
                        }
                        else if (rep.NoActiveIfAccexxKeyEnable)
                        {
                            dict.Add(item.Name, rep.DisplayName);
                        }
                    }
                    else
                    {
                        dict.Add(item.Name, rep.DisplayName);
                    }
                }
                // Drops any entry named RecognizersReport so it never appears as a report key.
                dict.Remove("RecognizersReport");

                return dict;
            }
        }

        /// <summary>
        /// Takes report type names, such as those stored for a user, and keeps only the ones that
        /// match report types found by reflection.
        /// </summary>
        public static Dictionary<string, string> AutoReportListMethod(List<string> reports)
        {
            var dict = new Dictionary<string, string>();
            var types = (Assembly.GetExecutingAssembly().GetTypes().Where(t => t.Namespace == "DRAREREX.Reporting.AutoPlugin.Models" && (t.BaseType.Name == "ReportBase" || 
                t.BaseType.Name == "RecognizersReport"))).ToList();
            ReportMetadataAttribute rep;
            foreach (var item in types)
            {
                // Names are compared with default string equality, so "trafficroadreport" does not
                // match TrafficRoadReport, and unknown names are ignored.
                if (reports.Contains(item.Name))
                {
                    rep = ReportDescriptor.GetReportMetadataAttribute(item);
                    if (!string.IsNullOrEmpty(rep.AccessKey))
                    {
                        if (!rep.NoActiveIfAccexxKeyEnable)
                        {
                            dict.Add(item.Name, rep.DisplayName);
                        }
                        else if (rep.NoActiveIfAccexxKeyEnable)
                        {
                            dict.Add(item.Name, rep.DisplayName);
                        }
                    }
                    else
                    {
                        dict.Add(item.Name, rep.DisplayName);
                    }
                }
            }
            // Removes RecognizersReport here too, even when it is in the requested list.
            dict.Remove("RecognizersReport");

            return dict;
        }
    }
}
