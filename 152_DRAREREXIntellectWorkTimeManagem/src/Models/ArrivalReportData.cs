/*
 * Holds one person's arrival row for a day: start, optional end and optional time in.
 */
using System;

namespace DRAREREX.Intellect.WorkTimeManagement.Models
{
    public class ArrivalReportData
    {
        public DateTime Day { get; set; }
        public DateTime Start { get; set; }
        public DateTime? End { get; set; }
        public DateTime? TimeIn { get; set; }
        public String PersonId { get; set; }
    }
}
