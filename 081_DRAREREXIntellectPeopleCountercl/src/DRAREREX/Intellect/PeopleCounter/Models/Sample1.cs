using System;

namespace DRAREREX.Intellect.PeopleCounter.Models
{
    /// <summary>
    /// Count (or rate) of events of one source over one averaging step.
    /// </summary>
    public class Sample1
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public double Value { get; set; }
        public string SourceId { get; set; }
        public string SourceName { get; set; }
    }
}
