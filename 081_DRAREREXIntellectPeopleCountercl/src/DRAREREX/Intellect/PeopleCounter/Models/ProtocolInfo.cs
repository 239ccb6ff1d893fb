using System;

namespace DRAREREX.Intellect.PeopleCounter.Models
{
    /// <summary>
    /// One PROTOCOL row as the people-counter queries select it: object type, object id, action,
    /// time, and param1 where the camera id has to be recovered from it.
    /// </summary>
    public class ProtocolInfo
    {
        public string Source { get; set; }
        public string SourceId { get; set; }
        public string Param1 { get; set; }
        public string Action { get; set; }
        public DateTime Date { get; set; }
    }
}
