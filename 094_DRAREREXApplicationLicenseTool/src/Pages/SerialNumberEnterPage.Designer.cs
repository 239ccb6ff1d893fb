namespace DRAREREX.Application.LicenseTool.Pages
{
    partial class SerialNumberEnterPage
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
            this._enterSerialLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
            this._serialNumberTextBox = new System.Windows.Forms.TextBox();
            this._currentSerialNumberPanel = new System.Windows.Forms.Panel();
            this._useCurrentSerialCheckBox = new DRAREREX.Framework.UI.WinFormControls.CustomCheckBox() { ManualColoring = true };
            this._currentSerialNumberPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _enterSerialLabel
            // 
            this._enterSerialLabel.AutoSize = true;
            this._enterSerialLabel.Location = new System.Drawing.Point(55, 59);
            this._enterSerialLabel.Name = "_enterSerialLabel";
            this._enterSerialLabel.Size = new System.Drawing.Size(112, 13);
            this._enterSerialLabel.TabIndex = 0;
            this._enterSerialLabel.Text = "<Enter serial number:>";
            // 
            // _serialNumberTextBox
            // 
            this._serialNumberTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._serialNumberTextBox.Location = new System.Drawing.Point(58, 77);
            this._serialNumberTextBox.Name = "_serialNumberTextBox";
            this._serialNumberTextBox.Size = new System.Drawing.Size(424, 20);
            this._serialNumberTextBox.TabIndex = 1;
            this._serialNumberTextBox.TextChanged += new System.EventHandler(this.serialNumberTextBox_TextChanged);
            // 
            // _currentSerialNumberPanel
            // 
            this._currentSerialNumberPanel.Controls.Add(this._useCurrentSerialCheckBox);
            this._currentSerialNumberPanel.Location = new System.Drawing.Point(45, 104);
            this._currentSerialNumberPanel.Name = "_currentSerialNumberPanel";
            this._currentSerialNumberPanel.Size = new System.Drawing.Size(462, 44);
            this._currentSerialNumberPanel.TabIndex = 3;
            this._currentSerialNumberPanel.Visible = false;
            // 
            // _useCurrentSerialCheckBox
            // 
            this._useCurrentSerialCheckBox.AutoSize = true;
            this._useCurrentSerialCheckBox.Location = new System.Drawing.Point(13, 15);
            this._useCurrentSerialCheckBox.Name = "_useCurrentSerialCheckBox";
            this._useCurrentSerialCheckBox.Size = new System.Drawing.Size(188, 17);
            this._useCurrentSerialCheckBox.TabIndex = 0;
            this._useCurrentSerialCheckBox.Text = "<Use current serial number (###)>";
            this._useCurrentSerialCheckBox.UseVisualStyleBackColor = true;
            this._useCurrentSerialCheckBox.CheckedChanged += new System.EventHandler(this.useCurrentSerialCheckBox_CheckedChanged);
            // 
            // SerialNumberEnterPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._currentSerialNumberPanel);
            this.Controls.Add(this._serialNumberTextBox);
            this.Controls.Add(this._enterSerialLabel);
            this.Name = "SerialNumberEnterPage";
            this.Size = new System.Drawing.Size(623, 213);
            this._currentSerialNumberPanel.ResumeLayout(false);
            this._currentSerialNumberPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label _enterSerialLabel;
        private System.Windows.Forms.TextBox _serialNumberTextBox;
        private System.Windows.Forms.Panel _currentSerialNumberPanel;
        private System.Windows.Forms.CheckBox _useCurrentSerialCheckBox;
    }
}
