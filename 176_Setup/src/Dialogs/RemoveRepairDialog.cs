using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Setup.Dialogs
{
    /// <summary>
    /// Shown after the language when this version is installed already: repair it or remove it.
    /// </summary>
    public class RemoveRepairDialog : Form
    {
        private IContainer components;
        private Label TitleText;
        private Label TitleDescriptionText;
        private Panel panel1;
        private GroupBox groupBoxActions;
        private RadioButton RepairRBtn;
        private RadioButton RemoveRBtn;
        private Button NextBtn;
        private Button CancelBtn;

        public RemoveRepairDialog()
        {
            InitializeComponent();
            Program.FormLocalizer.LocalizeForm(this);
            updateAppearance();
        }

        private void updateAppearance()
        {
            Setup.Theme.IStyle style = Setup.Theme.StyleFactory.GetStyle();
            TitleText.ForeColor = style.TitleForeColor;
            TitleDescriptionText.ForeColor = style.TitleForeColor;
        }

        /// <summary>
        /// Repair goes on to the component page, which repairs what is checked there. Remove uninstalls the
        /// product behind the wait dialog and ends on RemoveFinished.
        /// </summary>
        private void NextBtn_Click(object sender, EventArgs e)
        {
            Hide();
            if (RepairRBtn.Checked)
            {
                new InstallComponents().Show();
                return;
            }
            Program.InstallationAction = Constants.InstallationAction.Delete;
            Program.InitWorkingTable();
            InstallComponents.ShowWaitDialog(Program.MainWorkingTable.DeleteProductInfo);
            new RemoveFinished().Show();
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            Program.Exit();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RemoveRepairDialog));
            this.TitleText = new Label();
            this.TitleDescriptionText = new Label();
            this.panel1 = new Panel();
            this.groupBoxActions = new GroupBox();
            this.RepairRBtn = new RadioButton();
            this.RemoveRBtn = new RadioButton();
            this.NextBtn = new Button();
            this.CancelBtn = new Button();
            this.panel1.SuspendLayout();
            this.groupBoxActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // TitleText
            // 
            resources.ApplyResources(this.TitleText, "TitleText");
            this.TitleText.BackColor = System.Drawing.Color.Transparent;
            this.TitleText.Name = "TitleText";
            // 
            // TitleDescriptionText
            // 
            this.TitleDescriptionText.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.TitleDescriptionText, "TitleDescriptionText");
            this.TitleDescriptionText.Name = "TitleDescriptionText";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.TitleDescriptionText);
            this.panel1.Controls.Add(this.TitleText);
            this.panel1.Name = "panel1";
            // 
            // RepairRBtn
            // 
            resources.ApplyResources(this.RepairRBtn, "RepairRBtn");
            this.RepairRBtn.Checked = true;
            this.RepairRBtn.Name = "RepairRBtn";
            this.RepairRBtn.TabStop = true;
            this.RepairRBtn.UseVisualStyleBackColor = true;
            // 
            // RemoveRBtn
            // 
            resources.ApplyResources(this.RemoveRBtn, "RemoveRBtn");
            this.RemoveRBtn.Name = "RemoveRBtn";
            this.RemoveRBtn.UseVisualStyleBackColor = true;
            // 
            // groupBoxActions
            // 
            this.groupBoxActions.Controls.Add(this.RemoveRBtn);
            this.groupBoxActions.Controls.Add(this.RepairRBtn);
            resources.ApplyResources(this.groupBoxActions, "groupBoxActions");
            this.groupBoxActions.Name = "groupBoxActions";
            this.groupBoxActions.TabStop = false;
            // 
            // NextBtn
            // 
            resources.ApplyResources(this.NextBtn, "NextBtn");
            this.NextBtn.Name = "NextBtn";
            this.NextBtn.UseVisualStyleBackColor = true;
            this.NextBtn.Click += new EventHandler(this.NextBtn_Click);
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new EventHandler(this.CancelBtn_Click);
            // 
            // RemoveRepairDialog
            // 
            this.AcceptButton = this.NextBtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.groupBoxActions);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.NextBtn);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RemoveRepairDialog";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBoxActions.ResumeLayout(false);
            this.groupBoxActions.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
