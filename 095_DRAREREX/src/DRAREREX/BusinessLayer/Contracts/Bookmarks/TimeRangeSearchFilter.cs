/*
 * Describes a search period either as a relative window of some number of units ending now or as
 * fixed begin and end dates. IsSpecificDatePeriod records which setter ran last. Period keeps a
 * snapshot taken when it was set, while GetCurrentPeriodByTimeSpan rebuilds the relative window
 * from the current clock on each call. A new instance starts as the last 30 days.
 */
using System;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Bookmarks
{
    /// <summary>
    /// Filter bookmarks by period.
    /// </summary>
    public class TimeRangeSearchFilter : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// Keeps the last fixed bounds even after switching back to a relative period.
        /// </summary>
        public DateTime BeginDate { get; private set; } = DateTime.MinValue;

        public DateTime EndDate { get; private set; } = DateTime.MaxValue;
        
        public TimeRangeSearchFilter()
        {
            SetPeriodByTimeSpan(30, AveragingIntervalType.DayTime);
        }

        private TimeRange _period;

        public bool IsSpecificDatePeriod { get; private set; }

        public int TimeUnits { get; private set; }

        public AveragingIntervalType IntervalType { get; private set; }

        public TimeRange Period
        {
            get => _period;
            private set => SetAndRaise(ref _period, value);
        }

        /// <summary>
        /// Sets relative period. 
        /// </summary>
        public void SetPeriodByTimeSpan(int timeUnits, AveragingIntervalType intervalType)
        {
            // The mode flag is updated before Period, so a handler reacting to the Period change
            // already sees the new mode.
            IsSpecificDatePeriod = false;

            TimeUnits = timeUnits;
            IntervalType = intervalType;
            
            // Captures the window at call time. It does not move until the period is set again or
            // recomputed by the caller.
            Period = GetCurrentPeriodByTimeSpan();
        }

        /// <summary>
        /// Sets fixed period. 
        /// </summary>
        public void SetPeriodBySpecificDate(DateTime begin, DateTime end)
        {
            IsSpecificDatePeriod = true;

            BeginDate = begin;
            EndDate = end;

            // The dates are used as given, without ordering begin and end.
            Period = new TimeRange(BeginDate, EndDate);
        }

        public TimeRange GetCurrentPeriodByTimeSpan()
        {
            var timeUnits = TimeUnits;
            var intervalType = IntervalType;
            TimeSpan step;
            switch (intervalType)
            {
                case AveragingIntervalType.Minute:
                    step = TimeSpan.FromMinutes(timeUnits);
                    break;
                case AveragingIntervalType.Hour:
                    step = TimeSpan.FromHours(timeUnits);
                    break;
                case AveragingIntervalType.DayTime:
                    // The constructor's 30 DayTime gives a step of 30 days, so the range runs from
                    // now minus 30 days to now.
                    step = TimeSpan.FromDays(timeUnits);
                    break;
                case AveragingIntervalType.Week:
                    step = TimeSpan.FromDays(7 * timeUnits);
                    break;
                case AveragingIntervalType.Month:
                    // A month is counted as 31 days, so 2 months spans 62 days.
                    step = TimeSpan.FromDays(31 * timeUnits);
                    break;
                default:
                    // Any other interval type ignores timeUnits and gives a one-minute window.
                    step = TimeSpan.FromMinutes(1);
                    break;
            }
            // The window ends at the current local time.
            var end = DateTime.Now;
            return new TimeRange(end - step, end);
        }
    }
}
