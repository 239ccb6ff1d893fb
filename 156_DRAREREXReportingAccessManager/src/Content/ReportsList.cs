/*
 * Builds a new map from report class name to display name on every read, listing report types from
 * this assembly's reports namespace that pass their metadata's appSettings switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Reporting.Plugin;
using System.Reflection;
using System.Configuration;
using DRAREREX.Reporting.Plugin.Attributes;

namespace DRAREREX.Reporting.AccessManager.Content
{
    class ReportsList
    {
        public static Dictionary<String, String> AccessManagerReportList
        {
            get
            {
                Dictionary<String, String> aReports = new Dictionary<String, String>();
                // Skips types whose base type is Object and skips DepartmentAccessManagerReport.
                List<Type> result =
                    (from t in Assembly.GetExecutingAssembly().GetTypes()
                     where t.Namespace == "DRAREREX.Reporting.AccessManager.Models.Reports" && t.BaseType.Name != "Object" && t.Name!="DepartmentAccessManagerReport"
                     select t).ToList();
                ReportMetadataAttribute attribute;
                foreach (Type reportType in result)
                {
                    attribute = ReportDescriptor.GetReportMetadataAttribute(reportType);
                    if (!String.IsNullOrEmpty(attribute.AccessKey))
                    {
                        // A missing key falls back to "0", which bool.TryParse rejects, so t stays
                        // false.
                        String s = ConfigurationManager.AppSettings[attribute.AccessKey] ?? "0";
                        bool t = false;
                        bool.TryParse(s, out t);
                        // NoActiveIfAccexxKeyEnable inverts the switch: key true lists only
                        // unflagged reports, key false lists only flagged ones.
                        if (t && !attribute.NoActiveIfAccexxKeyEnable)
                        {
                            aReports.Add(reportType.Name, attribute.DisplayName);
                        }
                        else if(!t && attribute.NoActiveIfAccexxKeyEnable)
                        {
                            aReports.Add(reportType.Name, attribute.DisplayName);
                        }
                    }
                    else
                    {
                        // Reports without an AccessKey are always listed.
                        aReports.Add(reportType.Name, attribute.DisplayName);
                    } 
                }

                return aReports;
            }
        }
    }
}
