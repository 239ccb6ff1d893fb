/*
 * Plain field holder for filtering archive events by a time range, contained text and event type.
 */
namespace DRAREREX.BusinessLayer.Contracts.Domain.Archive
{
    using System;

    public class EventFilter
    {
        public DateTime startTime;
        public DateTime endTime;
        public string contains;
        public string eventType;
    }
}
