/*
 * A tabbed WinForms editor for one capture device's configuration, in one of two modes fixed at
 * construction. A real SAA7134 board has a PCI and MUX channel, video settings, an event channel
 * and relays; a fake grabber has only a mark count and video settings. LoadConfiguration
 * deserializes a stream and pushes its values into the controls. SaveConfiguration copies the
 * controls back, serializes them and returns the offers the device publishes. Edits raise
 * ConfigChanged with true, while reset, load and save raise it with false as their last step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ConfiguratorInterface;
using garvito.ngp.Common.Config;
using omg.org.CosTrading;
using EventTools;
using RelayConfiguratorTool;
using SAA7134_MMSS;

namespace SAA7134_GUI
{
    public class SAA7134GUI : UserControl, IConfigurator
    {
        private IManager manager;
        private bool isFake;
        private BoostSAA7134Config configSaa;
        private BoostFakeGrabberConfig configFake;
        private EventMonitor eventMonitor1;
        private string uid;

        private System.ComponentModel.IContainer components = null;
        private TabControl tabControl;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private VideoControl videoControl;
        private Label label1;
        private Label label9;
        private NumericUpDown pciChannelUpDown;
        private NumericUpDown muxChannelUpDown;
        private Label label10;
        private TabPage relayTab;
        private RelayConfigurator relayConfigurator;
        private ServiceSelectBox comboEventChannel;

        /// <summary>
        /// Only the config that matches isFake is created here; the other stays null until
        /// ResetConfiguration builds both. Fake mode disables the PCI and event-channel controls
        /// and adds no Monitor tab, so eventMonitor1 exists only for a real board.
        /// </summary>
        public SAA7134GUI(bool isFake, IManager manager, string uid)
        {
            this.uid = uid;
            this.isFake = isFake;
            this.manager = manager;
            InitializeComponent();
            if(isFake)
            {
                configFake = new BoostFakeGrabberConfig();
                pciChannelUpDown.Enabled = false;
                comboEventChannel.Enabled = false;
            }
            else
            {
                configSaa = new BoostSAA7134Config();
            }

            if(!isFake)
            {
                comboEventChannel.InitNameConverter(uid);
                comboEventChannel.Services = manager.FindObjects("EventConsumer", "expandable or 'IDL:garvito.ru/MMSS/DetectorEvent:1.0' in event_types or 'IDL:garvito.ru/Equipment/IOEvent:1.0' in event_types");

                var tab = new TabPage("Monitor");
                eventMonitor1 = new EventMonitor();
                eventMonitor1.Dock = DockStyle.Fill;
                tab.Controls.Add(eventMonitor1);
                tabControl.TabPages.Add(tab);
                // The monitor's channel is bound once the tab's window handle is created, which
                // WinForms does lazily, not here in the constructor.
                tab.HandleCreated += new EventHandler(monitor_HandleCreated);
            }

        }

        void monitor_HandleCreated(object sender, EventArgs e)
        {
            // The channel name uid + "/EventSupplier" is also the target of the relay StateControl
            // offers built in SaveConfiguration.
            eventMonitor1.SetChannel(manager.RootContainer, uid + "/EventSupplier", new omg.org.CORBA.TypeCode[0]);
        }

        public event ConfigChangedEventHandler ConfigChanged;

        public Control Control
        {
            get { return this; }
        }

        public TabControl.TabPageCollection TabPages
        {
            get { return tabControl.TabPages; }
        }

        public bool IsValid
        {
            get { return true; }
        }

        public void ResetConfiguration()
        {
            configFake = new BoostFakeGrabberConfig();
            configSaa = new BoostSAA7134Config();
            ConfigToWindow();
            if (ConfigChanged != null) ConfigChanged(this, new ConfigChangedEventArgs(false));
        }

        /// <summary>
        /// Assigning to the up-down controls fires their ValueChanged handlers, so loading raises
        /// ConfigChanged(true) before the caller's final false. Values must lie in the designer
        /// ranges (PCI 0 to 31, MUX 1 to 16), or the Value setter throws. SetPciChannel is called
        /// directly because ValueChanged does not fire when the PCI value is unchanged.
        /// </summary>
        void ConfigToWindow()
        {
            if (isFake)
            {
               muxChannelUpDown.Value = (decimal)configFake.nMarkCount;
               videoControl.LoadTvadc(configFake.grabber_tvadc);
            }
            else
            {
                pciChannelUpDown.Value = (decimal)configSaa.nPciChannel;
                muxChannelUpDown.Value = (decimal)configSaa.nMuxChannel;
                videoControl.LoadTvadc(configSaa.grabber_tvadc);
                comboEventChannel.SelectedValue = configSaa.sEventChannel;
                relayConfigurator.Contacts = configSaa.relay.Data;
                SetPciChannel((int)pciChannelUpDown.Value);
            }
        }
        public void LoadConfiguration(System.IO.Stream stream)
        {
            if (isFake) {
                configFake = (BoostFakeGrabberConfig)BoostConfig.Deserialize(stream, typeof(BoostFakeGrabberConfig));
            }
            else {
                configSaa = (BoostSAA7134Config)BoostConfig.Deserialize(stream, typeof(BoostSAA7134Config));
            }
            ConfigToWindow();
           if(ConfigChanged != null) ConfigChanged(this, new ConfigChangedEventArgs(false));
        }
        
        /// <summary>
        /// The controls are copied into the active config before it is serialized. Offers always
        /// include a raw VideoSource. A real board adds an EventSupplier for both event types and
        /// one StateControl per enabled contact: enabled contact 2 with defaultState 0 gives
        /// "relay2" with initial state false.
        /// </summary>
        public void SaveConfiguration(System.IO.Stream stream, out string[] dependencies, out OfferBase[] offers, out Dictionary<string, int> licensedFeatures)
       {
           licensedFeatures = null;
            if (isFake)
            {
               configFake.nMarkCount = (int)muxChannelUpDown.Value;
               videoControl.SaveTvadc(configFake.grabber_tvadc);
               configFake.Serialize(stream);
            }
            else
            {
                configSaa.nPciChannel = (int)pciChannelUpDown.Value;
                configSaa.nMuxChannel = (int)muxChannelUpDown.Value;
                videoControl.SaveTvadc(configSaa.grabber_tvadc);
                configSaa.sEventChannel = comboEventChannel.SelectedServiceId;
                configSaa.sEventChannel = configSaa.sEventChannel;
                configSaa.relay.Data = relayConfigurator.Contacts;
                configSaa.Serialize(stream);
            }
            dependencies = new string[0]; // no dependencies
            List<OfferBase> list = new List<OfferBase>();
            list.Add(new Offers.VideoSource("video/raw", false, string.Empty));
            if (!isFake)
            {
                list.Add(new Offers.EventSupplier("", false, new string[] { "IDL:garvito.ru/MMSS/DetectorEvent:1.0", "IDL:garvito.ru/Equipment/IOEvent:1.0" }));

                foreach (ContactConfig c in relayConfigurator.Contacts)
                {
                    if (c.enabled != 0)
                    {
                        list.Add(new Offers.StateControl("relay" + c.contact.ToString(), c.defaultState != 0, uid + "/EventSupplier"));
                    }
                }
            }

            offers = list.ToArray();

           if (ConfigChanged != null) ConfigChanged(this, new ConfigChangedEventArgs(false));
        }

        /// <summary>
        /// Shared handler for the MUX control, the video control and the relay configurator; it
        /// passes true, unlike load, save and reset.
        /// </summary>
        void OnChanged(object sender, EventArgs e)
        {
           if(ConfigChanged != null) ConfigChanged(this, new ConfigChangedEventArgs(true));
        }

        public void OnStop()
        {
        }

        public void OnStart()
        {
        }

        private void pciChannelUpDown_ValueChanged(object sender, EventArgs e)
        {
            SetPciChannel((int)pciChannelUpDown.Value);
            if (ConfigChanged != null) ConfigChanged(this, new ConfigChangedEventArgs(true));
        }

        /// <summary>
        /// Queries device offers whose driver is 'DRAREREX' and whose chip equals c; c = 2 gives
        /// "chip==2". Only the first offer is read: a true "leader" property gives 4 relay
        /// contacts, and anything else gives 0. With no offer, the count is left as it was. The
        /// leader value must be a bool, or the cast throws.
        /// </summary>
        private void SetPciChannel(int c)
        {
            Offer[] o = manager.FindOffers("SAA7134_MMSS_Device", "driver=='DRAREREX' and chip==" + c);
            if (o.Length > 0)
            {
                int count = 0;
                foreach (_Property p in o[0].properties)
                {
                    if (p.name == "leader" && (bool)p.value.Value)
                    {
                        count = 4;
                        break;
                    }
                }
                relayConfigurator.ContactCount = count;
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: Main, Video and Relay tabs, with Monitor appended later by the
        /// constructor. PCI runs from 0 to 31 and MUX from 1 to 16, starting at 1. There are no
        /// relay contacts until SetPciChannel sets a count.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.comboEventChannel = new ConfiguratorInterface.ServiceSelectBox();
            this.pciChannelUpDown = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.muxChannelUpDown = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.videoControl = new VideoControl();
            this.relayTab = new System.Windows.Forms.TabPage();
            this.relayConfigurator = new RelayConfiguratorTool.RelayConfigurator();
            this.tabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pciChannelUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.muxChannelUpDown)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.relayTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.Controls.Add(this.relayTab);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(347, 353);
            this.tabControl.TabIndex = 7;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.comboEventChannel);
            this.tabPage1.Controls.Add(this.pciChannelUpDown);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.label10);
            this.tabPage1.Controls.Add(this.muxChannelUpDown);
            this.tabPage1.Controls.Add(this.label9);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(339, 327);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Main";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // comboEventChannel
            // 
            this.comboEventChannel.AllowEmpty = true;
            this.comboEventChannel.DefaultUID = "-";
            this.comboEventChannel.DisplayMember = "Name";
            this.comboEventChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboEventChannel.FormattingEnabled = true;
            this.comboEventChannel.Location = new System.Drawing.Point(3, 112);
            this.comboEventChannel.Name = "comboEventChannel";
            this.comboEventChannel.Size = new System.Drawing.Size(330, 21);
            this.comboEventChannel.TabIndex = 19;
            this.comboEventChannel.ValueMember = "Object";
            // 
            // pciChannelUpDown
            // 
            this.pciChannelUpDown.Location = new System.Drawing.Point(9, 19);
            this.pciChannelUpDown.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.pciChannelUpDown.Name = "pciChannelUpDown";
            this.pciChannelUpDown.Size = new System.Drawing.Size(50, 20);
            this.pciChannelUpDown.TabIndex = 7;
            this.pciChannelUpDown.ValueChanged += new System.EventHandler(this.pciChannelUpDown_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "PCI channel:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 96);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(79, 13);
            this.label10.TabIndex = 17;
            this.label10.Text = "Event channel:";
            // 
            // muxChannelUpDown
            // 
            this.muxChannelUpDown.Location = new System.Drawing.Point(9, 64);
            this.muxChannelUpDown.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.muxChannelUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.muxChannelUpDown.Name = "muxChannelUpDown";
            this.muxChannelUpDown.Size = new System.Drawing.Size(50, 20);
            this.muxChannelUpDown.TabIndex = 7;
            this.muxChannelUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.muxChannelUpDown.ValueChanged += new System.EventHandler(this.OnChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 48);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(75, 13);
            this.label9.TabIndex = 1;
            this.label9.Text = "MUX channel:";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.videoControl);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(339, 327);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Video";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // videoControl
            // 
            this.videoControl.AutoSize = true;
            this.videoControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.videoControl.Location = new System.Drawing.Point(3, 3);
            this.videoControl.Name = "videoControl";
            this.videoControl.Size = new System.Drawing.Size(324, 110);
            this.videoControl.TabIndex = 1;
            this.videoControl.ConfigChanged += new System.EventHandler(this.OnChanged);
            // 
            // relayTab
            // 
            this.relayTab.Controls.Add(this.relayConfigurator);
            this.relayTab.Location = new System.Drawing.Point(4, 22);
            this.relayTab.Name = "relayTab";
            this.relayTab.Padding = new System.Windows.Forms.Padding(3);
            this.relayTab.Size = new System.Drawing.Size(339, 327);
            this.relayTab.TabIndex = 2;
            this.relayTab.Text = "Relay";
            this.relayTab.UseVisualStyleBackColor = true;
            // 
            // relayConfigurator
            // 
            this.relayConfigurator.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.relayConfigurator.ContactCount = 0;
            this.relayConfigurator.Contacts = new RelayConfiguratorTool.ContactConfig[0];
            this.relayConfigurator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.relayConfigurator.Location = new System.Drawing.Point(3, 3);
            this.relayConfigurator.Name = "relayConfigurator";
            this.relayConfigurator.Size = new System.Drawing.Size(333, 321);
            this.relayConfigurator.TabIndex = 0;
            this.relayConfigurator.ConfigChanged += new System.EventHandler(this.OnChanged);
            // 
            // SAA7134GUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.tabControl);
            this.Name = "SAA7134GUI";
            this.Size = new System.Drawing.Size(347, 353);
            this.tabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pciChannelUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.muxChannelUpDown)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.relayTab.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
