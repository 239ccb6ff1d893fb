namespace Setup.Dialogs
{
    partial class ExitDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent(bool isDetailed = false)
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExitDialog));
            this.YesBtn = new System.Windows.Forms.Button();
            this.NoBtn = new System.Windows.Forms.Button();
            this.ExitQueryLabel = new System.Windows.Forms.Label();
            this.AdditionalMessageLabel = new System.Windows.Forms.Label();
            this.ContInstalLabel = new System.Windows.Forms.Label();
            this.AdditionalMessageLabel.Visible = this.ContInstalLabel.Visible = isDetailed;
            this.ExitQueryLabel.Visible = !isDetailed;
            this.SuspendLayout();
            // 
            // YesBtn
            // 
            resources.ApplyResources(this.YesBtn, "YesBtn");
            this.YesBtn.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.YesBtn.Name = "YesBtn";
            this.YesBtn.UseVisualStyleBackColor = true;
            this.YesBtn.Click += new System.EventHandler(this.YesBtn_Click);
            // 
            // NoBtn
            // 
            resources.ApplyResources(this.NoBtn, "NoBtn");
            this.NoBtn.DialogResult = System.Windows.Forms.DialogResult.No;
            this.NoBtn.Name = "NoBtn";
            this.NoBtn.UseVisualStyleBackColor = true;
            this.NoBtn.Click += new System.EventHandler(this.NoBtn_Click);
            // 
            // AdditionalMessageLabel
            // 
            resources.ApplyResources(this.AdditionalMessageLabel, "AdditionalMessageLabel");
            this.AdditionalMessageLabel.Name = "AdditionalMessageLabel";
            // 
            // ContInstalLabel
            // 
            resources.ApplyResources(this.ContInstalLabel, "ContInstalLabel");
            this.ContInstalLabel.Name = "ContInstalLabel";
            // 
            // ExitQueryLabel
            // 
            resources.ApplyResources(this.ExitQueryLabel, "ExitQueryLabel");
            this.ExitQueryLabel.Name = "ExitQueryLabel";
            // 
            // ExitDialog
            // 
            this.AcceptButton = this.NoBtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.AdditionalMessageLabel);
            this.Controls.Add(this.ContInstalLabel);
            this.Controls.Add(this.ExitQueryLabel);
            this.Controls.Add(this.NoBtn);
            this.Controls.Add(this.YesBtn);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExitDialog";
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.Button YesBtn;
        public System.Windows.Forms.Button NoBtn;
        public System.Windows.Forms.Label ExitQueryLabel;
        public System.Windows.Forms.Label AdditionalMessageLabel;
        public System.Windows.Forms.Label ContInstalLabel;
    }
}
