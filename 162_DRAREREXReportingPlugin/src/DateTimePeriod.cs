/*
 * Resolves a reporting period kind (current or last day, week, month or year, N days back, or a
 * user-defined range) into concrete start and end instants relative to a supplied base time. A
 * DateTimePeriod holds the chosen DatePeriodType, stored from/to bounds and an N-days count.
 * GetFrom and GetTo switch on that type, shifting the base time and snapping it to day, week,
 * month or year edges through DateTimeHelper; types without their own case return the stored
 * bounds. ToString and ToJson read Clock.Now once and pass that instant to both bounds.
 */
using System;
using DRAREREX.Reporting.Plugin.Resources;
using DRAREREX.Reporting.Utility;

namespace DRAREREX.Reporting.Plugin
{
    [Serializable]
    public class DateTimePeriod
    {
        /// <summary>
        /// Returned only for UserDefinedPeriod, NotDefined and kinds with no case of their own,
        /// such as the Specific* values and UserDefinedPeriodWithTime.
        /// </summary>
        private DateTime _from;
        private DateTime _to;

        private DatePeriodType _currentPeriodType = DatePeriodType.NotDefined;
        /// <summary>
        /// Read only by the NDaysAgo case of GetFrom; GetTo ignores it.
        /// </summary>
        private int _nDaysAgo = 1;

        /// <summary>
        /// Both bounds start at the same instant, so a fresh user-defined period is an empty range
        /// until SetFrom and SetTo are called.
        /// </summary>
        public DateTimePeriod()
        {
            _from = DateTime.Now;
            _to = _from;
        }

        public void SetFrom(DateTime from)
        {
            _from = from;
        }
        public void SetTo(DateTime to)
        {
            _to = to;
        }
        public int NDaysAgo { get { return _nDaysAgo; } set { _nDaysAgo = value; } }

        public DateTime GetFrom(DateTime baseTime)
        {
            switch (CurrentPeriodType)
            {
                case DatePeriodType.LastDay:
                    // Shifting first and then snapping means a base time on the first of a month
                    // lands on the last day of the previous month.
                    baseTime = baseTime.AddDays(-1);
                    return DateTimeHelper.GetStartOfDay(baseTime);
                case DatePeriodType.LastWeek:
                    baseTime = baseTime.AddDays(-7);
                    return DateTimeHelper.GetStartOfWeek(baseTime);
                case DatePeriodType.LastMonth:
                    // AddMonths clamps the day, so a base on day 31 moving into a 30-day month
                    // becomes day 30; only the month survives the snap to month start.
                    baseTime = baseTime.AddMonths(-1);
                    return DateTimeHelper.GetStartOfMonth(baseTime);
                case DatePeriodType.LastYear:
                    baseTime = baseTime.AddYears(-1);
                    return DateTimeHelper.GetStartOfYear(baseTime);
                case DatePeriodType.NDaysAgo:
                    // With a count of 3, the start is midnight three days before the base time,
                    // while GetTo uses the end of the base day, so the range covers four calendar
                    // days.
                    return DateTimeHelper.GetStartOfDay(baseTime.AddDays(-_nDaysAgo));

                case DatePeriodType.CurrentDay:
                    return DateTimeHelper.GetStartOfDay(baseTime);
                case DatePeriodType.CurrentWeek:
                    return DateTimeHelper.GetStartOfWeek(baseTime);
                case DatePeriodType.CurrentMonth:
                    return DateTimeHelper.GetStartOfMonth(baseTime);
                case DatePeriodType.CurrentYear:
                    return DateTimeHelper.GetStartOfYear(baseTime);
                case DatePeriodType.CurrentDateAndTime:
                    return baseTime;
                case DatePeriodType.UserDefinedPeriod:
                case DatePeriodType.NotDefined:
                default:
                    return _from;
            }
        }
        public DateTime GetTo(DateTime baseTime)
        {
            switch (CurrentPeriodType)
            {
                case DatePeriodType.LastDay:
                    baseTime = baseTime.AddDays(-1);
                    return DateTimeHelper.GetEndOfDay(baseTime);
                case DatePeriodType.LastWeek:
                    baseTime = baseTime.AddDays(-7);
                    return DateTimeHelper.GetEndOfWeek(baseTime);
                case DatePeriodType.LastMonth:
                    baseTime = baseTime.AddMonths(-1);
                    return DateTimeHelper.GetEndOfMonth(baseTime);
                case DatePeriodType.LastYear:
                    baseTime = baseTime.AddYears(-1);
                    return DateTimeHelper.GetEndOfYear(baseTime);
                case DatePeriodType.NDaysAgo:
                    // The end stays on the base day itself rather than moving back with the start.
                    return DateTimeHelper.GetEndOfDay(baseTime);

                case DatePeriodType.CurrentDay:
                    return DateTimeHelper.GetEndOfDay(baseTime);
                case DatePeriodType.CurrentWeek:
                    return DateTimeHelper.GetEndOfWeek(baseTime);
                case DatePeriodType.CurrentMonth:
                    return DateTimeHelper.GetEndOfMonth(baseTime);
                case DatePeriodType.CurrentYear:
                    return DateTimeHelper.GetEndOfYear(baseTime);
                case DatePeriodType.CurrentDateAndTime:
                    return baseTime;
                case DatePeriodType.UserDefinedPeriod:
                case DatePeriodType.NotDefined:
                default:
                    return _to;
            }
        }

        public DatePeriodType CurrentPeriodType
        {
            get
            {
                return _currentPeriodType;
            }
            set
            {
                _currentPeriodType = value;
            }
        }

        public string DisplayName
        {
            get
            {
                // The resource key is the enum name, so a combined flag value produces a
                // comma-separated key such as "CurrentDay, LastDay".
                return PluginResources.ResourceManager.GetString(CurrentPeriodType.ToString());
            }

        }

        public override string ToString()
        {
            // One clock read feeds both bounds, so a period cannot straddle a midnight tick
            // between the two calls.
            var baseTime = Clock.Now;

            return string.Format(
                "{0}, {1} - {2}",
                PluginResources.ResourceManager.GetString(CurrentPeriodType.ToString()),
                GetFrom(baseTime),
                GetTo(baseTime)
                );
        }

        public object ToJson()
        {
            var baseTime = Clock.Now;

            // The bounds are computed for the current moment on every call and are not stored back
            // into the fields.
            return new
            {
                displayName = DisplayName,
                periodType = CurrentPeriodType.ToString(),
                nDaysAgo = NDaysAgo,
                from = GetFrom(baseTime),
                to = GetTo(baseTime)
            };
        }
    }

    /// <summary>
    /// Single kinds use distinct bits so the Any* members below can group them with bitwise OR.
    /// </summary>
    [Flags]
    public enum DatePeriodType
    {
        NotDefined = 0,
        UserDefinedPeriod = 0x00001,
        CurrentDay = 0x00002,
        CurrentWeek = 0x00004,
        CurrentMonth = 0x00008,
        CurrentYear = 0x00010,
        CurrentDateAndTime = 0x00020,
        LastDay = 0x00040,
        LastWeek = 0x00080,
        LastMonth = 0x00100,
        LastYear = 0x00200,
        NDaysAgo = 0x00400,
        SpecificDay = 0x00800,
        SpecificMonth = 0x01000,
        SpecificYear = 0x02000,
        SpecificDateAndTime = 0x04000,
        SpecificWeek = 0x08000,
        /// <summary>
        /// This value also carries the UserDefinedPeriod bit, so a HasFlag test matches both, but
        /// the switch compares whole values and sends it to the default branch.
        /// </summary>
        UserDefinedPeriodWithTime = 0x10000 | 0x00001,

        AnyMonths = CurrentMonth | LastMonth | SpecificMonth,
        AnyDays = CurrentDay | LastDay | NDaysAgo | SpecificDay,
        AnyWeeks = CurrentWeek | LastWeek | SpecificWeek,
        AnyYears = CurrentYear | LastYear | SpecificYear,
        AnyDateAndTimes = CurrentDateAndTime | SpecificDateAndTime,

        /// <summary>
        /// NDaysAgo and the extra bit of UserDefinedPeriodWithTime are not part of this mask.
        /// </summary>
        Any = UserDefinedPeriod | CurrentDay | CurrentWeek | CurrentMonth | CurrentYear | CurrentDateAndTime
                | LastDay | LastWeek | LastMonth | LastYear | SpecificDay
                | SpecificMonth | SpecificYear | SpecificDateAndTime | SpecificWeek
    }

}
