using DRAREREX.Framework.UI.GraphicControls;

namespace DRAREREX.Framework.UI.WinFormControls
{
    partial class SelectCameraByNumberForm
    {
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._inputNumberTextBox = new System.Windows.Forms.TextBox();
            this._buttonOk = new System.Windows.Forms.Button();
            this._buttonCancel = new System.Windows.Forms.Button();
            this._camNumberLabel = new Label3D(this.components);
            this.SuspendLayout();
            // 
            // _inputNumberTextBox
            // 
            this._inputNumberTextBox.Font = FontFactory.MakeShortSpaceFont(15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._inputNumberTextBox.Location = new System.Drawing.Point(25, 34);
            this._inputNumberTextBox.Name = "51979D20-17DC-4FBD-AF12-F3B9FCF79276";
            this._inputNumberTextBox.Size = new System.Drawing.Size(194, 30);
            this._inputNumberTextBox.TabIndex = 0;
            // 
            // _buttonOk
            // 
            this._buttonOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._buttonOk.Location = new System.Drawing.Point(25, 87);
            this._buttonOk.Name = "_buttonOk";
            this._buttonOk.Size = new System.Drawing.Size(90, 30);
            this._buttonOk.TabIndex = 1;
            this._buttonOk.Text = "[Ok]";
            this._buttonOk.UseVisualStyleBackColor = true;
            this._buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // _buttonCancel
            // 
            this._buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._buttonCancel.Location = new System.Drawing.Point(129, 87);
            this._buttonCancel.Name = "_buttonCancel";
            this._buttonCancel.Size = new System.Drawing.Size(90, 30);
            this._buttonCancel.TabIndex = 2;
            this._buttonCancel.Text = "[Cancel]";
            this._buttonCancel.UseVisualStyleBackColor = true;
            this._buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // _camNumberLabel
            // 
            this._camNumberLabel.ColorFrom = System.Drawing.SystemColors.Control;
            this._camNumberLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._camNumberLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this._camNumberLabel.Location = new System.Drawing.Point(22, 9);
            this._camNumberLabel.Name = "_camNumberLabel";
            this._camNumberLabel.Size = new System.Drawing.Size(194, 22);
            this._camNumberLabel.TabIndex = 3;
            this._camNumberLabel.Text = "[Введите номер камеры]";
            this._camNumberLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // SelectCameraByNumberForm
            // 
            this.AcceptButton = this._buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.CancelButton = this._buttonCancel;
            this.ClientSize = new System.Drawing.Size(251, 136);
            this.ControlBox = false;
            this.Controls.Add(this._camNumberLabel);
            this.Controls.Add(this._buttonCancel);
            this.Controls.Add(this._buttonOk);
            this.Controls.Add(this._inputNumberTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectCameraByNumberForm";
            this.Opacity = 0.9D;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SelectCameraByNumberForm";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button _buttonOk;
        private System.Windows.Forms.Button _buttonCancel;
        private Label3D _camNumberLabel;
        private System.Windows.Forms.TextBox _inputNumberTextBox;
    }
}
