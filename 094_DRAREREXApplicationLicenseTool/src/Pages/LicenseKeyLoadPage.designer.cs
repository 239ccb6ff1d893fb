namespace DRAREREX.Application.LicenseTool.Pages
{
    partial class LicenseKeyLoadPage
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
            this._dropAreaPictureBox = new System.Windows.Forms.PictureBox();
            this._chooseBrowseLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
            this._pathToFileTextBox = new System.Windows.Forms.TextBox();
            this._browseButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this._dragLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._dropAreaPictureBox)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // _dropAreaPictureBox
            // 
            this._dropAreaPictureBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(238)))), ((int)(((byte)(241)))));
            this._dropAreaPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._dropAreaPictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dropAreaPictureBox.Location = new System.Drawing.Point(3, 3);
            this._dropAreaPictureBox.Name = "_dropAreaPictureBox";
            this._dropAreaPictureBox.Size = new System.Drawing.Size(125, 72);
            this._dropAreaPictureBox.TabIndex = 0;
            this._dropAreaPictureBox.TabStop = false;
            this._dropAreaPictureBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.dropAreaPictureBox_DragDrop);
            this._dropAreaPictureBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.dropAreaPictureBox_DragEnter);
            // 
            // _chooseBrowseLabel
            // 
            this._chooseBrowseLabel.AutoSize = true;
            this._chooseBrowseLabel.Location = new System.Drawing.Point(50, 131);
            this._chooseBrowseLabel.Name = "_chooseBrowseLabel";
            this._chooseBrowseLabel.Size = new System.Drawing.Size(228, 13);
            this._chooseBrowseLabel.TabIndex = 2;
            this._chooseBrowseLabel.Text = "Or choose license file by using \'Browse\' button:";
            // 
            // _pathToFileTextBox
            // 
            this._pathToFileTextBox.BackColor = System.Drawing.Color.White;
            this._pathToFileTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._pathToFileTextBox.Location = new System.Drawing.Point(51, 149);
            this._pathToFileTextBox.Name = "_pathToFileTextBox";
            this._pathToFileTextBox.ReadOnly = true;
            this._pathToFileTextBox.Size = new System.Drawing.Size(435, 20);
            this._pathToFileTextBox.TabIndex = 3;
            this._pathToFileTextBox.TextChanged += new System.EventHandler(this.pathToFileTextBox_TextChanged);
            // 
            // _browseButton
            // 
            this._browseButton.Location = new System.Drawing.Point(490, 148);
            this._browseButton.Name = "_browseButton";
            this._browseButton.Size = new System.Drawing.Size(90, 24);
            this._browseButton.TabIndex = 4;
            this._browseButton.Text = "<Browse>";
            this._browseButton.UseVisualStyleBackColor = true;
            this._browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Location = new System.Drawing.Point(244, 32);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(2);
            this.panel1.Size = new System.Drawing.Size(135, 82);
            this.panel1.TabIndex = 6;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.Control;
            this.panel2.Controls.Add(this._dropAreaPictureBox);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(2, 2);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(3);
            this.panel2.Size = new System.Drawing.Size(131, 78);
            this.panel2.TabIndex = 0;
            // 
            // _dragLabel
            // 
            this._dragLabel.Location = new System.Drawing.Point(50, 32);
            this._dragLabel.Name = "_dragLabel";
            this._dragLabel.Size = new System.Drawing.Size(188, 82);
            this._dragLabel.TabIndex = 7;
            this._dragLabel.Text = "Drag here:";
            this._dragLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LicenseKeyLoadPage
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._dragLabel);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this._browseButton);
            this.Controls.Add(this._pathToFileTextBox);
            this.Controls.Add(this._chooseBrowseLabel);
            this.DoubleBuffered = true;
            this.Name = "LicenseKeyLoadPage";
            this.Size = new System.Drawing.Size(623, 197);
            ((System.ComponentModel.ISupportInitialize)(this._dropAreaPictureBox)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox _dropAreaPictureBox;
        private System.Windows.Forms.Label _chooseBrowseLabel;
        private System.Windows.Forms.TextBox _pathToFileTextBox;
        private System.Windows.Forms.Button _browseButton;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label _dragLabel;
    }
}
