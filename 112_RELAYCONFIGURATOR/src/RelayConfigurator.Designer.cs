using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;

namespace RELAY_CONFIGURATOR
{
	partial class RelayConfigurator
	{
		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный конструктором компонентов

		/// <summary> 
		/// Требуемый метод для поддержки конструктора — не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.relayDataTableBindingSource1 = new System.Windows.Forms.BindingSource(this.components);
			this.relayDataSetBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.relayDataSet = new RELAY_CONFIGURATOR.RelayDataSet();
			this.buttonsGrid = new System.Windows.Forms.DataGridView();
			this.relayDataTableBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.checkColumnDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.uidColumnDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.captionColumnDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.tooltipColumnDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.connectorColumnDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.relayDataTableBindingSource1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.relayDataSetBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.relayDataSet)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonsGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.relayDataTableBindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// relayDataTableBindingSource1
			// 
			this.relayDataTableBindingSource1.DataMember = "relayDataTable";
			this.relayDataTableBindingSource1.DataSource = this.relayDataSetBindingSource;
			// 
			// relayDataSetBindingSource
			// 
			this.relayDataSetBindingSource.DataSource = this.relayDataSet;
			this.relayDataSetBindingSource.Position = 0;
			// 
			// relayDataSet
			// 
			this.relayDataSet.DataSetName = "RelayDataSet";
			this.relayDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
			// 
			// buttonsGrid
			// 
			this.buttonsGrid.AllowUserToAddRows = false;
			this.buttonsGrid.AllowUserToDeleteRows = false;
			this.buttonsGrid.AllowUserToOrderColumns = true;
			this.buttonsGrid.AutoGenerateColumns = false;
			this.buttonsGrid.Columns.AddRange(new DataGridViewColumn[] { this.checkColumnDataGridViewCheckBoxColumn, this.uidColumnDataGridViewTextBoxColumn, this.dataGridViewTextBoxColumn1, this.captionColumnDataGridViewTextBoxColumn, this.tooltipColumnDataGridViewTextBoxColumn, this.connectorColumnDataGridViewTextBoxColumn });
			this.buttonsGrid.DataSource = this.relayDataTableBindingSource1;
			this.buttonsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.buttonsGrid.Location = new System.Drawing.Point(0, 0);
			this.buttonsGrid.MultiSelect = false;
			this.buttonsGrid.Name = "buttonsGrid";
			this.buttonsGrid.RowHeadersVisible = false;
			this.buttonsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.buttonsGrid.Size = new System.Drawing.Size(415, 341);
			this.buttonsGrid.TabIndex = 2;
			this.buttonsGrid.CellValueChanged += buttonsGrid_CellValueChanged;
			this.buttonsGrid.CurrentCellDirtyStateChanged += buttonsGrid_CurrentCellDirtyStateChanged;
			// 
			// relayDataTableBindingSource
			// 
			this.relayDataTableBindingSource.DataMember = "relayDataTable";
			this.relayDataTableBindingSource.DataSource = this.relayDataSet;
			// 
			// checkColumnDataGridViewCheckBoxColumn
			// 
			this.checkColumnDataGridViewCheckBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.checkColumnDataGridViewCheckBoxColumn.DataPropertyName = "checkColumn";
			this.checkColumnDataGridViewCheckBoxColumn.HeaderText = "";
			this.checkColumnDataGridViewCheckBoxColumn.MinimumWidth = 20;
			this.checkColumnDataGridViewCheckBoxColumn.Name = "checkColumnDataGridViewCheckBoxColumn";
			this.checkColumnDataGridViewCheckBoxColumn.Width = 20;
			// 
			// uidColumnDataGridViewTextBoxColumn
			// 
			this.uidColumnDataGridViewTextBoxColumn.DataPropertyName = "uidColumn";
			this.uidColumnDataGridViewTextBoxColumn.HeaderText = "uidColumn";
			this.uidColumnDataGridViewTextBoxColumn.Name = "uidColumnDataGridViewTextBoxColumn";
			this.uidColumnDataGridViewTextBoxColumn.ReadOnly = true;
			this.uidColumnDataGridViewTextBoxColumn.Visible = false;
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.dataGridViewTextBoxColumn1.DataPropertyName = "relayColumn";
			this.dataGridViewTextBoxColumn1.HeaderText = "Relay";
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			this.dataGridViewTextBoxColumn1.ReadOnly = true;
			this.dataGridViewTextBoxColumn1.Width = 59;
			// 
			// captionColumnDataGridViewTextBoxColumn
			// 
			this.captionColumnDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.captionColumnDataGridViewTextBoxColumn.DataPropertyName = "captionColumn";
			this.captionColumnDataGridViewTextBoxColumn.HeaderText = "Caption";
			this.captionColumnDataGridViewTextBoxColumn.Name = "captionColumnDataGridViewTextBoxColumn";
			this.captionColumnDataGridViewTextBoxColumn.Width = 68;
			// 
			// tooltipColumnDataGridViewTextBoxColumn
			// 
			this.tooltipColumnDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.tooltipColumnDataGridViewTextBoxColumn.DataPropertyName = "tooltipColumn";
			this.tooltipColumnDataGridViewTextBoxColumn.HeaderText = "Tooltip";
			this.tooltipColumnDataGridViewTextBoxColumn.Name = "tooltipColumnDataGridViewTextBoxColumn";
			// 
			// connectorColumnDataGridViewTextBoxColumn
			// 
			this.connectorColumnDataGridViewTextBoxColumn.DataPropertyName = "connectorColumn";
			this.connectorColumnDataGridViewTextBoxColumn.HeaderText = "EventSupplier";
			this.connectorColumnDataGridViewTextBoxColumn.Name = "connectorColumnDataGridViewTextBoxColumn";
			this.connectorColumnDataGridViewTextBoxColumn.ReadOnly = true;
			this.connectorColumnDataGridViewTextBoxColumn.Visible = false;
			// 
			// RelayConfigurator
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonsGrid);
			this.Name = "RelayConfigurator";
			this.Size = new System.Drawing.Size(415, 341);
			((System.ComponentModel.ISupportInitialize)(this.relayDataTableBindingSource1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.relayDataSetBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.relayDataSet)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonsGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.relayDataTableBindingSource)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private IContainer components;
		private BindingSource relayDataSetBindingSource;
		private RelayDataSet relayDataSet;
		private BindingSource relayDataTableBindingSource;
		private DataGridViewTextBoxColumn contactColumnDataGridViewTextBoxColumn;
		private BindingSource relayDataTableBindingSource1;
		private DataGridViewTextBoxColumn relayColumnDataGridViewTextBoxColumn;
		private DataGridView buttonsGrid;
		private DataGridViewCheckBoxColumn checkColumnDataGridViewCheckBoxColumn;
		private DataGridViewTextBoxColumn uidColumnDataGridViewTextBoxColumn;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private DataGridViewTextBoxColumn captionColumnDataGridViewTextBoxColumn;
		private DataGridViewTextBoxColumn tooltipColumnDataGridViewTextBoxColumn;
		private DataGridViewTextBoxColumn connectorColumnDataGridViewTextBoxColumn;

	}

}
