/*
 * Carries a report id, its default name and a list of Rule entities for a view, all as settable
 * properties.
 */
using System.Collections.Generic;
using DRAREREX.DbUtility.Entities;

namespace DRAREREX.Reporting.WebUI.ReportViewer.ViewModels
{
    public class ReportTemplateModel
    {
        public string ReportId
        {
            get;
            set;
        }

        public List<Rule> Rules
        {
            get;
            set;
        }

        public string ReportDefaultName
        {
            get;
            set;
        }
    }
}
