namespace DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView.DiskSpaceSlider
{
    partial class DiskSpaceSlider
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
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            this._trackBar = new System.Windows.Forms.TrackBar();
            this._progressBar = new DRAREREX.Framework.UI.WinFormControls.ColorProgressBar.ColorProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this._trackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // _trackBar
            // 
            this._trackBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._trackBar.LargeChange = 0;
            this._trackBar.Location = new System.Drawing.Point(0, 43);
            this._trackBar.Margin = new System.Windows.Forms.Padding(0);
            this._trackBar.Maximum = 100;
            this._trackBar.Name = "_trackBar";
            this._trackBar.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._trackBar.Size = new System.Drawing.Size(295, 45);
            this._trackBar.TabIndex = 0;
            this._trackBar.TickFrequency = 0;
            this._trackBar.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            // 
            // _progressBar
            // 
            this._progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._progressBar.Location = new System.Drawing.Point(13, 6);
            this._progressBar.Margin = new System.Windows.Forms.Padding(6);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Padding = new System.Windows.Forms.Padding(6);
            this._progressBar.Size = new System.Drawing.Size(269, 38);
            this._progressBar.TabIndex = 4;
            // 
            // DiskSpaceSlider
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._progressBar);
            this.Controls.Add(this._trackBar);
            this.Name = "DiskSpaceSlider";
            this.Size = new System.Drawing.Size(295, 88);
            ((System.ComponentModel.ISupportInitialize)(this._trackBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

       #endregion

        private System.Windows.Forms.TrackBar _trackBar;
        private DRAREREX.Framework.UI.WinFormControls.ColorProgressBar.ColorProgressBar _progressBar;
    }
}
