/*
 * Shows details for one host and reaches its services through the manager by naming paths of the
 * form hosts/<host>/.... The constructor fills the Info tab once and builds the file browser. The
 * Processes, Files and Hardware tabs reload each time they are entered, and the Events tab binds
 * its channel when its handle is created. The Processes tab lists the host's process contexts with
 * an online flag. Shutdown asks the selected process to stop after the user confirms.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ConfiguratorInterface;
using GuiClient;
using omg.org.CORBA;
using omg.org.CosNaming;
using garvito.ngp.Common.Config;
using garvito.ru.InfraServer;
using garvito.ngp.Common;
using System;
using omg.org.PortableServer;

namespace ManagementConsole
{
	public class HostViewPanel : UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
		private Label labelName;
		private TabControl tabControl1;
		private TabPage tabPage1;
		private TabPage tabPage2;
		private TextBox hostInfo;
		private TabPage tabPage3;
		private EventTools.EventMonitor eventMonitor1;
		private TabPage tabPage4;
		private Button shutdownProcess;
		private DataGridView processesDataGrid;
        private Button refreshProcesses;
		private TabPage tabPage5;
		private TextBox hardwareInfo;

		/// <summary>
		/// Every remote object is resolved through _manager; _host is the name placed in each
		/// naming path.
		/// </summary>
		private ManagerImpl _manager;
		private string _host;

		private RemoteFileBrowserPanel _rfpanel;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.labelName = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.hostInfo = new System.Windows.Forms.TextBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.refreshProcesses = new System.Windows.Forms.Button();
            this.shutdownProcess = new System.Windows.Forms.Button();
            this.processesDataGrid = new System.Windows.Forms.DataGridView();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.eventMonitor1 = new EventTools.EventMonitor();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.hardwareInfo = new System.Windows.Forms.TextBox();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.processesDataGrid)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelName.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelName.Location = new System.Drawing.Point(0, 0);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(115, 25);
            this.labelName.TabIndex = 4;
            this.labelName.Text = "Host name";
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(5, 28);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(475, 309);
            this.tabControl1.TabIndex = 5;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.hostInfo);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(467, 283);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Info";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // hostInfo
            // 
            this.hostInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hostInfo.Location = new System.Drawing.Point(3, 3);
            this.hostInfo.Multiline = true;
            this.hostInfo.Name = "hostInfo";
            this.hostInfo.ReadOnly = true;
            this.hostInfo.Size = new System.Drawing.Size(461, 277);
            this.hostInfo.TabIndex = 0;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.refreshProcesses);
            this.tabPage3.Controls.Add(this.shutdownProcess);
            this.tabPage3.Controls.Add(this.processesDataGrid);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(467, 283);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Processes";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // refreshProcesses
            // 
            this.refreshProcesses.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.refreshProcesses.Location = new System.Drawing.Point(84, 257);
            this.refreshProcesses.Name = "refreshProcesses";
            this.refreshProcesses.Size = new System.Drawing.Size(75, 23);
            this.refreshProcesses.TabIndex = 2;
            this.refreshProcesses.Text = "Refresh";
            this.refreshProcesses.UseVisualStyleBackColor = true;
            this.refreshProcesses.Click += new System.EventHandler(this.tabPage3_Enter);
            // 
            // shutdownProcess
            // 
            this.shutdownProcess.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.shutdownProcess.Location = new System.Drawing.Point(3, 257);
            this.shutdownProcess.Name = "shutdownProcess";
            this.shutdownProcess.Size = new System.Drawing.Size(75, 23);
            this.shutdownProcess.TabIndex = 1;
            this.shutdownProcess.Text = "Shutdown";
            this.shutdownProcess.UseVisualStyleBackColor = true;
            this.shutdownProcess.Click += new System.EventHandler(this.shutdownProcess_Click);
            // 
            // processesDataGrid
            // 
            this.processesDataGrid.AllowUserToAddRows = false;
            this.processesDataGrid.AllowUserToDeleteRows = false;
            this.processesDataGrid.AllowUserToOrderColumns = true;
            this.processesDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.processesDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.processesDataGrid.Location = new System.Drawing.Point(3, 3);
            this.processesDataGrid.Name = "processesDataGrid";
            this.processesDataGrid.ReadOnly = true;
            this.processesDataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.processesDataGrid.Size = new System.Drawing.Size(461, 248);
            this.processesDataGrid.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.eventMonitor1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(467, 283);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Events";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // eventMonitor1
            // 
            this.eventMonitor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.eventMonitor1.Location = new System.Drawing.Point(3, 3);
            this.eventMonitor1.Name = "eventMonitor1";
            this.eventMonitor1.Size = new System.Drawing.Size(461, 277);
            this.eventMonitor1.TabIndex = 1;
            // 
            // tabPage4
            // 
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(467, 283);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Files";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.hardwareInfo);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(467, 283);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "Hardware";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // hardwareInfo
            // 
            this.hardwareInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hardwareInfo.Location = new System.Drawing.Point(0, 0);
            this.hardwareInfo.Multiline = true;
            this.hardwareInfo.Name = "hardwareInfo";
            this.hardwareInfo.ReadOnly = true;
            this.hardwareInfo.Size = new System.Drawing.Size(467, 283);
            this.hardwareInfo.TabIndex = 1;
            // 
            // HostViewPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.labelName);
            this.Name = "HostViewPanel";
            this.Size = new System.Drawing.Size(483, 340);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.processesDataGrid)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public HostViewPanel(string host, ManagerImpl manager)
		{
			InitializeComponent();
			labelName.Text = host;
			
			_manager = manager;
			_host = host;

			try 
			{
				// Any failure in this block, such as an unreachable host agent, replaces the whole
				// text with offline, and a partly built report is dropped.
				HostAgent agent = (HostAgent)manager.ResolveObject("hosts/"+host+"/HostAgent/HostAgent");

				PlatformInfo pi = agent.GetPlatformInfo();
				StringBuilder sb = new StringBuilder();
                sb.AppendLine(string.Format("Machine: {0}",pi.OsMachine)); 
                sb.AppendLine(string.Format("OS: {0}",pi.OsSysName ));
                sb.AppendLine(string.Format("OS Release: {0}",pi.OsRelease));
                sb.AppendLine(string.Format("OS Version: {0}",pi.OsVersion));
                sb.AppendLine(string.Format("NGP Version: {0}", pi.NgpVersion));
				foreach (NameValuePair additionalInfo in pi.AdditionalInfo)
				{
                    sb.AppendLine(string.Format("{0}: {1}", additionalInfo.name, additionalInfo.value));
				}
				try 
				{
					// Mode is taken from whether a HostProcess object resolves: the path differs
					// for win32 hosts, success means service, and any exception means interactive.
					if (pi.OsSysName.ToLower() == "win32")
						manager.ResolveObject("hosts/"+host+"/NGP_SERVICE/HostProcess");
					else 
						manager.ResolveObject("hosts/"+host+"/APP_HOST.ExecutionManager/HostProcess");
					
					sb.AppendLine("Mode: service");
				}
				catch
				{
					sb.AppendLine("Mode: interactive");
				}

				LicenseService licenseService = (LicenseService)manager.ResolveObject("hosts/"+host+"/LicenseService/Server");
                // Drops the first three characters of the status name before showing it.
                sb.AppendLine(string.Format("Licensing: {0}", licenseService.GetStatus().ToString().Substring(3)));

				hostInfo.Text = sb.ToString();
			}
			catch 
			{
				hostInfo.Text = "offline";
			}

			// These handlers are attached only after the Info text is built; the Refresh button
			// reuses tabPage3_Enter.
			tabPage2.HandleCreated +=new EventHandler(tabPage2_HandleCreated);
			tabPage4.Enter +=new EventHandler(tabPage4_Enter);
			tabPage3.Enter +=new EventHandler(tabPage3_Enter);
			tabPage5.Enter +=new EventHandler(tabPage5_Enter);

			// The file browser is created here but refreshed only when the Files tab is entered.
			_rfpanel = new RemoteFileBrowserPanel("hosts/"+host+"/FileBrowser/Root",manager.RootContainer);
			tabPage4.Controls.Add(_rfpanel);
			_rfpanel.Dock=DockStyle.Fill;
			_rfpanel.EnableOkCancelButtons=false;
		}

		private void tabPage5_Enter(object sender, EventArgs e)
		{
			StringBuilder sb = new StringBuilder();
			try
			{
				LicenseService licenseService = (LicenseService)_manager.ResolveObject("hosts/" + _host + "/LicenseService/Server");
				String hwinfo = licenseService.GetHostInfo().hwinfo;
				THardwareInfo deserializedHwInfo;
				// hwinfo is encoded as UTF-8 bytes so that BoostConfig can deserialize it from a
				// stream. Each entry of its data becomes a Key: Value line, and any error is shown
				// in the box instead.
				using (System.IO.MemoryStream stream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(hwinfo)))
				{
					deserializedHwInfo = BoostConfig.Deserialize<THardwareInfo>(stream);
				}
				foreach (KeyValuePair<string, string> pair in deserializedHwInfo.HardwareInfo.Data)
				{
					sb.AppendLine(string.Format("{0}: {1}", pair.Key, pair.Value));
				}
			}
			catch (Exception ex)
			{
				sb.AppendLine("Can't obtain hardware information: " + ex.Message);
			}
			hardwareInfo.Text = sb.ToString();
		}

		private void tabPage3_Enter(object sender, EventArgs e)
		{
			DoRefreshProcesses();
		}

		private void tabPage4_Enter(object sender, EventArgs e)
		{
			_rfpanel.UpdateView();
		}

		private void tabPage2_HandleCreated(object sender, EventArgs e)
		{
			// Runs once the Events tab's handle exists and passes an empty TypeCode array.
			eventMonitor1.SetChannel(_manager.RootContainer, "hosts/"+_host+"/ExecutionManager/EventSupplier", new omg.org.CORBA.TypeCode[0]);
		}

		private void DoRefreshProcesses()
		{
			DataTable dt = new DataTable();
			// Name is the primary key, so each process context appears at most once.
			dt.PrimaryKey = new DataColumn[] {dt.Columns.Add("Name", typeof(string))};
			dt.Columns.Add("Online", typeof(bool));

			NamingContextExt host = (NamingContextExt)_manager.NamingContext.resolve_str("hosts/"+_host);
			
			omg.org.CosNaming.Binding[] binding;
			BindingIterator bindingIterator = null;
			try 
			{
			// Asking for zero bindings up front makes every binding come through the iterator,
			// which the finally block destroys.
			host.list(0, out binding, out bindingIterator);
			omg.org.CosNaming.Binding b;
			while (bindingIterator.next_one(out b))
			{
					// Only sub-contexts are checked; one without a HostProcess entry, or one that
					// fails to resolve, is skipped by the empty catch.
					if (b.binding_type == BindingType.ncontext)
					{
						NamingContextExt obj = (NamingContextExt)host.resolve(b.binding_name);
						try 
						{
							object hp = obj.resolve_str("HostProcess");
							string key = CorbaHelpers.CosNameToString(b.binding_name);
							// Online is the negation of the ORB's non_existent check on the
							// HostProcess object.
							dt.Rows.Add(new object[]{key, !OrbServices.GetSingleton().non_existent(hp)});
						}
						catch 
						{
                        }
					}
				}
			}
			finally
			{
				bindingIterator.destroy();
			}
			// Each refresh replaces the grid's data source with a new table.
			processesDataGrid.DataSource = dt;

        }

        private void shutdownProcess_Click(object sender, EventArgs e)
        {
            // Confirmation comes first and defaults to No; the selection is checked only after the
            // user confirms.
            if (MessageBox.Show(this, "Do you really want to shut down this NGP process?", "Shutdown process", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;

            if (processesDataGrid.SelectedRows.Count == 0)
                return;

            DataGridViewCell a = processesDataGrid.SelectedRows[0].Cells["Name"];
            // The selected row's Name is the process context name, so this builds the same
            // HostProcess path that DoRefreshProcesses resolved.
            string p = string.Format("hosts/{0}/{1}/HostProcess", _host, a.Value);
            garvito.ru.Lifecycle.HostProcess hostProcess = (garvito.ru.Lifecycle.HostProcess)_manager.ResolveObject(p);
            hostProcess.Shutdown();
        }
   }
}
