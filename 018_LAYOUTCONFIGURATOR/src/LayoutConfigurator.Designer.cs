using System;
using System.Collections.Generic;
using ConfiguratorInterface;
using System.Xml.Serialization;
using garvito.ru.InfraServer;
using garvito.ngp.Common;

namespace LAYOUT_CONFIGURATOR {
	partial class LayoutConfigurator {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			this.dataGridView = new System.Windows.Forms.DataGridView();
			this.CheckedStatus = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.ObjectName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.buttonLayoutConfigure = new System.Windows.Forms.Button();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.buttonView = new System.Windows.Forms.Button();
			this.comboUsers = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			this.statusStrip.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataGridView
			// 
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToDeleteRows = false;
			this.dataGridView.AllowUserToOrderColumns = true;
			this.dataGridView.AllowUserToResizeColumns = false;
			this.dataGridView.AllowUserToResizeRows = false;
			this.dataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.ColumnHeadersVisible = false;
			this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.CheckedStatus,
            this.ObjectName});
			this.tableLayoutPanel1.SetColumnSpan(this.dataGridView, 3);
			this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridView.Location = new System.Drawing.Point(3, 3);
			this.dataGridView.MultiSelect = false;
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.RowHeadersVisible = false;
			this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dataGridView.Size = new System.Drawing.Size(335, 369);
			this.dataGridView.TabIndex = 1;
			this.dataGridView.CurrentCellDirtyStateChanged += new System.EventHandler(this.OnDirtyChanged);
			// 
			// CheckedStatus
			// 
			this.CheckedStatus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCellsExceptHeader;
			this.CheckedStatus.HeaderText = "";
			this.CheckedStatus.Name = "CheckedStatus";
			this.CheckedStatus.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.CheckedStatus.Width = 5;
			// 
			// ObjectName
			// 
			this.ObjectName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.ObjectName.HeaderText = "User Object";
			this.ObjectName.Name = "ObjectName";
			this.ObjectName.ReadOnly = true;
			this.ObjectName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// statusStrip
			// 
			this.statusStrip.AllowMerge = false;
			this.statusStrip.AutoSize = false;
			this.tableLayoutPanel1.SetColumnSpan(this.statusStrip, 3);
			this.statusStrip.Dock = System.Windows.Forms.DockStyle.Fill;
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
			this.statusStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.statusStrip.Location = new System.Drawing.Point(0, 404);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Size = new System.Drawing.Size(341, 23);
			this.statusStrip.SizingGrip = false;
			this.statusStrip.Stretch = false;
			this.statusStrip.TabIndex = 16;
			// 
			// statusLabel
			// 
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new System.Drawing.Size(0, 18);
			// 
			// buttonLayoutConfigure
			// 
			this.buttonLayoutConfigure.Location = new System.Drawing.Point(3, 378);
			this.buttonLayoutConfigure.Name = "buttonLayoutConfigure";
			this.buttonLayoutConfigure.Size = new System.Drawing.Size(60, 23);
			this.buttonLayoutConfigure.TabIndex = 17;
			this.buttonLayoutConfigure.Text = "Configure";
			this.buttonLayoutConfigure.UseVisualStyleBackColor = true;
			this.buttonLayoutConfigure.Click += new System.EventHandler(this.OnShowUI);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.ColumnCount = 3;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.dataGridView, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.statusStrip, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.buttonLayoutConfigure, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.buttonView, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.comboUsers, 2, 1);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 3;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(341, 427);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// buttonView
			// 
			this.buttonView.Location = new System.Drawing.Point(155, 378);
			this.buttonView.Margin = new System.Windows.Forms.Padding(3, 3, 1, 3);
			this.buttonView.Name = "buttonView";
			this.buttonView.Size = new System.Drawing.Size(60, 23);
			this.buttonView.TabIndex = 18;
			this.buttonView.Text = "View As:";
			this.buttonView.UseVisualStyleBackColor = true;
			this.buttonView.Click += new System.EventHandler(this.buttonView_Click);
			// 
			// comboUsers
			// 
			this.comboUsers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboUsers.FormattingEnabled = true;
			this.comboUsers.Location = new System.Drawing.Point(217, 378);
			this.comboUsers.Margin = new System.Windows.Forms.Padding(1, 3, 3, 3);
			this.comboUsers.Name = "comboUsers";
			this.comboUsers.Size = new System.Drawing.Size(121, 21);
			this.comboUsers.TabIndex = 19;
			// 
			// LayoutConfigurator
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "LayoutConfigurator";
			this.Size = new System.Drawing.Size(341, 427);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private static XmlSerializer xml = new XmlSerializer(typeof(LayoutConfig));
        private static XmlSerializer xmlUser = new XmlSerializer(typeof(LayoutUserConfig));
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.Button buttonLayoutConfigure;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn CheckedStatus;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.DataGridViewTextBoxColumn ObjectName;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.Button buttonView;
        private System.Windows.Forms.ComboBox comboUsers;


	}
}
