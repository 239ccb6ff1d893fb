/*
 * Holds one report row for a queue-length detector (date, time range, queue length, object and
 * detector names) and derives a start timestamp, a display label and a per-minute average from
 * them.
 */
using System;

namespace DRAREREX.Intellect.QueueLength.Models
{
    /// <summary>
    /// Ключевые данные для построения отчета
    /// </summary>
    public class QueueLengthData
    {
        public DateTime Date { get; set; }
        public TimeSpan Time { get; set; }
        public TimeSpan TimeStart { get; set; }
        public TimeSpan TimeEnd { get; set; }
        public int LengthQueue { get; set; }
        public String ObjId { get; set; }
        public String DetectorName { get; set; }

        public int Minutes { get; set; }

        /// <summary>
        /// Start of the row's time range as one date and time (Date plus TimeStart).
        /// </summary>
        public DateTime DateStart
        {
            get { return Date.Add(TimeStart); }
        }

        /// <summary>
        /// Период времени
        /// </summary>
        public String PeriodTime
        {
            get
            {
                // Only the hour and minute components are shown, so seconds are dropped from the
                // label.
                var timeStart = String.Format("{0:D2}:{1:D2}", TimeStart.Hours, TimeStart.Minutes);
                var timeEnd = String.Format("{0:D2}:{1:D2}", TimeEnd.Hours, TimeEnd.Minutes);
                return String.Format("{0} - {1}", timeStart, timeEnd);
            }
        }

        public decimal AverageCount
        {
            get
            {
                var minutes = (Decimal)(TimeEnd - TimeStart).TotalMinutes;
                // A zero or negative span (TimeEnd not after TimeStart) falls back to one minute,
                // so the division below never divides by zero.
                minutes = minutes > 0 ? minutes : 1;

                // For example, 09:00 to 09:15 with LengthQueue 40 gives 40 / 15 ≈ 2.67, rounded up
                // to 3.
                return Math.Ceiling(LengthQueue / minutes);
            }
        }
    }
}
