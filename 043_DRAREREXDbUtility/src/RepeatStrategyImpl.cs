using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Serialization;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.DbUtility;
using DRAREREX.Localization;
using DRAREREX.Logging;

namespace DRAREREX.DbUtility
{
    /// <summary>
    /// Класс стратегий (вычисляет время срабатывания в зависимости от анаменненного)
    /// Стратегия не срабатывает
    /// </summary>
    public class RepeatNone : RepeatStrategy
    {
        public RepeatNone() : base(RepeatPeriod.None) {}

        public override DateTime GetNextActivationDate(DateTime startDate, DateTime? prev)
        {
            // Fires once at startDate. After any activation it returns DateTime.MaxValue, which
            // means no further run.
            return prev == null ? startDate : DateTime.MaxValue;
        }

        public override string ToString()
        {
            return string.Format(DbResources.RepeatNoneString);
        }
    }

    /// <summary>
    /// Класс стратегий (вычисляет время срабатывания в зависимости от анаменненного)
    /// 2.9) 'YYYY-MM-DD HH:MM:SS no play period' RepeatOnTime (200 каждые 5 минут или 2.10) 'YYYY-MM-DD HH:MM:SS' RepeatOnTime (200 каждые 5 минут).
    /// </summary>
    public class RepeatOnTime : RepeatStrategy
    {
        /// <summary>
        /// Кол-во минут между запусками
        /// </summary>
        public int MinutesInterval { get; set; }

        public RepeatOnTime() : base(RepeatPeriod.Time) {}


        public override DateTime GetNextActivationDate(DateTime startDate, DateTime? prev)
        {
            if (prev == null) //first call
            {
                // The first run is never in the past. With a start of 10:00 and the clock at
                // 10:07, the first run is at 10:07.
                return (startDate < DateTime.Now) ? DateTime.Now : startDate;
            }

            // на всякий случай проверка, не должно придти такое время из другого расписания
            return (prev.Value >= startDate) ? prev.Value.AddMinutes(MinutesInterval) : startDate;
        }

        public override string ToString()
        {
            // An interval of 1 or less uses the singular "EveryMinute" text.
            return MinutesInterval > 1
                ? string.Format(SharpShooterMultiLanguage.GetInstance().GetString("Scheduling", "EveryNMinutes"), MinutesInterval)
                : SharpShooterMultiLanguage.GetInstance().GetString("Scheduling", "EveryMinute");
        }

        /// <remarks>
        /// For using in easy serilalization: rules parser
        /// </remarks>
        [XmlIgnore]
        public override NameValueCollection Params
        {
            get
            {
                var result = new NameValueCollection();
                result[MemberName(() => MinutesInterval)] = MinutesInterval.ToString();
                return result;
            }
        }
    }


    /// <summary>
    /// Класс стратегий (вычисляет время срабатывания в зависимости от анаменненного)
    /// Ежедневно c __:__:__ до __:__:__ с шагом в X (час)
    /// 2.11) StartString + '-' + EndString RepeatEveryDayEveryHour ("17:42:00-19:42:00") каждый час с 17:42:00 по 19:42:00 ежедневно
    /// </summary>
    public class RepeatEveryDayEveryHour : RepeatStrategy
    {
        /// <summary>
        /// Начало интервала
        /// </summary>
        public string StartTimeString { get; set; }

        /// <summary>
        /// Окончание интервала
        /// </summary>
        public string EndTimeString { get; set; }


        public RepeatEveryDayEveryHour() : base(RepeatPeriod.Time) {}


        public override DateTime GetNextActivationDate(DateTime startDate, DateTime? prev)
        {
            if (prev == null) //first call
            {
                // The first call returns startDate unchanged, even if it lies outside the window.
                return startDate;
            }

            var next = prev.Value.AddHours(1);
            // Both bounds are parsed with the current culture on every call, in a form such as
            // "17:42:00". A null bound makes DateTime.Parse throw.
            var intervalStart = DateTime.Parse(StartTimeString).TimeOfDay;
            var intervalEnd = DateTime.Parse(EndTimeString).TimeOfDay;

            // Only whole hours are compared against the window end. With a 17:42–19:42 window,
            // prev 18:42 gives 19:42 (hour 19 is kept), while prev 19:42 gives 20:42, which moves
            // to 17:42 the next day.
            if (next.TimeOfDay.Hours > intervalEnd.Hours)
            {
                var d = next.AddDays(1);
                // The window start supplies the hour and minute, and seconds are set to zero.
                next = new DateTime(d.Year, d.Month, d.Day, intervalStart.Hours, intervalStart.Minutes, 0);
            }
            else
            {
                // A step that lands before the window is moved to the window start on the same
                // day. For example, prev 03:00 gives 17:42.
                if (next.TimeOfDay.Hours < intervalStart.Hours)
                    next = new DateTime(next.Year, next.Month, next.Day, intervalStart.Hours, intervalStart.Minutes, 0);
            }
            return next;
        }

        public override string ToString()
        {
            return string.Format(SharpShooterMultiLanguage.GetInstance().GetString("Scheduling", "EveryDayEveryHour"),
                                 StartTimeString, EndTimeString);
        }

        /// <remarks>
        /// For using in easy serilalization: rules parser
        /// </remarks>
        [XmlIgnore]
        public override NameValueCollection Params
        {
            get
            {
                var result = new NameValueCollection();
                result[MemberName(() => StartTimeString)] = StartTimeString;
                result[MemberName(() => EndTimeString)] = EndTimeString;
                return result;
            }
        }
    }

    /// <summary>
    /// Класс стратегий (вычисляет время срабатывания в зависимости от анаменненного)
    /// Повторить в каждый N-ый день. 
    /// </summary>
    public class RepeatEveryNthDay : RepeatStrategy
    {
        /// <summary>
        /// Интервал (в днях)
        /// </summary>
        public int DaysInterval { get; set; }


        public RepeatEveryNthDay() : base(RepeatPeriod.Day) {}


        public override DateTime GetNextActivationDate(DateTime startDate, DateTime? prev)
        {
            if (prev == null) //first call
            {
                return startDate;
            }

            var newDate = prev.Value.AddDays(DaysInterval);
            // The clock time always comes from startDate, so drift in prev does not build up. With
            // prev at 08:47, a start time of 08:30 and an interval of 2, the next run is two days
            // later at 08:30.
            newDate = newDate.GetStartOfDay().Add(startDate.TimeOfDay);
            return newDate;
        }


        public override string ToString()
        {
            return string.Format(DbResources.RepeatEveryNthDayString, DaysInterval);
        }

        /// <remarks>
        /// For using in easy serilalization: rules parser
        /// </remarks>
        [XmlIgnore]
        public override NameValueCollection Params
        {
            get
            {
                var result = new NameValueCollection();
                result[MemberName(() => DaysInterval)] = DaysInterval.ToString();
                return result;
            }
        }
    }
    
    /// <summary>
    /// Класс стратегий (вычисляет время срабатывания в зависимости от анаменненного)
    /// Повторить каждый рабочий день
    /// </summary>
    public class RepeatEveryWorkDay : RepeatStrategy
    {
        public RepeatEveryWorkDay() : base(RepeatPeriod.Day) {}


        /// <summary>
        /// Only Saturday (+2) and Sunday (+1) are skipped; both move to Monday and keep the clock
        /// time.
        /// </summary>
        private DateTime getWorkday(DateTime d)
        {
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


        public override DateTime GetNextActivationDate(DateTime startDate, DateTime? prev)
        {
            if (prev == null) //first call
            {
                // A weekend startDate also moves to Monday on the first call.
                return getWorkday(startDate);
            }
            // With prev on Friday, the next day is Saturday, which getWorkday moves to Monday at
            // startDate's time.
            var newDate = prev.Value.AddDays(1).GetStartOfDay().Add(startDate.TimeOfDay);
            newDate = getWorkday(newDate);
            return newDate;
        }


        public override string ToString()
        {
            return DbResources.RepeatEveryWorkDayString;
        }

    }
    
    /// <summary>
    /// Класс стратегий (вычисляет время срабатывания в зависимости от анаменненного)
    /// Повторить каждую X-ю неделю в выбранные дни недели.
    /// </summary>
    public class RepeatEveryWeek : RepeatStrategy
    {
        public RepeatEveryWeek() : base(RepeatPeriod.Week){}

        /// <summary>
        /// Интервал (в неделях)
        /// </summary>
        public int WeeksInterval { get; set; }

        /// <summary>
        /// Выбранные дни недели
        /// </summary>
        public List<DayOfWeek> ActiveDays { get; set; }

      
        /// <summary>
        /// отсортированные дни (в порядке следования)
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        private List<DayOfWeek> SortedActiveDays
        {
            get
            {
                // Both empty and null ActiveDays fail here. Empty throws ArgumentException after
                // logging; null throws NullReferenceException.
                if (ActiveDays.Count == 0)
                {
                    Log.Error("ActiveDays is empty");
                    throw new ArgumentException("ActiveDays is empty");
                }

                // FindAll returns a new list, so the sort below leaves ActiveDays in the order
                // that ToString and Params use.
                var days = ActiveDays.FindAll(d => true);
                // CompareDayOfWeek sets the order that defines the first and last active day of a
                // week.
                days.Sort((x, y) => x.CompareDayOfWeek(y));
                return days;
            }
        }

        private bool isDayInActiveDays(DateTime d)
        {
            return ActiveDays.FindIndex(x => x == d.DayOfWeek) != -1;
        }


        private bool isFirstActiveDayOfWeek(DateTime d)
        {
            return SortedActiveDays.First() == d.DayOfWeek;
        }

        private bool isLastActiveDayOfWeek(DateTime d)
        {
            return SortedActiveDays.Last() == d.DayOfWeek;
        }

        private bool isAfterLastActiveDayOfWeek(DateTime d)
        {
            return SortedActiveDays.Last().CompareDayOfWeek(d.DayOfWeek) == -1;
        }

        /// <summary>
        /// Walks back from d to the week's first active day. Guard.Verify checks that the walk did
        /// not cross into the previous week.
        /// </summary>
        private DateTime getFirstActiveDayInSameWeek(DateTime d)
        {
            var c = d;
            while (!isFirstActiveDayOfWeek(c))
            {
                c = c.AddDays(-1);
            }
            Guard.Verify(d.GetStartOfWeek() == c.GetStartOfWeek(), "It should be days of same week:" + d + " " + c);
            return c;
        }

        /// <summary>
        /// The only caller reaches this when an active day still follows d, so the forward walk
        /// stops inside the same week.
        /// </summary>
        private DateTime getNextActiveDayInSameWeek(DateTime d)
        {
            var c = d.AddDays(1);
            while (!isDayInActiveDays(c))
            {
                c = c.AddDays(1);
            }
            return c;
        }


        public override DateTime GetNextActivationDate(DateTime startDate, DateTime? prev)
        {
            if (prev == null)
            {
                // The first call returns startDate even if its weekday is not in ActiveDays.
                return startDate;
            }

            // At or after the week's last active day, this jumps WeeksInterval weeks ahead and
            // then back to that week's first active day; otherwise it moves to the next active
            // day. With Monday and Wednesday active and an interval of 2, a Wednesday prev gives
            // the Monday two weeks later, and a Monday prev gives that Wednesday.
            DateTime newDate = isLastActiveDayOfWeek(prev.Value) || isAfterLastActiveDayOfWeek(prev.Value)
                                   ? getFirstActiveDayInSameWeek(prev.Value.AddDays(WeeksInterval*7))
                                   : getNextActiveDayInSameWeek(prev.Value);
            newDate = newDate.GetStartOfDay().Add(startDate.TimeOfDay);
            return newDate;
        }

        public override string ToString()
        {
            // Day names appear in ActiveDays order, separated by spaces.
            return string.Format(DbResources.RepeatEveryWeekString,
                                 WeeksInterval,
                                 string.Join(" ", Array.ConvertAll(ActiveDays.ToArray(), i => LocalizationHelper.LocalizedDayOfWeek(i))));
        }

        /// <remarks>
        /// For using in easy serilalization: rules parser
        /// </remarks>
        [XmlIgnore]
        public override NameValueCollection Params
        {
            get
            {
                var result = new NameValueCollection();
                result[MemberName(() => WeeksInterval)] = WeeksInterval.ToString();
                // Writes the unsorted ActiveDays as comma-separated enum names, which is the form
                // Create splits.
                result[MemberName(() => ActiveDays)] = string.Join(",", ActiveDays.Select(i => i.ToString()).ToArray());
                return result;
            }
        }
    }

    /// <summary>
    /// Класс стратегий (вычисляет время срабатывания в зависимости от анаменненного)
    /// Повторить в каждый X день каждого месяца.
    /// </summary>
    public class RepeatEveryNthDayInMonth : RepeatStrategy
    {
        /// <summary>
        /// Номер  дня месяца для каждого интервала
        /// </summary>
        public int DaysInterval { get; set; }

        public RepeatEveryNthDayInMonth() : base(RepeatPeriod.Month) {}


        public override DateTime GetNextActivationDate(DateTime startDate, DateTime? prev)
        {
            if (prev == null) //first call
            {
                DateTime newDate = startDate.GetStartOfMonth();
                // Moves to next month only when startDate's day is past the chosen day. On the
                // chosen day itself it fires that day at startDate's time.
                if (startDate.Day > DaysInterval)
                {
                    newDate = newDate.AddMonths(1);
                }
                DateTime oldDate = newDate;
                newDate = newDate.AddDays(DaysInterval - 1).Add(startDate.TimeOfDay);
                // A day past the month's end spills into the next month, so the run falls back to
                // the last day instead. With day 31 in a 30-day month, it fires on the 30th.
                if (oldDate.Month != newDate.Month)
                {
                    return oldDate.GetEndOfMonth().GetStartOfDay().Add(startDate.TimeOfDay);
                }
                return newDate;
            }


            // Always advances exactly one month from prev's month, with the same last-day
            // fallback.
            DateTime theStartOfMonth = prev.Value.GetStartOfMonth().AddMonths(1);
            DateTime theNextMonth = theStartOfMonth.AddDays(DaysInterval - 1);
            if (theNextMonth.Month != theStartOfMonth.Month)
            {
                theStartOfMonth = theStartOfMonth.GetEndOfMonth().GetStartOfDay();
            }
            else
            {
                theStartOfMonth = theStartOfMonth.AddDays(DaysInterval - 1);
            }
            return theStartOfMonth.Add(startDate.TimeOfDay);
        }

        public override string ToString()
        {
            return string.Format(DbResources.RepeatEveryNthDayInMonthString, DaysInterval);
        }

        /// <remarks>
        /// For using in easy serilalization: rules parser
        /// </remarks>
        [XmlIgnore]
        public override NameValueCollection Params
        {
            get
            {
                var result = new NameValueCollection();
                result[MemberName(() => DaysInterval)] = DaysInterval.ToString();
                return result;
            }
        }
    }

    /// <summary>
    /// Класс стратегий (вычисляет время срабатывания в зависимости от анаменненного)
    /// Повторить каждый X-месяц в Yay-день.
    /// </summary>
    public class RepeatEveryNthWeekDayInMonth : RepeatStrategy
    {
        public RepeatEveryNthWeekDayInMonth() : base(RepeatPeriod.Month) {}

        /// <summary>
        /// Интервал в месяцах
        /// </summary>
        public int MonthInterval { get; set; }

        /// <summary>
        /// Номер недели в месяце
        /// </summary>
        public int WeekNumber { get; set; }

        /// <summary>
        /// В выбранный день недели
        /// </summary>
        public DayOfWeek ActiveDay { get; set; }


        public override DateTime GetNextActivationDate(DateTime startDate, DateTime? prev)
        {
            if (prev == null) //first call
            {
                // The day number is 1-based, hence the -1 when it is added to the month start.
                int theDayNumber = startDate.GetActiveDayNumberInMonth(WeekNumber, ActiveDay);
                DateTime theStartOfMonth = startDate.GetStartOfMonth();
                
                // определить, не начался ли уже указанный день в этом месяце, 
                // если прошёл - перейти на следующий.
                if (startDate.Day > theDayNumber)
                {
                    theStartOfMonth = theStartOfMonth.AddMonths(1);
                    // The day is recomputed for the new month because the weekday position differs
                    // from month to month.
                    theDayNumber = theStartOfMonth.GetActiveDayNumberInMonth(WeekNumber, ActiveDay);
                }
                DateTime tmp = theStartOfMonth.AddDays(theDayNumber - 1);
                theStartOfMonth = tmp.Add(startDate.TimeOfDay);
                return theStartOfMonth;
            }

            // regular call
            DateTime dt = prev.Value;
            // Regular calls advance MonthInterval months, but the first call moves at most one
            // month.
            DateTime firstDayOfMonth = dt.GetStartOfMonth().AddMonths(MonthInterval);
            firstDayOfMonth = firstDayOfMonth.AddDays(firstDayOfMonth.GetActiveDayNumberInMonth(WeekNumber, ActiveDay) - 1).Add(startDate.TimeOfDay);
            return firstDayOfMonth;
        }

        public override string ToString()
        {
            // The argument order (week, day, interval) must match the placeholders in the resource
            // string.
            return string.Format(DbResources.RepeatEveryNthWeekDayInMonthString,
                                 WeekNumber,
                                 LocalizationHelper.LocalizedDayOfWeek(ActiveDay),
                                 MonthInterval);
        }

        /// <remarks>
        /// For using in easy serilalization: rules parser
        /// </remarks>
        [XmlIgnore]
        public override NameValueCollection Params
        {
            get
            {
                var result = new NameValueCollection();
                result[MemberName(() => MonthInterval)] = MonthInterval.ToString();
                result[MemberName(() => WeekNumber)] = WeekNumber.ToString();
                result[MemberName(() => ActiveDay)] = ActiveDay.ToString();
                return result;
            }
        }
    }

    /// <summary>
    /// Класс стратегий (вычисляет время срабатывания в зависимости от анаменненного)
    /// Повторять раз в X-(номер месяца) в Yay-(номер дня).
    /// </summary>
    public class RepeatEveryNthDayOfMonthInYear : RepeatStrategy
    {
        public RepeatEveryNthDayOfMonthInYear() : base(RepeatPeriod.Year) {}

        /// <summary>
        /// День месяца
        /// </summary>
        public int DayNumber { get; set; }

        /// <summary>
        /// Выбранный месяц
        /// </summary>
        public Month Month { get; set; }


        public override DateTime GetNextActivationDate(DateTime startDate, DateTime? prev)
        {
            if (prev == null) //first call
            {
                DateTime theStartOfYear = startDate.GetStartOfYear();
                // определить, не начался ли уже указанный день и месяц в этом году,
                // если прошёл - перейти на следующий.
                if (startDate.Month > (int)Month || (startDate.Month == (int)Month && startDate.Day > DayNumber))
                {
                    theStartOfYear = theStartOfYear.AddYears(1);
                }
                
                theStartOfYear = theStartOfYear.AddMonths((int)Month - 1).AddDays(DayNumber - 1).Add(startDate.TimeOfDay);
                return theStartOfYear;               
            }

            // regular call
            DateTime dt = prev.Value;
            // Regular calls always target the calendar year after prev's year, whatever prev's
            // month was.
            DateTime theStartOfYear2 = dt.GetStartOfYear().AddYears(1);
            theStartOfYear2 = theStartOfYear2.AddMonths((int)Month - 1).AddDays(DayNumber - 1).Add(startDate.TimeOfDay);
            return theStartOfYear2;
        }

        public override string ToString()
        {
            return string.Format(DbResources.RepeatEveryNthDayOfMonthInYearString,
                                 DayNumber,
                                 LocalizationHelper.LocalizedMonth((int)Month));
        }

        /// <remarks>
        /// For using in easy serilalization: rules parser
        /// </remarks>
        [XmlIgnore]
        public override NameValueCollection Params
        {
            get
            {
                var result = new NameValueCollection();
                result[MemberName(() => DayNumber)] = DayNumber.ToString();
                result[MemberName(() => Month)] = Month.ToString();
                return result;
            }
        }
    }

    /// <summary>
    /// Класс стратегий (вычисляет время срабатывания в зависимости от анаменненного)
    /// Повторять каждый X-й Yay-день в Z-мясяц.
    /// </summary>
    public class RepeatEveryNthWeekDayInYear : RepeatStrategy
    {
        public RepeatEveryNthWeekDayInYear() : base(RepeatPeriod.Year) {}

        /// <summary>
        /// Выбранный месяц
        /// </summary>
        public Month Month { get; set; }

        /// <summary>
        /// Номер недели в месяце
        /// </summary>
        public int WeekNumber { get; set; }

        /// <summary>
        /// В выбранный день недели
        /// </summary>
        public DayOfWeek ActiveDay { get; set; }

        public override DateTime GetNextActivationDate(DateTime startDate, DateTime? prev)
        {
            if (prev == null) //first call
            {
                DateTime theStartOfYear = startDate.GetStartOfYear();
                // определить, не начался ли уже указанный день и месяц в этом году,
                // если прошёл - перейти на следующий.
                if (startDate.Month > (int)Month ||
                    (startDate.Month == (int)Month && startDate.Day > startDate.GetActiveDayNumberInMonth(WeekNumber, ActiveDay)))
                {
                    theStartOfYear = theStartOfYear.AddYears(1);
                }

                theStartOfYear = theStartOfYear.AddMonths((int)Month - 1);

                // GetActiveDayNumberInMonth returns a 1-based day, so 1 is subtracted before
                // adding it to the month start.
                var theNextDay = theStartOfYear.GetActiveDayNumberInMonth(WeekNumber, ActiveDay) - 1;
                DateTime tmp = theStartOfYear.AddDays(theNextDay);
                theStartOfYear = tmp.Add(startDate.TimeOfDay);
                return theStartOfYear;
            }
            
            // regular call
            DateTime dt = prev.Value;
            // As in the first call, the weekday position is recomputed in the target year's month,
            // because it shifts from year to year.
            DateTime theStartOfYear2 = dt.GetStartOfYear().AddYears(1);
            theStartOfYear2 = theStartOfYear2.AddMonths((int)Month - 1);
            theStartOfYear2 = theStartOfYear2.AddDays(theStartOfYear2.GetActiveDayNumberInMonth(WeekNumber, ActiveDay) - 1)
                .Add(startDate.TimeOfDay);
            return theStartOfYear2;
        }

        public override string ToString()
        {
            // The argument order (week, day, month) must match the placeholders in the resource
            // string.
            return string.Format(DbResources.RepeatEveryNthWeekDayInYearString,
                                 WeekNumber,
                                 LocalizationHelper.LocalizedDayOfWeek(ActiveDay),
                                 LocalizationHelper.LocalizedMonth((int)Month));
        }

        /// <remarks>
        /// For using in easy serilalization: rules parser
        /// </remarks>
        [XmlIgnore]
        public override NameValueCollection Params
        {
            get
            {
                var result = new NameValueCollection();
                result[MemberName(() => Month)] = Month.ToString();
                result[MemberName(() => WeekNumber)] = WeekNumber.ToString();
                result[MemberName(() => ActiveDay)] = ActiveDay.ToString();
                return result;
            }
        }
    }
}
