using System;
using System.Collections.Generic;
using System.Windows.Forms;

using omg.org.CosTrading;

using ConfiguratorInterface;
using SAA7134_MMSS;

namespace MMSS_CONF_GUI.V4L2
{
    /// <summary>
    /// Settings panel of a V4L2 grabber: the device (from the V4L2 device offers, or a placeholder for a configured
    /// device that is not advertised), its video input, the MUX channel when an external multiplexer is used, the
    /// tuner frequency, the access method and the picture settings.
    /// </summary>
    public class V4L2GUI : BasicBSConfigurator<V4L2Config>
    {
        private static readonly string[] AccessMethods = { "read", "mmap", "userptr" };

        private readonly IManager manager;
        private TabControl tabControl;
        private ComboBox deviceBox;
        private ComboBox inputBox;
        private CheckBox needUmuxBox;
        private NumericUpDown muxChannelUpDown;
        private NumericUpDown tunerFreqUpDown;
        private ComboBox methodBox;
        private VideoControl videoControl;

        public V4L2GUI(IManager mgr, String uid)
            : base(mgr)
        {
            manager = mgr;
            InitializeComponent();
        }

        protected override void ConfigToWindow(V4L2Config config)
        {
            deviceBox.Items.Clear();
            V4L2Offer selected = null;
            foreach (Offer offer in manager.FindOffers("V4L2_MMSS_Device", ""))
            {
                V4L2Offer device = new V4L2Offer(offer);
                deviceBox.Items.Add(device);
                if (Convert.ToInt32(device.GetProperty("device_number")) == config.nDevice)
                    selected = device;
            }
            if (selected == null)
            {
                selected = new V4L2Offer(config.nDevice, config.nInput + 1);
                deviceBox.Items.Add(selected);
            }
            deviceBox.SelectedItem = selected;
            inputBox.SelectedIndex = Math.Min(config.nInput, inputBox.Items.Count - 1);
            needUmuxBox.Checked = config.GetNeedUmux();
            muxChannelUpDown.Value = Math.Min(Math.Max(config.nMuxChannel, 1), 16);
            muxChannelUpDown.Enabled = needUmuxBox.Checked;
            tunerFreqUpDown.Value = config.nTunerFreq;
            methodBox.SelectedIndex = Math.Min(Math.Max(config.eMethod, 0), AccessMethods.Length - 1);
            videoControl.LoadTvadc(config.sVideo);
        }

        protected override V4L2Config WindowToConfig(IList<string> dependencies, IList<OfferBase> offers, Dictionary<string, int> licensedFeatures)
        {
            V4L2Config config = new V4L2Config();
            config.nDevice = Convert.ToInt32(((V4L2Offer)deviceBox.SelectedItem).GetProperty("device_number"));
            config.nInput = Math.Max(inputBox.SelectedIndex, 0);
            config.SetNeedUmux(needUmuxBox.Checked);
            config.nMuxChannel = (int)muxChannelUpDown.Value;
            config.nTunerFreq = (long)tunerFreqUpDown.Value;
            config.eMethod = methodBox.SelectedIndex;
            videoControl.SaveTvadc(config.sVideo);
            offers.Add(new Offers.VideoSource("video/raw", false, string.Empty));
            return config;
        }

        private void deviceBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            inputBox.Items.Clear();
            V4L2Offer device = deviceBox.SelectedItem as V4L2Offer;
            if (device != null)
                inputBox.Items.AddRange((string[])device.GetProperty("video_inputs"));
            if (inputBox.Items.Count > 0)
                inputBox.SelectedIndex = 0;
            OnChanged(sender, e);
        }

        private void needUmuxBox_CheckedChanged(object sender, EventArgs e)
        {
            muxChannelUpDown.Enabled = needUmuxBox.Checked;
            OnChanged(sender, e);
        }

        private void OnChanged(object sender, EventArgs e)
        {
            RaiseConfigChanged(true);
        }

        private void InitializeComponent()
        {
            tabControl = new TabControl { Name = "tabControl", Dock = DockStyle.Fill };
            TabPage mainPage = new TabPage("Main");
            TabPage videoPage = new TabPage("Video");
            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Fill };
            deviceBox = new ComboBox { Name = "deviceBox", DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };
            inputBox = new ComboBox { Name = "inputBox", DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };
            needUmuxBox = new CheckBox { Name = "needUmuxBox", Text = "External MUX", AutoSize = true };
            muxChannelUpDown = new NumericUpDown { Name = "muxChannelUpDown", Minimum = 1, Maximum = 16 };
            tunerFreqUpDown = new NumericUpDown { Name = "tunerFreqUpDown", Maximum = 10000000000m, Width = 120 };
            methodBox = new ComboBox { Name = "methodBox", DropDownStyle = ComboBoxStyle.DropDownList };
            methodBox.Items.AddRange(AccessMethods);
            videoControl = new VideoControl { Name = "videoControl", Dock = DockStyle.Fill };
            deviceBox.SelectedIndexChanged += deviceBox_SelectedIndexChanged;
            inputBox.SelectedIndexChanged += OnChanged;
            needUmuxBox.CheckedChanged += needUmuxBox_CheckedChanged;
            muxChannelUpDown.ValueChanged += OnChanged;
            tunerFreqUpDown.ValueChanged += OnChanged;
            methodBox.SelectedIndexChanged += OnChanged;
            videoControl.ConfigChanged += OnChanged;
            AddRow(table, "Device:", deviceBox);
            AddRow(table, "Video input:", inputBox);
            AddRow(table, "", needUmuxBox);
            AddRow(table, "MUX channel:", muxChannelUpDown);
            AddRow(table, "Tuner frequency:", tunerFreqUpDown);
            AddRow(table, "Access method:", methodBox);
            mainPage.Controls.Add(table);
            videoPage.Controls.Add(videoControl);
            tabControl.TabPages.Add(mainPage);
            tabControl.TabPages.Add(videoPage);
            Controls.Add(tabControl);
            Name = "V4L2GUI";
        }

        private static void AddRow(TableLayoutPanel table, string caption, Control control)
        {
            table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
        }
    }
}
