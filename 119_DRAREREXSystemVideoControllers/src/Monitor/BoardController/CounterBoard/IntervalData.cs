/*
 * Holds one slot's time range and the set of events counted in it. Because the set is a HashSet,
 * Add does not count an event already present, so EventCount gives distinct events.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.CounterBoard
{
    public class IntervalData
    {
        private readonly HashSet<IEventMeta> _events;

        public IntervalData(TimeRange range, IEnumerable<IEventMeta> events)
        {
            Range = range;
            _events = new HashSet<IEventMeta>(events);
        }

        public IntervalData(DateTime begin, DateTime end, IEnumerable<IEventMeta> events) : this(new TimeRange(begin, end), events)
        {
        }

        public int EventCount => _events.Count;

        public void Add(IEventMeta newEvent)
        {
            _events.Add(newEvent);
        }

        public TimeRange Range { get; }
    }
}
