/*
 * Builds maps from report class name to display name by reflecting over the running assembly for
 * classes in the plugin's Models namespace and reading each class's report metadata attribute. The
 * property covers direct subclasses of ReportBase or QueueLengthReportBase. The method covers only
 * direct ReportBase subclasses whose names appear in a list the caller supplies. Both rebuild
 * their map on every call and share no state.
 */
using DRAREREX.Reporting.Plugin.Attributes;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Reflection;

namespace DRAREREX.Reporting.QueueLengthPlugin.Code
{
    class ReportsList
    {
        #region Public Properties

        
        /// <summary>
        /// Computed fresh on each get, so each caller receives a new dictionary it may change
        /// freely. The base class is matched by simple name only, so a base class named ReportBase
        /// from any namespace qualifies.
        /// </summary>
        public static Dictionary<string, string> QueueLengthReportList
        {
            get
            {
                Dictionary<string, string> reports = new Dictionary<string, string>();

                var types = Assembly.GetExecutingAssembly();
                List<Type> reportTypes = types.GetTypes().Where(t => t.Namespace == "DRAREREX.Reporting.QueueLengthPlugin.Models" 
                    && (t.BaseType.Name == "ReportBase" || t.BaseType.Name == "QueueLengthReportBase")).ToList();

                foreach (var reportType in reportTypes)
                {
                    ReportMetadataAttribute attribute = DRAREREX.Reporting.Plugin.ReportDescriptor.GetReportMetadataAttribute(reportType);
                    // Both arms of the access-key and flag checks add the same pair, so every
                    // matched type ends up in the result whatever its AccessKey or
                    // NoActiveIfAccexxKeyEnable values.
                    if (!String.IsNullOrEmpty(attribute.AccessKey))
                    {
                        if (!attribute.NoActiveIfAccexxKeyEnable)
                        {
                            reports.Add(reportType.Name, attribute.DisplayName);
                        } 
                        else if (attribute.NoActiveIfAccexxKeyEnable)
                        {
                            reports.Add(reportType.Name, attribute.DisplayName);
                        }
                    } 
                    else
                    {
                        reports.Add(reportType.Name, attribute.DisplayName);
                    }
                    
                }

                return reports;
            }
        }



        /// <summary>
        /// Output order follows the assembly's type order, not the order of the reports list. Names
        /// in the list with no matching type are ignored. Duplicate names in the list add nothing
        /// extra, because each type is visited once.
        /// </summary>
        public static Dictionary<string, string> QueueLengthReportListMethod(List<string> reports)
        {
            Dictionary<string, string> reportsList = new Dictionary<string, string>();

            var types = Assembly.GetExecutingAssembly();
            List<Type> reportTypes = types.GetTypes().Where(t => t.Namespace == "DRAREREX.Reporting.QueueLengthPlugin.Models" && t.BaseType.Name == "ReportBase").ToList();

            foreach (var reportType in reportTypes)
            {
                if (reports.Contains(reportType.Name))
                {
                    ReportMetadataAttribute attribute = DRAREREX.Reporting.Plugin.ReportDescriptor.GetReportMetadataAttribute(reportType);
                    if (!String.IsNullOrEmpty(attribute.AccessKey))
                    {
                        if (!attribute.NoActiveIfAccexxKeyEnable)
                        {
                            reportsList.Add(reportType.Name, attribute.DisplayName);
                        }
                        else if (attribute.NoActiveIfAccexxKeyEnable)
                        {
                            reportsList.Add(reportType.Name, attribute.DisplayName);
                        }
                    }
                    else
                    {
                        reportsList.Add(reportType.Name, attribute.DisplayName);
                    }
                }
            }

            return reportsList;
        }
        #endregion
    }
}
