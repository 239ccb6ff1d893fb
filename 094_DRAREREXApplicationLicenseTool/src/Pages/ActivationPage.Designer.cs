namespace DRAREREX.Application.LicenseTool.Pages
{
    using System.Windows.Forms;

    public partial class ActivationPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private RadioButton _onlineActivation;
        private RadioButton _offlineActivation;
        private Button _browseRequestPath;
        private TextBox _requestPath;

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._onlineActivation = new RadioButton();
            this._offlineActivation = new RadioButton();
            this._browseRequestPath = new Button();
            this._requestPath = new TextBox();
            this.SuspendLayout();
            // 
            // _onlineActivation
            // 
            this._onlineActivation.AutoSize = true;
            this._onlineActivation.Location = new System.Drawing.Point(37, 22);
            this._onlineActivation.Name = "_onlineActivation";
            this._onlineActivation.Size = new System.Drawing.Size(110, 17);
            this._onlineActivation.TabIndex = 0;
            this._onlineActivation.TabStop = true;
            this._onlineActivation.Text = "Online activation";
            this._onlineActivation.UseVisualStyleBackColor = true;
            // 
            // _offlineActivation
            // 
            this._offlineActivation.AutoSize = true;
            this._offlineActivation.Location = new System.Drawing.Point(37, 51);
            this._offlineActivation.Name = "_offlineActivation";
            this._offlineActivation.Size = new System.Drawing.Size(110, 17);
            this._offlineActivation.TabIndex = 1;
            this._offlineActivation.TabStop = true;
            this._offlineActivation.Text = "Offline activation";
            this._offlineActivation.UseVisualStyleBackColor = true;
            // 
            // _requestPath
            // 
            this._requestPath.Location = new System.Drawing.Point(54, 74);
            this._requestPath.Name = "_requestPath";
            this._requestPath.ReadOnly = true;
            this._requestPath.Size = new System.Drawing.Size(292, 20);
            this._requestPath.TabIndex = 2;
            // 
            // _browseRequestPath
            // 
            this._browseRequestPath.Location = new System.Drawing.Point(352, 72);
            this._browseRequestPath.Name = "_browseRequestPath";
            this._browseRequestPath.Size = new System.Drawing.Size(110, 23);
            this._browseRequestPath.TabIndex = 3;
            this._browseRequestPath.Text = "Browse";
            this._browseRequestPath.UseVisualStyleBackColor = true;
            this._browseRequestPath.Click += new System.EventHandler(this.browseRequestPath_Click);
            // 
            // ActivationPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._browseRequestPath);
            this.Controls.Add(this._requestPath);
            this.Controls.Add(this._offlineActivation);
            this.Controls.Add(this._onlineActivation);
            this.Name = "ActivationPage";
            this.Size = new System.Drawing.Size(476, 122);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
