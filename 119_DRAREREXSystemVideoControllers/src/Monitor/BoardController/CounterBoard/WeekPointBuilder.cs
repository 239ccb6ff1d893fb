/*
 * Week builder for the counter board: slots run seven days from a Sunday midnight, history
 * boundaries step back factor weeks, and labels use the short date.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Chart;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.CounterBoard
{
    public class WeekPointBuilder : BasePointBuilder
    {
        public override bool CheckTimeIntervalElapsed(DateTime time, DateTime lastEventTime)
        {
            // Elapsed after more than one week.
            return lastEventTime - time > TimeSpan.FromDays(7);
        }

        public override bool IsSupported(AveragingIntervalType interval)
        {
            return interval == AveragingIntervalType.Week;
        }

        public override DateTime GetIntervalTimeFor(DateTime dateTime)
        {
            // Moves back to Sunday at midnight, so week starts are aligned to
            // midnight.
            return dateTime.Date - TimeSpan.FromDays((int) dateTime.DayOfWeek);
        }

        public override TimeRange GetIntervalRangeFor(DateTime dateTime)
        {
            var begin = GetIntervalTimeFor(dateTime);
            // A Wednesday at 14:37 has DayOfWeek 3, so the slot begins three days earlier at
            // Sunday midnight and ends at the next Sunday midnight.
            var end = begin + TimeSpan.FromDays(7);

            return new TimeRange(begin, end);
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
                // Each step moves back factor × 7 days, so factor 2 gives boundaries two weeks
                // apart, kept newest first while inside range.
                time -= TimeSpan.FromDays(factor*7);
                
                if (range.IsInRange(time))
                {
                    points.Add(time);
                }
            }

            return points;
        }

        protected override ChartPoint CreatePoint(DateTime time, int? value)
        {
            // The point's time is its span's end, so the label shows the Sunday that closes the
            // week.
            return new ChartPoint(time, value, time.ToShortDateString());
        }
    }
}
