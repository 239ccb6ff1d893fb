/*
 * Hour builder for the counter board: slots are whole clock hours, and history boundaries step
 * back factor hours from the start of the current hour.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.CounterBoard
{
    public class HourPointBuilder : BasePointBuilder
    {
        public override bool CheckTimeIntervalElapsed(DateTime time, DateTime lastEventTime)
        {
            return lastEventTime - time > TimeSpan.FromHours(1);
        }

        public override bool IsSupported(AveragingIntervalType interval)
        {
            return interval == AveragingIntervalType.Hour;
        }

        public override TimeRange GetIntervalRangeFor(DateTime dateTime)
        {
            var start = GetIntervalTimeFor(dateTime);
            var end = start + TimeSpan.FromHours(1);
            return new TimeRange(start, end);
        }

        public override DateTime GetIntervalTimeFor(DateTime dateTime)
        {
            // Minutes, seconds and milliseconds are dropped, so 14:37 gives 14:00 and a slot of
            // 14:00–15:00.
            return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, 0, 0, 0);
        }

        protected override IList<DateTime> GetTimePointDate(TimeRange range, DateTime dateTime, int factor)
        {
            var points = new List<DateTime>();
            // From 14:37 with factor 2 the boundaries are 14:00, 12:00, 10:00 and so on, kept
            // newest first while inside range, until a step falls before range.Begin.
            var time = GetIntervalTimeFor(dateTime);

            if (range.IsInRange(time))
            {
                points.Add(time);
            }

            while (time >= range.Begin)
            {
                time -= TimeSpan.FromHours(factor);

                if (range.IsInRange(time))
                {
                    points.Add(time);
                }
            }

            return points;
        }
    }
}
