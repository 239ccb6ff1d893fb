using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.UI.WinFormControls.DataGridViewControls;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
    partial class WordColorControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._dataGridView = new System.Windows.Forms.DataGridView();
            this._bottomPanel = new System.Windows.Forms.Panel();
            this._btnRemove = new System.Windows.Forms.Button();
            this._btnAdd = new System.Windows.Forms.Button();
            this._dataGridViewColorColumn = new ColorPickerColumn();
            this._dataGridViewColorBackgroundColumn = new ColorPickerColumn();
            this._dataGridViewColorBackgroundEnabledColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.delete = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.text = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ignore_case = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.IsForFullString = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).BeginInit();
            this._bottomPanel.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _dataGridView
            // 
            this._dataGridView.AllowUserToAddRows = false;
            this._dataGridView.AllowUserToDeleteRows = false;
            this._dataGridView.AllowUserToResizeRows = false;
            this._dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.delete,
            this.text,
            this._dataGridViewColorColumn,
            this._dataGridViewColorBackgroundEnabledColumn,
            this._dataGridViewColorBackgroundColumn,
            this.ignore_case,
            this.IsForFullString});
            this._dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dataGridView.Location = new System.Drawing.Point(0, 0);
            this._dataGridView.Margin = new System.Windows.Forms.Padding(0);
            this._dataGridView.Name = "_dataGridView";
            this._dataGridView.RowHeadersVisible = false;
            this._dataGridView.Size = new System.Drawing.Size(382, 227);
            this._dataGridView.TabIndex = 0;
            // 
            // _bottomPanel
            // 
            this._bottomPanel.Controls.Add(this._btnRemove);
            this._bottomPanel.Controls.Add(this._btnAdd);
            this._bottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._bottomPanel.Location = new System.Drawing.Point(0, 227);
            this._bottomPanel.Margin = new System.Windows.Forms.Padding(0);
            this._bottomPanel.Name = "_bottomPanel";
            this._bottomPanel.Size = new System.Drawing.Size(382, 36);
            this._bottomPanel.TabIndex = 1;
            // 
            // _btnRemove
            // 
            this._btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnRemove.Font = FontFactory.MakeShortSpaceFont(8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._btnRemove.Location = new System.Drawing.Point(353, 7);
            this._btnRemove.Name = "_btnRemove";
            this._btnRemove.Size = new System.Drawing.Size(26, 23);
            this._btnRemove.TabIndex = 3;
            this._btnRemove.Text = "-";
            this._btnRemove.UseVisualStyleBackColor = true;
            this._btnRemove.Click += new System.EventHandler(this._btnRemove_Click);
            // 
            // _btnAdd
            // 
            this._btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnAdd.Font = FontFactory.MakeShortSpaceFont(8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._btnAdd.Location = new System.Drawing.Point(321, 7);
            this._btnAdd.Name = "_btnAdd";
            this._btnAdd.Size = new System.Drawing.Size(26, 23);
            this._btnAdd.TabIndex = 2;
            this._btnAdd.Text = "+";
            this._btnAdd.UseVisualStyleBackColor = true;
            this._btnAdd.Click += new System.EventHandler(this._btnAdd_Click);
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 1;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._dataGridView, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._bottomPanel, 0, 1);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 2;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(382, 263);
            this._tableLayoutPanel.TabIndex = 2;
            // 
            // _dataGridViewColorColumn
            // 
            this._dataGridViewColorColumn.Name = COLOR_FIELD;
            this._dataGridViewColorColumn.DataPropertyName = COLOR_FIELD;
            this._dataGridViewColorColumn.HeaderText = "[Color]";
            // 
            // _dataGridViewColorBackgroundColumn
            // 
            this._dataGridViewColorBackgroundColumn.Name = "ColorBackColor";
            this._dataGridViewColorBackgroundColumn.DataPropertyName = COLOR_BACKCOLOR_FIELD;
            this._dataGridViewColorBackgroundColumn.HeaderText = "[ColorBackColor]";
            // 
            // _dataGridViewColorBackgroundEnabledColumn
            // 
            this._dataGridViewColorBackgroundEnabledColumn.Name = "ColorBackColorEnabled";
            this._dataGridViewColorBackgroundEnabledColumn.DataPropertyName = COLOR_BACKCOLOR_ENABLED_FIELD;
            this._dataGridViewColorBackgroundEnabledColumn.HeaderText = "[ColorBackColorEnabled]";
            this._dataGridViewColorBackgroundEnabledColumn.Width = 60;
            // 
            // delete
            // 
            this.delete.DataPropertyName = DELETE_FIELD;
            this.delete.HeaderText = "[Delete]";
            this.delete.Name = "delete";
            this.delete.Width = 60;
            // 
            // text
            // 
            this.text.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.text.DataPropertyName = TEXT_FIELD;
            this.text.HeaderText = "[Text]";
            this.text.Name = "text";
            // 
            // ignore_case
            // 
            this.ignore_case.DataPropertyName = IGNORE_CASE_FIELD;
            this.ignore_case.HeaderText = "[IsCaseSensitive]";
            this.ignore_case.Name = "ignore_case";
            this.ignore_case.Width = 60;
            // 
            // IsForFullString
            // 
            this.IsForFullString.DataPropertyName = ALL_STRING_FIELD;
            this.IsForFullString.HeaderText = "[IsForFullString]";
            this.IsForFullString.Name = ALL_STRING_FIELD;
            this.IsForFullString.Width = 60;
            // 
            // WordColorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "WordColorControl";
            this.Size = new System.Drawing.Size(382, 263);
            ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).EndInit();
            this._bottomPanel.ResumeLayout(false);
            this._tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView _dataGridView;
        private System.Windows.Forms.Panel _bottomPanel;
        private System.Windows.Forms.Button _btnRemove;
        private System.Windows.Forms.Button _btnAdd;
        private ColorPickerColumn _dataGridViewColorColumn;
        private ColorPickerColumn _dataGridViewColorBackgroundColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn _dataGridViewColorBackgroundEnabledColumn;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.DataGridViewCheckBoxColumn delete;
        private System.Windows.Forms.DataGridViewTextBoxColumn text;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ignore_case;
        private System.Windows.Forms.DataGridViewCheckBoxColumn IsForFullString;
    }
}
