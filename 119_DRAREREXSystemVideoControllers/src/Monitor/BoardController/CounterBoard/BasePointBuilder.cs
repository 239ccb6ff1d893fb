/*
 * Turns events into per-slot counts and turns stored slot counts into chart points, leaving slot
 * arithmetic to subclasses. Subclasses return slot boundaries ordered newest first. Both public
 * builders walk that list from its oldest end, pairing each boundary with the next newer one.
 * BuildPointForHistory sums base slots over wider spans when factor is above one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Chart;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.CounterBoard
{
    public abstract class BasePointBuilder
    {
        public abstract bool CheckTimeIntervalElapsed(DateTime time, DateTime lastEventTime);

        public abstract bool IsSupported(AveragingIntervalType interval);
        
        public abstract DateTime GetIntervalTimeFor(DateTime dateTime);

        protected abstract IList<DateTime> GetTimePointDate(TimeRange range, DateTime dateTime, int factor);

        public abstract TimeRange GetIntervalRangeFor(DateTime dateTime);

        public IList<IntervalData> BuildIntervalData(IEnumerable<IEventMeta> events, TimeRange range)
        {
            var intervalData = new List<IntervalData>();

            var dateTimes = GetTimePointDate(range, DateTime.Now, 1);

            // Walking from the oldest boundary, each pair gives one slot, so boundaries 12:00,
            // 11:00, 10:00 yield 10:00–11:00 then 11:00–12:00; fewer than two boundaries yield an
            // empty list.
            for (var i = dateTimes.Count - 1; i > 0; i--)
            {
                var startTime = dateTimes[i];
                var finishTime = dateTimes[i - 1];
                intervalData.Add(new IntervalData(startTime, finishTime, getEventsInRange(startTime, finishTime, events)));
            }
            return intervalData;
        }
        
        public IList<ChartPoint> BuildPointForHistory(TimeRange range, IEnumerable<IntervalData> intervalData, int factor, DateTime now)
        {
            var dateTimes = GetTimePointDate(range, now, factor);
            var result = new List<ChartPoint>();

            for (var i = dateTimes.Count - 1; i > 0; i--)
            {
                result.Add(GetPoint(dateTimes[i], dateTimes[i - 1], intervalData));
            }

            return result;

        }

        private ChartPoint GetPoint(DateTime begin, DateTime end, IEnumerable<IntervalData> intervalData)
        {
            var range = new TimeRange(begin, end);

            // Sums the counts of every stored slot lying inside this span, so factor 3 on hourly
            // slots makes one point total three hours; a null intervalData gives a null value
            // rather than zero.
            var value = intervalData?
                .Where(data => range.IsWiderOrEqual(data.Range))
                .Sum(data => data.EventCount);

            return CreatePoint(range.End, value);
        }

        protected virtual ChartPoint CreatePoint(DateTime time, int? value)
        {
            return new ChartPoint(time, value, time.ToString("t"));
        }

        private IEnumerable<IEventMeta> getEventsInRange(DateTime start, DateTime finish, IEnumerable<IEventMeta> events)
        {
            // The start is exclusive and the finish inclusive, so an event at exactly 11:00 counts
            // in the 10:00–11:00 slot and not the next.
            return events.Where(ev => ev.EventTime <= finish && ev.EventTime > start);
        }

    }
}
