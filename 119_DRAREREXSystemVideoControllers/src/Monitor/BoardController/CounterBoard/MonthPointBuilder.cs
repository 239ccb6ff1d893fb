/*
 * Month builder for the counter board: slots are calendar months starting on day one at midnight,
 * history boundaries step back factor months, and labels show the abbreviated month and a
 * two-digit year.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Chart;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.CounterBoard
{
    public class MonthPointBuilder : BasePointBuilder
    {
        public override bool CheckTimeIntervalElapsed(DateTime time, DateTime lastEventTime)
        {
            // Only the month numbers are compared, so any change of month counts as elapsed
            // however little time passed.
            return lastEventTime.Month != time.Month;
        }

        public override bool IsSupported(AveragingIntervalType interval)
        {
            return interval == AveragingIntervalType.Month;
        }

        public override DateTime GetIntervalTimeFor(DateTime dateTima)
        {
            return new DateTime(dateTima.Year, dateTima.Month, 1, 0, 0, 0, 0);
        }

        public override TimeRange GetIntervalRangeFor(DateTime dateTime)
        {
            var start = GetIntervalTimeFor(dateTime);
            // Slot length is the calendar month length, e.g. January 1 gives
            // a slot ending February 1.
            var end = start.AddMonths(1);

            return new TimeRange(start, end);
        }

        protected override IList<DateTime> GetTimePointDate(TimeRange range, DateTime dateTime, int factor)
        {
            var points = new List<DateTime>();
            // Boundaries are built from month and year counters instead of subtracting a TimeSpan,
            // because months differ in length.
            var time = new DateTime(dateTime.Year, dateTime.Month, 1, 0, 0, 0, 0);

            if (range.IsInRange(time))
            {
                points.Add(time);
            }

            var month = dateTime.Month;
            var year = dateTime.Year;
            while (time >= range.Begin)
            {
                // With factor 3 from month 2 the counter reaches -1, and the inner loop turns that
                // into month 11 of the previous year.
                month -= factor;
                // On wrapping the month is carried into the previous year, so the steps
                // across a year boundary stay even for any factor.
                while (month < 1)
                {
                    year -= 1;
                    month += 12;
                }

                time = new DateTime(year, month, 1, 0, 0, 0, 0);

                if (range.IsInRange(time))
                {
                    points.Add(time);
                }
            }

            return points;
        }

        protected override ChartPoint CreatePoint(DateTime time, int? value)
        {
            // Format MMM yy gives the culture's abbreviated month name followed by a two-digit
            // year.
            return new ChartPoint(time, value, time.ToString("MMM yy"));
        }
    }
}
