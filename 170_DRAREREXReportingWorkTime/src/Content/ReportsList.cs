/*
 * Builds the list of report types offered to users, keyed by type name, with the display name from
 * each type's report metadata as the value. Both members scan this assembly's types in the reports
 * namespace, skip types deriving directly from Object and the type named DepartmentWorkTimeReport,
 * then filter each report by an optional access key read from application settings. The method
 * also keeps only the names found in the list it is given.
 */
#region

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.WorkTime.Models.Reports;

#endregion

namespace DRAREREX.Reporting.WorkTime.Content
{
    internal class ReportsList
    {
        /// <summary>
        /// Список отчётов, авторизованных для Перпетуум
        /// </summary>
        public static Dictionary<string, string> WorkTimeReportList
        {
            get
            {
                Dictionary<string, string> reportList = new Dictionary<string, string>();
                // The Where filter keeps only types whose direct base is not Object, so a listed
                // report must inherit from some class. The results follow GetTypes order.
                var reports =
                    Assembly.GetExecutingAssembly().GetTypes().Where(
                        t => t.Namespace == "DRAREREX.Reporting.WorkTime.Models.Reports" && t.BaseType.Name != "Object" && t.Name != "DepartmentWorkTimeReport").ToList();
                foreach (Type type in reports)
                {
                    var attribute = ReportDescriptor.GetReportMetadataAttribute(type);
                    // A report with no access key is always listed. With a key, the app setting is
                    // parsed as a bool: a missing setting becomes "0", and "0" or "1" fail
                    // TryParse and count as false. The report is listed when that value differs
                    // from NoActiveIfAccexxKeyEnable. For example, setting "true" with the flag
                    // false lists it, while "true" with the flag true hides it.
                    if(!String.IsNullOrEmpty(attribute.AccessKey))
                    {
                        string accessKey = ConfigurationManager.AppSettings[attribute.AccessKey] ?? "0";
                        bool result = false;
                        Boolean.TryParse(accessKey, out result);
                        if(result && !attribute.NoActiveIfAccexxKeyEnable)
                        {
                            reportList.Add(type.Name, attribute.DisplayName);
                        }
                        else if (!result && attribute.NoActiveIfAccexxKeyEnable)
                        {
                            reportList.Add(type.Name, attribute.DisplayName);
                        }
                    }
                    else
                    {
                        reportList.Add(type.Name, attribute.DisplayName);
                    }                    
                }
    
                return reportList;
            }
        }

        public static Dictionary<string, string> WorkTimeReportListMethod( List<string> reports)
        {
            Dictionary<string, string> reportList = new Dictionary<string, string>();
            var reportsBase =
                Assembly.GetExecutingAssembly().GetTypes().Where(
                    t => t.Namespace == "DRAREREX.Reporting.WorkTime.Models.Reports" && t.BaseType.Name != "Object" && t.Name != "DepartmentWorkTimeReport").
                    ToList();
            foreach (Type type in reportsBase)
            {
                // Names in the given list that match no scanned type are ignored, and output order
                // follows the assembly scan, not the list.
                if (reports.Contains(type.Name))
                {
                    var attribute = ReportDescriptor.GetReportMetadataAttribute(type);
                    if (!String.IsNullOrEmpty(attribute.AccessKey))
                    {
                        string accessKey = ConfigurationManager.AppSettings[attribute.AccessKey] ?? "0";
                        bool result = false;
                        Boolean.TryParse(accessKey, out result);
                        if (result && !attribute.NoActiveIfAccexxKeyEnable)
                        {
                            reportList.Add(type.Name, attribute.DisplayName);
                        }
                        else if (!result && attribute.NoActiveIfAccexxKeyEnable)
                        {
                            reportList.Add(type.Name, attribute.DisplayName);
                        }
                    }
                    else
                    {
                        reportList.Add(type.Name, attribute.DisplayName);
                    }
                }
            }

            return reportList;
        }
    }
}
