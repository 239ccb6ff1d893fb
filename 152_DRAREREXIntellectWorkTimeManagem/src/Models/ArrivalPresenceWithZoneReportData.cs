/*
 * Flat record of one person's presence in a zone on a day, with name, department, post and
 * external ID as text and PresenceTime as an int.
 */
using System;

namespace DRAREREX.Intellect.WorkTimeManagement.Models
{
    public class ArrivalPresenceWithZoneReportData
    {
        public DateTime Day { get; set; }
        public DateTime Start { get; set; }
        public DateTime? End { get; set; }
        public String PersonId { get; set; }
        public String FullName { get; set; }
        public String DepartmentName { get; set; }
        public String Post { get; set; }
        public String ExternalId { get; set; }
        public int PresenceTime { get; set; }
        public String ZoneName { get; set; }
    }
}
