/*
 * Provides the editing panel for a monitor object's XML configuration: which video and audio
 * sources it uses, plus its network settings. MonitorConfig is the serialized shape, with a
 * "configuration" root holding a "sources" element and the network settings. MonitorConfigurator
 * loads that shape into two check lists and a network control through ConfigToWindow, and rebuilds
 * a fresh copy through WindowToConfig. Any check toggle or network edit raises a config-changed
 * notice. The factory creates the panel for objects of type "MONITOR".
 */
using ConfiguratorInterface;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using NETWORK_CONF;

namespace MONITOR_CONFIGURATOR
{
	[XmlRoot("configuration")]
	public class MonitorConfig
	{
		[XmlElement("sources", IsNullable = false)]
		public Sources sources = new Sources();
		public NetworkConfiguration networkConfig = new NetworkConfiguration();
	}

	public class Sources
	{
		/// <summary>
		/// Serializes as a "video" element holding one "source" element per ID; the empty default
		/// avoids a null array when no sources are set.
		/// </summary>
		[XmlArray("video", IsNullable = false)]
		[XmlArrayItem("source", IsNullable = false)]
		public string[] video = new string[] { };
		[XmlArray("audio", IsNullable = false)]
		[XmlArrayItem("source", IsNullable = false)]
		public string[] audio = new string[] { };
	}

	public class MonitorConfigurator : BasicXmlConfigurator<MonitorConfig>
	{
		protected override void Dispose(bool disposing) {
			if ( disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.tabControl = new System.Windows.Forms.TabControl();
			this.cCommon = new System.Windows.Forms.TabPage();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.servicesVideo = new ConfiguratorInterface.ServiceSelectList();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.servicesAudio = new ConfiguratorInterface.ServiceSelectList();
			this.cNetwork = new System.Windows.Forms.TabPage();
			this.networkControl = new NETWORK_CONF.NetworkControl();
			this.tabControl.SuspendLayout();
			this.cCommon.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.cNetwork.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.cCommon);
			this.tabControl.Controls.Add(this.cNetwork);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(494, 434);
			this.tabControl.TabIndex = 17;
			// 
			// cCommon
			// 
			this.cCommon.Controls.Add(this.splitContainer1);
			this.cCommon.Location = new System.Drawing.Point(4, 22);
			this.cCommon.Name = "cCommon";
			this.cCommon.Padding = new System.Windows.Forms.Padding(3);
			this.cCommon.Size = new System.Drawing.Size(486, 408);
			this.cCommon.TabIndex = 0;
			this.cCommon.Text = "Common";
			this.cCommon.UseVisualStyleBackColor = true;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(3, 3);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
			this.splitContainer1.Size = new System.Drawing.Size(480, 402);
			this.splitContainer1.SplitterDistance = 198;
			this.splitContainer1.TabIndex = 3;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.servicesVideo);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(480, 198);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Video sources:";
			// 
			// servicesVideo
			// 
			this.servicesVideo.CheckOnClick = true;
			this.servicesVideo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.servicesVideo.FormattingEnabled = true;
			this.servicesVideo.Location = new System.Drawing.Point(3, 16);
			this.servicesVideo.Name = "servicesVideo";
			this.servicesVideo.Size = new System.Drawing.Size(474, 169);
			this.servicesVideo.TabIndex = 0;
			this.servicesVideo.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.service_ItemCheck);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.servicesAudio);
			this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox2.Location = new System.Drawing.Point(0, 0);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(480, 200);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Audio sources:";
			// 
			// servicesAudio
			// 
			this.servicesAudio.CheckOnClick = true;
			this.servicesAudio.Dock = System.Windows.Forms.DockStyle.Fill;
			this.servicesAudio.FormattingEnabled = true;
			this.servicesAudio.Location = new System.Drawing.Point(3, 16);
			this.servicesAudio.Name = "servicesAudio";
			this.servicesAudio.Size = new System.Drawing.Size(474, 169);
			this.servicesAudio.TabIndex = 0;
			this.servicesAudio.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.service_ItemCheck);
			// 
			// cNetwork
			// 
			this.cNetwork.Controls.Add(this.networkControl);
			this.cNetwork.Location = new System.Drawing.Point(4, 22);
			this.cNetwork.Name = "cNetwork";
			this.cNetwork.Padding = new System.Windows.Forms.Padding(3);
			this.cNetwork.Size = new System.Drawing.Size(486, 408);
			this.cNetwork.TabIndex = 1;
			this.cNetwork.Text = "Network";
			this.cNetwork.UseVisualStyleBackColor = true;
			// 
			// networkControl
			// 
			this.networkControl.Location = new System.Drawing.Point(6, 6);
			this.networkControl.Name = "networkControl";
			this.networkControl.Size = new System.Drawing.Size(244, 59);
			this.networkControl.TabIndex = 0;
			this.networkControl.ConfigChanged += new ConfigChangedEventHandler(OnNetworkConfigChanged);
			// 
			// MonitorConfigurator
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.tabControl);
			this.Name = "MonitorConfigurator";
			this.Size = new System.Drawing.Size(494, 434);
			this.tabControl.ResumeLayout(false);
			this.cCommon.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.cNetwork.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		public MonitorConfigurator(IManager manager, string UID) {
			this.UID = UID;
			InitializeComponent();
			// The candidate lists are filled once, at construction, from the manager's
			// "VideoSource" and "AudioSource" objects.
			servicesVideo.Services = manager.FindObjects("VideoSource", "");
			servicesAudio.Services = manager.FindObjects("AudioSource", "");
			// Disposing the panel also hides and disposes any held monitor object, then clears the
			// reference.
			this.Disposed += delegate
			{
				if ( monitor != null ) {
					monitor.HideForm();
					((IDisposable)monitor).Dispose();
					monitor = null;
				}
			};
			return;
		}

		protected override void ConfigToWindow(MonitorConfig configuration) {
			networkControl.LoadConfiguration(configuration.networkConfig);
			servicesVideo.SelectedServiceIds = configuration.sources.video;
			servicesAudio.SelectedServiceIds = configuration.sources.audio;
		}

		protected override MonitorConfig WindowToConfig(IList<string> dependencies, IList<OfferBase> offers, Dictionary<string, int> licensedFeatures) {
			MonitorConfig configuration = new MonitorConfig();
			// Builds a new config each time by copying the current selections into new string
			// arrays.
			configuration.sources.video = new List<string>(servicesVideo.SelectedServiceIds).ToArray();
			configuration.sources.audio = new List<string>(servicesAudio.SelectedServiceIds).ToArray();
			networkControl.SaveConfiguration(configuration.networkConfig);
			return configuration;
		}

		private void OnChanged(object sender, EventArgs e) {
			this.RaiseConfigChanged(true);
		}

		private void OnNetworkConfigChanged(object sender, ConfigChangedEventArgs args) {
			this.RaiseConfigChanged(true);
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private TabControl tabControl;
		private TabPage cCommon;
		private TabPage cNetwork;
		private NetworkControl networkControl;
		private SplitContainer splitContainer1;
		private GroupBox groupBox1;
		private ServiceSelectList servicesVideo;
		private GroupBox groupBox2;
		private ServiceSelectList servicesAudio;

		private string UID;
		private IUserObject monitor;

		/// <summary>
		/// ItemCheck fires before the item's checked state is updated, so this handler only flags a
		/// change and the selection is read later.
		/// </summary>
		private void service_ItemCheck(object sender, ItemCheckEventArgs e) {
			this.RaiseConfigChanged(true);
		}
	}

	[ConfiguratorFactory(
		ObjectTypeName = "MONITOR"
	)]
	public class MonitorConfiguratorFactory : IConfiguratorFactory
	{
		public IConfigurator CreateConfigurator(IManager mgr, string uid) {
			return new MonitorConfigurator(mgr, uid);
		}
	}
}
