/*
 * Builds maps from report type name to display name for the POS reports by reflecting over the
 * executing assembly for types in the DRAREREX.Reporting.Pos.Reports namespace whose direct base
 * type has one of four names. PosReportList returns every such report, while PosReportListMethod
 * keeps only the names found in the list it is given. Both read display names from
 * ReportDescriptor metadata, remove the entries for the three base report classes, and give the
 * Sweathearting entry a localized menu title.
 */
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace DRAREREX.Reporting.Pos
{
    class ReportsList
    {
        public static Dictionary<string, string> PosReportList
        {
            get
            {
                var Listreports = new Dictionary<string, string>();
                // The filter matches only the name of the direct base type, so a report class two
                // levels below one of these bases is not listed.
                List<Type> reports = (from t in Assembly.GetExecutingAssembly().GetTypes()
                                      where t.Namespace != null && t.Namespace == "DRAREREX.Reporting.Pos.Reports"
                                      && (t.BaseType.Name == "PosConsolidatedReportBase" || t.BaseType.Name == "PosConsolidatedReport" || t.BaseType.Name == "BasePosReport" || t.BaseType.Name == "ReportBase")
                                   select t).ToList();

                foreach (Type r in reports)
                {
                    var att = ReportDescriptor.GetReportMetadataAttribute(r);
                    // Every branch below adds the same entry, so AccessKey and
                    // NoActiveIfAccexxKeyEnable do not change which reports are listed.
                    if (!String.IsNullOrEmpty(att.AccessKey))
                    {
                        if (!att.NoActiveIfAccexxKeyEnable)
                        {
                            Listreports.Add(r.Name, att.DisplayName);
                        }
                        else if (att.NoActiveIfAccexxKeyEnable)
                        {
                            Listreports.Add(r.Name, att.DisplayName);
                        }
                    }
                    else
                    {
                        Listreports.Add(r.Name, att.DisplayName);
                    }
                }

                // The base report classes sit in the same namespace and can pass the filter
                // themselves, so they are removed by name here; Remove on an absent key does
                // nothing.
                Listreports.Remove("PosConsolidatedReportBase");
                Listreports.Remove("BasePosReport");
                Listreports.Remove("PosConsolidatedReport");
                // Added by a fixed key with a title from the localized menu strings, not from
                // report metadata; if a report type named Sweathearting also passed the filter,
                // its entry is replaced.
                Listreports["Sweathearting"] = SharpShooterMultiLanguage.GetInstance().GetString("Menu", "Pos/Sweathearting");

                return Listreports;
            }

        }

        public static Dictionary<string, string> PosReportListMethod(List<string> reports)
        {
            Dictionary<string, string> Listreports = new Dictionary<string, string>();
            List<Type> reportsTypeLingq = (from t in Assembly.GetExecutingAssembly().GetTypes()
                                           where t.Namespace != null && t.Namespace == "DRAREREX.Reporting.Pos.Reports"
                                           && (t.BaseType.Name == "PosConsolidatedReportBase" || t.BaseType.Name == "PosConsolidatedReport" || t.BaseType.Name == "BasePosReport" || t.BaseType.Name == "ReportBase")
                                           select t).ToList();

            // Types named Sweathearting are taken from any namespace, so that report can be found
            // even though it may not derive from the four base classes.
            reportsTypeLingq.AddRange((from q in Assembly.GetExecutingAssembly().GetTypes()
                                       where q.Name == "Sweathearting"
                                       select q));

            foreach (Type r in reportsTypeLingq)
            {
                // Contains compares simple type names exactly and case-sensitively; a null list
                // throws here.
                if (reports.Contains(r.Name))
                {
                    var att = ReportDescriptor.GetReportMetadataAttribute(r);

                    if (!String.IsNullOrEmpty(att.AccessKey))
                    {
                        if (!att.NoActiveIfAccexxKeyEnable)
                        {
                            Listreports.Add(r.Name, att.DisplayName);
                        }
                        else if (att.NoActiveIfAccexxKeyEnable)
                        {
                            Listreports.Add(r.Name, att.DisplayName);
                        }
                    }
                    else
                    {
                        Listreports.Add(r.Name, att.DisplayName);
                    }
                }

            }

            // If the Sweathearting type was already added in the loop, its entry is replaced with
            // the localized menu title.
            if (reports.Contains("Sweathearting"))
            {
                Listreports["Sweathearting"] = SharpShooterMultiLanguage.GetInstance().GetString("Menu", "Pos/Sweathearting");
            }

            // These removals come after the Sweathearting title is set, so the base class names
            // never reach the caller even if they were requested.
            Listreports.Remove("PosConsolidatedReportBase");
            Listreports.Remove("BasePosReport");
            Listreports.Remove("PosConsolidatedReport");

            return Listreports;
        }
    }

}
