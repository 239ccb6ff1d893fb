using System;

using PerpetuumSoft.Reporting.Components;

namespace DRAREREX.Reporting.WorkTime.ViewModels
{
    /// <summary>
    /// The presence report as the report page shows it: the period and the rendered report.
    /// </summary>
    public class PresenceReportViewModel
    {
        public IReportSource Report { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        /// <summary>
        /// The report serialized, posted back to ExportPresenceTimeReport to build the same report again.
        /// </summary>
        public string ReportJson { get; set; }
    }
}
