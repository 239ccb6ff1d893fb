using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ConfiguratorInterface;
using garvito.ngp.Application;
using garvito.ru.InfraServer;
using GuiClient;
using ManagementConsole;
using NUnit.Framework;

namespace Console.Tests
{
    /// <summary>
    /// The console's job as a user does it: connect to the server, see its domain and host in the tree, create an
    /// object from the host's menu, start and stop it.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class ConsoleJobTests
    {
        private readonly List<string> _messages = new List<string>();
        private Func<Form, bool> _dialogStep;

        [Test]
        public void ConnectsShowsTheTreeAndCreatesStartsAndStopsAnObject()
        {
            InConsole((form, tree, host) =>
            {
                TreeNode created = CreateObject(tree, host, "1");
                string uid = "hosts/" + Platform.Node + "/" + Platform.ObjectType + ".1";
                tree.SelectedNode = created;
                created.ContextMenuStrip.Items["startMenuItem"].PerformClick();
                WaitFor(() => ((IObjectInfo)created.Tag).status == EStatus.S_Started ? created : null);
                created.ContextMenuStrip.Items["stopMenuItem"].PerformClick();
                WaitFor(() => ((IObjectInfo)created.Tag).status == EStatus.S_Stopped ? created : null);
                Assert.AreEqual("Successfully stopped " + uid, ((StatusStrip)form.Controls.Find("statusStrip1", true).Single()).Items[0].Text);
            });
        }

        /// <summary>
        /// The console's event sink restarts after 10 to 20 s without a call from the supplier, whose keep-alive
        /// comes every 5 s: a console left connected past that time still creates an object and sees it in the tree.
        /// </summary>
        [Test]
        public void ObjectCreatedAfterTheSinkWatchdogsTimeShowsInTheTree()
        {
            InConsole((form, tree, host) =>
            {
                Stopwatch idle = Stopwatch.StartNew();
                WaitFor(() => idle.Elapsed > TimeSpan.FromSeconds(21) ? host : null);
                CreateObject(tree, host, "2");
            });
        }

        /// <summary>Connects a console to the platform's host and runs job with its window, tree and host node.</summary>
        private void InConsole(Action<MainForm, TreeView, TreeNode> job)
        {
            // The language of the dictionary's names comes from the user's culture, as on a desktop that has one.
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
            // The host finder asks this machine only (the setting ManagementConsole.exe.config gives a run of the
            // program; a test run reads no program configuration).
            System.Configuration.ApplicationSettingsBase settings = (System.Configuration.ApplicationSettingsBase)
                Type.GetType("GuiClient.Properties.Settings, GuiClient").GetProperty("Default").GetValue(null);
            settings["HostDetectorAddress"] = "127.0.0.1";
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) => AnswerDialogs();
            timer.Start();
            MainForm form = null;
            try
            {
                _dialogStep = dialog =>
                {
                    if (dialog.Name != "ConnectionDialog") return false;
                    ((HostSelectorComboBox)dialog.Controls["comboHost"]).SelectedHostName = Platform.Node;
                    ((NumericUpDown)dialog.Controls["numericPort"]).Value = Platform.Port;
                    ((Button)dialog.Controls["buttonOK"]).PerformClick();
                    return true;
                };
                form = new MainForm(new ClientEnvironment("ManagementConsole", new string[0]));
                form.Show();
                TreeView tree = (TreeView)form.Controls.Find("theTreeView", true).Single();

                TreeNode host = WaitFor(() => tree.Nodes.Find(Platform.Node, true).FirstOrDefault(node => node.Tag is bool && (bool)node.Tag));
                Assert.AreEqual("DOMAIN", host.Parent.Text);
                job(form, tree, host);
            }
            finally
            {
                timer.Stop();
                if (form != null)
                    form.Dispose();
                CorbaUtils.DeinitCorba();
            }
            Assert.IsEmpty(_messages);
        }

        /// <summary>Creates the dictionary's object type with the id from the host's menu; gives its node in the tree.</summary>
        private TreeNode CreateObject(TreeView tree, TreeNode host, string id)
        {
            tree.SelectedNode = host;
            host.ContextMenuStrip.Show(tree, System.Drawing.Point.Empty);
            ToolStripMenuItem create = (ToolStripMenuItem)host.ContextMenuStrip.Items[Platform.Node];
            create.ShowDropDown();
            ToolStripMenuItem service = (ToolStripMenuItem)((ToolStripMenuItem)create.DropDownItems[0]).DropDownItems[0];
            Assert.AreEqual("Mail notifier", service.Text);
            _dialogStep = dialog =>
            {
                if (dialog.Name != "CreateObjectDialog") return false;
                dialog.Controls["textID"].Text = id;
                ((Button)dialog.Controls["buttonOK"]).PerformClick();
                return true;
            };
            service.PerformClick();
            TreeNode created = WaitFor(() => host.Nodes.Find("hosts/" + Platform.Node + "/" + Platform.ObjectType + "." + id, false).FirstOrDefault());
            Assert.AreEqual("Mail notifier [" + id + "]", created.Text);
            return created;
        }

        /// <summary>Answers the open dialog the current step expects; any message box is noted and closed.</summary>
        private void AnswerDialogs()
        {
            foreach (Form dialog in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (dialog is MainForm)
                    continue;
                if (dialog.GetType().Name.Contains("MessageBox"))
                {
                    _messages.Add(string.Join(" ", dialog.Controls.Cast<Control>().Select(c => c.Text)) + " " + dialog.Text);
                    dialog.Close();
                }
                else if (_dialogStep != null && _dialogStep(dialog))
                {
                    _dialogStep = null;
                }
            }
        }

        /// <summary>Keeps the window's messages flowing until found gives a node (at most 30 s).</summary>
        private T WaitFor<T>(Func<T> found) where T : class
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.Elapsed < TimeSpan.FromSeconds(30))
            {
                Application.DoEvents();
                T result = found();
                if (result != null)
                    return result;
                Assert.IsEmpty(_messages);
                Thread.Sleep(20);
            }
            Assert.Fail("timed out; messages: " + string.Join(" | ", _messages));
            return null;
        }
    }
}
