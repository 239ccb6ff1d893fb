using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.WinFormControls.DataGridViewControls;
using DRAREREX.Framework.Utility;
using Action = System.Action;


namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog.Controls
{
    partial class GlobalTrackerControl
    {
        private readonly Dictionary<DataGridViewColumn, int> _initialColumnOrder;
        
        #region Generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._mainTableLayoutPanel = new NonFlickerTableLayoutPanel();
            this._rightTableLayoutPanel = new NonFlickerTableLayoutPanel();
            this._detectorsSelectorLabel = new Label();
            this._separator = new Panel();
            this._selectedMapsGridView = new DataGridViewWithCustomScrollBar();
            this._editColumn = new DataGridViewImageColumn();
            this._mapColumn = new DataGridViewTextBoxColumn();
            this._cameraColumn = new DataGridViewTextBoxColumn();
            this._addColumn = new DataGridViewCheckBoxColumn();
            this._detectorColumn = new DataGridViewTextBoxColumn();
            this._statusColumn = new DataGridViewTextBoxColumn();
            
            this._rightTableLayoutPanel.SuspendLayout();
            this._mainTableLayoutPanel.SuspendLayout();
            this._selectedMapsGridView.SuspendLayout();
            this.SuspendLayout();
      
            // _selectedMapsGridView
            this._selectedMapsGridView.Dock = DockStyle.Fill;
            this._selectedMapsGridView.EnableHeadersVisualStyles = false;
            this._selectedMapsGridView.AllowUserToAddRows = false;
            this._selectedMapsGridView.AllowUserToOrderColumns = true;
            this._selectedMapsGridView.AllowUserToResizeRows = false;
            this._selectedMapsGridView.ReadOnly = false;
            this._selectedMapsGridView.RowHeadersVisible = false;
            this._selectedMapsGridView.GridColor = Color.White;

            this._selectedMapsGridView.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this._selectedMapsGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this._selectedMapsGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this._selectedMapsGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this._selectedMapsGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this._selectedMapsGridView.Columns.AddRange(new DataGridViewColumn[] {
                this._editColumn,
                this._addColumn,
                this._mapColumn,
                this._cameraColumn,
                this._detectorColumn,
                this._statusColumn});
            this._selectedMapsGridView.BorderStyle = BorderStyle.None;
            this._selectedMapsGridView.Margin = new Padding(0);
            this._selectedMapsGridView.Name = "_selectedMapsGridView";
            
            // _addColumn
            this._addColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            this._addColumn.MinimumWidth = 20;
            this._addColumn.ReadOnly = false;
            this._addColumn.Frozen = true;
            this._addColumn.SortMode = DataGridViewColumnSortMode.Automatic;

            // _editColumn
            this._editColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this._editColumn.MinimumWidth = 20;
            this._editColumn.Frozen = true;
            this._editColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            this._editColumn.DefaultCellStyle.NullValue = null;

            // _separator
            this._separator.Dock = DockStyle.Fill;
            this._separator.Padding = new Padding(0);
            this._separator.Margin = new Padding(0);
            this._separator.Name = "_separator";

            // _detectorsSelectorLabel
            this._detectorsSelectorLabel.Dock = DockStyle.Fill;
            this._detectorsSelectorLabel.Margin = new Padding(0);
            this._detectorsSelectorLabel.Padding = new Padding(6, 0, 0, 0);
            this._detectorsSelectorLabel.TextAlign = ContentAlignment.MiddleLeft;
            this._detectorsSelectorLabel.Name = "_detectorsSelectorLabel";

            // _rightTableLayoutPanel
            this._rightTableLayoutPanel.BorderStyle = BorderStyle.FixedSingle;
            this._rightTableLayoutPanel.ColumnCount = 1;
            this._rightTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._rightTableLayoutPanel.RowCount = 3;
            this._rightTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            this._rightTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 1F));
            this._rightTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._rightTableLayoutPanel.Controls.Add(this._detectorsSelectorLabel, 0, 0);
            this._rightTableLayoutPanel.Controls.Add(this._separator, 0, 1);
            this._rightTableLayoutPanel.Controls.Add(this._selectedMapsGridView, 0, 2);
            this._rightTableLayoutPanel.Dock = DockStyle.Fill;
            this._rightTableLayoutPanel.Margin = new Padding(3, 0, 3, 3);
            this._rightTableLayoutPanel.Padding = new Padding(0);
            this._rightTableLayoutPanel.Name = "_rightTableLayoutPanel";

            // PropertiesGroupBox
            this.PropertiesGroupBox.AutoSize = true;
            this.PropertiesGroupBox.Dock = DockStyle.Fill;
            this.PropertiesGroupBox.Margin = new Padding(3, 0, 3, 3);
            this.PropertiesGroupBox.Padding = new Padding(0);

            // _mainTableLayoutPanel
            this._mainTableLayoutPanel.BorderStyle = BorderStyle.None;
            this._mainTableLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.None;
            this._mainTableLayoutPanel.ColumnCount = 2;
            this._mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
            this._mainTableLayoutPanel.RowCount = 1;
            this._mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._mainTableLayoutPanel.Controls.Add(this.PropertiesGroupBox, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this._rightTableLayoutPanel, 1, 0);
            this._mainTableLayoutPanel.Dock = DockStyle.Fill;
            this._mainTableLayoutPanel.Margin = new Padding(0);
            this._mainTableLayoutPanel.Padding = new Padding(0);
            this._mainTableLayoutPanel.BackColor = Color.Transparent;
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";

            // GlobalTrackerControl
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.Name = "GlobalTrackerControl";
            this._selectedMapsGridView.ResumeLayout(false);
            this._rightTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Generated members
        private TableLayoutPanel _mainTableLayoutPanel;
        private TableLayoutPanel _rightTableLayoutPanel;
        private Panel _separator;
        private DataGridViewWithCustomScrollBar _selectedMapsGridView;
        private Label _detectorsSelectorLabel;
        private DataGridViewCheckBoxColumn _addColumn;
        private DataGridViewImageColumn _editColumn;
        private DataGridViewTextBoxColumn _mapColumn;
        private DataGridViewTextBoxColumn _cameraColumn;
        private DataGridViewTextBoxColumn _detectorColumn;
        private DataGridViewTextBoxColumn _statusColumn;

        #endregion
    }
}
