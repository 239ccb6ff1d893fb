/*
 * Abstract base for schedule repetition rules: each subclass turns a start date and the previous
 * activation (null on the first call) into the next activation time. XmlInclude lets XmlSerializer
 * read and write the listed subclasses through a RepeatStrategy reference. Create rebuilds a
 * strategy from a name and string parameters, the reverse of the Name and Params that subclasses
 * expose. MemberName supplies the property names that subclasses use as Params keys.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;
using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.DbUtility
{
    /// <summary>
    /// A subclass left out of this list cannot be serialized through a RepeatStrategy-typed member,
    /// because XmlSerializer rejects unknown derived types.
    /// </summary>
    [XmlInclude(typeof (RepeatEveryWorkDay))]
    [XmlInclude(typeof (RepeatEveryNthWeekDayInYear))]
    [XmlInclude(typeof (RepeatEveryNthDayOfMonthInYear))]
    [XmlInclude(typeof (RepeatEveryWeek))]
    [XmlInclude(typeof (RepeatNone))]
    [XmlInclude(typeof (RepeatEveryNthDayInMonth))]
    [XmlInclude(typeof (RepeatEveryDayEveryHour))]
    [XmlInclude(typeof (RepeatOnTime))]
    [XmlInclude(typeof (RepeatEveryNthDay))]
    [XmlInclude(typeof(RepeatEveryNthWeekDayInMonth))]
    public abstract class RepeatStrategy
    {
        /// <summary>
        /// XmlSerializer skips readonly fields, so after deserialization the period comes from the
        /// subclass's parameterless constructor passing it to base.
        /// </summary>
        public readonly RepeatPeriod Period;

        public RepeatStrategy(RepeatPeriod period)
        {
            Period = period;
        }

        /// <summary>
        /// Example: RepeatEveryNthDay with DaysInterval 3, a 10:00 start and prev on the 2nd at
        /// 10:00 adds three days and keeps the start's time of day, giving the 5th at 10:00.
        /// </summary>
        public abstract DateTime GetNextActivationDate(DateTime startDate, DateTime? prev);

        /// <remarks>
        /// Must be override in Derived class if you want to use easy serilalization, for example: rules parser
        /// </remarks>
        [XmlIgnore]
        public virtual NameValueCollection Params
        {
            get
            {
                // Strategies that do not override this, such as RepeatNone and RepeatEveryWorkDay,
                // report no parameters, and their Create cases read none.
                return new NameValueCollection();
            }
        }

        public virtual string Name
        {
            // The runtime type name matches the case labels below, so Name and Params can be
            // passed back into Create.
            get { return GetType().Name; }
        }

        public static RepeatStrategy Create(string strategyName, NameValueCollection strategyParams)
        {
            // A missing key makes the collection return null, so int.Parse or Enum.Parse throws;
            // an unlisted name reaches default and throws.
            switch (strategyName)
            {
                case "RepeatNone":
                    return new RepeatNone();

                case "RepeatOnTime":
                    return new RepeatOnTime
                               {
                                   MinutesInterval = int.Parse(strategyParams["MinutesInterval"])
                               };


                case "RepeatEveryDayEveryHour":
                    // The time strings are kept unparsed, so a malformed value fails only later,
                    // when GetNextActivationDate calls DateTime.Parse.
                    return new RepeatEveryDayEveryHour
                               {
                                   StartTimeString = strategyParams["StartTimeString"],
                                   EndTimeString = strategyParams["EndTimeString"]
                               };


                case "RepeatEveryNthDay":
                    return new RepeatEveryNthDay
                               {
                                   DaysInterval = int.Parse(strategyParams["DaysInterval"])
                               };


                case "RepeatEveryWorkDay":
                    return new RepeatEveryWorkDay();


                case "RepeatEveryWeek":
                    var r = new RepeatEveryWeek
                                {
                                    WeeksInterval = int.Parse(strategyParams["WeeksInterval"])
                                };
                    // Expects the comma-joined day names that Params writes, e.g. "Monday,Friday"
                    // gives Monday and Friday; an empty value throws in Enum.Parse.
                    r.ActiveDays = new System.Collections.Generic.List<DayOfWeek>(
                        strategyParams["ActiveDays"].Split(',')
                            .Select(i => (DayOfWeek)Enum.Parse(typeof(DayOfWeek), i)));

                    return r;

                case "RepeatEveryNthDayInMonth":
                    return new RepeatEveryNthDayInMonth
                               {
                                   DaysInterval = int.Parse(strategyParams["DaysInterval"])
                               };


                case "RepeatEveryNthWeekDayInMonth":
                    return new RepeatEveryNthWeekDayInMonth
                               {
                                   MonthInterval = int.Parse(strategyParams["MonthInterval"]),
                                   WeekNumber = int.Parse(strategyParams["WeekNumber"]),
                                   ActiveDay = (DayOfWeek) Enum.Parse(typeof (DayOfWeek), strategyParams["ActiveDay"])
                               };


                // The strategy code treats (int)Month as a calendar month number when comparing
                // and adding months.
                case "RepeatEveryNthDayOfMonthInYear":
                    return new RepeatEveryNthDayOfMonthInYear
                               {
                                   DayNumber = int.Parse(strategyParams["DayNumber"]),
                                   Month = (Month) Enum.Parse(typeof (Month), strategyParams["Month"])
                               };


                case "RepeatEveryNthWeekDayInYear":
                    return new RepeatEveryNthWeekDayInYear
                               {
                                   WeekNumber = int.Parse(strategyParams["WeekNumber"]),
                                   Month = (Month) Enum.Parse(typeof (Month), strategyParams["Month"]),
                                   ActiveDay = (DayOfWeek) Enum.Parse(typeof (DayOfWeek), strategyParams["ActiveDay"])
                               };
                default:
                    throw new InvalidOperationException("Unknown strategy!");
            }
        }

        /// <summary>
        /// Returns the member name from a lambda such as () =&gt; MinutesInterval, so Params keys
        /// follow the property name, which must match the literal keys Create reads; a body that is
        /// not a member access throws InvalidCastException.
        /// </summary>
        internal static string MemberName<T>(Expression<Func<T>> expr)
        {
            return ((MemberExpression) expr.Body).Member.Name;
        }
    }
}
