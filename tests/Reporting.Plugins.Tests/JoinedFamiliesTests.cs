using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using DRAREREX.Intellect.CustomerBehavior.Models;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Reporting.CustomerBehaviorPlugin.Models;
using NUnit.Framework;

namespace Reporting.Plugins.Tests
{
    /// <summary>
    /// The CustomerBehavior (159) and IncidentManager (160) families joined to the site: what each plug-in offers,
    /// and the rules their reports run without the database, on rows the test makes.
    /// </summary>
    public class JoinedFamiliesTests
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        [OneTimeSetUp]
        public void NameTheLocalizationFolder()
        {
            DRAREREX.Localization.SharpShooterMultiLanguage.GetInstance(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Reporting.Plugins.Tests")).FullName);
        }

        // CustomerBehavior: outside a request (no user) the plug-in offers both heat-map reports, each at its
        // query page, with its settings pages beside them.
        [Test]
        public void CustomerBehaviorPluginOffersItsHeatMapReports()
        {
            var plugin = new DRAREREX.Reporting.CustomerBehaviorPlugin.CustomerBehaviorPluginImpl();

            Assert.AreEqual(new[] { "CustomerBehavior/ZoneActivityReport", "CustomerBehavior/ZoneHeatMapReport" }, plugin.ReportDescriptors.Select(d => d.Name).OrderBy(n => n));
            Assert.AreEqual("~/CustomerBehavior/Home/QueryReport?name=CustomerBehavior/ZoneActivityReport", plugin.RootPage.ChildPages.First().RelativeUrl);
            Assert.AreEqual(new[] { "~/CustomerBehavior/Settings/Index", "~/CustomerBehavior/Settings/ManageReports" },
                plugin.RootPage.ChildPages.Where(p => p.PageType == DRAREREX.Reporting.Plugin.PageType.Settings).Select(p => p.RelativeUrl));
        }

        // CustomerBehavior: a zone's averaged samples become chart points of one step each (rounded half away from
        // zero); a gap in the data starts a new line, and a line of one point gets a zero point before it.
        [Test]
        public void ZoneActivitySeriesBreakAtGapsAndOnePointLinesGetAZeroPoint()
        {
            var pointType = typeof(ZoneActivityReport).GetNestedType("DataPoint", Any);
            var zone = new Zone { Name = "Entrance" };
            var at10 = new DateTime(2024, 3, 5, 10, 0, 0);
            var points = Array.CreateInstance(pointType, 3);
            var samples = new[] { new AverageZoneSample { Time = at10, Value = 2.5 }, new AverageZoneSample { Time = at10.AddHours(1), Value = 1 }, new AverageZoneSample { Time = at10.AddHours(3), Value = 4 } };
            for (var i = 0; i < samples.Length; i++)
                points.SetValue(pointType.GetMethod("Create", new[] { typeof(Zone), typeof(AverageZoneSample), typeof(AveragingStep) }).Invoke(null, new object[] { zone, samples[i], AveragingStep.OneHour }), i);

            var series = ((System.Collections.IEnumerable)typeof(ZoneActivityReport).GetMethod("splitUpSeries", Any).Invoke(null, new object[] { points, AveragingStep.OneHour }))
                .Cast<System.Collections.IEnumerable>().Select(s => s.Cast<object>().Select(p => pointType.GetProperty("From").GetValue(p) + "=" + pointType.GetProperty("Value").GetValue(p)).ToList()).ToList();

            Assert.AreEqual(new[] { at10 + "=3", at10.AddHours(1) + "=1" }, series[0]);
            Assert.AreEqual(new[] { at10.AddHours(3) + "=0", at10.AddHours(3) + "=4" }, series[1]);
            Assert.AreEqual(2, series.Count);
        }

        // CustomerBehavior: the averaging steps offered follow the period: minutes to a day for a day, hours to a
        // month for the current week, up to a quarter for the last week, days to quarters for a month.
        [Test]
        public void ZoneActivityStepsFollowThePeriod()
        {
            var report = (ZoneActivityReport)FormatterServices.GetUninitializedObject(typeof(ZoneActivityReport));
            Func<string, IEnumerable<string>> steps = period => ((IEnumerable<System.Web.Mvc.SelectListItem>)typeof(ZoneActivityReport).GetMethod("selectSteps", Any).Invoke(report, new object[] { period })).Select(i => i.Value);

            Assert.AreEqual(new[] { "Minute", "OneHour", "NextHour", "OneDay" }, steps("CurrentDay"));
            Assert.AreEqual(new[] { "OneHour", "NextHour", "OneDay", "OneWeek", "OneMonth" }, steps("CurrentWeek"));
            Assert.AreEqual(new[] { "NextHour", "OneDay", "OneWeek", "OneMonth", "Quarter" }, steps("LastWeek"));
            Assert.AreEqual(new[] { "OneDay", "OneWeek", "OneMonth", "Quarter" }, steps("CurrentMonth"));
        }

        // CustomerBehavior: a heat-map page of a week or less whose days the week-day filter leaves out all says so;
        // one with no averaged cells says there is no data; otherwise no message.
        [Test]
        public void ZoneHeatMapValidatesTheFilteredDaysAndTheData()
        {
            Func<AverageDetectorSample, DateTime, DateTime, WeekDaysFilter, object> validate = (sample, from, to, filter) =>
                typeof(ZoneHeatMapReport).GetMethod("validate", Any).Invoke(null, new object[] { sample, from, to, filter });
            var monday = new DateTime(2024, 3, 4);
            var data = new AverageDetectorSample { Value = new byte[] { 5 } };

            Assert.AreEqual("HeatMapReportErrorIntervalParameters", validate(data, monday, monday.AddDays(1), WeekDaysFilter.Weekend));
            Assert.AreEqual("", validate(data, monday, monday.AddDays(5), WeekDaysFilter.Weekend));
            Assert.AreEqual("", validate(data, monday, monday.AddDays(1), WeekDaysFilter.AnyDay));
            Assert.AreEqual("HeatMapReportErrorDataNotFound", validate(new AverageDetectorSample { Value = new byte[0] }, monday, monday, WeekDaysFilter.Workdays));
        }

        // IncidentManager: outside a request the plug-in offers both incident reports at its query pages and its
        // settings page.
        [Test]
        public void IncidentManagerPluginOffersItsReports()
        {
            var plugin = new DRAREREX.Reporting.IncidentManager.IncidentManagerPluginImpl(Fake<IStorage>.Make((m, a) => throw new NotSupportedException(m)));

            Assert.AreEqual(new[] { "IncidentManager/IncidentManagerReport", "IncidentManager/IncidentManagerReportByAction" }, plugin.ReportDescriptors.Select(d => d.Name));
            Assert.AreEqual("~/IncidentManager/Home/QueryReport?name=IncidentManager/IncidentManagerReportByAction", plugin.RootPage.ChildPages.ElementAt(1).RelativeUrl);
            Assert.AreEqual("~/IncidentManager/Settings/ManageReports", plugin.RootPage.ChildPages.Last().RelativeUrl);
        }

        // IncidentManager: the report by action asks each incident server of the configuration (the service at
        // ManagerIncidentUrl, here on this machine) for the period's rows of the chosen actions, tags each row with
        // its server and merges them; a server whose answer can't be read is skipped.
        [Test]
        public void IncidentRowsOfEachServerAreTaggedAndMerged()
        {
            var requests = new List<string>();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(System.Configuration.ConfigurationManager.AppSettings["ManagerIncidentUrl"]);
                listener.Start();
                var server = new Thread(() =>
                {
                    for (var i = 0; i < 3; i++)
                    {
                        var context = listener.GetContext();
                        var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                        lock (requests) requests.Add(body);
                        var answer = body.Contains("\"incServerId\":\"S1\"") ? "{\"rows\":[{\"action\":\"ALARM\",\"user\":\"op\"},{\"action\":\"ALARM\",\"user\":\"op2\"}]}"
                            : body.Contains("\"incServerId\":\"S2\"") ? "not json" : "{\"rows\":[{\"action\":\"ALARM\",\"user\":\"op3\"}]}";
                        var bytes = Encoding.UTF8.GetBytes(answer);
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                }) { IsBackground = true };
                server.Start();

                var type = typeof(DRAREREX.Reporting.IncidentManager.IncidentManagerPluginImpl).Assembly.GetType("DRAREREX.Reporting.IncidentManager.Reports.IncidentManagerReportByAction");
                var report = FormatterServices.GetUninitializedObject(type);
                type.BaseType.GetField("_storage", Any).SetValue(report, Fake<IStorage>.Make((m, a) => m == "GetObjectsByType" && (string)a[0] == "INCIDENT_MANAGER"
                    ? new[] { "S1", "S2", "S3" }.Select(id => Fake<IIntellectObject>.Make((n, b) => id)).ToList() : throw new NotSupportedException(m)));
                type.GetProperty("Actions").SetValue(report, new[] { "ALARM" });
                var rows = (Array)type.GetMethod("GetIncidentData", Any).Invoke(report, new object[] { new DateTime(2024, 3, 5), new DateTime(2024, 3, 6) });

                var rowType = rows.GetType().GetElementType();
                Assert.AreEqual(new[] { "S1:op", "S1:op2", "S3:op3" }, rows.Cast<object>().Select(r => rowType.GetProperty("server_id").GetValue(r) + ":" + rowType.GetProperty("user").GetValue(r)));
                Assert.AreEqual(3, requests.Count);
                StringAssert.Contains("\"filterData\":[{\"filterColumn\":\"action\",\"filterQuery\":[\"ALARM\"]}]", requests[0]);
                StringAssert.Contains("\"users\":null", requests[0]);
            }
        }

        // Common: the events chart is offered with the other common reports; its chosen tree nodes give the
        // scheduler each checked node's ancestors once (an event leaf "TYPE:ID|ACTION" gives its type and object).
        [Test]
        public void CommonEventsChartIsOfferedAndListsTheChosenNodesAncestors()
        {
            var plugin = new DRAREREX.Reporting.CommonPlugin.CommonPluginImpl(Fake<IStorage>.Make((m, a) => m == "IsAvialablePosOperatorReport" ? (object)false : throw new NotSupportedException(m)));
            var report = (DRAREREX.Reporting.CommonPlugin.Models.Reports.GraphicReportEvents)FormatterServices.GetUninitializedObject(typeof(DRAREREX.Reporting.CommonPlugin.Models.Reports.GraphicReportEvents));
            report.Objects = new[] { "CAM", "CAM:5|ALARM", "DOOR:2", "CAM:5|MOTION" };

            Assert.Contains("Common/GraphicReportEvents", plugin.ReportDescriptors.Select(d => d.Name).ToList());
            Assert.AreEqual(new[] { "CAM", "CAM:5", "DOOR", "DOOR:2" }, report.GetListSelectedObjects());
        }

        // Common: the chart's averaging steps follow the period kind.
        [Test]
        public void CommonEventsChartStepsFollowThePeriod()
        {
            var report = (DRAREREX.Reporting.CommonPlugin.Models.Reports.GraphicReportEvents)FormatterServices.GetUninitializedObject(typeof(DRAREREX.Reporting.CommonPlugin.Models.Reports.GraphicReportEvents));
            Func<string, IEnumerable<string>> steps = period => ((IEnumerable<System.Web.Mvc.SelectListItem>)report.GetType().GetMethod("selectSteps", Any).Invoke(report, new object[] { period })).Select(i => i.Value);

            Assert.AreEqual(new[] { "OneHour", "OneDay", "OneWeek" }, steps("Static"));
            Assert.AreEqual(new[] { "OneHour" }, steps("Within_Day"));
            Assert.AreEqual(new[] { "Minute", "FiveDays", "ThreeDays" }, steps("UserDefinedPeriod"));
            Assert.AreEqual(new[] { "Minute", "OneMonth" }, steps("CurrentWeek"));
        }

        private class Fake<T> : RealProxy
        {
            private readonly Func<string, object[], object> _answer;

            private Fake(Func<string, object[], object> answer) : base(typeof(T)) { _answer = answer; }

            public static T Make(Func<string, object[], object> answer) { return (T)new Fake<T>(answer).GetTransparentProxy(); }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                return new ReturnMessage(_answer(call.MethodName, call.Args), null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
