using System;
using System.Collections.Generic;
using System.IO;
using Directory = Drarerex.Analytics.DataAccess.Model.Directory;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using Drarerex.Analytics.DataAccess.Model;
using Drarerex.Analytics.DataAccess.Model.HeatMap;
using DRAREREX.Intellect.Analytics.Contract;
using Request = DRAREREX.Intellect.Analytics.Contract.Request;
using Sample = DRAREREX.Intellect.Analytics.Contract.Sample;
using DRAREREX.Intellect.QueueLength.Models;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Intellect.WorkTimeManagement.Data.MSSQL;
using DRAREREX.Reporting.CommonPlugin.Code;
using NUnit.Framework;

namespace Reporting.Plugins.Tests
{
    /// <summary>
    /// One family of the report plug-ins a test: the rules each runs without the database (the report data
    /// sits in the access-control system's SQL Server database, which is not here), on rows the test makes.
    /// </summary>
    public class PluginFamilyTests
    {
        [OneTimeSetUp]
        public void NameTheLocalizationFolder()
        {
            // The web application names its localization folder at start; an empty one leaves the names as keys.
            DRAREREX.Localization.SharpShooterMultiLanguage.GetInstance(System.IO.Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Reporting.Plugins.Tests")).FullName);
        }

        // AccessManager (156): the departments tree of the report settings. A department whose owner is not
        // in the list is a top node too; with persons, departments are told apart by "DEP:" and each
        // department lists its persons after its sub-departments.
        [Test]
        public void AccessManagerDepartmentsTreeKeepsOrphansOnTopAndListsPersons()
        {
            var departments = new[]
            {
                new Department { Id = "1", Name = "Head office" },
                new Department { Id = "2", Name = "Guards", Owner_id = "1" },
                new Department { Id = "3", Name = "Branch", Owner_id = "99" },
            };
            var storage = Fake<IWorkTimeStorage>.Make((method, args) =>
                method == "GetAMDepartments" ? departments :
                method == "GetPersons" ? new[] { new Person { Id = "p" + args[0], Name = "Person of " + args[0], DepartmentId = (string)args[0] } } :
                throw new NotSupportedException(method));

            var tree = DRAREREX.Reporting.AccessManager.Code.DepartmentsTreeBuilder.getDepartmentsTree(storage, new[] { "DEP:2", "p1" }, needPersons: true).ToList();

            Assert.AreEqual(new[] { "DEP:1", "DEP:3" }, tree.Select(d => d.Value));
            var head = tree[0].Children.ToList();
            Assert.AreEqual(new[] { "DEP:2", "p1" }, head.Select(c => c.Value));
            Assert.AreEqual(new[] { true, true }, head.Select(c => c.Selected));
            Assert.IsFalse(tree[1].Selected);
            Assert.AreEqual(new[] { "p2" }, head[0].Children.Select(c => c.Value));
        }

        // Auto (157): the detectors of a report are grouped under the source whose path is the first part of
        // theirs; the group's own entry is dropped from its children, and the group counts as chosen only
        // when all its entries, its own included, are; a source without a name is no group.
        [Test]
        public void AutoSourcesAreGroupedByTheirPathRoot()
        {
            var sources = new[]
            {
                new Source("road", "Road", "North"),
                new Source("lane2", "Lane 2", "North/2"),
                new Source("lane1", "Lane 1", "North/1"),
                new Source("nameless", " ", "South"),
            };

            var all = new DRAREREX.Reporting.AutoPlugin.Models.SelectSourceDescriptorList("Detector", "Road", sources, new[] { "road", "lane1", "lane2" }).ToList();
            var lanesOnly = new DRAREREX.Reporting.AutoPlugin.Models.SelectSourceDescriptorList("Detector", "Road", sources, new[] { "lane1", "lane2" }).Single();

            Assert.AreEqual(new[] { "road" }, all.Select(g => g.id));
            Assert.AreEqual(new[] { "Lane 1", "Lane 2" }, ((IEnumerable<DRAREREX.Reporting.Plugin.Templating.SelectTreeItem2>)all[0].children).Select(c => c.text));
            Assert.IsTrue(all[0].state["selected"]);
            Assert.IsFalse(lanesOnly.state["selected"]);
        }

        // Auto (157): a secondary frame is a file of the recognizer's frame storage, the folder LprDB.Path of its
        // registry key; a file elsewhere is not served.
        [Test]
        public void AutoSecondaryFrameIsServedOnlyFromTheFrameStorage()
        {
            const string key = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\DRAREREX\INTELLECT\URMLPR";
            var saved = Microsoft.Win32.Registry.GetValue(key, "LprDB.Path", null);
            var folder = System.IO.Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                Microsoft.Win32.Registry.SetValue(key, "LprDB.Path", Path.Combine(folder, "frames"));
                var controller = new DRAREREX.Reporting.AutoPlugin.Controllers.HomeController(
                    Fake<DRAREREX.Intellect.Pos.Contracts.IBaseStorage>.Make((name, args) => null),
                    Fake<DRAREREX.Intellect.CommonPluginDataSource.Contracts.IStorage>.Make((name, args) => null));

                var stored = controller.GetSecondaryFrame(Path.Combine(folder, "frames", "2024", "01", "02", "03", "04", "7_FramesSecondary.jpg"));
                var beside = controller.GetSecondaryFrame(Path.Combine(folder, "notes.txt"));

                Assert.IsInstanceOf<System.Web.Mvc.FilePathResult>(stored);
                Assert.IsInstanceOf<System.Web.Mvc.HttpNotFoundResult>(beside);
            }
            finally
            {
                if (saved == null)
                    Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\DRAREREX\INTELLECT\URMLPR", true).DeleteValue("LprDB.Path");
                else
                    Microsoft.Win32.Registry.SetValue(key, "LprDB.Path", saved);
                System.IO.Directory.Delete(folder, true);
            }
        }

        // Common (158): the events grid of the protocol settings filters its rows by the grid's JSON rules
        // (both terms must be contained, sorted by object name), keeps a row once however often it is added,
        // and shows every row again when the rules go.
        [Test]
        public void CommonEventsGridFiltersByTheGridRulesAndKeepsRowsOnce()
        {
            var list = new SearchableNodeList();
            list.AddNodes(new[]
            {
                new Node { ObjectType = "CAM", ObjectId = "2", ObjectName = "Gate", Action = "MD_START", ActionName = "Motion" },
                new Node { ObjectType = "CAM", ObjectId = "1", ObjectName = "Door", Action = "ALARM", ActionName = "Alarm" },
                new Node { ObjectType = "CAM", ObjectId = "3", ObjectName = "Car park", Action = "ALARM", ActionName = "Alarm" },
            });
            list.AddNodes(new[] { new Node { ObjectType = "CAM", ObjectId = "1", ObjectName = "Door", Action = "ALARM", ActionName = "Alarm" } });

            list.SetFilter("{\"groupOp\":\"AND\",\"rules\":[{\"field\":\"ActionName\",\"op\":\"cn\",\"data\":\"Alarm\"}]}");
            var filtered = list.Nodes.Select(n => n.ObjectName).ToList();
            list.SetFilter("{\"groupOp\":\"AND\",\"rules\":[]}");

            Assert.AreEqual(new[] { "Car park", "Door" }, filtered);
            Assert.AreEqual(3, list.Nodes.Count);
        }

        // Common (158): the operator-events report is offered only where the storage has the POS operators'
        // data; the events by department only where the setting turns it on (the tests' config does not).
        [Test]
        public void CommonOperatorEventsReportIsOfferedOnlyWithPosOperatorData()
        {
            Func<bool, IEnumerable<string>> offered = posOperators => new DRAREREX.Reporting.CommonPlugin.CommonPluginImpl(
                    Fake<DRAREREX.Intellect.CommonPluginDataSource.Contracts.IStorage>.Make((method, args) => method == "IsAvialablePosOperatorReport" ? (object)posOperators : throw new NotSupportedException(method)))
                .ReportDescriptors.Select(d => d.Name);

            Assert.Contains("Common/OperatorEventsReport", offered(true).ToList());
            CollectionAssert.DoesNotContain(offered(false), "Common/OperatorEventsReport");
            CollectionAssert.IsSubsetOf(new[] { "Common/ProtocolReport", "Common/UpdateReport", "Common/CameraReport" }, offered(false));
            CollectionAssert.DoesNotContain(offered(true), "Common/ProtocolByDepartmentReport");
        }

        // CustomerBehavior (159): heat-map zones are offered as area, region, zone; a detector without
        // region or server falls under the default area and region, an unnamed zone gets a placeholder name,
        // and an area is chosen when one of its zones is.
        [Test]
        public void CustomerBehaviorZonesAreTreedByAreaAndRegion()
        {
            var area = new Directory { Name = "Moscow" };
            var shop = new Detector { Id = 10, Name = "Shop", Region = new Directory { Name = "Centre", Parent = area } };
            var lonely = new Detector { Id = 20, Name = "Kiosk" };
            var zones = new[]
            {
                new Zone { Id = 1, Name = "Entrance", HeatMapDetector = shop },
                new Zone { Id = 2, HeatMapDetector = shop },
                new Zone { Id = 3, Name = "Counter", HeatMapDetector = lonely },
            };

            var tree = new DRAREREX.Reporting.CustomerBehaviorPlugin.SelectHeatMapSourceList("Zone", zones, new[] { 1 }).ToList();

            Assert.AreEqual(new[] { "Moscow", "WithoutArea" }, tree.Select(a => a.text));
            Assert.AreEqual(new[] { true, false }, tree.Select(a => a.state["selected"]));
            var centre = ((IEnumerable<DRAREREX.Reporting.Plugin.Templating.SelectTreeItem2>)tree[0].children).Single();
            Assert.AreEqual("Centre", centre.text);
            Assert.AreEqual(new[] { "Entrance", "<HeatMapZone N 2>" }, ((IEnumerable<DRAREREX.Reporting.Plugin.Templating.SelectTreeItem2>)centre.children).Select(z => z.text));
            Assert.AreEqual("UnknownDirectory", ((IEnumerable<DRAREREX.Reporting.Plugin.Templating.SelectTreeItem2>)tree[1].children).Single().text);
        }

        // CustomerBehavior (159): only the picked zones of a region are ticked, and a region none of whose
        // zones is picked is not.
        [Test]
        public void CustomerBehaviorZoneTreeTicksOnlyThePickedZones()
        {
            var area = new Directory { Name = "Moscow" };
            var shop = new Detector { Id = 10, Name = "Shop", Region = new Directory { Name = "Centre", Parent = area } };
            var mall = new Detector { Id = 11, Name = "Mall", Region = new Directory { Name = "North", Parent = area } };
            var zones = new[]
            {
                new Zone { Id = 1, Name = "Entrance", HeatMapDetector = shop },
                new Zone { Id = 2, Name = "Exit", HeatMapDetector = shop },
                new Zone { Id = 3, Name = "Hall", HeatMapDetector = mall },
            };

            var regions = ((IEnumerable<DRAREREX.Reporting.Plugin.Templating.SelectTreeItem2>)new DRAREREX.Reporting.CustomerBehaviorPlugin.SelectHeatMapSourceList("Zone", zones, new[] { 1 }).Single().children).ToList();

            Assert.AreEqual(new[] { true, false }, regions.Select(r => r.state["selected"]));
            Assert.AreEqual(new[] { true, false }, ((IEnumerable<DRAREREX.Reporting.Plugin.Templating.SelectTreeItem2>)regions[0].children).Select(z => z.state["selected"]));
        }

        // PeopleCounter (161): the counters' samples summed into one row a time: each value is rounded before the
        // sum (1.4 + 1.4 gives 2), the row is named by the counters in the storage's order, and a time that only
        // one counter has sums what there is. The report's constructor reads the database, so the test makes it
        // without it and hands it its storage and counters.
        [Test]
        public void PeopleCounterSummedSourcesAreRoundedBeforeTheyAreAdded()
        {
            var at10 = new DateTime(2024, 3, 5, 10, 0, 0);
            var samples = new Dictionary<string, Sample[]>
            {
                { "b", new[] { new Sample { DateTime = at10, Value = 1.4 } } },
                { "a", new[] { new Sample { DateTime = at10, Value = 1.4 }, new Sample { DateTime = at10.AddHours(1), Value = 2.6 } } },
            };
            var storage = Fake<IAnalyticsStorage>.Make((method, args) => method == "MakeRequests"
                ? ((IEnumerable<Request>)args[0]).Select(r => new Response { Request = r, Data = samples[r.Criteria.OfType<DRAREREX.Intellect.Analytics.Contract.RequestCriteria.ProtocolCriterion>().Single().Protocols.Single().SourceId] }).ToList()
                : throw new NotSupportedException(method));
            var type = typeof(DRAREREX.Reporting.PeopleCounterPlugin.Models.PeopleCounterReport);
            var report = (DRAREREX.Reporting.PeopleCounterPlugin.Models.PeopleCounterReport)FormatterServices.GetUninitializedObject(type);
            type.BaseType.GetField("_storage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(report, storage);
            type.GetField("_sourceDescriptorsDictionary", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(report, new ISourceDescriptor[] { new Source("a", "Door A", "Doors"), new Source("b", "Door B", "Doors") });
            type.GetField("_selectedsourceDescriptorIds", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(report, new[] { "b", "a" });
            report.Period = new DRAREREX.Intellect.DataTypes.DateTimePeriod();
            report.SumSelectedSources = true;

            var rows = report.GetTableData(at10.Date.AddDays(1)).Rows.Cast<System.Data.DataRow>().Select(r => string.Join("|", r.ItemArray)).ToList();

            Assert.AreEqual(new[] { "Door A + Door B|" + at10 + "|2", "Door A + Door B|" + at10.AddHours(1) + "|3" }, rows);
        }

        // PeopleCounter (161): the action counter's day totals: each day's total holds that day's samples only, the
        // first sample of the next day included in its own day's total.
        [Test]
        public void ActionCounterDayTotalsHoldTheirOwnDaysSamples()
        {
            var at10 = new DateTime(2024, 3, 5, 10, 0, 0);
            var samples = new[] { new Sample { DateTime = at10, Value = 2 }, new Sample { DateTime = at10.AddHours(1), Value = 3 }, new Sample { DateTime = at10.AddDays(1), Value = 5 } };
            var storage = Fake<IAnalyticsStorage>.Make((method, args) => method == "MakeRequests"
                ? ((IEnumerable<Request>)args[0]).Select(r => new Response { Request = r, Data = samples }).ToList()
                : throw new NotSupportedException(method));
#pragma warning disable 612
            var type = typeof(DRAREREX.Reporting.PeopleCounterPlugin.Models.ActionCounterReport);
            var report = (DRAREREX.Reporting.PeopleCounterPlugin.Models.ActionCounterReport)FormatterServices.GetUninitializedObject(type);
#pragma warning restore 612
            type.BaseType.GetField("_storage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(report, storage);
            type.GetField("_sourceDescriptorsDictionary", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(report, new ISourceDescriptor[] { new Source("a", "Door A", "Doors") });
            type.GetField("_actionSdDictionary", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(report, new[] { new DRAREREX.Reporting.PeopleCounterPlugin.Models.Action { Id = "aIn", Name = "In", Value = "IN", SourceDescriptorId = "a" } });
            type.GetField("_selectedActionSdIds", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(report, new[] { "aIn" });
            report.Period = new DRAREREX.Intellect.DataTypes.DateTimePeriod();
            report.ShowTotal = true;

            var rows = report.GetTableData(at10.Date.AddDays(2)).Rows.Cast<System.Data.DataRow>().Select(r => (string)r[1] == "" ? "total " + r[2] : (string)r[2]).ToList();

            Assert.AreEqual(new[] { "2", "3", "total 5", "5", "total 5" }, rows);
        }

        // QueueLength (164): the time window of the queue-length report: a sample counts when its time of day
        // lies within the window, ends included; the window's last second and its length in minutes; with no
        // window the whole day. The report's constructor reads the windows from the database, so the test
        // makes the report without it and hands it its windows.
        [Test]
        public void QueueLengthTimeWindowBoundsSamplesAndPeriod()
        {
            var report = (DRAREREX.Reporting.QueueLengthPlugin.Models.QueueLengthReport)FormatterServices.GetUninitializedObject(typeof(DRAREREX.Reporting.QueueLengthPlugin.Models.QueueLengthReport));
            var window = new SimpleTimeZone { Id = Guid.NewGuid(), Name = "Day", Time1 = new TimeSpan(8, 0, 0), Time2 = new TimeSpan(17, 30, 0) };
            typeof(DRAREREX.Reporting.QueueLengthPlugin.Models.QueueLengthReport).GetField("_timeZones", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(report, new[] { window });
            Func<string, object, object> call = (name, arg) => typeof(DRAREREX.Reporting.QueueLengthPlugin.Models.QueueLengthReport).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(report, new[] { arg });
            var day = new DateTime(2024, 3, 5);

            var wholeDay = call("MinutesByTimeZone", 15);
            report.TimeZone = window.Id.ToString();

            Assert.AreEqual(1440, wholeDay);
            Assert.AreEqual(570, call("MinutesByTimeZone", 15));
            Assert.AreEqual(true, call("IsAllowedByTimeZone", day.AddHours(17.5)));
            Assert.AreEqual(false, call("IsAllowedByTimeZone", day.AddHours(17.5).AddSeconds(1)));
            Assert.AreEqual(day.AddHours(17.5).AddSeconds(-1), call("DateTimeEndByTimeZone", day.AddHours(12)));
        }

        // Railway (165): the plug-in offers its three reports (the detailed one shared with WorkTime) only
        // where it is switched on (the tests' config does) and the work-time data exists; its root page
        // stands either way.
        [Test]
        public void RailwayReportsAreOfferedOnlyWhereWorkTimeDataExists()
        {
            Func<bool, DRAREREX.Reporting.Plugin.IPlugin> plugin = exists => new DRAREREX.Reporting.Railway.RailwayPluginImpl(
                Fake<IWorkTimeStorage>.Make((method, args) => method == "checkAvailableWT" ? (object)exists : throw new NotSupportedException(method)));

            var on = plugin(true);
            var off = plugin(false);

            Assert.AreEqual(new[] { "Worktime/GeneralDetailedReport", "Railway/GeneralReport", "Railway/Directions" }, on.ReportDescriptors.Select(d => d.Name));
            Assert.AreEqual("~/Railway/Report/QueryReport?name=Railway/Directions", on.RootPage.ChildPages.Last().RelativeUrl);
            Assert.IsEmpty(off.ReportDescriptors);
            Assert.IsEmpty(off.RootPage.ChildPages);
        }

        private class Source : ISourceDescriptor
        {
            public Source(string id, string name, string path) { Id = id; Name = name; Path = path; }
            public string Id { get; }
            public string Name { get; }
            public string Path { get; }
        }

        /// <summary>
        /// A storage (or plug-in API) of the tests: answers the calls the rule or controller makes, by method name.
        /// </summary>
        internal class Fake<T> : RealProxy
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
