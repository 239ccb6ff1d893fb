using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using garvito.ngp.Application;
using GuiClient;
using ManagementConsole;
using NUnit.Framework;

namespace UiObjects.Tests
{
    /// <summary>
    /// The UI objects as a user meets them: in the console, a role holds a monitor, a VMDA monitor and a layout of
    /// both; the layout's configurator opens the layout (Configure, or View As a user), which creates and shows the
    /// screens through the plug-ins the console finds in the folder it is told to search.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class UiObjectJobTests
    {
        private readonly List<string> _messages = new List<string>();
        private Func<Form, bool> _dialogStep;
        private System.Windows.Forms.Timer _timer;
        private MainForm _form;
        private Control _layout;

        [OneTimeSetUp]
        public void Connect()
        {
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
            System.Configuration.ApplicationSettingsBase settings = (System.Configuration.ApplicationSettingsBase)
                Type.GetType("GuiClient.Properties.Settings, GuiClient").GetProperty("Default").GetValue(null);
            settings["HostDetectorAddress"] = "127.0.0.1";
            _timer = new System.Windows.Forms.Timer { Interval = 100 };
            _timer.Tick += (sender, e) => AnswerDialogs();
            _timer.Start();
            Answer("ConnectionDialog", dialog =>
            {
                ((HostSelectorComboBox)dialog.Controls["comboHost"]).SelectedHostName = Platform.Node;
                ((NumericUpDown)dialog.Controls["numericPort"]).Value = Platform.Port;
            });
            _form = new MainForm(new ClientEnvironment("ManagementConsole", new[] { "--search-path=" + TestContext.CurrentContext.TestDirectory }));
            _form.Show();

            TreeView roles = (TreeView)_form.Controls.Find("treeRoles", true).Single();
            WaitFor(() => roles.Nodes.Count > 0 ? roles.Nodes[0] : null);
            Answer("CreateRoleDialog", dialog => dialog.Controls["textName"].Text = "Operators");
            roles.Nodes[0].ContextMenuStrip.Items["addRoleItem"].PerformClick();
            TreeNode role = WaitFor(() => roles.Nodes[0].Nodes["Operators"]);
            CreateInRole(role, "Monitor", "MONITOR.1");
            CreateInRole(role, "VMDA monitor", "VMDA_MON.1");
            CreateInRole(role, "Layout", "LAYOUT.1");
            Control vmda = Open(roles, "roles/Operators/VMDA_MON.1");
            vmda.Controls.Find("_configText", true).Single().Text =
                "<configuration><monitor>MONITOR.1</monitor><enableConsole>true</enableConsole></configuration>";
            Save(vmda);
            _layout = Open(roles, "roles/Operators/LAYOUT.1");
            DataGridView grid = (DataGridView)_layout.Controls.Find("dataGridView", true).Single();
            for (int row = 0; row < grid.Rows.Count; row++)
                grid[0, row].Value = true;
            Save(_layout);
        }

        [OneTimeTearDown]
        public void Disconnect()
        {
            _timer.Stop();
            _form.Dispose();
            CorbaUtils.DeinitCorba();
        }

        [Test]
        public void LayoutKeepsWhereItsScreensStand()
        {
            Press("buttonLayoutConfigure", "Hide");
            Form monitor = Screen("Monitor [1]");
            Assert.IsNotNull(Screen("VMDA monitor [1]"));
            monitor.Location = new Point(100, 80);
            Press("buttonLayoutConfigure", "Configure");
            Save(_layout);

            Press("buttonLayoutConfigure", "Hide");
            monitor = Screen("Monitor [1]");
            Assert.That(monitor.Left, Is.InRange(99, 100));
            Assert.That(monitor.Top, Is.InRange(79, 80));
            Press("buttonLayoutConfigure", "Configure");
        }

        [Test]
        public void MonitorKeepsTheGridEachUserChose()
        {
            Press("buttonView", "Hide");
            Form monitor = Screen("Monitor [1]");
            Assert.AreEqual(1, monitor.Controls.Count);
            monitor.Controls[0].ContextMenuStrip.Items.Cast<ToolStripItem>().Single(item => item.Text == "2x2").PerformClick();
            Assert.AreEqual(4, monitor.Controls.Count);
            Press("buttonView", "View As:");

            Press("buttonView", "Hide");
            Assert.AreEqual(4, Screen("Monitor [1]").Controls.Count);
            Press("buttonView", "View As:");
        }

        [Test]
        public void VmdaMonitorShowsItsCriteriaBesideTheLayoutsMonitor()
        {
            Press("buttonLayoutConfigure", "Hide");
            Form vmda = Screen("VMDA monitor [1]");
            TreeNode criteria = ((TreeView)vmda.Controls["criteriaTree"]).Nodes[0];
            Assert.AreEqual("AND", criteria.Text);
            Assert.AreEqual("Any object active in (25;25;75;75)", criteria.Nodes[0].Text);
            Assert.AreEqual("(activity (classes ) (polyrect 25 25 75 75))", vmda.Controls["console"].Text);
            Assert.AreEqual("Ready", vmda.Controls["status"].Text);
            Press("buttonLayoutConfigure", "Configure");
        }

        /// <summary>The visible window of the object's screen.</summary>
        private Form Screen(string name)
        {
            return WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Visible && form.Text.StartsWith(name)));
        }

        /// <summary>Clicks the layout configurator's button and waits until it reads next.</summary>
        private void Press(string button, string next)
        {
            Button pressed = (Button)_layout.Controls.Find(button, true).Single();
            pressed.PerformClick();
            WaitFor(() => pressed.Text == next && pressed.Enabled ? pressed : null);
        }

        private void CreateInRole(TreeNode role, string service, string name)
        {
            role.ContextMenuStrip.Show(role.TreeView, Point.Empty);
            ToolStripMenuItem create = (ToolStripMenuItem)role.ContextMenuStrip.Items[role.Name];
            create.ShowDropDown();
            ToolStripMenuItem item = ((ToolStripMenuItem)create.DropDownItems[0]).DropDownItems.Cast<ToolStripMenuItem>().Single(i => i.Text == service);
            Answer("CreateObjectDialog", dialog => dialog.Controls["textID"].Text = "1");
            item.PerformClick();
            WaitFor(() => role.Nodes.Find("roles/Operators/" + name, true).FirstOrDefault());
        }

        /// <summary>Selects the object's node and gives the configurator panel the console shows for it.</summary>
        private Control Open(TreeView tree, string uid)
        {
            Control page = tree;
            while (!(page is TabPage))
                page = page.Parent;
            ((TabControl)page.Parent).SelectedTab = (TabPage)page;
            TreeNode node = WaitFor(() => tree.Nodes.Find(uid, true).FirstOrDefault());
            tree.SelectedNode = node;
            Application.DoEvents();
            Control panel = ((SplitContainer)tree.Parent.Parent).Panel2.Controls.Cast<Control>().Single();
            Assert.IsInstanceOf<ConfiguratorContainer>(panel, panel.Text);
            return panel;
        }

        private void Save(Control configurator)
        {
            Button save = (Button)configurator.Controls.Find("buttonSave", true).Single();
            Assert.IsTrue(save.Enabled);
            save.PerformClick();
            Assert.IsEmpty(_messages);
            Assert.IsFalse(save.Enabled);
        }

        private void Answer(string dialogName, Action<Form> fill)
        {
            _dialogStep = dialog =>
            {
                if (dialog.Name != dialogName) return false;
                fill(dialog);
                ((Button)dialog.Controls["buttonOK"]).PerformClick();
                return true;
            };
        }

        /// <summary>Answers the open dialog the current step expects; any message box is noted and closed.</summary>
        private void AnswerDialogs()
        {
            foreach (Form dialog in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (dialog.GetType().Name.Contains("MessageBox"))
                {
                    _messages.Add(string.Join(" ", dialog.Controls.Cast<Control>().Select(c => c.Text)) + " " + dialog.Text);
                    dialog.Close();
                }
                else if (_dialogStep != null && !(dialog is MainForm) && _dialogStep(dialog))
                {
                    _dialogStep = null;
                }
            }
        }

        /// <summary>Keeps the window's messages flowing until found gives something (at most 30 s).</summary>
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
