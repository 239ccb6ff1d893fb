/*
 * Shows a closing message whose texts and layout come from the form's resources and
 * Program.FormLocalizer, with the title colored from the current theme style.
 */
#region

using System;
using System.ComponentModel;
using System.Windows.Forms;
using Setup.Helpers;

#endregion

namespace Setup.Dialogs
{
    public class RemoveFinished : Form
    {
        private IContainer components;
        private Label DescriptionText;
        private Label TitleText;
        private Button OkBtn;
        private Panel panel1;

        public RemoveFinished()
        {
            InitializeComponent();
            
            Program.FormLocalizer.LocalizeForm(this);
            updateAppearance();
        }

        private void updateAppearance()
        {
            Setup.Theme.IStyle style = Setup.Theme.StyleFactory.GetStyle();

            TitleText.ForeColor = style.TitleForeColor;

        }
        
        /// <summary>
        /// The form has no control box, so this button, also the accept button for Enter, is its
        /// only way out, and it ends the application.
        /// </summary>
        private void OkBtn_Click(object sender, EventArgs e)
        {
            Application.Exit();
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RemoveFinished));
            this.DescriptionText = new Label();
            this.TitleText = new Label();
            this.OkBtn = new Button();
            this.panel1 = new Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // DescriptionText
            // 
            this.DescriptionText.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.DescriptionText, "DescriptionText");
            this.DescriptionText.Name = "DescriptionText";
            // 
            // TitleText
            // 
            resources.ApplyResources(this.TitleText, "TitleText");
            this.TitleText.BackColor = System.Drawing.Color.Transparent;
            this.TitleText.Name = "TitleText";
            // 
            // OkBtn
            // 
            resources.ApplyResources(this.OkBtn, "OkBtn");
            this.OkBtn.Name = "OkBtn";
            this.OkBtn.UseVisualStyleBackColor = true;
            this.OkBtn.Click += new EventHandler(this.OkBtn_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.TitleText);
            this.panel1.Name = "panel1";
            // 
            // RemoveFinished
            // 
            this.AcceptButton = this.OkBtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.DescriptionText);
            this.Controls.Add(this.OkBtn);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RemoveFinished";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
