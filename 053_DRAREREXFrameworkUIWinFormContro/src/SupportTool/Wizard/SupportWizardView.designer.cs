namespace DRAREREX.Framework.UI.WinFormControls.SupportTool.Wizard
{
    partial class SupportWizardView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton _cancelButton;
        private DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton _nextButton;
        private DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton _backButton;
        private System.Windows.Forms.Label _bottomLine;
        private System.Windows.Forms.Panel _pageContainer;
		private DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton _finishButton;
		private System.Windows.Forms.Panel _header;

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
            this._cancelButton = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
            this._nextButton = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
            this._backButton = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
            this._bottomLine = new System.Windows.Forms.Label();
            this._pageContainer = new System.Windows.Forms.Panel();
            this._finishButton = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
            this._header = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.Location = new System.Drawing.Point(588, 411);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(92, 23);
            this._cancelButton.TabIndex = 0;
            this._cancelButton.Text = "<Cancel>";
            // 
            // _nextButton
            // 
            this._nextButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._nextButton.Location = new System.Drawing.Point(475, 411);
            this._nextButton.Name = "_nextButton";
            this._nextButton.Size = new System.Drawing.Size(92, 23);
            this._nextButton.TabIndex = 0;
            this._nextButton.Text = "Next";
            // 
            // _backButton
            // 
            this._backButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._backButton.Location = new System.Drawing.Point(377, 411);
            this._backButton.Name = "_backButton";
            this._backButton.Size = new System.Drawing.Size(92, 23);
            this._backButton.TabIndex = 0;
            this._backButton.Text = "<Back>";
            // 
            // _bottomLine
            // 
            this._bottomLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._bottomLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._bottomLine.Location = new System.Drawing.Point(0, 398);
            this._bottomLine.Name = "_bottomLine";
            this._bottomLine.Size = new System.Drawing.Size(698, 2);
            this._bottomLine.TabIndex = 1;
            // 
            // _pageContainer
            // 
            this._pageContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._pageContainer.BackColor = System.Drawing.Color.White;
            this._pageContainer.Location = new System.Drawing.Point(195, 0);
            this._pageContainer.Name = "_pageContainer";
            this._pageContainer.Size = new System.Drawing.Size(499, 399);
            this._pageContainer.TabIndex = 3;
            // 
            // _finishButton
            // 
            this._finishButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._finishButton.Location = new System.Drawing.Point(475, 411);
            this._finishButton.Name = "_finishButton";
            this._finishButton.Size = new System.Drawing.Size(92, 23);
            this._finishButton.TabIndex = 0;
            this._finishButton.Text = "<Finish>";
            // 
            // _header
            // 
            this._header.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this._header.BackgroundImage = global::DRAREREX.Framework.UI.OEM.Properties.OemResources.ToolSplashTall;
            this._header.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this._header.Location = new System.Drawing.Point(0, 0);
            this._header.Margin = new System.Windows.Forms.Padding(0);
            this._header.Name = "_header";
            this._header.Size = new System.Drawing.Size(196, 399);
            this._header.TabIndex = 0;
            // 
            // SupportWizardView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(692, 446);
            this.Controls.Add(this._bottomLine);
            this.Controls.Add(this._backButton);
            this.Controls.Add(this._finishButton);
            this.Controls.Add(this._nextButton);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._pageContainer);
            this.Controls.Add(this._header);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = global::DRAREREX.Framework.UI.OEM.Properties.OemResources.Support;
            this.MaximizeBox = false;
            this.Name = "SupportWizardView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);

		}

		#endregion
	}
}
