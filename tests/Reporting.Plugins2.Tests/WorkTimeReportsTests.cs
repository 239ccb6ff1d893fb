using System;
using System.Data;
using System.Linq;
using DRAREREX.Intellect.WorkTimeManagement.Models;
using DRAREREX.Reporting.WorkTime.Models.Reports;
using NUnit.Framework;

namespace Reporting.Plugins2.Tests
{
    // WorkTime (170): the rules of the reports brought in that need no database, on rows the test makes.
    [TestFixture]
    public class WorkTimeReportsTests
    {
        // T-12/T-13 timesheets: the presence, day-off and absence codes are shown localized; other codes and empty
        // cells stay.
        [Test]
        public void TimesheetLocalizesOnlyTheKnownWorkTimeCodes()
        {
            var table = new DataTable();
            table.Columns.Add("WorkedTimeCode", typeof(object));
            foreach (var code in new object[] { "Я", "В", "НН", "Б", DBNull.Value })
                table.Rows.Add(code);

            foreach (DataRow row in table.Rows)
                T13Report.LocalizeWorkTimeCode(row, "WorkedTimeCode");

            Assert.AreEqual(new object[] { DRAREREX.Reporting.WorkTime.Resources.WorkedTimeCodePresence, DRAREREX.Reporting.WorkTime.Resources.WorkedTimeCodeDayOff,
                                           DRAREREX.Reporting.WorkTime.Resources.WorkedTimeCodeAbsence, "Б", DBNull.Value },
                            table.Rows.Cast<DataRow>().Select(r => r[0]).ToArray());
        }

        // Extended arrival: lateness counts in whole minutes only when an entry time after 01:00 lies before the
        // arrival; a day still open has no leaving and no worked time yet.
        [Test]
        public void ArrivalExtendedRowCountsLatenessInWholeMinutes()
        {
            var day = new DateTime(2024, 3, 4);
            var late = ArrivalExtendedReport.GetRowCells(new ArrivalExtendedReportData
            {
                Day = day, Start = day.AddHours(9).AddMinutes(12).AddSeconds(40), TimeIn = day.AddHours(9), End = day.AddHours(18), Worktime = 8 * 3600
            }, "Ivanov");
            var open = ArrivalExtendedReport.GetRowCells(new ArrivalExtendedReportData
            {
                Day = day, Start = day.AddHours(8), TimeIn = day.AddHours(9)
            }, "Petrov");

            Assert.AreEqual(new[] { "0:12", "8:00" }, late.Skip(4).ToArray());
            Assert.AreEqual(new[] { "", "-", "-" }, open.Skip(3).ToArray());
        }

        // Person presence: the stays of each person are summed (the procedure's presence time, else arrival to
        // leaving), the days counted once and the first arrival kept.
        [Test]
        public void PersonPresenceSumsTheStaysOfEachPerson()
        {
            var day = new DateTime(2024, 3, 4);
            var stays = new[]
            {
                new PresenceReportData { PersonID = "2", Id = "2", Surname = "Petrov", HasCome = day.AddHours(10), HasLeft = day.AddHours(11) },
                new PresenceReportData { PersonID = "1", Id = "1", Surname = "Ivanov", HasCome = day.AddHours(9), HasLeft = day.AddHours(12), PresenceTime = 3600 },
                new PresenceReportData { PersonID = "1", Id = "1", Surname = "Ivanov", HasCome = day.AddHours(13), HasLeft = day.AddHours(15) },
                new PresenceReportData { PersonID = "1", Id = "1", Surname = "Ivanov", HasCome = day.AddDays(1).AddHours(8), PresenceTime = 1800 },
            };

            var persons = PersonPresenceReport.GroupByPerson(stays);

            Assert.AreEqual(new[] { "Ivanov", "Petrov" }, persons.Select(p => p.FullName).ToArray());
            Assert.AreEqual(3600 + 7200 + 1800, persons[0].TotalTime);
            Assert.AreEqual(2, persons[0].CountDays);
            Assert.AreEqual(day.AddHours(9), persons[0].MinHasCome);
            Assert.AreEqual(3600, persons[1].TotalTime);
        }
    }
}
