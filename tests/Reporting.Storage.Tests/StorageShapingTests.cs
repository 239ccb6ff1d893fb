using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using DRAREREX.Intellect.Analytics.Traffic;
using DRAREREX.Intellect.Auto.Models;
using DRAREREX.Intellect.CustomerBehavior.Models;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.Data.MsSql;
using DRAREREX.Intellect.Pos.Templates;
using DRAREREX.Intellect.QueueLength.Models;
using DRAREREX.Intellect.TrafficDetectorDataSource;
using DRAREREX.Intellect.TrafficDetectorDataSource.Data;
using DRAREREX.Intellect.WorkTimeManagement.ReportTemplates;
using NUnit.Framework;
using TimeRange = DRAREREX.Intellect.Analytics.Contract.RequestCriteria.TimeRange;

namespace Reporting.Storage.Tests
{
    /// <summary>
    /// The parts of the report storages that work on rows already read: averaging steps, time
    /// lines, pivots and parsing of stored values.
    /// </summary>
    [TestFixture]
    public class StorageShapingTests
    {
        [Test]
        public void CustomerBehaviorZoneSamplesFallIntoTheirHourAndWeekSteps()
        {
            var samples = new List<ZoneSample>
            {
                new ZoneSample { DateTime = new DateTime(2020, 3, 4, 10, 5, 0), Value = "4" },
                new ZoneSample { DateTime = new DateTime(2020, 3, 4, 10, 50, 0), Value = "6" },
                new ZoneSample { DateTime = new DateTime(2020, 3, 4, 11, 10, 0), Value = "3" }
            };

            var hour = AveragingStepOptions.Create(AveragingStep.OneHour);
            var hours = samples.GroupBy(hour)
                .ToDictionary(g => hour.MakeTime(Math.Abs(g.Key)), g => g.Average(s => int.Parse(s.Value)));
            Assert.That(hours[new DateTime(2020, 3, 4, 10, 0, 0)], Is.EqualTo(5));
            Assert.That(hours[new DateTime(2020, 3, 4, 11, 0, 0)], Is.EqualTo(3));

            // A week step starts on the Monday before the Wednesday samples.
            var week = AveragingStepOptions.Create(AveragingStep.OneWeek);
            Assert.That(samples.GroupBy(week).Select(g => week.MakeTime(Math.Abs(g.Key))),
                Is.EqualTo(new[] { new DateTime(2020, 3, 2) }));
            Assert.Throws<ArgumentException>(() => AveragingStepOptions.Create(AveragingStep.ThreeDays));
        }

        [Test]
        public void QueueLengthAverageIsRoundedUpPerMinuteOfItsPeriod()
        {
            var data = new QueueLengthData { TimeStart = new TimeSpan(9, 5, 0), TimeEnd = new TimeSpan(9, 15, 0), LengthQueue = 25 };
            Assert.That(data.AverageCount, Is.EqualTo(3));
            Assert.That(data.PeriodTime, Is.EqualTo("09:05 - 09:15"));

            // An empty period counts as one minute.
            data.TimeEnd = data.TimeStart;
            Assert.That(data.AverageCount, Is.EqualTo(25));
        }

        [Test]
        public void AutoVehicleTypeDataIsReadWithInvariantDecimalsAndBadCountsAsZero()
        {
            var byType = new TrafficDataByVehicleType(XElement.Parse("<VehicleTypeData Name=\"Truck\" AverageSpeed=\"54.5\" Count=\"n/a\" />"));
            Assert.That(byType.AutoTransport, Is.EqualTo("Truck"));
            Assert.That(byType.AverageSpeed, Is.EqualTo(54.5));
            Assert.That(byType.Count, Is.EqualTo(0));
        }

        [Test]
        public void TrafficSamplesAreSnappedToTheTimelineAndGapsGetDefaults()
        {
            var from = new DateTime(2020, 3, 4, 10, 0, 0);
            var samples = new[]
            {
                new TrafficSample { DateTime = from.AddMinutes(30), Count = 5, Speed = 40 },
                new TrafficSample { DateTime = from.AddMinutes(45), Count = 7, Speed = 20 }
            };

            var line = samples.SnapToTimeline(new TimeRange { From = from, To = from.AddHours(1) }, TimeSpan.FromMinutes(30)).ToList();

            // The sample between two points of the line is dropped.
            Assert.That(line.Select(s => s.DateTime), Is.EqualTo(new[] { from, from.AddMinutes(30), from.AddHours(1) }));
            Assert.That(line.Select(s => s.Count), Is.EqualTo(new[] { 0d, 5d, 0d }));
            Assert.That(line.Select(s => s.Speed), Is.EqualTo(new[] { TrafficSample.DefaultSpeed, 40d, TrafficSample.DefaultSpeed }));
        }

        [Test]
        public void TrafficDetectorClassificationIsDecodedIntoSizeBounds()
        {
            var storage = new DRAREREX.Intellect.TrafficDetectorDataSource.Storage("Data Source=dt", 30, "Data Source=ts", "Data Source=intellect", "Provider=SQLOLEDB.1;Data Source=lprex");
            string xml = "<Classification><Categories><Category><Name>Car</Name><From>0</From><To>5.5</To></Category>"
                         + "<Category><Name>Bus</Name><From>5.5</From><To>12</To></Category></Categories></Classification>";

            var classes = storage.TransportClasses(Convert.ToBase64String(Encoding.Unicode.GetBytes(xml)));
            Assert.That(classes.Select(c => c.Name), Is.EqualTo(new[] { "Car", "Bus" }));
            Assert.That(classes.Select(c => c.SizeTo), Is.EqualTo(new[] { 5.5, 12 }));

            // Text that is no classification gives no classes.
            Assert.That(storage.TransportClasses(Convert.ToBase64String(Encoding.Unicode.GetBytes("<Classification>"))), Is.Empty);
        }

        [Test]
        public void LprexLinksAreReadThroughTheRowsOwnKeyColumns()
        {
            // The model as LprexContext builds it (attributes only), for SQL Server, without a connection.
            var builder = new DbModelBuilder();
            foreach (var set in typeof(LprexContext).GetProperties().Where(p => p.PropertyType.IsGenericType))
                builder.RegisterEntityType(set.PropertyType.GetGenericArguments()[0]);
            var edmx = new StringBuilder();
            using (var writer = XmlWriter.Create(edmx))
                EdmxWriter.WriteEdmx(builder.Build(new DbProviderInfo("System.Data.SqlClient", "2008")), writer);
            XNamespace ssdl = "http://schemas.microsoft.com/ado/2009/11/edm/ssdl";
            Func<string, IEnumerable<string>> columns = table => XDocument.Parse(edmx.ToString()).Descendants(ssdl + "EntityType")
                .Single(e => (string)e.Attribute("Name") == table).Elements(ssdl + "Property").Select(p => (string)p.Attribute("Name"));

            Assert.That(columns("Radar_Settings"), Is.EquivalentTo(new[] { "radar_id", "date", "settings" }));
            Assert.That(columns("ServersIps"), Is.EquivalentTo(new[] { "id", "dst", "src", "ip_address" }));
        }

        [Test]
        public void WorkTimeWeekReportTablesAreNamedRelatedAndGetDepartmentNames()
        {
            var data = new DataSet();
            var persons = data.Tables.Add("Table");
            persons.Columns.Add("PersonID", typeof(string));
            persons.Columns.Add("department_id", typeof(string));
            persons.Rows.Add("p1", "d1");
            var departments = data.Tables.Add("Table1");
            departments.Columns.Add("department_id", typeof(string));
            departments.Columns.Add("department_name", typeof(string));
            departments.Rows.Add("d1", "Sales");
            var days = data.Tables.Add("Table2");
            days.Columns.Add("PersonID", typeof(string));
            days.Rows.Add("p1");

            var prepared = new WeekMonthReportTemplate(Guid.Empty, "week").PrepareData(data);

            Assert.That(prepared.Tables.Cast<DataTable>().Select(t => t.TableName), Is.EqualTo(new[] { "Person", "Department", "Data1" }));
            Assert.That(prepared.Tables["Person"].Rows[0]["DepartmentName"], Is.EqualTo("Sales"));
            Assert.That(prepared.Tables["Data1"].Rows[0].GetParentRow("Person2Data1")["PersonID"], Is.EqualTo("p1"));
        }

        // T-13 timesheets: a day without a timesheet code is left out of the absence summary instead of failing
        // the whole report.
        [Test]
        public void T13TimesheetSkipsADayWithoutACodeInTheAbsences()
        {
            var data = new DataSet();
            var persons = data.Tables.Add("Table");
            persons.Columns.Add("PersonID", typeof(string));
            persons.Rows.Add("p1");
            var days = data.Tables.Add("Table1");
            days.Columns.Add("person_id", typeof(string));
            days.Columns.Add("Day", typeof(int));
            days.Columns.Add("WorkedTime", typeof(int));
            days.Columns.Add("WorkedTimeCode", typeof(string));
            days.Columns.Add("AbsenceTime", typeof(int));
            days.Rows.Add("p1", 1, 0, "\u0411", 8);
            days.Rows.Add("p1", 2, DBNull.Value, DBNull.Value, DBNull.Value);

            foreach (var template in new DRAREREX.Intellect.WorkTimeManagement.ReportTemplates.ReportTemplate[] { new T13_SimplifiedReportTemplate(Guid.Empty, "t13"), new T13ReportTemplate(Guid.Empty, "t13") })
            {
                var absences = template.PrepareData(data).Tables["Absences"].Rows[0];
                Assert.That(new[] { absences["CodeHalf1"], absences["TimeReason1"], absences["DaysAbsences1"], absences["CodeHalf2"] },
                    Is.EqualTo(new object[] { "\u0411", 8, 1, DBNull.Value }));
            }
        }

        [Test]
        public void PosCashierReportPivotsCountsIntoOneColumnPerCashier()
        {
            var data = new DataSet();
            var counts = data.Tables.Add("Table");
            counts.Columns.Add("FunctionNumber", typeof(int));
            counts.Columns.Add("FunctionName", typeof(string));
            counts.Columns.Add("CashierNumber", typeof(string));
            counts.Columns.Add("Count", typeof(int));
            counts.Rows.Add(7, "Cancel", "01", 2);
            counts.Rows.Add(7, "Cancel", "02", 5);
            var totals = data.Tables.Add("Table1");
            totals.Columns.Add("FunctionNumber", typeof(int));
            totals.Columns.Add("FunctionName", typeof(string));
            totals.Columns.Add("Total", typeof(int));
            totals.Rows.Add(7, "Cancel", 7);
            totals.Rows.Add(9, "Discount", 0);
            var cashiers = data.Tables.Add("Table2");
            cashiers.Columns.Add("CashierNumber", typeof(string));
            cashiers.Rows.Add("01");
            cashiers.Rows.Add("02");

            var prepared = new CashierTemplate("cashiers").PrepareData(data);

            Assert.That(prepared.Tables.Contains("Data"), Is.False);
            var pivot = prepared.Tables["CashierTable"];
            Assert.That(pivot.Rows[0].ItemArray, Is.EqualTo(new object[] { 7, "Cancel", 7, "2", "5" }));
            Assert.That(pivot.Rows[1]["01"], Is.EqualTo(DBNull.Value));
        }

        [Test]
        public void ScenarioRowWithoutATimeStampIsStillRead()
        {
            var table = new DataTable();
            table.Columns.Add("N", typeof(int));
            table.Columns.Add("TimeStamp", typeof(DateTime));
            table.Rows.Add(1, DBNull.Value);

            using (var context = new SqlServerPosDataContext())
            {
                var rows = context.Translate<sp_scenarioResult>(table.CreateDataReader()).ToList();

                Assert.That(rows.Single().N, Is.EqualTo(1));
            }
        }

        /// <summary>The POS context for a known server version over any data reader, so rows are read without a server.</summary>
        [System.Data.Linq.Mapping.Provider(typeof(System.Data.Linq.SqlClient.Sql2008Provider))]
        private class SqlServerPosDataContext : PosDataContext
        {
            public SqlServerPosDataContext() : base(new System.Data.Odbc.OdbcConnection()) { }
        }
    }
}
