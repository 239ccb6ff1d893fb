/*
 * Day builder for the counter board: slots run from midnight to the next midnight, and history
 * boundaries step back whole days from the current day's midnight, labelled with the short date.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Chart;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.CounterBoard
{
    public class DayPointBuilder : BasePointBuilder
    {
        public override bool CheckTimeIntervalElapsed(DateTime time, DateTime lastEventTime)
        {
            // Elapsed only when lastEventTime is more than a full day after time; exactly 24 hours
            // is not enough.
            return lastEventTime - time > TimeSpan.FromDays(1);
        }

        public override bool IsSupported(AveragingIntervalType interval)
        {
            return interval == AveragingIntervalType.Day;
        }

        public override TimeRange GetIntervalRangeFor(DateTime dateTime)
        {
            var start = GetIntervalTimeFor(dateTime);
            var end = start + TimeSpan.FromDays(1);
            return new TimeRange(start, end);
        }

        public override DateTime GetIntervalTimeFor(DateTime dateTime)
        {
            return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 0, 0, 0, 0);
        }

        protected override IList<DateTime> GetTimePointDate(TimeRange range, DateTime dateTime, int factor)
        {
            var points = new List<DateTime>();
            // Starting at the current day's midnight, boundaries step back factor days, so factor
            // 2 gives today, two days ago, four days ago and so on. The loop stops after the first
            // step before range.Begin, and only times inside range are kept, newest first.
            var time = GetIntervalTimeFor(dateTime);

            if (range.IsInRange(time))
            {
                points.Add(time);
            }

            while (time >= range.Begin)
            {
                time -= TimeSpan.FromDays(factor);

                if (range.IsInRange(time))
                {
                    points.Add(time);
                }
            }

            return points;
        }

        protected override ChartPoint CreatePoint(DateTime time, int? value)
        {
            return new ChartPoint(time, value, time.ToShortDateString());
        }
    }
}
