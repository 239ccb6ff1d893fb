/*
 * List view model that pairs rules with a map of localized template names.
 */
#region

using System.Collections;
using System.Collections.Generic;
using DRAREREX.DbUtility.Entities;

#endregion

namespace DRAREREX.Reporting.WebUI.ReportViewer.ViewModels
{
    public class RuleList
    {
        public IEnumerable<Rule> Rules { get; set; }

        public Dictionary<string, string> TemplateLocalizedNames { get; set; }
    }
}
