namespace DRAREREX.Application.LicenseTool.Pages
{
    using System.Windows.Forms;
    
    public partial class ChooseActivationKeyPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private RadioButton _enterActivationKey;
        private RadioButton _requestActivationKey;
        private Button _openActivationKeyFile;
        private TextBox _activationKeyFilePath;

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
            this._enterActivationKey = new RadioButton();
            this._requestActivationKey = new RadioButton();
            this._openActivationKeyFile = new Button();
            this._activationKeyFilePath = new TextBox();
            this.SuspendLayout();
            // 
            // _enterActivationKey
            // 
            this._enterActivationKey.AutoSize = true;
            this._enterActivationKey.Location = new System.Drawing.Point(37, 22);
            this._enterActivationKey.Name = "_enterActivationKey";
            this._enterActivationKey.Size = new System.Drawing.Size(119, 17);
            this._enterActivationKey.TabIndex = 0;
            this._enterActivationKey.TabStop = true;
            this._enterActivationKey.Text = "Enter activation key";
            this._enterActivationKey.UseVisualStyleBackColor = true;
            // 
            // _requestActivationKey
            // 
            this._requestActivationKey.AutoSize = true;
            this._requestActivationKey.Location = new System.Drawing.Point(37, 71);
            this._requestActivationKey.Name = "_requestActivationKey";
            this._requestActivationKey.Size = new System.Drawing.Size(134, 17);
            this._requestActivationKey.TabIndex = 1;
            this._requestActivationKey.TabStop = true;
            this._requestActivationKey.Text = "Request activation key";
            this._requestActivationKey.UseVisualStyleBackColor = true;
            // 
            // _openActivationKeyFile
            // 
            this._openActivationKeyFile.Location = new System.Drawing.Point(352, 43);
            this._openActivationKeyFile.Name = "_openActivationKeyFile";
            this._openActivationKeyFile.Size = new System.Drawing.Size(110, 23);
            this._openActivationKeyFile.TabIndex = 2;
            this._openActivationKeyFile.Text = "Browse";
            this._openActivationKeyFile.UseVisualStyleBackColor = true;
            this._openActivationKeyFile.Click += new System.EventHandler(this.openActivationKeyFile_Click);
            // 
            // _activationKeyFilePath
            // 
            this._activationKeyFilePath.Location = new System.Drawing.Point(54, 45);
            this._activationKeyFilePath.Name = "_activationKeyFilePath";
            this._activationKeyFilePath.ReadOnly = true;
            this._activationKeyFilePath.Size = new System.Drawing.Size(292, 20);
            this._activationKeyFilePath.TabIndex = 3;
            // 
            // ChooseActivationKeyPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._activationKeyFilePath);
            this.Controls.Add(this._openActivationKeyFile);
            this.Controls.Add(this._requestActivationKey);
            this.Controls.Add(this._enterActivationKey);
            this.Name = "ChooseActivationKeyPage";
            this.Size = new System.Drawing.Size(476, 122);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

    }
}
