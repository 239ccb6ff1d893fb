/*
 * Borderless window shown during log-off. It shows a centred, localized text label over a fixed
 * background image, and the window size is pinned to that image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM.Properties;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.Properties;

namespace DRAREREX.Framework.UI.WinFormControls {
    public class LogoffForm : Form {
        private System.ComponentModel.IContainer components;
        private Label label1;

        public LogoffForm() {
			InitializeComponent();
            this.DoubleBuffered = true;
            this.AllowTransparency = false;
            // The window title comes from an OS-specific string, while the label uses the standard
            // resource string.
            this.Text = LocalizationManager.GetOsSpecificString("LogoffForm_TitleLabel");
            this.label1.Text = StringResources.LogoffForm_TitleLabel;
            this.BackgroundImage = Resources.LogoffWindow; // 400x47
            this.AutoSize = false;
            this.SizeChanged += new EventHandler(LogoffForm_SizeChanging);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
            // Removes the label from the form before the base closing logic runs.
            Controls.Clear();
            base.OnClosing(e);
        }

        private void LogoffForm_SizeChanging(object o, EventArgs e) {
            // Snaps any resize back to the image size. Setting Size raises SizeChanged again, but
            // then the sizes match and nothing more happens. With the 400x47 image, a resize to
            // 500x60 goes straight back to 400x47.
            if (this.Size != this.BackgroundImage.Size) {
                this.Size = this.BackgroundImage.Size;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogoffForm));
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Dock = DockStyle.Fill;
            this.label1.Font = FontFactory.MakeShortSpaceFont(10, FontStyle.Regular, GraphicsUnit.Pixel);
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(400, 47);
            this.label1.Padding = new Padding(0, 0, 0, 2);
            this.label1.TabIndex = 10;
            this.label1.Text = "label1";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LogoffForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(241)))), ((int)(((byte)(242)))));
            this.ClientSize = new System.Drawing.Size(400, 47);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = OemResources.ConfiguratorAppIcon;
            this.Name = "LogoffForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "(LogoffForm)";
            this.ResumeLayout(false);
		}
        #endregion
	}
}
