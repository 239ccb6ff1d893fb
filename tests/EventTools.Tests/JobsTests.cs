using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using CommonNotification;
using ConfiguratorInterface;
using garvito.ngp.Application;
using garvito.ru.MMSS;
using MMStorageMonitor;
using NUnit.Framework;
using IContainer = garvito.ngp.Application.IContainer;
using TypeCode = omg.org.CORBA.TypeCode;

namespace EventTools.Tests
{
    /// <summary>
    /// The jobs across processes: a naming service stand-in and EventTools.Peer serve, this process shows the tools'
    /// windows and reaches the peer through 006's CorbaUtils.
    /// </summary>
    [TestFixture]
    public class JobsTests
    {
        private Process _nameService;
        private int _port;

        [OneTimeSetUp]
        public void StartNameService()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _nameService = Start("IIOPChannel.exe", _port.ToString());
            _nameService.StandardOutput.ReadLine();
        }

        [OneTimeTearDown]
        public void StopNameService()
        {
            CorbaUtils.DeinitCorba();
            _nameService.Kill();
            _nameService.Dispose();
        }

        private static Process Start(string exe, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(TestContext.CurrentContext.TestDirectory, exe) + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            return Process.Start(info);
        }

        private Process StartPeer(string mode, string container)
        {
            Process peer = Start("EventTools.Peer.exe", mode + " " + _port + " " + container);
            Assert.AreEqual("ready", peer.StandardOutput.ReadLine());
            return peer;
        }

        private static void Stop(Process peer)
        {
            peer.StandardInput.Close();
            if (!peer.WaitForExit(10000))
            {
                peer.Kill();
            }
            peer.Dispose();
        }

        internal static T Find<T>(Control parent, string name = null) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                T found = c is T && (name == null || c.Name == name) ? (T)c : Find<T>(c, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Has the file dialogs of window open in folder. Else Mono's file dialog opens in the folder it remembers from
        /// earlier runs (~/.mono/mwf_config); listing one as full as the system temp folder, its list view grows past
        /// X's largest pixmap for a moment and its paint fails (BadAlloc, GDI+ GenericError).
        /// </summary>
        internal static void OpenDialogsIn(object window, string folder)
        {
            foreach (FieldInfo field in window.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => typeof(FileDialog).IsAssignableFrom(f.FieldType)))
            {
                ((FileDialog)field.GetValue(window)).InitialDirectory = folder;
            }
        }

        /// <summary>
        /// Runs action, answering each modal window it opens: a file dialog gets file typed in and is accepted, a
        /// message box is closed. Gives the caption of the last message box, or null.
        /// </summary>
        internal static string AnswerDialogs(Action action, string file = null)
        {
            string message = null;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                    {
                        ComboBox name = dialog.Controls.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                        if (name == null)
                        {
                            message = dialog.Text;
                            dialog.Close();
                            continue;
                        }
                        name.Text = file;
                        dialog.Controls.OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
                    }
                };
                timer.Start();
                action();
            }
            return message;
        }

        /// <summary>An object of interface T whose members answer through answer(member name, arguments).</summary>
        internal sealed class Answering : RealProxy
        {
            private readonly Func<string, object[], object> _answer;

            private Answering(Type type, Func<string, object[], object> answer) : base(type)
            {
                _answer = answer;
            }

            public static T Make<T>(Func<string, object[], object> answer)
            {
                return (T)new Answering(typeof(T), answer).GetTransparentProxy();
            }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                return new ReturnMessage(_answer(call.MethodName, call.Args), null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>The console's admin helper as the monitor uses it: the given storages, resolved on the naming service.</summary>
        internal static IAdminClientHelper AdminHelper(IContainer root, params string[] storages)
        {
            return Answering.Make<IAdminClientHelper>((member, args) => member == "FindObjects"
                ? storages.Where(uid => (string)args[0] == "MultimediaStorage").Select(uid => Answering.Make<IObjectInfo>((m, a) => uid)).ToArray()
                : (object)root.FindExternalObject((string)args[0]));
        }

        [Test]
        public void EventSentByEventUtilIsShownByEventMonitorThroughChannelOfAnotherProcess()
        {
            Process peer = StartPeer("channel", "EventToolsTest.1");
            try
            {
                IContainer root = CorbaUtils.InitCorbaClient("localhost", _port);
                using (Form form = new Form())
                {
                    EventUtil util = new EventUtil { Dock = DockStyle.Left };
                    EventMonitor monitor = new EventMonitor { Dock = DockStyle.Fill };
                    form.Controls.Add(monitor);
                    form.Controls.Add(util);
                    form.Show();
                    monitor.SetChannel(root, "EventToolsTest.1/EventSupplier", new TypeCode[0]);
                    util.SetChannel(root, "EventToolsTest.1/EventConsumer");
                    // What Load types does with the types it reads.
                    TypeCode detectorEvent = omg.org.CORBA.OrbServices.GetSingleton().create_tc_for_type(typeof(DetectorEvent));
                    typeof(EventUtil).GetMethod("UpdateTypeList", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(util, new object[] { new[] { detectorEvent }, true });

                    object described = Find<PropertyGrid>(util).SelectedObject;
                    TypeDescriptor.GetProperties(described)["SourceId"].SetValue(described, "camera 1");
                    Button send = Find<Button>(util, "sendButton");
                    DataGridView rows = null;
                    // The monitor connects in the background: events sent before it has are not for it.
                    for (DateTime end = DateTime.Now.AddSeconds(30); DateTime.Now < end && (rows == null || rows.Rows.Count == 0);)
                    {
                        send.PerformClick();
                        for (int i = 0; i < 20; i++)
                        {
                            Application.DoEvents();
                            System.Threading.Thread.Sleep(25);
                        }
                        rows = Find<DataGridView>(monitor);
                    }
                    Assert.IsNotNull(rows, "no event arrived");
                    Assert.AreEqual("DetectorEvent", rows.Parent.Text);
                    DetectorEvent shown = (DetectorEvent)rows.Rows[0].Cells["?EVENT?"].Value;
                    Assert.AreEqual("camera 1", shown.SourceId);
                    Assert.AreEqual("camera 1", rows.Rows[0].Cells["SourceId"].Value);
                    // Each send gives the next event a new id.
                    DetectorEvent next = (DetectorEvent)((IDescribedEvent)Find<PropertyGrid>(util).SelectedObject).Event;
                    CollectionAssert.AreNotEqual(shown.Id.value, next.Id.value);
                }
            }
            finally
            {
                Stop(peer);
            }
        }

        [Test]
        public void StorageMonitorListsLiveVolumesDumpsOneThroughItsStorageAndOpensTheDump()
        {
            Process peer = StartPeer("storage", "StorageTest.1");
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string previous = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(folder, "work")).FullName;
                IContainer root = CorbaUtils.InitCorbaClient("localhost", _port);
                using (mainForm form = new mainForm(AdminHelper(root, "StorageTest.1/Storage")))
                {
                    OpenDialogsIn(form, folder);
                    form.Show();
                    TreeView tree = Find<TreeView>(form);
                    TreeNode storage = tree.Nodes.Cast<TreeNode>().Single();
                    Assert.AreEqual("StorageTest.1/Storage", storage.Text);
                    CollectionAssert.AreEqual(new[] { @"C:\MMSS\volume0.dat", @"D:\MMSS\volume1.dat" }, storage.Nodes.Cast<TreeNode>().Select(n => n.Text));

                    MethodInfo doubleClick = typeof(mainForm).GetMethod("sourcesTree_NodeMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance);
                    Assert.IsNull(AnswerDialogs(() => doubleClick.Invoke(form, new object[] { tree, new TreeNodeMouseClickEventArgs(storage.Nodes[0], MouseButtons.Left, 2, 0, 0) })));
                    TreeNode context = storage.Nodes[0].Nodes.Cast<TreeNode>().Single();
                    Assert.AreEqual("[1] Archive 1", context.Text);
                    CollectionAssert.AreEqual(new[] { "[1] camera 1", "[2] camera 2" }, context.Nodes.Cast<TreeNode>().Select(n => n.Text));

                    // The dump went where the monitor reads it; a copy under a plain name is opened with Dump.
                    string dump = Path.Combine(folder, "volume0.XML");
                    File.Copy(string.Format(@"{0}\{1}.XML", Environment.CurrentDirectory, "C_MMSS_volume0_dat"), dump);
                    Assert.IsNull(AnswerDialogs(() => Find<ToolStrip>(form, "toolStrip1").Items["openDumpButton"].PerformClick(), dump));
                    TreeNode volume = tree.Nodes.Cast<TreeNode>().Single();
                    Assert.AreEqual(@"C:\MMSS\volume0.dat", volume.Text);
                    Assert.AreEqual("[1] Archive 1", volume.Nodes[0].Text);
                    Assert.IsTrue(Find<PictureBox>(form).Visible);
                }
            }
            finally
            {
                Environment.CurrentDirectory = previous;
                Directory.Delete(folder, true);
                Stop(peer);
            }
        }
        [Test]
        public void StorageThatCannotBeResolvedIsListedWithoutVolumes()
        {
            Process peer = StartPeer("storage", "StorageTest.2");
            try
            {
                IContainer root = CorbaUtils.InitCorbaClient("localhost", _port);
                using (mainForm form = new mainForm(AdminHelper(root, "StorageTest.9/Storage", "StorageTest.2/Storage")))
                {
                    TreeView tree = Find<TreeView>(form);
                    CollectionAssert.AreEqual(new[] { "StorageTest.9/Storage", "StorageTest.2/Storage" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                    Assert.AreEqual(0, tree.Nodes[0].Nodes.Count);
                    Assert.AreEqual(2, tree.Nodes[1].Nodes.Count);
                }
            }
            finally
            {
                Stop(peer);
            }
        }
    }
}
