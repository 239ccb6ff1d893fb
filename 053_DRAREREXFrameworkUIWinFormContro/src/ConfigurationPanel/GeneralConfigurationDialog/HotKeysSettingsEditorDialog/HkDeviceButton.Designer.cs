namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.HotKeysSettingsEditorDialog
{
    partial class HkDeviceButton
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
            this.firstLayoutPanel = new NonFlickerTableLayoutPanel();
            this.deleteDeviceButton = new DRAREREX.Framework.UI.WinFormControls.Button.CustomFontsButton();
            this.deviceNameLabel = new System.Windows.Forms.Label();
            this.firstLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // firstLayoutPanel
            // 
            this.firstLayoutPanel.ColumnCount = 2;
            this.firstLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.firstLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.firstLayoutPanel.Controls.Add(this.deleteDeviceButton, 1, 0);
            this.firstLayoutPanel.Controls.Add(this.deviceNameLabel, 0, 0);
            this.firstLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.firstLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.firstLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.firstLayoutPanel.Name = "firstLayoutPanel";
            this.firstLayoutPanel.RowCount = 1;
            this.firstLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.firstLayoutPanel.Size = new System.Drawing.Size(231, 25);
            this.firstLayoutPanel.TabIndex = 0;
            // 
            // deleteDeviceButton
            // 
            this.deleteDeviceButton.BackColor = System.Drawing.Color.Transparent;
            this.deleteDeviceButton.Description = "";
            this.deleteDeviceButton.DescriptionAlignment = System.Drawing.StringAlignment.Center;
            this.deleteDeviceButton.DescriptionFont = new System.Drawing.Font("Arial", 10F);
            this.deleteDeviceButton.DescriptionForeColor = System.Drawing.SystemColors.ControlText;
            this.deleteDeviceButton.DescriptionPadding = new System.Windows.Forms.Padding(0);
            this.deleteDeviceButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.deleteDeviceButton.FlatAppearance.BorderSize = 0;
            this.deleteDeviceButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.deleteDeviceButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.deleteDeviceButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.deleteDeviceButton.Location = new System.Drawing.Point(206, 0);
            this.deleteDeviceButton.Margin = new System.Windows.Forms.Padding(0);
            this.deleteDeviceButton.Name = "deleteDeviceButton";
            this.deleteDeviceButton.Size = new System.Drawing.Size(25, 25);
            this.deleteDeviceButton.TabIndex = 1;
            this.deleteDeviceButton.Title = "";
            this.deleteDeviceButton.TitleAlignment = System.Drawing.StringAlignment.Center;
            this.deleteDeviceButton.TitleFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.deleteDeviceButton.TitleForeColor = System.Drawing.SystemColors.ControlText;
            this.deleteDeviceButton.TitlePadding = new System.Windows.Forms.Padding(0);
            this.deleteDeviceButton.UseVisualStyleBackColor = false;
            // 
            // deviceNameLabel
            // 
            this.deviceNameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.deviceNameLabel.Location = new System.Drawing.Point(0, 0);
            this.deviceNameLabel.Margin = new System.Windows.Forms.Padding(0);
            this.deviceNameLabel.Name = "deviceNameLabel";
            this.deviceNameLabel.Size = new System.Drawing.Size(206, 25);
            this.deviceNameLabel.TabIndex = 2;
            this.deviceNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // HkDeviceButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.firstLayoutPanel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "HkDeviceButton";
            this.Size = new System.Drawing.Size(210, 25);
            this.firstLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private NonFlickerTableLayoutPanel firstLayoutPanel;
        private DRAREREX.Framework.UI.WinFormControls.Button.CustomFontsButton deleteDeviceButton;
        private System.Windows.Forms.Label deviceNameLabel;
    }
}
