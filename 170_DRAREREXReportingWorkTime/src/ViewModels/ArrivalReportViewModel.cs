using System;
using System.Collections.Generic;

using PerpetuumSoft.Reporting.Components;

namespace DRAREREX.Reporting.WorkTime.ViewModels
{
    /// <summary>
    /// The arrival report as the report page shows it: the period, the chosen persons, its options and the
    /// rendered report.
    /// </summary>
    public class ArrivalReportViewModel
    {
        public IReportSource Report { get; set; }

        public List<string> PersonIds { get; set; }

        public bool Latecomers { get; set; }

        public bool AlternateView { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
    }
}
