using System;
using System.Collections.Generic;
using DRAREREX.DbUtility;
using DRAREREX.DbUtility.Entities;
using NUnit.Framework;

namespace Reporting.Data.Tests
{
    public class ScheduleTests
    {
        [Test]
        public void WeeklyTaskAfterLastActiveDayRunsOnFirstActiveDayWeeksLater()
        {
            var item = new ScheduleItem { StartDateTime = new DateTime(2020, 3, 2, 8, 30, 0) };
            ScheduleItem.Helper.Create(item).Strategy = new RepeatEveryWeek
            {
                WeeksInterval = 2,
                ActiveDays = new List<DayOfWeek> { DayOfWeek.Wednesday, DayOfWeek.Monday }
            };
            var task = new DRAREREX.DbUtility.Entities.Task
            {
                ScheduleItem = item,
                LastActivationTime = new DateTime(2020, 3, 4, 8, 30, 0),
                LastRunTime = new DateTime(2020, 3, 4, 8, 30, 0)
            };

            // The packed strategy goes through XML and back before it is asked for the next run.
            Assert.AreEqual(new DateTime(2020, 3, 16, 8, 30, 0), DRAREREX.DbUtility.Entities.Task.Helper.StartDateTime(task));

            task.LastRunTime = new DateTime(2020, 3, 16, 8, 30, 0);
            Assert.AreEqual(new DateTime(2020, 3, 18, 8, 30, 0), DRAREREX.DbUtility.Entities.Task.Helper.StartDateTime(task));
        }

        // Yearly rules started in their month after their day first run a year later, not on a past date.
        [Test]
        public void YearlyTaskStartedAfterItsDayInTheMonthFirstRunsNextYear()
        {
            var start = new DateTime(2020, 3, 20, 8, 30, 0);
            Assert.AreEqual(new DateTime(2021, 3, 5, 8, 30, 0),
                new RepeatEveryNthDayOfMonthInYear { Month = Month.March, DayNumber = 5 }.GetNextActivationDate(start, null));
            Assert.AreEqual(new DateTime(2021, 3, 1, 8, 30, 0),
                new RepeatEveryNthWeekDayInYear { Month = Month.March, WeekNumber = 1, ActiveDay = DayOfWeek.Monday }.GetNextActivationDate(start, null));
        }
    }
}
