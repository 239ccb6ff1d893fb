namespace Setup.Dialogs
{
    partial class ChooseLanguage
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseLanguage));
            this.LanguageComboBox = new System.Windows.Forms.ComboBox();
            this.InstallBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.DescriptionText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // LanguageComboBox
            // 
            resources.ApplyResources(this.LanguageComboBox, "LanguageComboBox");
            this.LanguageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LanguageComboBox.FormattingEnabled = true;
            this.LanguageComboBox.Name = "LanguageComboBox";
            // 
            // InstallBtn
            // 
            resources.ApplyResources(this.InstallBtn, "InstallBtn");
            this.InstallBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.InstallBtn.Name = "InstallBtn";
            this.InstallBtn.UseVisualStyleBackColor = true;
            this.InstallBtn.Click += new System.EventHandler(this.InstallBtn_Click);
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // DescriptionText
            // 
            resources.ApplyResources(this.DescriptionText, "DescriptionText");
            this.DescriptionText.Name = "DescriptionText";
            // 
            // ChooseLanguage
            // 
            this.AcceptButton = this.InstallBtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.DescriptionText);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.InstallBtn);
            this.Controls.Add(this.LanguageComboBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChooseLanguage";
            this.Activated += new System.EventHandler(this.ChooseLanguage_Activated);
            this.Load += new System.EventHandler(this.ChooseLanguage_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ComboBox LanguageComboBox;
        private System.Windows.Forms.Button InstallBtn;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Label DescriptionText;
    }
}
