using System;

namespace DRAREREX.Reporting.PeopleCounterPlugin.Classes
{
    /// <summary>
    /// One row of the face counter summary: a person under one schedule, with the count of each of the 24 hours of
    /// the report's day, the first column being the hour the day starts at (Border).
    /// </summary>
    [Serializable]
    public class FaceCounterSummaryReportGroupedData
    {
        public FaceCounterSummaryReportGroupedData(int border)
        {
            Border = border;
            HourValues = new int[24];
        }

        public int Border { get; private set; }

        public int[] HourValues { get; private set; }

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
    }
}
