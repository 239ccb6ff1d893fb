/*
 * Carry the protocol report's source and filter inputs; the department variant adds a departments
 * string.
 */
using PerpetuumSoft.Reporting.Components;
using System;

namespace DRAREREX.Reporting.CommonPlugin.ViewModels
{
    public class ProtocolReportViewModel
    {
        public IReportSource Report { get; set; }
        public string ReportId { get; set; }
        public int Filter { get; set; }
        public string CamId { get; set; }
        public string StringFilter { get; set; }
        public int MaxRowsCount { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }

    /// <summary>
    /// Inherits every protocol field, so a view can bind either report's shared filters through the
    /// base type.
    /// </summary>
    public class ProtocolByDepartmentReportViewModel : ProtocolReportViewModel
    {
        public string Departments { get; set; }
    }
}
