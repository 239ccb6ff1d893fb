using System;

namespace DRAREREX.Intellect.PeopleCounter.Models
{
    /// <summary>
    /// One row of wt2_get_face_counter_summary_report: a person's count of face events in one hour
    /// (Time, 0 to 23) of a report day, with the person's card data and schedule.
    /// </summary>
    public class FaceCounterSummaryReportData
    {
        public string PersonId { get; set; }
        public string FullName { get; set; }
        public string TabNumber { get; set; }
        public string Post { get; set; }
        public string DepartmentName { get; set; }
        public DateTime Date { get; set; }
        public DateTime? MinDatetime { get; set; }
        public DateTime? MaxDatetime { get; set; }
        public string StartSchedule { get; set; }
        public string EndSchedule { get; set; }
        public int Time { get; set; }
        public int Count { get; set; }
    }
}
