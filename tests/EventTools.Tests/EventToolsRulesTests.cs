using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommonNotification;
using garvito.ru.MMSS;
using garvito.ru.MMSS.DetectorEventDetails;
using garvito.ru.Notification;
using NUnit.Framework;
using static EventTools.Tests.JobsTests;
using TypeCode = omg.org.CORBA.TypeCode;

namespace EventTools.Tests
{
    /// <summary>EventUtil's files of events and of types, and the event tables EventMonitor shows.</summary>
    [TestFixture]
    public class EventToolsRulesTests
    {
        // The files, and the file dialogs, in a folder of their own (see OpenDialogsIn).
        private string _folder;

        [SetUp]
        public void MakeFolder()
        {
            _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N"))).FullName;
        }

        [TearDown]
        public void DeleteFolder()
        {
            Directory.Delete(_folder, true);
        }

        private static TypeCode Tc(Type type)
        {
            return omg.org.CORBA.OrbServices.GetSingleton().create_tc_for_type(type);
        }

        [Test]
        public void EventSetHasOneTableATypeWithNotificationValuesAsClrValues()
        {
            System.Guid id = System.Guid.NewGuid();
            System.DateTime time = new System.DateTime(2024, 3, 1, 10, 0, 0, DateTimeKind.Utc);
            DetectorEvent e = new DetectorEvent(DTConverter.Undescribe(id), "camera 1", "", 3, "Motion", EAlertState.API_TRIGGER_ACTIVE,
                new[] { new Rectangle(1, 0.1, 0.2, 0.3, 0.4) }, DTConverter.Undescribe(time));
            EventSet set = new EventSet();
            Assert.IsTrue(set.Expand(new object[] { e }));
            Assert.IsFalse(set.Expand(new object[] { e, e }));
            set.PutEvent(e);
            set.PutEvent(e);
            DataTable table = set.GetTable(Tc(typeof(DetectorEvent)));
            Assert.AreEqual(1, set.Tables.Count);
            Assert.AreEqual(2, table.Rows.Count);
            DataRow row = table.Rows[1];
            Assert.AreEqual(id, row["Id"]);
            Assert.AreEqual(time, ((System.DateTime)row["TimeStamp"]).ToUniversalTime());
            Assert.AreEqual((short)3, row["DetectorId"]);
            Assert.AreEqual(e, row["?EVENT?"]);
        }

        private EventUtil ShowUtil(Form form, params Type[] types)
        {
            EventUtil util = new EventUtil();
            OpenDialogsIn(util, _folder);
            form.Controls.Add(util);
            form.Show();
            // What Load types does with the types it reads.
            typeof(EventUtil).GetMethod("UpdateTypeList", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(util, new object[] { types.Select(Tc).ToArray(), true });
            return util;
        }

        private static void Click(EventUtil util, string button, string file = null)
        {
            Assert.IsNull(AnswerDialogs(() => Find<Button>(util, button).PerformClick(), file));
        }

        [Test]
        public void LoadedEventReplacesTheEventOfItsTypesTab()
        {
            string file = Path.Combine(_folder, "event.object");
            using (Form form = new Form())
            {
                EventUtil util = ShowUtil(form, typeof(DetectorEvent), typeof(TimeRange));
                TabControl tabs = Find<TabControl>(util);
                object described = Find<PropertyGrid>(tabs.TabPages[0]).SelectedObject;
                TypeDescriptor.GetProperties(described)["SourceId"].SetValue(described, "camera 7");
                Click(util, "saveObjectButton", file);
                Click(util, "clearButton");
                Assert.AreEqual("", ((DetectorEvent)((IDescribedEvent)Find<PropertyGrid>(tabs.TabPages[0]).SelectedObject).Event).SourceId);

                tabs.SelectedIndex = 1;
                Click(util, "loadObjectButton", file);
                Assert.AreEqual(0, tabs.SelectedIndex);
                Assert.AreEqual("camera 7", ((DetectorEvent)((IDescribedEvent)Find<PropertyGrid>(tabs.TabPages[0]).SelectedObject).Event).SourceId);
            }
        }

        [Test]
        public void LoadedTypesKeepTheirTabsAndDropTheOthers()
        {
            string saved = Path.Combine(_folder, "saved.types");
            string none = Path.Combine(_folder, "none.types");
            using (Form form = new Form())
            {
                EventUtil util = ShowUtil(form, typeof(TimeRange), typeof(DetectorEvent));
                Click(util, "saveTypesButton", saved);
                StringAssert.Contains("<type>IDL:garvito.ru/Notification/TimeRange:1.0</type>", File.ReadAllText(saved));
                File.WriteAllText(none, "<types />");
                Click(util, "loadTypesButton", none);
                TabControl tabs = Find<TabControl>(util);
                Assert.AreEqual(0, tabs.TabCount);
                Assert.IsFalse(Find<Button>(util, "sendButton").Enabled);
                Assert.IsTrue(Find<Button>(util, "loadTypesButton").Enabled);

                Click(util, "loadTypesButton", saved);
                CollectionAssert.AreEqual(new[] { "TimeRange", "DetectorEvent" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
                Assert.IsTrue(Find<Button>(util, "sendButton").Enabled);
            }
        }
    }
}
