/*
 * Carries a named report's JSON table and status-selection JSON together with the start and end of
 * its time range.
 */
namespace DRAREREX.Reporting.Pos.Models.ReportByWeight
{
    using System;

    public class ReplicationReportViewModel
    {
        public string ReportName { get; set; }

        public string JsonTable { get; set; }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public string JsonSelectStatus { get; set; }
    }
}
