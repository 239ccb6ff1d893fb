/*
 * Builds a select list of report formats with Name as the value and DisplayName as the text,
 * preselecting the given format's name.
 */
using System.Collections.Generic;
using System.Web.Mvc;

namespace DRAREREX.Reporting.Plugin
{
    public class ReportFormatSelectList : SelectList
    {
        public ReportFormatSelectList(IEnumerable<IReportFormat> formats, IReportFormat selected)
            : base(formats, "Name", "DisplayName", selected.Name)
        {
        }
    }
}
