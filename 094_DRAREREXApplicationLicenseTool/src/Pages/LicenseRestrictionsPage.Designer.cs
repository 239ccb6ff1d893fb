namespace DRAREREX.Application.LicenseTool.Pages
{
    partial class LicenseRestrictionsPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView _restrictionsDataGridView;
        private System.Windows.Forms.BindingSource _hostRestrictionBindingSource;
        private System.Windows.Forms.DataGridViewCheckBoxColumn _checkBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _serverNameColumn;
        private DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.NumericUpDownColumn _maxAllowedCamerasColumn;
        private DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.NumericUpDownColumn _maxAllowedTextColumn;
        private DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.NumericUpDownColumn _maxAllowedMomentQuestColumn;
        private DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.NumericUpDownColumn _maxAllowedOfflineAnalyticsColumn;
        private DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.NumericUpDownColumn _maxAllowedFaceRealtimeColumn;
        private DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.NumericUpDownColumn _maxAllowedLPRRealtimeColumn;
        private DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.NumericUpDownColumn _maxAllowedNVRColumn;
        private DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.NumericUpDownColumn _maxAllowedNeuroCounterColumn;
        private DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.NumericUpDownColumn _maxAllowedNeuroTrackerColumn;
        private System.Windows.Forms.RadioButton _radioStart;
        private System.Windows.Forms.RadioButton _radioPro;
        private System.Windows.Forms.RadioButton _radioEnterprise;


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
        protected void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._restrictionsDataGridView = new System.Windows.Forms.DataGridView();
            this._checkBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this._serverNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._maxAllowedCamerasColumn = new DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.NumericUpDownColumn();
            this._maxAllowedTextColumn = new DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.NumericUpDownColumn();
            this._maxAllowedMomentQuestColumn = new DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.NumericUpDownColumn();
            this._maxAllowedOfflineAnalyticsColumn = new DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.NumericUpDownColumn();
            this._maxAllowedFaceRealtimeColumn = new DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.NumericUpDownColumn();
            this._maxAllowedLPRRealtimeColumn = new DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.NumericUpDownColumn();
            this._maxAllowedNVRColumn = new DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.NumericUpDownColumn();
            this._maxAllowedNeuroCounterColumn = new DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.NumericUpDownColumn();
            this._maxAllowedNeuroTrackerColumn = new DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.NumericUpDownColumn();
            this._hostRestrictionBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this._radioStart = new System.Windows.Forms.RadioButton();
            this._radioPro = new System.Windows.Forms.RadioButton();
            this._radioEnterprise = new System.Windows.Forms.RadioButton();

            ((System.ComponentModel.ISupportInitialize)(this._restrictionsDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._hostRestrictionBindingSource)).BeginInit();

            this.SuspendLayout();
            // 
            // _restrictionsDataGridView
            // 
            this._restrictionsDataGridView.AutoGenerateColumns = false;
            this._restrictionsDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._restrictionsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._restrictionsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._checkBoxColumn,
            this._serverNameColumn,
            this._maxAllowedCamerasColumn,
            this._maxAllowedNVRColumn,
            this._maxAllowedTextColumn,
            this._maxAllowedMomentQuestColumn,
            this._maxAllowedOfflineAnalyticsColumn,
            this._maxAllowedFaceRealtimeColumn,
            this._maxAllowedLPRRealtimeColumn,
            this._maxAllowedNeuroCounterColumn,
            this._maxAllowedNeuroTrackerColumn});
            this._restrictionsDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._restrictionsDataGridView.Location = new System.Drawing.Point(0, 20);
            this._restrictionsDataGridView.Margin = new System.Windows.Forms.Padding(0);
            this._restrictionsDataGridView.Name = "_restrictionsDataGridView";
            this._restrictionsDataGridView.Size = new System.Drawing.Size(1024, 173);
            this._restrictionsDataGridView.AutoSize = false;
            this._restrictionsDataGridView.TabIndex = 0;

            // 
            // _checkBoxColumn
            // 
            this._checkBoxColumn.DataPropertyName = "State";
            this._checkBoxColumn.FalseValue = "(Will be set at runtime)";
            this._checkBoxColumn.HeaderText = "_checkBoxColumn";
            this._checkBoxColumn.IndeterminateValue = "(Will be set at runtime)";
            this._checkBoxColumn.Name = "_checkBoxColumn";
            this._checkBoxColumn.ThreeState = true;
            this._checkBoxColumn.TrueValue = "(Will be set at runtime)";
            this._checkBoxColumn.Width = 50;
        
            // 
            // _serverNameColumn
            // 
            this._serverNameColumn.DataPropertyName = "HostName";
            this._serverNameColumn.HeaderText = "_serverNameColumn";
            this._serverNameColumn.Name = "_serverNameColumn";
            this._serverNameColumn.ReadOnly = true;
            this._serverNameColumn.Width = 140;
            
            // 
            // _maxAllowedCamerasColumn
            // 
            this._maxAllowedCamerasColumn.DataPropertyName = "CameraCount";
            this._maxAllowedCamerasColumn.HeaderText = "_maxAllowedCamerasColumn";
            this._maxAllowedCamerasColumn.Name = "_maxAllowedCamerasColumn";
            this._maxAllowedCamerasColumn.Width = 120;
            // 
            // _maxAllowedTextColumn
            // 
            this._maxAllowedTextColumn.DataPropertyName = "TextCount";
            this._maxAllowedTextColumn.HeaderText = "_maxAllowedTextColumn";
            this._maxAllowedTextColumn.Name = "_maxAllowedTextColumn";
            this._maxAllowedTextColumn.Width = 120;
            // 
            // _maxAllowedMomentQuestColumn
            // 
            this._maxAllowedMomentQuestColumn.DataPropertyName = "MomentQuestCount";
            this._maxAllowedMomentQuestColumn.HeaderText = "_maxAllowedMomentQuestColumn";
            this._maxAllowedMomentQuestColumn.Name = "_maxAllowedMomentQuestColumn";
            this._maxAllowedMomentQuestColumn.Width = 120;
            // 
            // _maxAllowedOfflineAnalyticsColumn
            // 
            this._maxAllowedOfflineAnalyticsColumn.DataPropertyName = "OfflineAnalyticsCount";
            this._maxAllowedOfflineAnalyticsColumn.HeaderText = "_maxAllowedOfflineAnalyticsColumn";
            this._maxAllowedOfflineAnalyticsColumn.Name = "_maxAllowedOfflineAnalyticsColumn";
            this._maxAllowedOfflineAnalyticsColumn.Width = 120;
            // 
            // _maxAllowedFaceRealtimeColumn
            // 
            this._maxAllowedFaceRealtimeColumn.DataPropertyName = "FaceRealtimeCount";
            this._maxAllowedFaceRealtimeColumn.HeaderText = "_maxAllowedFaceRealtimeColumn";
            this._maxAllowedFaceRealtimeColumn.Name = "_maxAllowedFaceRealtimeColumn";
            this._maxAllowedFaceRealtimeColumn.Width = 120;
            // 
            // _maxAllowedLPRRealtimeColumn
            // 
            this._maxAllowedLPRRealtimeColumn.DataPropertyName = "LPRRealtimeCount";
            this._maxAllowedLPRRealtimeColumn.HeaderText = "_maxAllowedLPRRealtimeColumn";
            this._maxAllowedLPRRealtimeColumn.Name = "_maxAllowedLPRRealtimeColumn";
            this._maxAllowedLPRRealtimeColumn.Width = 120;
            // 
            // _maxAllowedNVRColumn
            // 
            this._maxAllowedNVRColumn.DataPropertyName = "DeviceNVR16Count";
            this._maxAllowedNVRColumn.HeaderText = "_maxAllowedNVRColumn";
            this._maxAllowedNVRColumn.Name = "_maxAllowedNVRColumn";
            this._maxAllowedNVRColumn.Width = 120;
            // 
            // _maxAllowedNeuroCounterColumn
            // 
            this._maxAllowedNeuroCounterColumn.DataPropertyName = "NeuroCounterCount";
            this._maxAllowedNeuroCounterColumn.HeaderText = "_maxAllowedNeuroCounterColumn";
            this._maxAllowedNeuroCounterColumn.Name = "_maxAllowedNeuroCounterColumn";
            this._maxAllowedNeuroCounterColumn.Width = 120;
            //
            // _maxAllowedNeuroTrackerColumn
            // 
            this._maxAllowedNeuroTrackerColumn.DataPropertyName = "NeuroTrackerCount";
            this._maxAllowedNeuroTrackerColumn.HeaderText = "_maxAllowedNeuroTrackerColumn";
            this._maxAllowedNeuroTrackerColumn.Name = "_maxAllowedNeuroTrackerColumn";
            this._maxAllowedNeuroTrackerColumn.Width = 120;

            // 
            // _hostRestrictionBindingSource
            // 
            this._hostRestrictionBindingSource.DataSource = typeof(DRAREREX.Application.LicenseTool.Contracts.IDomainRestriction);
            // 
            // _radioStart
            // 
            this._radioStart.AutoSize = true;
            this._radioStart.Dock = System.Windows.Forms.DockStyle.Top;
            this._radioStart.Name = "_radioStart";
            this._radioStart.Size = new System.Drawing.Size(95, 17);
            this._radioStart.TabIndex = 1;
            this._radioStart.TabStop = true;
            this._radioStart.Text = "Zoobla Start";
            this._radioStart.UseVisualStyleBackColor = true;
            this._radioStart.Padding = new System.Windows.Forms.Padding(3, 3, 0, 0);
            // 
            // _radioPro
            // 
            this._radioPro.AutoSize = true;
            this._radioPro.Dock = System.Windows.Forms.DockStyle.Top;
            this._radioPro.Name = "_radioPro";
            this._radioPro.Size = new System.Drawing.Size(95, 17);
            this._radioPro.TabIndex = 2;
            this._radioPro.TabStop = true;
            this._radioPro.Text = "Zoobla Professional";
            this._radioPro.UseVisualStyleBackColor = true;
            this._radioPro.Padding = new System.Windows.Forms.Padding(3, 3, 0, 0);
            // 
            // _radioEnterprise
            // 
            this._radioEnterprise.AutoSize = true;
            this._radioEnterprise.Dock = System.Windows.Forms.DockStyle.Top;
            this._radioEnterprise.Name = "_radioEnterprise";
            this._radioEnterprise.Size = new System.Drawing.Size(126, 17);
            this._radioEnterprise.TabIndex = 3;
            this._radioEnterprise.TabStop = true;
            this._radioEnterprise.Text = "Zoobla Universe";
            this._radioEnterprise.UseVisualStyleBackColor = true;
            this._radioEnterprise.Padding = new System.Windows.Forms.Padding(3, 3, 0, 10);
            // 
            // LicenseRestrictionsPage
            // 
            this.Controls.Add(this._restrictionsDataGridView);
            this.Controls.Add(this._radioEnterprise);
            this.Controls.Add(this._radioPro);
            this.Controls.Add(this._radioStart);
            this.Name = "LicenseRestrictionsPage";
            this.Size = new System.Drawing.Size(550, 220);
            this.Padding = new System.Windows.Forms.Padding(10, 5, 10, 0);

            ((System.ComponentModel.ISupportInitialize)(this._restrictionsDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._hostRestrictionBindingSource)).EndInit();

            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }

}
