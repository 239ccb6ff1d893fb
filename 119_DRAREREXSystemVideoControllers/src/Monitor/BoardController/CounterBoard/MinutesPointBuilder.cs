/*
 * Minute builder for the counter board: slots are whole clock minutes, history boundaries step
 * back factor minutes from the start of the current minute, and labels use the base short time
 * format.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.CounterBoard
{
    public class MinutesPointBuilder : BasePointBuilder
    {
        public override bool CheckTimeIntervalElapsed(DateTime time, DateTime lastEventTime)
        {
            return lastEventTime - time > TimeSpan.FromMinutes(1);
        }

        public override bool IsSupported(AveragingIntervalType interval)
        {
            return interval == AveragingIntervalType.Minute;
        }

        public override TimeRange GetIntervalRangeFor(DateTime dateTime)
        {
            var start = GetIntervalTimeFor(dateTime);
            var end = start + TimeSpan.FromMinutes(1);
            return new TimeRange(start, end);
        }

        public override DateTime GetIntervalTimeFor(DateTime dateTime)
        {
            // Seconds and milliseconds are dropped, so 14:37:45 gives 14:37:00 and a slot of
            // 14:37–14:38.
            return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, 0, 0);
        }

        protected override IList<DateTime> GetTimePointDate(TimeRange range, DateTime dateTime, int factor)
        {
            var points = new List<DateTime>();
            var time = GetIntervalTimeFor(dateTime);

            if (range.IsInRange(time))
            {
                points.Add(time);
            }

            while (time >= range.Begin)
            {
                // With factor 5 from 14:37 the boundaries are 14:37, 14:32, 14:27 and so on, until
                // one falls before range.Begin.
                time -= TimeSpan.FromMinutes(factor);

                if (range.IsInRange(time))
                {
                    points.Add(time);
                }
            }

            return points;
        }
    }
}
