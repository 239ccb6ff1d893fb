/*
 * Computes a schedule's run dates from a start date and the previous run, with one subclass per
 * repeat rule. Each concrete strategy fixes its RepeatPeriod in its constructor, keeps its
 * settings as properties, and implements GetNextActivationDate. When prev is null it derives the
 * first date from startDate; most later steps move on from prev and then reset the time of day to
 * startDate's. Params flattens the settings into strings keyed by property name, and Create
 * rebuilds a strategy from a Name value plus those strings, so the two must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.WebUI.ReportViewerResources;
using DRAREREX.Utility;
using DRAREREX.Utility.Logging;
using System.Xml.Serialization;


namespace DRAREREX.Reporting.WebUI.ReportViewer.Models
{
    /// <summary>
    /// XmlSerializer only recognizes these derived types when a member is typed as RepeatStrategy,
    /// so a new strategy needs an entry here as well as a case in Create.
    /// </summary>
    [XmlInclude(typeof(RepeatEveryWeek))]
    [XmlInclude(typeof(RepeatEveryNthDayInMonth))]
    [XmlInclude(typeof(RepeatEveryWorkDay))]
    [XmlInclude(typeof(RepeatEveryNthDay))]
    [XmlInclude(typeof(RepeatNone))]
    [XmlInclude(typeof(RepeatEveryNthWeekDayInMonth))]
    [XmlInclude(typeof(RepeatEveryNthDayOfMonthInYear))]
    [XmlInclude(typeof(RepeatEveryNthWeekDayInYear))]
    public abstract class RepeatStrategy
    {
        /// <summary>
        /// Возвращает следующую дату активации
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="prev"></param>
        /// <returns></returns>
        public abstract DateTime GetNextActivationDate(DateTime startDate, DateTime? prev);
        /// <summary>
        /// Интервал проигрывания
        /// </summary>
        public readonly RepeatPeriod Period;

        /// <summary>
        /// XmlSerializer skips public readonly fields, so Period is not stored in XML; it is
        /// restored because each subclass's parameterless constructor passes its fixed period here.
        /// </summary>
        public RepeatStrategy(RepeatPeriod period)
        {
            Period = period;
        }

        /// <summary>
        /// The base returns an empty collection, which is all Create needs for RepeatNone and
        /// RepeatEveryWorkDay. A new collection is built on every read, so changing it does not
        /// change the strategy.
        /// </summary>
        [XmlIgnore]
        public virtual NameValueCollection Params
        {
            get
            {
                return new NameValueCollection();
            }
        }

        /// <summary>
        /// Numbers go through int.Parse and enum values through Enum.Parse by name, which is
        /// case-sensitive. A missing key gives null from the collection, and the parse call then
        /// throws; a malformed value throws FormatException, and an unknown name throws
        /// InvalidOperationException.
        /// </summary>
        internal static RepeatStrategy Create(string strategyName, NameValueCollection strategyParams)
        {
            switch (strategyName)
            {
                case "RepeatNone":
                    return new RepeatNone();

                case "RepeatEveryNthDay":
                    return new RepeatEveryNthDay()
                    {
                        DaysInterval = int.Parse(strategyParams["DaysInterval"])
                    };

                case "RepeatEveryWorkDay":
                    return new RepeatEveryWorkDay();

                case "RepeatEveryWeek":
                    // ActiveDays arrives as comma-separated DayOfWeek names with no spaces, such
                    // as "Monday,Wednesday", which is the form RepeatEveryWeek.Params writes.
                    return new RepeatEveryWeek()
                    {
                        WeeksInterval = int.Parse(strategyParams["WeeksInterval"]),
                        ActiveDays = new List<DayOfWeek>(strategyParams["ActiveDays"].Split(',').Select(i => (DayOfWeek)Enum.Parse(typeof(DayOfWeek), i))),
                    };
                case "RepeatEveryNthDayInMonth":
                    return new RepeatEveryNthDayInMonth()
                    {
                        DaysInterval = int.Parse(strategyParams["DaysInterval"]),
                    };
                case "RepeatEveryNthWeekDayInMonth":
                    return new RepeatEveryNthWeekDayInMonth()
                    {
                        MonthInterval = int.Parse(strategyParams["MonthInterval"]),
                        WeekNumber = int.Parse(strategyParams["WeekNumber"]),
                        ActiveDay = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), strategyParams["ActiveDay"]),
                    };
                case "RepeatEveryNthDayOfMonthInYear":
                    return new RepeatEveryNthDayOfMonthInYear()
                    {
                        DayNumber = int.Parse(strategyParams["DayNumber"]),
                        Month = (Month)Enum.Parse(typeof(Month), strategyParams["Month"]),
                    };
                case "RepeatEveryNthWeekDayInYear":
                    return new RepeatEveryNthWeekDayInYear()
                    {
                        WeekNumber = int.Parse(strategyParams["WeekNumber"]),
                        Month = (Month)Enum.Parse(typeof(Month), strategyParams["Month"]),
                        ActiveDay = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), strategyParams["ActiveDay"]),
                    };
                default:
                    throw new InvalidOperationException("Unknown strategy!");
            }
        }

        /// <summary>
        /// Returns the name of the member the lambda reads, so () =&gt; DaysInterval gives
        /// "DaysInterval". A body that is not a plain member access fails the cast with
        /// InvalidCastException. Create matches literal strings, so renaming a property also means
        /// editing its case there.
        /// </summary>
        internal static string MemberName<T>(Expression<Func<T>> expr)
        {
            return ((MemberExpression)expr.Body).Member.Name;   
        }

        
        /// <summary>
        /// This is the runtime type name, such as "RepeatEveryWeek", and Create switches on exactly
        /// these strings.
        /// </summary>
        public virtual string Name
        {
            get
            {
                return GetType().Name;
            }
        }
    }
    /// <summary>
    /// Стратегия повтора когда повтора нет
    /// </summary>
    public class RepeatNone : RepeatStrategy
    {
        public RepeatNone()
            : base(RepeatPeriod.None)
        {
        }

        /// <summary>
        /// The first call returns startDate unchanged. Any later call returns DateTime.MaxValue,
        /// which is later than every other date.
        /// </summary>
        public override DateTime GetNextActivationDate(DateTime startDate, DateTime? prev)
        {
            if (prev.HasValue)
            {
                return DateTime.MaxValue;
            }
            else
            {
                return startDate;
            }
        }

        public override string ToString()
        {
            return string.Format(Resources.RepeatNoneString);
        }

    }
    /// <summary>
    /// Стратегия повтора допустимая только для ежедневного периода
    /// Повтор каждый N-ый день, так же проигрывание не чаще чем раз в сутки
    /// </summary>
    public class RepeatEveryNthDay : RepeatStrategy
    {
        public RepeatEveryNthDay()
            : base(RepeatPeriod.Day)
        {
        }

        public int DaysInterval { get; set; }

        /// <summary>
        /// The first call returns startDate as is. Later calls add DaysInterval days to prev and
        /// replace the time with startDate's, so the minutes by which prev was late are dropped:
        /// with a start at 09:30, an interval of 3 and prev on 1 May at 10:02, the result is 4 May
        /// at 09:30.
        /// </summary>
        public override DateTime GetNextActivationDate(DateTime startDate, DateTime? prev)
        {
            if (!prev.HasValue) return startDate;

            DateTime nextOccur = prev.Value.AddDays(DaysInterval);
            nextOccur = nextOccur.GetStartOfDay().Add(startDate.TimeOfDay);

            return nextOccur;

        }

        public override string ToString()
        {
            return string.Format(Resources.RepeatEveryNthDayString, DaysInterval);
        }

        [XmlIgnore]
        public override NameValueCollection Params
        {
            get
            {
                NameValueCollection p = new NameValueCollection();
                // The key is taken from the property name so that it matches the "DaysInterval"
                // key that Create reads.
                p[MemberName(() => DaysInterval)] = DaysInterval.ToString();
                return p;
            }
        }

    }

    /// <summary>
    /// Стратегия повтора выполняется ежедневно, только в рабочие дни
    /// </summary>
    public class RepeatEveryWorkDay : RepeatStrategy
    {
        public RepeatEveryWorkDay()
            : base(RepeatPeriod.Day)
        {
        }


        /// <summary>
        /// Если дата попала на выходной, возвращает следующий понедельник
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        private DateTime getWorkday(DateTime d)
        {
            // Saturday plus 2 and Sunday plus 1 both land on Monday, with the time of day kept.
            // Only weekends are skipped; no holiday list is consulted.
            if (d.DayOfWeek == DayOfWeek.Saturday)
            {
                return d.AddDays(2);
            }

            if (d.DayOfWeek == DayOfWeek.Sunday)
            {
                return d.AddDays(1);
            }

            return d;
        }

        /// <summary>
        /// The first call moves a weekend startDate to Monday. Later calls take the day after prev
        /// at startDate's time and then skip the weekend, so prev on a Friday gives Saturday, which
        /// becomes Monday.
        /// </summary>
        public override DateTime GetNextActivationDate(DateTime startDate, DateTime? prev)
        {
            if (!prev.HasValue) return getWorkday(startDate);

            DateTime nextOccur = prev.Value.AddDays(1).GetStartOfDay().Add(startDate.TimeOfDay);

            nextOccur = getWorkday(nextOccur);

            return nextOccur;
        }

        public override string ToString()
        {
            return Resources.RepeatEveryWorkDayString;
        }
    }

    /// <summary>
    /// Стратегия повтора выполняется каждую неделю
    /// </summary>
    public class RepeatEveryWeek : RepeatStrategy
    {
        public RepeatEveryWeek()
            : base(RepeatPeriod.Week)
        {
        }


        /// <summary>
        /// Интервал в неделях с которой повторяется отчет. Например, если интервал 2, то отчет будет запускаться раз в 2 недели
        /// </summary>
        public int WeeksInterval { get; set; }

        /// <summary>
        /// Дни недели когда выполняется отчет
        /// </summary>
        public List<DayOfWeek> ActiveDays { get; set; }


        /// <summary>
        /// Computed on every read. The empty check matters because GetNextActivationDate reads this
        /// property before either search loop below runs; with no active days, those loops would
        /// never end.
        /// </summary>
        [XmlIgnore]
        private List<DayOfWeek> SortedActiveDays
        {
            get
            {
                if (ActiveDays.Count == 0)
                {
                    Log.Error("ActiveDays is empty");
                    throw new ArgumentException("ActiveDays is empty");
                }

                // Sorts a copy so that ActiveDays keeps the order in which Params and ToString
                // write it.
                List<DayOfWeek> days = ActiveDays.FindAll(d => { return true; }); //Copy
                // The order is whatever DateTimeHelper.CompareDayOfWeek defines; "first", "last"
                // and "after" below all follow it.
                days.Sort((x, y) => DateTimeHelper.CompareDayOfWeek(x, y));
                return days;
            }
        }

        #region вспомогательные методы
        private bool isDayInActiveDays(DateTime d)
        {
            return (ActiveDays.FindIndex(x => x == d.DayOfWeek) != -1);
        }

        /// <summary>
        /// Является ли день первым в списке дней кот недели
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        private bool isFirstActiveDayOfWeek(DateTime d)
        {
            return SortedActiveDays.First() == d.DayOfWeek;
        }

        /// <summary>
        /// Является ли день последним в списке дней
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        private bool isLastActiveDayOfWeek(DateTime d)
        {
            return SortedActiveDays.Last() == d.DayOfWeek;
        }

        /// <summary>
        /// Является ли день после последнего дня недели отчета
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        private bool isAfterLastActiveDayOfWeek(DateTime d)
        {
            // True when the comparer returns -1 for the last active day against d's day. This
            // means d falls after every active day, as when a run happened on a day outside
            // ActiveDays.
            return DateTimeHelper.CompareDayOfWeek(SortedActiveDays.Last(), d.DayOfWeek) == -1;
        }

        /// <summary>
        /// Получить первый день проигрывания для той же недели
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        private DateTime getFirstActiveDayInSameWeek(DateTime d)
        {
            // Called with prev moved forward by whole weeks, so d is on or after the last active
            // day of its week, and stepping back reaches the first active day. Guard.Verify is
            // given the condition that both dates share a DateTimeHelper.GetStartOfWeek value.
            DateTime nextDay = d;
            while (!isFirstActiveDayOfWeek(nextDay))
            {
                nextDay = nextDay.AddDays(-1);
            }

            Guard.Verify(DateTimeHelper.GetStartOfWeek(d) == DateTimeHelper.GetStartOfWeek(nextDay), "It should be days of same week:" + d + " " + nextDay);
            return nextDay;
        }


        /// <summary>
        /// След день рпоигрывания для той же недели
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        private DateTime getNextActiveDayInSameWeek(DateTime d)
        {
            // Reached only when d is before the last active day, so the forward search stops at a
            // later active day of the same week.
            DateTime nextDay = d.AddDays(1);
            while (!isDayInActiveDays(nextDay))
            {
                nextDay = nextDay.AddDays(1);
            }

            return nextDay;
        }

        #endregion


        /// <summary>
        /// След распиание 
        /// Если первый запуск то сразу 
        /// Если идет перескок в иную неделю то сдвиг на WeekIntervals 
        /// Если перескок в ту же неделю выбор след допустимого дня
        /// </summary>
        /// <param name="prev"></param>
        /// <returns></returns>
        public override DateTime GetNextActivationDate(DateTime startDate, DateTime? prev)
        {
            // The first run is startDate itself, even when its day is not in ActiveDays.
            if (!prev.HasValue)
            {
                return startDate;
            }

            DateTime nextOccur;

            // Example with ActiveDays Monday and Wednesday and WeeksInterval 2. After a Monday
            // run, the next run is that week's Wednesday. After a Wednesday run, prev moves 14
            // days to a later Wednesday and steps back to that week's Monday, which skips the week
            // in between.
            if (isLastActiveDayOfWeek(prev.Value) || isAfterLastActiveDayOfWeek(prev.Value)) //перескок в иную неделю 
            {
                nextOccur = getFirstActiveDayInSameWeek(prev.Value.AddDays(WeeksInterval * 7));
            }
            else //иначе след день той же недели
            {
                nextOccur = getNextActiveDayInSameWeek(prev.Value);
            }

            // Both branches keep prev's time, so here it is reset to startDate's.
            nextOccur = nextOccur.GetStartOfDay().Add(startDate.TimeOfDay);
            return nextOccur;
        }

        public override string ToString()
        {
            return string.Format(Resources.RepeatEveryWeekString, WeeksInterval, string.Join(" ", Array.ConvertAll(ActiveDays.ToArray(), d => LocalizationHelper.LocalizedDayOfWeek(d))));
        }

        [XmlIgnore]
        public override NameValueCollection Params
        {
            get
            {
                NameValueCollection p = new NameValueCollection();
                p[MemberName(() => WeeksInterval)] = WeeksInterval.ToString();
                // Day names are joined by commas with no spaces, the form that Create splits and
                // parses.
                p[MemberName(() => ActiveDays)] = string.Join(",", ActiveDays.Select(i => i.ToString()).ToArray());
                return p;
            }
        }


    }
    /// <summary>
    /// Стратегия повтора выполняется каждый n-ый день месяца 
    /// </summary>
    public class RepeatEveryNthDayInMonth : RepeatStrategy
    {
        public RepeatEveryNthDayInMonth()
            : base(RepeatPeriod.Month)
        {
        }

        public int DaysInterval { get; set; }

        /// <summary>
        /// DaysInterval is used as a day of the month (1 is the first day), not as a gap between
        /// runs. A value past the month's end falls back to that month's end-of-month day.
        /// </summary>
        public override DateTime GetNextActivationDate(DateTime startDate, DateTime? prev)
        {
            DateTime nextOccur;
            if (!prev.HasValue)
            {
                nextOccur = startDate.GetStartOfMonth();
                // Example: with DaysInterval 5 and a start on the 20th, this month's 5th has
                // passed, so the first run is the 5th of next month. A start on the 5th itself
                // stays in this month.
                if (startDate.Day > DaysInterval)
                {
                    nextOccur = nextOccur.AddMonths(1);
                }

                // d keeps the target month's first day so that the overflow check and the fallback
                // both refer to that month.
                DateTime d = nextOccur;
                nextOccur = nextOccur.AddDays(DaysInterval - 1);
                nextOccur = nextOccur.Add(startDate.TimeOfDay);

                // Example: with DaysInterval 31 and a February target, 1 Feb plus 30 days is 3
                // Mar. The month differs, so the run moves to the end of February instead.
                if (d.Month != nextOccur.Month)
                {
                    //если дата пересчета попала на след месяц, возвращаем последний день месяца с временем старта
                    return d.GetEndOfMonth().GetStartOfDay().Add(startDate.TimeOfDay);
                }
                return nextOccur;
            }

            // Later runs ignore prev's day. They take the month after prev, apply the same
            // day-or-month-end rule, and add startDate's time.
            nextOccur = prev.Value.GetStartOfMonth().AddMonths(1);
            DateTime checkDay = nextOccur.AddDays(DaysInterval - 1);

            if (checkDay.Month != nextOccur.Month)
            {
                nextOccur = nextOccur.GetEndOfMonth().GetStartOfDay();
            }
            else
            {
                nextOccur = nextOccur.AddDays(DaysInterval - 1);
            }

            return nextOccur.Add(startDate.TimeOfDay);
        }

        public override string ToString()
        {
            return string.Format(Resources.RepeatEveryNthDayInMonthString, DaysInterval);
        }

        [XmlIgnore]
        public override NameValueCollection Params
        {
            get
            {
                NameValueCollection p = new NameValueCollection();
                p[MemberName(() => DaysInterval)] = DaysInterval.ToString();
                return p;
            }
        }
    }
    /// <summary>
    /// Стратегия повтора в n-ую неделю в какой-то день недели 
    /// </summary>
    public class RepeatEveryNthWeekDayInMonth : RepeatStrategy
    {
        public RepeatEveryNthWeekDayInMonth()
            : base(RepeatPeriod.Month)
        {
        }

        /// <summary>
        /// MonthInterval only affects runs after the first. WeekNumber and ActiveDay go to
        /// DateTimeHelper.GetActiveDayNumberInMonth, whose result is used as a day number within
        /// the month it is given.
        /// </summary>
        public int MonthInterval { get; set; }
        public int WeekNumber { get; set; }
        public DayOfWeek ActiveDay { get; set; }

        public override DateTime GetNextActivationDate(DateTime startDate, DateTime? prev)
        {
            DateTime nextOccur;


            if (!prev.HasValue)
            {
                // d is the target day in startDate's own month. If startDate is already past it,
                // the next month is used and d is recomputed, because the same week and weekday
                // fall on a different date there.
                int d = DateTimeHelper.GetActiveDayNumberInMonth(startDate, WeekNumber, ActiveDay);

                nextOccur = DateTimeHelper.GetStartOfMonth(startDate);
                if (startDate.Day > d)
                {
                    nextOccur = nextOccur.AddMonths(1);
                    d = DateTimeHelper.GetActiveDayNumberInMonth(nextOccur, WeekNumber, ActiveDay);
                }

                nextOccur = nextOccur.AddDays(d - 1);
                nextOccur = nextOccur.Add(startDate.TimeOfDay);
                return nextOccur;
            }


            nextOccur = prev.Value;
            // Moves MonthInterval months from prev and takes the start of that month, so prev in
            // January with an interval of 3 gives April. The weekday's day is then found in that
            // month, and startDate's time is added.
            nextOccur = DateTimeHelper.GetStartOfMonth(nextOccur.AddMonths(MonthInterval));
            nextOccur = nextOccur.AddDays(DateTimeHelper.GetActiveDayNumberInMonth(nextOccur, WeekNumber, ActiveDay) - 1).Add(startDate.TimeOfDay);
            return nextOccur;
        }

        public override string ToString()
        {
            return string.Format(Resources.RepeatEveryNthWeekDayInMonthString, WeekNumber, LocalizationHelper.LocalizedDayOfWeek(ActiveDay), MonthInterval);
        }

        [XmlIgnore]
        public override NameValueCollection Params
        {
            get
            {
                NameValueCollection p = new NameValueCollection();
                p[MemberName(() => MonthInterval)] = MonthInterval.ToString();
                p[MemberName(() => WeekNumber)] = WeekNumber.ToString();
                p[MemberName(() => ActiveDay)] = ActiveDay.ToString();
                return p;
            }
        }
    }

    /// <summary>
    /// Стратегия повтора каждый n-ый день m-месяца 
    /// </summary>
    public class RepeatEveryNthDayOfMonthInYear : RepeatStrategy
    {
        public RepeatEveryNthDayOfMonthInYear()
            : base(RepeatPeriod.Year)
        {
        }

        public int DayNumber { get; set; }
        public Month Month { get; set; }

        public override DateTime GetNextActivationDate(DateTime startDate, DateTime? prev)
        {
            DateTime nextOccur;

            if (!prev.HasValue)
            {
                nextOccur = startDate.GetStartOfYear();
                // A start later in the target month than the chosen day moves to next year.
                if (startDate.Month > (int)Month || (startDate.Month == (int)Month && startDate.Day > DayNumber))
                {
                    nextOccur = nextOccur.AddYears(1);
                }

                // Example with Month March, DayNumber 15 and a start on 2 April 2024: April is
                // past March, so 1 Jan 2025 plus 2 months is 1 Mar, and plus 14 days is 15 Mar
                // 2025 at startDate's time.
                nextOccur = nextOccur.AddMonths((int)Month - 1);
                nextOccur = nextOccur.AddDays(DayNumber - 1);
                nextOccur = nextOccur.Add(startDate.TimeOfDay);
                return nextOccur;
            }

            nextOccur = prev.Value;
            // Later runs take the year after prev, whatever prev's month was, and rebuild the same
            // month and day in that year.
            nextOccur = nextOccur.AddYears(1).GetStartOfYear().AddMonths((int)Month - 1);
            nextOccur = nextOccur.AddDays(DayNumber - 1).Add(startDate.TimeOfDay);


            return nextOccur;
        }

        public override string ToString()
        {
            return string.Format(Resources.RepeatEveryNthDayOfMonthInYearString, DayNumber, LocalizationHelper.LocalizedMonth((int)Month));
        }

        [XmlIgnore]
        public override NameValueCollection Params
        {
            get
            {
                NameValueCollection p = new NameValueCollection();
                p[MemberName(() => DayNumber)] = DayNumber.ToString();
                p[MemberName(() => Month)] = Month.ToString();
                return p;
            }
        }
    }

    /// <summary>
    /// Стратегия повтора в n-ую неделю в какой-то день недели в m-месяце
    /// </summary>
    public class RepeatEveryNthWeekDayInYear : RepeatStrategy
    {
        public RepeatEveryNthWeekDayInYear()
            : base(RepeatPeriod.Year)
        {
        }

        public Month Month { get; set; }
        public int WeekNumber { get; set; }
        public DayOfWeek ActiveDay { get; set; }

        /// <summary>
        /// Yearly version of the nth-weekday rule: the day is recomputed for Month in the chosen
        /// year. As with the rule above, a start in Month after that day moves to the next year.
        /// </summary>
        public override DateTime GetNextActivationDate(DateTime startDate, DateTime? prev)
        {

            DateTime nextOccur;
            if (!prev.HasValue)
            {
                nextOccur = startDate.GetStartOfYear();
                // The day check only runs when startDate is in Month itself, so the helper gets
                // the target month; in any other month, the month comparison alone decides.
                if (startDate.Month > (int)Month ||
                    (startDate.Month == (int)Month && startDate.Day > DateTimeHelper.GetActiveDayNumberInMonth(startDate, WeekNumber, ActiveDay)))
                {
                    nextOccur = nextOccur.AddYears(1);
                }

                nextOccur = nextOccur.AddMonths((int)Month - 1);
                // Recomputed for Month in the chosen year, because the same week and weekday fall
                // on a different date each year.
                int daynumber = DateTimeHelper.GetActiveDayNumberInMonth(nextOccur, WeekNumber, ActiveDay);

                nextOccur = nextOccur.AddDays(daynumber - 1);
                nextOccur = nextOccur.Add(startDate.TimeOfDay);
                return nextOccur;
            }


            nextOccur = prev.Value;
            nextOccur = nextOccur.AddYears(1).GetStartOfYear().AddMonths((int)Month - 1);
            // Same yearly step as the rule above, with the day found by the helper in the target
            // month of the following year.
            nextOccur = nextOccur.AddDays(DateTimeHelper.GetActiveDayNumberInMonth(nextOccur, WeekNumber, ActiveDay) - 1).Add(startDate.TimeOfDay);
            return nextOccur;
        }

        public override string ToString()
        {
            return string.Format(Resources.RepeatEveryNthWeekDayInYearString, WeekNumber, LocalizationHelper.LocalizedDayOfWeek(ActiveDay), LocalizationHelper.LocalizedMonth((int)Month));
        }

        [XmlIgnore]
        public override NameValueCollection Params
        {
            get
            {
                NameValueCollection p = new NameValueCollection();
                // Month is written by name, such as "March", which Create reads back with
                // Enum.Parse.
                p[MemberName(() => Month)] = Month.ToString();
                p[MemberName(() => WeekNumber)] = WeekNumber.ToString();
                p[MemberName(() => ActiveDay)] = ActiveDay.ToString();
                return p;
            }
        }
    }

   
}
