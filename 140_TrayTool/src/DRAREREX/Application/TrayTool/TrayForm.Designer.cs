namespace DRAREREX.Application.TrayTool
{
	partial class TrayForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._trayIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this._trayMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuRunConfigurator = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuRunClient = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuLSActivate = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuCollectLogs = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuBackupRestore = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuSelfDiagnosticService = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuSrvStart = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuSrvStop = new System.Windows.Forms.ToolStripMenuItem();
			this._trayMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// _trayIcon
			// 
			this._trayIcon.ContextMenuStrip = this._trayMenu;
			this._trayIcon.Visible = true;
			this._trayIcon.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trayIcon_MouseUp);
			// 
			// _trayMenu
			// 
			this._trayMenu.Name = "contextMenuStrip1";
			this._trayMenu.Size = new System.Drawing.Size(181, 148);
			// 
			// toolStripMenuRunConfigurator
			//
			this.toolStripMenuRunConfigurator.Name = "toolStripMenuRunConfigurator";
			this.toolStripMenuRunConfigurator.Size = new System.Drawing.Size(180, 22);
			this.toolStripMenuRunConfigurator.Click += new System.EventHandler(this.toolStripMenuRunConfigurator_Click);
			// 
			// toolStripMenuRunClient
			// 
			this.toolStripMenuRunClient.Name = "toolStripMenuRunClient";
			this.toolStripMenuRunClient.Size = new System.Drawing.Size(180, 22);
			this.toolStripMenuRunClient.Click += new System.EventHandler(this.toolStripMenuRunClient_Click);
			//
			// toolStripMenuSeparator1
			// 
			this.toolStripMenuSeparator1.Name = "toolStripMenuSeparator1";
			this.toolStripMenuSeparator1.Size = new System.Drawing.Size(177, 6);
			//
			// toolStripMenuLSActivate
			// 
			this.toolStripMenuLSActivate.Name = "toolStripMenuLSActivate";
			this.toolStripMenuLSActivate.Size = new System.Drawing.Size(180, 22);
			this.toolStripMenuLSActivate.Click += new System.EventHandler(this.toolStripMenuLSActivate_Click);
			//
			// toolStripMenuCollectLogs
			//
			this.toolStripMenuCollectLogs.Name = "toolStripMenuCollectLogs";
			this.toolStripMenuCollectLogs.Size = new System.Drawing.Size(180, 22);
			this.toolStripMenuCollectLogs.Click += new System.EventHandler(this.toolStripMenuCollectLogs_Click);
			//
			// toolStripMenuBackupRestore
			//
			this.toolStripMenuBackupRestore.Name = "toolStripMenuBackupRestore";
			this.toolStripMenuBackupRestore.Size = new System.Drawing.Size(180, 22);
			this.toolStripMenuBackupRestore.Click += new System.EventHandler(this.toolStripMenuBackupRestore_Click);
			//
			// toolStripMenuSeparator2
			// 
			this.toolStripMenuSeparator2.Name = "toolStripMenuSeparator2";
			this.toolStripMenuSeparator2.Size = new System.Drawing.Size(177, 6);
			// 
			// toolStripMenuSelfDiagnosticService
			// 
			this.toolStripMenuSelfDiagnosticService.Name = "toolStripMenuSelfDiagnosticService";
			this.toolStripMenuSelfDiagnosticService.Size = new System.Drawing.Size(180, 22);
			this.toolStripMenuSelfDiagnosticService.Click += new System.EventHandler(this.toolStripMenuSelfDiagnosticService_Click);
			//
			// toolStripMenuSeparator3
			// 
			this.toolStripMenuSeparator3.Name = "toolStripMenuSeparator3";
			this.toolStripMenuSeparator3.Size = new System.Drawing.Size(177, 6);
			//
			// toolStripMenuSeparator4
			// 
			this.toolStripMenuSeparator4.Name = "toolStripMenuSeparator4";
			this.toolStripMenuSeparator4.Size = new System.Drawing.Size(177, 6);
			//
			// toolStripMenuSrvStart
			// 
			this.toolStripMenuSrvStart.Name = "toolStripMenuSrvStart";
			this.toolStripMenuSrvStart.Size = new System.Drawing.Size(180, 22);
			this.toolStripMenuSrvStart.Click += new System.EventHandler(this.toolStripMenuSrvStart_Click);
			// 
			// toolStripMenuSrvStop
			// 
			this.toolStripMenuSrvStop.Name = "toolStripMenuSrvStop";
			this.toolStripMenuSrvStop.Size = new System.Drawing.Size(180, 22);
			this.toolStripMenuSrvStop.Click += new System.EventHandler(this.toolStripMenuSrvStop_Click);
			// 
			// TrayForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(250, 64);
			this.Name = "TrayForm";
			this.Text = "TrayForm";
			this.Shown += new System.EventHandler(this.trayForm_Shown);
			this._trayMenu.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.NotifyIcon _trayIcon;
		private System.Windows.Forms.ContextMenuStrip _trayMenu;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuRunConfigurator;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuRunClient;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuSelfDiagnosticService;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuLSActivate;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuCollectLogs;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuBackupRestore;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuSrvStart;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuSrvStop;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuSeparator1;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuSeparator2;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuSeparator3;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuSeparator4;

		#endregion
	}
}
