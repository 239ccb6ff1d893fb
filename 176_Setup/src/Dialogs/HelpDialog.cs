/*
 * Shows help text in a read-only, borderless rich text box in a fixed-width font, with its
 * properties applied from the form's resources.
 */
#region

using System.ComponentModel;
using System.Windows.Forms;
using Setup.Helpers;

#endregion

namespace Setup.Dialogs
{
    public class HelpDialog : Form
    {
        private IContainer components;
        private RichTextBox HelpTextBox;

        public HelpDialog()
        {
            InitializeComponent();
            Program.FormLocalizer.LocalizeForm(this);
        }

        /// <summary>
        /// Closing this window exits the whole application, not just the dialog.
        /// </summary>
        private void HelpDialog_FormClosed(object sender, FormClosedEventArgs e)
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HelpDialog));
            this.HelpTextBox = new RichTextBox();
            this.SuspendLayout();
            // 
            // HelpTextBox
            // 
            this.HelpTextBox.BackColor = System.Drawing.SystemColors.Menu;
            this.HelpTextBox.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.HelpTextBox, "HelpTextBox");
            this.HelpTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.HelpTextBox.Name = "HelpTextBox";
            this.HelpTextBox.ReadOnly = true;
            this.HelpTextBox.Font = new System.Drawing.Font("Courier New", 9F);
            // 
            // HelpDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.HelpTextBox);
            this.Name = "HelpDialog";
            this.FormClosed += new FormClosedEventHandler(this.HelpDialog_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
