/*
 * Holds schedule shapes for time accounting. WorkWeek keeps one person's week as seven numbered
 * slots, each with a date, start time, end time and late seconds; WorkDay holds one such day on
 * its own; PersonWorkDays pairs a person with a list of nullable time pairs. The WithWorktime
 * subclasses add worked time per day. WorkWeekWithWorktime.FillDay fills the base slot first and
 * then the worktime slot for the same day number, and WorkTimeTotals sums whichever worktime slots
 * are set.
 */
using System;

namespace DRAREREX.Intellect.DataTypes
{
    /// <summary>
    /// Рабочая неделя
    /// </summary>
    public class WorkWeek
    {
        public String PersonId { set; get; }
        #region День 1
        /// <summary>
        /// Slot 1 receives numberDay 1 in FillDay, which the regions label Monday; slots 2 to 6
        /// follow in order, and slot 7 is Sunday.
        /// </summary>
        public DateTime? Day1 { set; get; }
        public TimeSpan? StartTime1 { set; get; }
        public TimeSpan? EndTime1 { set; get; }
        /// <summary>
        /// Lateness in seconds for slot 1; FillDay writes null when the late argument is omitted.
        /// </summary>
        public int? LateSeconds1 { set; get; }
        #endregion
        #region День 2
        public DateTime? Day2 { set; get; }
        public TimeSpan? StartTime2 { set; get; }
        public TimeSpan? EndTime2 { set; get; }
        public int? LateSeconds2 { set; get; }
        #endregion
        #region День 3
        public DateTime? Day3 { set; get; }
        public TimeSpan? StartTime3 { set; get; }
        public TimeSpan? EndTime3 { set; get; }
        public int? LateSeconds3 { set; get; }
        #endregion
        #region День 4
        public DateTime? Day4 { set; get; }
        public TimeSpan? StartTime4 { set; get; }
        public TimeSpan? EndTime4 { set; get; }
        public int? LateSeconds4 { set; get; }
        #endregion
        #region День 5
        public DateTime? Day5 { set; get; }
        public TimeSpan? StartTime5 { set; get; }
        public TimeSpan? EndTime5 { set; get; }
        public int? LateSeconds5 { set; get; }
        #endregion
        #region День 6
        public DateTime? Day6 { set; get; }
        public TimeSpan? StartTime6 { set; get; }
        public TimeSpan? EndTime6 { set; get; }
        public int? LateSeconds6 { set; get; }
        #endregion
        #region День 7
        public DateTime? Day7 { set; get; }
        public TimeSpan? StartTime7 { set; get; }
        public TimeSpan? EndTime7 { set; get; }
        public int? LateSeconds7 { set; get; }
        #endregion

        /// <summary>
        /// Заполнить день недели
        /// </summary>
        /// <param name="numberDay">Номе дня недели</param>
        /// <param name="day">День смены</param>
        /// <param name="start">Время начала смены</param>
        /// <param name="end">Время окончания смены</param>
        /// <param name="late">Количество секунд опоздания</param>
        public void FillDay( Int32 numberDay, DateTime day, TimeSpan? start, TimeSpan? end, int? late = null )
        {
            // Both 0 (Sunday in DayOfWeek numbering) and 7 (Sunday in DaysWeek) fill slot 7, so
            // either convention works; for example (int)DayOfWeek.Sunday is 0 and lands in Day7. A
            // number outside 0 to 7 matches no case and changes nothing.
            switch( numberDay )
            {
                #region Воскресенье
                case 0:
                {
                    // Each case writes all four fields of its slot, so a later call for the same
                    // day replaces the earlier one, and omitting late resets the lateness to null.
                    Day7 = day;
                    StartTime7 = start;
                    EndTime7 = end;
                    LateSeconds7 = late;
                    break;
                }
                #endregion
                #region Воскресенье
                case 7:
                {
                    Day7 = day;
                    StartTime7 = start;
                    EndTime7 = end;
                    LateSeconds7 = late;
                    break;
                }
                #endregion
                #region Вторник
                case 2:
                {
                    Day2 = day;
                    StartTime2 = start;
                    EndTime2 = end;
                    LateSeconds2 = late;
                    break;
                }
                #endregion
                #region Среда
                case 3:
                {
                    Day3 = day;
                    StartTime3 = start;
                    EndTime3 = end;
                    LateSeconds3 = late;
                    break;
                }
                #endregion
                #region Четверг
                case 4:
                {
                    Day4 = day;
                    StartTime4 = start;
                    EndTime4 = end;
                    LateSeconds4 = late;
                    break;
                }
                #endregion
                #region Пятница
                case 5:
                {
                    Day5 = day;
                    StartTime5 = start;
                    EndTime5 = end;
                    LateSeconds5 = late;
                    break;
                }
                #endregion
                #region Суббота
                case 6:
                {
                    Day6 = day;
                    StartTime6 = start;
                    EndTime6 = end;
                    LateSeconds6 = late;
                    break;
                }
                #endregion
                #region Понедельник
                // Monday comes last among the cases, but the cases do not depend on their order.
                case 1:
                {
                    Day1 = day;
                    StartTime1 = start;
                    EndTime1 = end;
                    LateSeconds1 = late;
                    break;
                }
                #endregion
            }
        }
    }

    /// <summary>
    /// Рабочий день
    /// </summary>
    public class WorkDay
    {
        public String PersonId { set; get; }
        public DateTime? Day { set; get; }
        public TimeSpan? StartTime { set; get; }
        public TimeSpan? EndTime { set; get; }
        /// <summary>
        /// Количество секунд опоздания
        /// </summary>
        public int? LateSeconds { set; get; }

        /// <summary>
        /// The day parameter is non-nullable, so a new WorkDay always has a date, though the Day
        /// property can be set to null later.
        /// </summary>
        public WorkDay( string personId, DateTime day, TimeSpan? start, TimeSpan? end, int? late = null )
        {
            Day = day;
            StartTime = start;
            EndTime = end;
            PersonId = personId;
            LateSeconds = late;
        }
    }

    /// <summary>
    /// Профиль рабочие дни сотрудника за попроеод
    /// </summary>
    public class PersonWorkDays
    {
        public String PersonId { set; get; }
        /// <summary>
        /// Each entry pairs two nullable times and carries no date; the list is not created here
        /// and stays null until set.
        /// </summary>
        public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<TimeSpan?, TimeSpan?>> WorkDays { set; get; }
    }

    /// <summary>
    /// Рабочая неделя с отработанным временем
    /// </summary>
    public class WorkWeekWithWorktime : WorkWeek
    {
        /// <summary>
        /// Worked time per slot, numbered like Day1 to Day7; null means not recorded, and
        /// WorkTimeTotals skips it.
        /// </summary>
        public int? WorkTime1 { get; set; }
        public int? WorkTime2 { get; set; }
        public int? WorkTime3 { get; set; }
        public int? WorkTime4 { get; set; }
        public int? WorkTime5 { get; set; }
        public int? WorkTime6 { get; set; }
        public int? WorkTime7 { get; set; }

        /// <summary>
        /// Sums the worktime slots that have values, with null counting as zero, so an empty week
        /// totals 0; e.g. WorkTime1 = 3600 and WorkTime3 = 1800 give 5400. The sum is plain int
        /// arithmetic, so a total past int.MaxValue wraps to a negative number.
        /// </summary>
        public int WorkTimeTotals
        {
            get
            {
                int wtTotals = 0;
                if( WorkTime1.HasValue ) wtTotals += WorkTime1.Value;
                if( WorkTime2.HasValue ) wtTotals += WorkTime2.Value;
                if( WorkTime3.HasValue ) wtTotals += WorkTime3.Value;
                if( WorkTime4.HasValue ) wtTotals += WorkTime4.Value;
                if( WorkTime5.HasValue ) wtTotals += WorkTime5.Value;
                if( WorkTime6.HasValue ) wtTotals += WorkTime6.Value;
                if( WorkTime7.HasValue ) wtTotals += WorkTime7.Value;
                return wtTotals;
            }
        }

        /// <summary>
        /// Заполнить день недели
        /// </summary>
        /// <param name="numberDay">Номе дня недели</param>
        /// <param name="day">День смены</param>
        /// <param name="start">Время начала смены</param>
        /// <param name="end">Время окончания смены</param>
        public void FillDay( Int32 numberDay, DateTime day, TimeSpan? start, TimeSpan? end, int? late, int? worktime )
        {
            // The base FillDay runs first and writes the date, start, end and lateness; the switch
            // below then writes only the worktime slot, using the same 0/7 Sunday mapping.
            FillDay( numberDay, day, start, end, late );
            // A number outside 0 to 7 leaves both the base slot and the worktime untouched.
            switch( numberDay )
            {
                #region Воскресенье
                case 0:
                    {
                        WorkTime7 = worktime;
                        break;
                    }
                #endregion
                #region Воскресенье
                case 7:
                    {
                        WorkTime7 = worktime;
                        break;
                    }
                #endregion
                #region Вторник
                case 2:
                    {
                        WorkTime2 = worktime;
                        break;
                    }
                #endregion
                #region Среда
                case 3:
                    {
                        WorkTime3 = worktime;
                        break;
                    }
                #endregion
                #region Четверг
                case 4:
                    {
                        WorkTime4 = worktime;
                        break;
                    }
                #endregion
                #region Пятница
                case 5:
                    {
                        WorkTime5 = worktime;
                        break;
                    }
                #endregion
                #region Суббота
                case 6:
                    {
                        WorkTime6 = worktime;
                        break;
                    }
                #endregion
                #region Понедельник
                case 1:
                    {
                        WorkTime1 = worktime;
                        break;
                    }
                #endregion
            }
        }
    }

    /// <summary>
    /// Рабочий день с отработанным временем
    /// </summary>
    public class WorkDayWithWorktime : WorkDay
    {
        public int? Worktime { set; get; }

        /// <summary>
        /// Passes the first five values to WorkDay's constructor, then stores the worked time,
        /// which may be null.
        /// </summary>
        public WorkDayWithWorktime( string personId, DateTime day, TimeSpan? start, TimeSpan? end, int? late, int? worktime ) : base( personId, day, start, end, late )
        {
            Worktime = worktime;
        }
    }
}
