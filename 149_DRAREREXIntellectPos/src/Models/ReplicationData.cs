/*
 * One replication run from a named source. The start time is always set, while the finish time,
 * the event, master and detail counts and the error code are nullable. It also carries a message
 * and error text.
 */
using System;

namespace DRAREREX.Intellect.Pos.Models
{
    public class ReplicationData
    {
        public string Source { get; set; }
        
        public DateTime StartTime { get; set; }

        public DateTime? FinishTime { get; set; }
        
        public int? EventCount { get; set; }

        public int? MasterCount { get; set; }
        
        public int? DetailCount { get; set; }
        
        public int? Error { get; set; }
        
        public string Message { get; set; }
        
        public string ErrorText { get; set; }
    }
}
