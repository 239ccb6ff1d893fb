using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using garvito.ngp.Application;
using GuiClient;
using ManagementConsole;
using NUnit.Framework;

namespace Configurators.Tests
{
    /// <summary>
    /// Each plug-in as a user meets it: the console, told to search the folder the plug-ins lie in, opens an object
    /// of the plug-in's type with its configurator; a value is changed and saved back to the server's configuration.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class ConfiguratorJobTests
    {
        private readonly List<string> _messages = new List<string>();
        private Func<Form, bool> _dialogStep;
        private System.Windows.Forms.Timer _timer;
        private MainForm _form;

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
        }

        [OneTimeTearDown]
        public void Disconnect()
        {
            _timer.Stop();
            _form.Dispose();
            CorbaUtils.DeinitCorba();
        }

        [TearDown]
        public void NoMessages()
        {
            Assert.IsEmpty(_messages);
        }

        [TestCase("MONITOR.1", "cMulticast", "True", "<transport>EMULTICAST</transport>")]
        [TestCase("GSMModule.1", "toText", "+70000000001", "<to>+70000000001</to>")]
        [TestCase("EMailModule.1", "Host", "smtp.example", "<Host>smtp.example</Host>")]
        [TestCase("SnapshotProvider.1", "quality", "5", "<Quality>5</Quality>")]
        [TestCase("SAA7134.1", "muxChannelUpDown", "3", "<mux_channel>3</mux_channel>")]
        [TestCase("FakeGrabber.1", "muxChannelUpDown", "4", "<mark_count>4</mark_count>")]
        [TestCase("V4L2Grabber.1", "tunerFreqUpDown", "471250", "<tuner_freq>471250</tuner_freq>")]
        [TestCase("MultimediaStorage.1", "spaceLimit", "30", "<space_limit>30</space_limit>")]
        public void OpensTheObjectWithItsPluginAndSavesAnEditedValue(string name, string control, string value, string saved)
        {
            OpenEditSave(HostTree(), "hosts/" + Platform.Node + "/" + name, control, value);
            StringAssert.Contains(saved, Platform.ConfigOf(name));
        }

        [Test]
        public void RelayControlShowsTheRelayThatACardPublishes()
        {
            TreeView tree = HostTree();
            OpenEditSave(tree, "hosts/" + Platform.Node + "/SAA7134.2", "muxChannelUpDown", "2");
            Control relays = Open(tree, "hosts/" + Platform.Node + "/RelayControl.1");
            DataGridView grid = (DataGridView)relays.Controls.Find("buttonsGrid", true).Single();
            Assert.AreEqual(1, grid.Rows.Count);
            grid[0, 0].Value = true;
            grid[3, 0].Value = "Gate";
            Save(relays);
            string config = Platform.ConfigOf("RelayControl.1");
            StringAssert.Contains("<uid>hosts/" + Platform.Node + "/SAA7134.2/StateControl.relay0</uid>", config);
            StringAssert.Contains("<enabled>true</enabled>", config);
            StringAssert.Contains("<caption>Gate</caption>", config);
        }

        [Test]
        public void LauncherIdOfAnObjectWithoutPluginIsSaved()
        {
            TreeView tree = HostTree();
            OpenEditSave(tree, "hosts/" + Platform.Node + "/Other.1", "editLauncherID", "launcher2");
            Open(tree, "hosts/" + Platform.Node + "/MONITOR.1");
            Control configurator = Open(tree, "hosts/" + Platform.Node + "/Other.1");
            Assert.AreEqual("launcher2", configurator.Controls.Find("editLauncherID", true).Single().Text);
        }

        [Test]
        public void LayoutOfARoleKeepsTheObjectsChosenForIt()
        {
            TreeView roles = (TreeView)_form.Controls.Find("treeRoles", true).Single();
            Answer("CreateRoleDialog", dialog => dialog.Controls["textName"].Text = "Operators");
            roles.Nodes[0].ContextMenuStrip.Items["addRoleItem"].PerformClick();
            TreeNode role = WaitFor(() => roles.Nodes[0].Nodes["Operators"]);
            CreateInRole(role, "Monitor");
            CreateInRole(role, "Layout");

            Control layout = Open(roles, "roles/Operators/LAYOUT.1");
            DataGridView grid = (DataGridView)layout.Controls.Find("dataGridView", true).Single();
            Assert.AreEqual("MONITOR.1", grid[1, 0].Tag);
            grid[0, 0].Value = true;
            Save(layout);

            Open(roles, "roles/Operators/MONITOR.1");
            layout = Open(roles, "roles/Operators/LAYOUT.1");
            Assert.AreEqual(true, ((DataGridView)layout.Controls.Find("dataGridView", true).Single())[0, 0].Value);
        }

        private TreeView HostTree()
        {
            TreeView tree = (TreeView)_form.Controls.Find("theTreeView", true).Single();
            WaitFor(() => tree.Nodes.Find(Platform.Node, true).FirstOrDefault(node => node.Tag is bool && (bool)node.Tag));
            return tree;
        }

        private void CreateInRole(TreeNode role, string service)
        {
            role.ContextMenuStrip.Show(role.TreeView, System.Drawing.Point.Empty);
            ToolStripMenuItem create = (ToolStripMenuItem)role.ContextMenuStrip.Items[role.Name];
            create.ShowDropDown();
            ToolStripMenuItem item = ((ToolStripMenuItem)create.DropDownItems[0]).DropDownItems.Cast<ToolStripMenuItem>().Single(i => i.Text == service);
            Answer("CreateObjectDialog", dialog => dialog.Controls["textID"].Text = "1");
            item.PerformClick();
        }

        private void OpenEditSave(TreeView tree, string uid, string control, string value)
        {
            Control configurator = Open(tree, uid);
            Control edited = configurator.Controls.Find(control, true).Single();
            if (edited is NumericUpDown)
                ((NumericUpDown)edited).Value = decimal.Parse(value);
            else if (edited is CheckBox)
                ((CheckBox)edited).Checked = bool.Parse(value);
            else
                edited.Text = value;
            Save(configurator);
        }

        /// <summary>Selects the object's node and gives the configurator panel the console shows for it.</summary>
        private Control Open(TreeView tree, string uid)
        {
            // The tree's page is brought to the front, as the user does, so its panel's buttons can be used.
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
