/*
 * Finds report classes in this assembly by reflection and maps each class name to the display name
 * from its report metadata attribute. A type qualifies when it lives in the CommonPlugin reports
 * namespace and its direct base type is named ReportBase, ObjStatesReport, CommonReport or
 * ReportBaseWithTree. CommonReportList returns every qualifying report, while
 * CommonReportListMethod returns only those whose class names appear in the given list. Each call
 * scans the assembly again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;

namespace DRAREREX.Reporting.Common
{
    class ReportsList
    {
        public static Dictionary<string, string> CommonReportList
        {
            get
            {
                Dictionary<string, string> reports = new Dictionary<string, string>();

                // Only the direct base type's name is compared, so a class that derives from a
                // qualifying report through another class is not listed.
                List<Type> types =
                    Assembly.GetExecutingAssembly()
                        .GetTypes()
                        .Where(
                            t =>
                                t.Namespace == "DRAREREX.Reporting.CommonPlugin.Models.Reports" &&
                                (t.BaseType.Name == "ReportBase" || t.BaseType.Name == "ObjStatesReport" || t.BaseType.Name == "CommonReport" || t.BaseType.Name == "ReportBaseWithTree"))
                        .ToList();

                ReportMetadataAttribute reportMetadataAttribute;

                foreach (Type type in types)
                {
                    reportMetadataAttribute = ReportDescriptor.GetReportMetadataAttribute(type);
                    // Every branch adds the same entry, so each qualifying type appears whatever
                    // its access key settings.
                    if (!string.IsNullOrEmpty(reportMetadataAttribute.AccessKey))
                    {

                        if (!reportMetadataAttribute.NoActiveIfAccexxKeyEnable)
                        {
                            reports.Add(type.Name, reportMetadataAttribute.DisplayName);
                        }
                        else if (reportMetadataAttribute.NoActiveIfAccexxKeyEnable)
                        {
                            reports.Add(type.Name, reportMetadataAttribute.DisplayName);
                        }
                    }
                    else
                    {
                        reports.Add(type.Name, reportMetadataAttribute.DisplayName);
                    }
                }

                return reports;
            }
        }

        /// <summary>
        /// Names in the list that match no qualifying type are skipped, so the result holds only
        /// matches.
        /// </summary>
        public static Dictionary<string, string> CommonReportListMethod(List<string> reports)
        {
            Dictionary<string, string> temps = new Dictionary<string, string>();

            List<Type> types =
                Assembly.GetExecutingAssembly()
                    .GetTypes()
                    .Where(
                        t =>
                            t.Namespace == "DRAREREX.Reporting.CommonPlugin.Models.Reports" &&
                            (t.BaseType.Name == "ReportBase" || t.BaseType.Name == "ObjStatesReport" || t.BaseType.Name == "CommonReport" || t.BaseType.Name == "ReportBaseWithTree"))
                    .ToList();

            foreach (Type type in types)
            {
                // Class names must match exactly, because List.Contains uses default string
                // equality, which is case-sensitive.
                if (reports.Contains(type.Name))
                {
                    ReportMetadataAttribute reportMetadataAttribute = ReportDescriptor.GetReportMetadataAttribute(type);
                    if (!string.IsNullOrEmpty(reportMetadataAttribute.AccessKey))
                    {

                        if (!reportMetadataAttribute.NoActiveIfAccexxKeyEnable)
                        {
                            temps.Add(type.Name, reportMetadataAttribute.DisplayName);
                        }
                        else if (reportMetadataAttribute.NoActiveIfAccexxKeyEnable)
                        {
                            temps.Add(type.Name, reportMetadataAttribute.DisplayName);
                        }
                    }
                    else
                    {
                        temps.Add(type.Name, reportMetadataAttribute.DisplayName);
                    }
                }
            }

            return temps;
        }
    }
}
