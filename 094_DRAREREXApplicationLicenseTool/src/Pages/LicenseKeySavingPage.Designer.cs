namespace DRAREREX.Application.LicenseTool.Pages
{
    partial class LicenseKeySavingPage
    {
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseKeySavingPage));
            this._pressButtonToSaveLicenseLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
            this._saveButton = new System.Windows.Forms.Button();
            this._goToFolderLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
            this._dragImageLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
            this._goToFolderButton = new System.Windows.Forms.Button();
            this._dragPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this._dragPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _pressButtonToSaveLicenseLabel
            // 
            this._pressButtonToSaveLicenseLabel.Location = new System.Drawing.Point(116, 30);
            this._pressButtonToSaveLicenseLabel.Name = "_pressButtonToSaveLicenseLabel";
            this._pressButtonToSaveLicenseLabel.Size = new System.Drawing.Size(288, 43);
            this._pressButtonToSaveLicenseLabel.TabIndex = 0;
            this._pressButtonToSaveLicenseLabel.Text = "<Press button to save license file:>";
            this._pressButtonToSaveLicenseLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _saveButton
            // 
            this._saveButton.Image = global::DRAREREX.Framework.UI.OEM.Properties.OemResources.Save;
            this._saveButton.Location = new System.Drawing.Point(410, 30);
            this._saveButton.Name = "_saveButton";
            this._saveButton.Size = new System.Drawing.Size(48, 43);
            this._saveButton.TabIndex = 1;
            this._saveButton.UseVisualStyleBackColor = true;
            this._saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // _goToFolderLabel
            // 
            this._goToFolderLabel.Location = new System.Drawing.Point(116, 78);
            this._goToFolderLabel.Name = "_goToFolderLabel";
            this._goToFolderLabel.Size = new System.Drawing.Size(288, 43);
            this._goToFolderLabel.TabIndex = 4;
            this._goToFolderLabel.Text = "<or go to the folder contains license file for copying:>";
            this._goToFolderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _dragImageLabel
            // 
            this._dragImageLabel.Location = new System.Drawing.Point(116, 126);
            this._dragImageLabel.Name = "_dragImageLabel";
            this._dragImageLabel.Size = new System.Drawing.Size(288, 43);
            this._dragImageLabel.TabIndex = 5;
            this._dragImageLabel.Text = "Drag Image";
            this._dragImageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _goToFolderButton
            // 
            this._goToFolderButton.Image = global::DRAREREX.Framework.UI.OEM.Properties.OemResources.Folder;
            this._goToFolderButton.Location = new System.Drawing.Point(410, 78);
            this._goToFolderButton.Name = "_goToFolderButton";
            this._goToFolderButton.Size = new System.Drawing.Size(48, 43);
            this._goToFolderButton.TabIndex = 3;
            this._goToFolderButton.UseVisualStyleBackColor = true;
            this._goToFolderButton.Click += new System.EventHandler(this.goToFolderButton_Click);
            // 
            // _dragPictureBox
            // 
            this._dragPictureBox.Image = global::DRAREREX.Framework.UI.OEM.Properties.OemResources.DragNdrop;
            this._dragPictureBox.Location = new System.Drawing.Point(417, 126);
            this._dragPictureBox.Name = "_dragPictureBox";
            this._dragPictureBox.Size = new System.Drawing.Size(33, 49);
            this._dragPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._dragPictureBox.TabIndex = 2;
            this._dragPictureBox.TabStop = false;
            this._dragPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dragPictureBox_MouseDown);
            // 
            // LicenseKeySavingPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._dragPictureBox);
            this.Controls.Add(this._dragImageLabel);
            this.Controls.Add(this._goToFolderButton);
            this.Controls.Add(this._goToFolderLabel);
            this.Controls.Add(this._saveButton);
            this.Controls.Add(this._pressButtonToSaveLicenseLabel);
            this.Name = "LicenseKeySavingPage";
            this.Size = new System.Drawing.Size(623, 218);
            ((System.ComponentModel.ISupportInitialize)(this._dragPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.Label _pressButtonToSaveLicenseLabel;
        protected System.Windows.Forms.Button _saveButton;
        protected System.Windows.Forms.PictureBox _dragPictureBox;
        protected System.Windows.Forms.Button _goToFolderButton;
        protected System.Windows.Forms.Label _goToFolderLabel;
        protected System.Windows.Forms.Label _dragImageLabel;
    }
}
