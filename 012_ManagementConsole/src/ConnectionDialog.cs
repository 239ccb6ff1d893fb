using System;
using System.Windows.Forms;
using ManagementConsole.Properties;

namespace ManagementConsole
{
	/// <summary>
	/// Asks for the server to connect to: its host (typed, or one of the hosts the HostSelectorComboBox
	/// finds) and port. Starts from the last ones connected to (defaultServer, defaultServerPort) and keeps
	/// the new ones on OK.
	/// </summary>
	public class ConnectionDialog : Form
	{
		private Label labelHost;
		private HostSelectorComboBox comboHost;
		private Label labelPort;
		private NumericUpDown numericPort;
		private Button buttonOK;
		private Button buttonCancel;

		public ConnectionDialog()
		{
			InitializeComponent();
			comboHost.SelectedHostName = Settings.Default.defaultServer;
			numericPort.Value = Settings.Default.defaultServerPort;
		}

		/// <summary>Хост сервера</summary>
		public string Host
		{
			get { return comboHost.SelectedHostName; }
		}

		/// <summary>Порт сервера</summary>
		public int Port
		{
			get { return (int)numericPort.Value; }
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			Settings.Default.defaultServer = Host;
			Settings.Default.defaultServerPort = Port;
			Settings.Default.Save();
		}

		private void InitializeComponent()
		{
			this.labelHost = new Label();
			this.comboHost = new HostSelectorComboBox();
			this.labelPort = new Label();
			this.numericPort = new NumericUpDown();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			((System.ComponentModel.ISupportInitialize)(this.numericPort)).BeginInit();
			this.SuspendLayout();
			// 
			// labelHost
			// 
			this.labelHost.AutoSize = true;
			this.labelHost.Location = new System.Drawing.Point(12, 15);
			this.labelHost.Name = "labelHost";
			this.labelHost.Text = "Host:";
			// 
			// comboHost
			// 
			this.comboHost.Location = new System.Drawing.Point(60, 12);
			this.comboHost.Name = "comboHost";
			this.comboHost.Size = new System.Drawing.Size(212, 21);
			this.comboHost.TabIndex = 0;
			// 
			// labelPort
			// 
			this.labelPort.AutoSize = true;
			this.labelPort.Location = new System.Drawing.Point(12, 42);
			this.labelPort.Name = "labelPort";
			this.labelPort.Text = "Port:";
			// 
			// numericPort
			// 
			this.numericPort.Location = new System.Drawing.Point(60, 40);
			this.numericPort.Maximum = 65535;
			this.numericPort.Minimum = 1;
			this.numericPort.Name = "numericPort";
			this.numericPort.Size = new System.Drawing.Size(80, 20);
			this.numericPort.TabIndex = 1;
			this.numericPort.Value = 1;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(116, 72);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "Connect";
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(197, 72);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "Cancel";
			// 
			// ConnectionDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(284, 107);
			this.Controls.Add(this.labelHost);
			this.Controls.Add(this.comboHost);
			this.Controls.Add(this.labelPort);
			this.Controls.Add(this.numericPort);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConnectionDialog";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Connect to server";
			((System.ComponentModel.ISupportInitialize)(this.numericPort)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
