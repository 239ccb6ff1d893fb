namespace DRAREREX.Framework.UI.WinFormControls.LicenseTool
{
    partial class LicenseWizardView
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._cancelButton = new System.Windows.Forms.Button();
            this._nextButton = new System.Windows.Forms.Button();
            this._headerLabel = new System.Windows.Forms.Label();
            this._subHeaderLabel = new System.Windows.Forms.Label();
            this._finishButton = new System.Windows.Forms.Button();
            this._borderPanel = new System.Windows.Forms.Panel();
            this._pageContainer = new System.Windows.Forms.Panel();
            this._header = new System.Windows.Forms.Panel();
            this._currentLicenseTypeLabel = new System.Windows.Forms.Label();
            this._backButton = new DRAREREX.Framework.UI.WinFormControls.Button.SimpleImageButton(BACK_BUTTON_SKIN_ID);
            this._borderPanel.SuspendLayout();
            this._header.SuspendLayout();
            this.SuspendLayout();
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this._cancelButton.Location = new System.Drawing.Point(609, 3);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(12, 19);
            this._cancelButton.TabIndex = 0;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Visible = false;
            // 
            // _nextButton
            // 
            this._nextButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this._nextButton.Location = new System.Drawing.Point(595, 3);
            this._nextButton.Name = "_nextButton";
            this._nextButton.Size = new System.Drawing.Size(13, 19);
            this._nextButton.TabIndex = 0;
            this._nextButton.Text = "ToNextPage";
            this._nextButton.UseVisualStyleBackColor = true;
            this._nextButton.Visible = false;
            // 
            // _headerLabel
            // 
            this._headerLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._headerLabel.AutoEllipsis = true;
            this._headerLabel.BackColor = System.Drawing.Color.Transparent;
            this._headerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._headerLabel.Location = new System.Drawing.Point(120, 5);
            this._headerLabel.Name = "_headerLabel";
            this._headerLabel.Size = new System.Drawing.Size(375, 23);
            this._headerLabel.TabIndex = 4;
            this._headerLabel.Text = "Header";
            // 
            // _subHeaderLabel
            // 
            this._subHeaderLabel.AutoEllipsis = true;
            this._subHeaderLabel.BackColor = System.Drawing.Color.Transparent;
            this._subHeaderLabel.Location = new System.Drawing.Point(123, 32);
            this._subHeaderLabel.Name = "_subHeaderLabel";
            this._subHeaderLabel.Size = new System.Drawing.Size(372, 27);
            this._subHeaderLabel.TabIndex = 5;
            this._subHeaderLabel.Text = "subHeader";
            // 
            // _finishButton
            // 
            this._finishButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this._finishButton.Location = new System.Drawing.Point(580, 3);
            this._finishButton.Name = "_finishButton";
            this._finishButton.Size = new System.Drawing.Size(14, 19);
            this._finishButton.TabIndex = 0;
            this._finishButton.Text = "Finish";
            this._finishButton.Visible = false;
            // 
            // _borderPanel
            // 
            this._borderPanel.AllowDrop = true;
            this._borderPanel.BackColor = System.Drawing.Color.Transparent;
            this._borderPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._borderPanel.Controls.Add(this._pageContainer);
            this._borderPanel.Controls.Add(this._header);
            this._borderPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._borderPanel.Location = new System.Drawing.Point(0, 0);
            this._borderPanel.Margin = new System.Windows.Forms.Padding(0);
            this._borderPanel.Name = "_borderPanel";
            this._borderPanel.Size = new System.Drawing.Size(625, 348);
            this._borderPanel.TabIndex = 0;
            // 
            // _pageContainer
            // 
            this._pageContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pageContainer.Location = new System.Drawing.Point(0, 83);
            this._pageContainer.Name = "_pageContainer";
            this._pageContainer.Size = new System.Drawing.Size(623, 263);
            this._pageContainer.TabIndex = 1;
            // 
            // _header
            // 
            this._header.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this._header.Controls.Add(this._subHeaderLabel);
            this._header.Controls.Add(this._currentLicenseTypeLabel);
            this._header.Controls.Add(this._backButton);
            this._header.Controls.Add(this._nextButton);
            this._header.Controls.Add(this._cancelButton);
            this._header.Controls.Add(this._finishButton);
            this._header.Controls.Add(this._headerLabel);
            this._header.Dock = System.Windows.Forms.DockStyle.Top;
            this._header.Location = new System.Drawing.Point(0, 0);
            this._header.Margin = new System.Windows.Forms.Padding(0);
            this._header.Name = "_header";
            this._header.Size = new System.Drawing.Size(623, 83);
            this._header.TabIndex = 0;
            // 
            // _currentLicenseTypeLabel
            // 
            this._currentLicenseTypeLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this._currentLicenseTypeLabel.Location = new System.Drawing.Point(133, 61);
            this._currentLicenseTypeLabel.Name = "_currentLicenseTypeLabel";
            this._currentLicenseTypeLabel.Size = new System.Drawing.Size(476, 12);
            this._currentLicenseTypeLabel.TabIndex = 7;
            this._currentLicenseTypeLabel.Text = "<Demo mode>";
            this._currentLicenseTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _backButton
            // 
            this._backButton.Location = new System.Drawing.Point(17, 25);
            this._backButton.Name = "_backButton";
            this._backButton.NormalImage = null;
            this._backButton.TabIndex = 6;
            this._backButton.TabStop = false;
            // 
            // LicenseWizardView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(625, 348);
            this.Controls.Add(this._borderPanel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseWizardView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.licenseWizardView_FormClosed);
            this._borderPanel.ResumeLayout(false);
            this._header.ResumeLayout(false);
            this._header.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _nextButton;
        private System.Windows.Forms.Label _headerLabel;
        private System.Windows.Forms.Label _subHeaderLabel;
        private System.Windows.Forms.Button _finishButton;
        private System.Windows.Forms.Panel _borderPanel;
        private System.Windows.Forms.Panel _header;
        private System.Windows.Forms.Panel _pageContainer;
        private DRAREREX.Framework.UI.WinFormControls.Button.SimpleImageButton _backButton;
        private System.Windows.Forms.Label _currentLicenseTypeLabel;
    }
}
