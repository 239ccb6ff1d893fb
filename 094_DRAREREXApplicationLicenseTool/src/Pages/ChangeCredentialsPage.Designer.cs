using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.WinFormControls.ChangeCredentials;

namespace DRAREREX.Application.LicenseTool.Pages
{
    partial class ChangeCredentialsPage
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._ucChangeCredentials = new DRAREREX.Framework.UI.WinFormControls.ChangeCredentials.ChangeCredentialsControl();
            this.SuspendLayout();
            // 
            // _ucChangeCredentials
            // 
            this._ucChangeCredentials.BackColor = System.Drawing.Color.Transparent;
            this._ucChangeCredentials.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ucChangeCredentials.Location = new System.Drawing.Point(0, 0);
            this._ucChangeCredentials.Name = "_ucChangeCredentials";
            this._ucChangeCredentials.Size = new System.Drawing.Size(604, 150);
            this._ucChangeCredentials.TabIndex = 0;
            this._ucChangeCredentials.UsernameChanged += new System.EventHandler(this._ucChangeCredentials_UsernameChanged);
            this._ucChangeCredentials.PasswordOrConfirmChanged += new System.EventHandler(this._ucChangeCredentials_PasswordChanged);
            // 
            // ChangeCredentialsPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._ucChangeCredentials);
            this.Name = "ChangeCredentialsPage";
            this.Size = new System.Drawing.Size(604, 150);
            this.ResumeLayout(false);

        }

        #endregion

        private DRAREREX.Framework.UI.WinFormControls.ChangeCredentials.ChangeCredentialsControl _ucChangeCredentials;
    }
}
