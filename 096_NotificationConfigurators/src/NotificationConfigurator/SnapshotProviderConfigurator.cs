using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ConfiguratorInterface;

namespace NotificationConfigurator
{
	/// <summary>
	/// Editor panel for a snapshot provider: the live and archive video sources it takes pictures from (each saved
	/// with its name), how long it waits for the monitors after a command, how many frames go on a screen, and the
	/// channel its alarms are passed on to. The provider takes e-mail alarms and sends them on with the pictures.
	/// </summary>
	public class SnapshotProviderConfigurator : BasicXmlConfigurator<SnapshotProviderConfig>
	{
		const string EMAIL_EVENT = "IDL:garvito.ru/NotificationService/EMail:1.0";

		private ServiceSelectList liveSources;
		private ServiceSelectList archiveSources;
		private NumericUpDown eofWait;
		private NumericUpDown quality;
		private ServiceSelectBox outputChannel;

		public SnapshotProviderConfigurator(IManager manager, string uid)
			: base(manager)
		{
			InitializeComponent();
			liveSources.InitNameConverter(uid);
			liveSources.Services = manager.FindObjects("VideoSource", "");
			archiveSources.InitNameConverter(uid);
			archiveSources.Services = manager.FindObjects("StorageSource", "");
			outputChannel.InitNameConverter(uid);
			// Any consumer of e-mail alarms but this provider itself.
			outputChannel.ExceptUID = uid;
			outputChannel.Services = manager.FindObjects("EventConsumer", "expandable or '" + EMAIL_EVENT + "' in event_types");
		}

		protected override void ConfigToWindow(SnapshotProviderConfig configuration)
		{
			liveSources.SelectedServiceIds = configuration.liveSources;
			archiveSources.SelectedServiceIds = configuration.archiveSources;
			eofWait.Value = Math.Min(Math.Max(configuration.EofWait, (int)eofWait.Minimum), (int)eofWait.Maximum);
			quality.Value = Math.Min(Math.Max(configuration.Quality, (int)quality.Minimum), (int)quality.Maximum);
			outputChannel.SelectedServiceId = configuration.OutputChannel;
		}

		protected override SnapshotProviderConfig WindowToConfig(IList<string> dependencies, IList<OfferBase> offers, Dictionary<string, int> licensedFeatures)
		{
			SnapshotProviderConfig configuration = new SnapshotProviderConfig();
			configuration.liveSources = new List<string>(liveSources.SelectedServiceIds).ToArray();
			configuration.liveNames = Names(liveSources);
			configuration.archiveSources = new List<string>(archiveSources.SelectedServiceIds).ToArray();
			configuration.archiveNames = Names(archiveSources);
			configuration.EofWait = (int)eofWait.Value;
			configuration.Quality = (int)quality.Value;
			configuration.OutputChannel = outputChannel.SelectedServiceId;
			// The provider takes e-mail alarms as a consumer and sends them on, with the pictures, from its
			// EventSupplier.
			offers.Add(new Offers.EventConsumer(false, false, EMAIL_EVENT));
			offers.Add(new Offers.EventSupplier("", false, EMAIL_EVENT));
			return configuration;
		}

		private static string[] Names(ServiceSelectList list)
		{
			List<string> names = new List<string>();
			foreach (IObjectInfo service in list.SelectedServices)
				names.Add(service.name);
			return names.ToArray();
		}

		private void OnChanged(object sender, EventArgs e)
		{
			RaiseConfigChanged(true);
		}

		private void InitializeComponent()
		{
			TableLayoutPanel table = new TableLayoutPanel();
			liveSources = new ServiceSelectList();
			archiveSources = new ServiceSelectList();
			eofWait = new NumericUpDown();
			quality = new NumericUpDown();
			outputChannel = new ServiceSelectBox();
			SuspendLayout();
			table.Dock = DockStyle.Fill;
			table.ColumnCount = 2;
			table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			liveSources.Name = "liveSources";
			liveSources.Dock = DockStyle.Fill;
			liveSources.ItemCheck += new ItemCheckEventHandler(OnChanged);
			archiveSources.Name = "archiveSources";
			archiveSources.Dock = DockStyle.Fill;
			archiveSources.ItemCheck += new ItemCheckEventHandler(OnChanged);
			eofWait.Name = "eofWait";
			eofWait.Maximum = 60000;
			eofWait.Increment = 100;
			eofWait.ValueChanged += new EventHandler(OnChanged);
			quality.Name = "quality";
			quality.Minimum = 1;
			quality.Maximum = 100;
			quality.Value = 2;
			quality.ValueChanged += new EventHandler(OnChanged);
			outputChannel.Name = "outputChannel";
			outputChannel.AllowEmpty = true;
			outputChannel.Dock = DockStyle.Fill;
			outputChannel.SelectedIndexChanged += new EventHandler(OnChanged);
			AddRow(table, "Live sources:", liveSources);
			AddRow(table, "Archive sources:", archiveSources);
			AddRow(table, "Wait after a command, ms:", eofWait);
			AddRow(table, "Frames on a screen:", quality);
			AddRow(table, "Output channel:", outputChannel);
			Controls.Add(table);
			Name = "SnapshotProviderConfigurator";
			Size = new System.Drawing.Size(400, 380);
			ResumeLayout(false);
		}

		private static void AddRow(TableLayoutPanel table, string caption, Control control)
		{
			table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
			table.Controls.Add(control);
		}
	}
}
