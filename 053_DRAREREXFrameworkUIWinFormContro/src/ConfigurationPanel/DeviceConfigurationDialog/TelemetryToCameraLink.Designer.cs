using System.ComponentModel;
using System.Windows.Forms;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.WinFormControls.DataGridViewControls;
using DRAREREX.Framework.UI.WinFormControls.Pickers;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog
{
    partial class TelemetryToCameraLink
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private GroupBoxWithHeader _groupBox;
        private Label _labelDescription;
        private NblComponentPicker<garvito.ngp.BusinessLayer.ICamera> _cameraPicker;
        private DataGridView _dataGridView;
        private DataGridViewTextBoxColumn _columnName;
        private ButtonStyleImageColumn _columnRemove;
        private BindingSource? _linkedCameraSource;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _groupBox = new GroupBoxWithHeader();
            _labelDescription = new Label();
            _dataGridView = new DataGridView();
            _columnName = new DataGridViewTextBoxColumn();
            _columnRemove = new ButtonStyleImageColumn();
            _cameraPicker = new NblComponentPicker<garvito.ngp.BusinessLayer.ICamera>();
            _groupBox.InnerPanel.SuspendLayout();
            ((ISupportInitialize)(_dataGridView)).BeginInit();
            SuspendLayout();
            // 
            // _labelDescription
            // 
            _labelDescription.Dock = DockStyle.Top;
            _labelDescription.AutoSize = true;
            _labelDescription.Name = "_labelDescription";
            _labelDescription.Padding = new Padding(0, 0, 0, 5);
            _labelDescription.Size = new System.Drawing.Size(35, 13);
            _labelDescription.TabIndex = 2;
            _labelDescription.Text = "label1";
            // 
            // _cameraPicker
            // 
            _cameraPicker.AddNotSelectedItem = false;
            _cameraPicker.Dock = DockStyle.Top;
            _cameraPicker.Name = "_cameraPicker";
            _cameraPicker.TabIndex = 1;
            // 
            // _dataGridView
            // 
            _dataGridView.ColumnHeadersVisible = false;
            _dataGridView.Dock = DockStyle.Top;
            _dataGridView.AutoGenerateColumns = false;
            _dataGridView.AllowUserToAddRows = false;
            _dataGridView.AllowUserToDeleteRows = false;
            _dataGridView.AllowUserToResizeColumns = false;
            _dataGridView.AllowUserToResizeRows = false;
            _dataGridView.BorderStyle = BorderStyle.None;
            _dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _dataGridView.Location = new System.Drawing.Point(0, 50);
            _dataGridView.MultiSelect = false;
            _dataGridView.Name = "_dataGridView";
            _dataGridView.RowHeadersVisible = false;
            _dataGridView.Size = new System.Drawing.Size(384, 167);
            _dataGridView.TabIndex = 1;
            _dataGridView.Columns.AddRange(new DataGridViewColumn[]{_columnRemove, _columnName});
            _dataGridView.CellMouseClick += dataGridView_CellMouseClick;
            // 
            // _columnName
            // 
            _columnName.HeaderText = "Camera";
            _columnName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _columnName.MinimumWidth = 6;
            _columnName.Name = "_columnName";
            _columnName.ReadOnly = true;
            _columnName.DataPropertyName = "DisplayName";
            // 
            // _columnRemove
            // 
            _columnRemove.HeaderText = "";
            _columnRemove.Name = "_columnRemove";
            _columnRemove.Width = 24;
            _columnRemove.MinimumWidth = 24;
            // 
            // _groupBox
            // 
            _groupBox.BorderStyle = BorderStyle.FixedSingle;
            _groupBox.Dock = DockStyle.Fill;
            _groupBox.HeaderText = "";
            _groupBox.HeaderTextFont = FontFactory.MakeShortSpaceFont(8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            _groupBox.InnerPanel.Controls.Add(_cameraPicker);
            _groupBox.InnerPanel.Controls.Add(_dataGridView);
            _groupBox.InnerPanel.Controls.Add(_labelDescription);
            _groupBox.InnerPanel.Location = new System.Drawing.Point(0, 0);
            _groupBox.InnerPanel.Padding = new Padding(10);
            _groupBox.InnerPanel.Name = "InnerPanel";
            _groupBox.InnerPanel.Size = new System.Drawing.Size(384, 217);
            _groupBox.InnerPanel.TabIndex = 0;
            _groupBox.Location = new System.Drawing.Point(0, 0);
            _groupBox.Margin = new Padding(0);
            _groupBox.Name = "_groupBox";
            _groupBox.Size = new System.Drawing.Size(385, 218);
            _groupBox.TabIndex = 2;
            _groupBox.TabStop = false;
            //
            // TelemetryToCameraLink
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_groupBox);
            Name = "TelemetryToCameraLink";
            Size = new System.Drawing.Size(385, 300);
            _groupBox.InnerPanel.ResumeLayout(false);
            ((ISupportInitialize)(_dataGridView)).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
