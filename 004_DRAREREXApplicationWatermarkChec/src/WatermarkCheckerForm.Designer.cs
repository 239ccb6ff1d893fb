using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM.Properties;

namespace DRAREREX.Application.WatermarkCheck
{
    public partial class WatermarkCheckerForm : Form
    {
        private IContainer components;
        private PictureBox _pictureView;
        private Panel panel1;
        private TextBox _filepathTextBox;
        private Button _selectFileButton;
        private Label _errorLabel;
        private Label _resultLabel;
        private Label _selectedFile;
        private PictureBox pictureBox1;
        private Label label1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof (WatermarkCheckerForm));
            _pictureView = new PictureBox();
            panel1 = new Panel();
            label1 = new Label();
            _selectedFile = new Label();
            _resultLabel = new Label();
            _filepathTextBox = new TextBox();
            _selectFileButton = new Button();
            _errorLabel = new Label();
            pictureBox1 = new PictureBox();
            ((ISupportInitialize) (_pictureView)).BeginInit();
            panel1.SuspendLayout();
            ((ISupportInitialize) (pictureBox1)).BeginInit();
            SuspendLayout();
            // 
            // _pictureView
            // 
            _pictureView.Dock = DockStyle.Fill;
            _pictureView.Location = new Point(0, 168);
            _pictureView.Name = "_pictureView";
            _pictureView.Size = new Size(557, 209);
            _pictureView.SizeMode = PictureBoxSizeMode.Zoom;
            _pictureView.TabIndex = 0;
            _pictureView.TabStop = false;
            _pictureView.Visible = false;
            // 
            // panel1
            // 
            panel1.Controls.Add(label1);
            panel1.Controls.Add(_selectedFile);
            panel1.Controls.Add(_resultLabel);
            panel1.Controls.Add(_filepathTextBox);
            panel1.Controls.Add(_selectFileButton);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 100);
            panel1.Name = "panel1";
            panel1.Size = new Size(557, 68);
            panel1.TabIndex = 1;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 7);
            label1.Name = "label1";
            label1.Size = new Size(35, 13);
            label1.TabIndex = 7;
            label1.Text = "label1";
            // 
            // _selectedFile
            // 
            _selectedFile.AutoSize = true;
            _selectedFile.Location = new Point(12, 9);
            _selectedFile.Name = "_selectedFile";
            _selectedFile.Size = new Size(0, 13);
            _selectedFile.TabIndex = 6;
            // 
            // _resultLabel
            // 
            _resultLabel.AutoSize = true;
            _resultLabel.Location = new Point(12, 46);
            _resultLabel.Name = "_resultLabel";
            _resultLabel.Size = new Size(0, 13);
            _resultLabel.TabIndex = 5;
            // 
            // _filepathTextBox
            // 
            _filepathTextBox.Location = new Point(12, 23);
            _filepathTextBox.Name = "_filepathTextBox";
            _filepathTextBox.ReadOnly = true;
            _filepathTextBox.Size = new Size(457, 20);
            _filepathTextBox.TabIndex = 4;
            // 
            // _selectFileButton
            // 
            _selectFileButton.Location = new Point(475, 21);
            _selectFileButton.Name = "_selectFileButton";
            _selectFileButton.Size = new Size(75, 23);
            _selectFileButton.TabIndex = 3;
            _selectFileButton.UseVisualStyleBackColor = true;
            _selectFileButton.Click += selectFileButton_Click;
            // 
            // _errorLabel
            // 
            _errorLabel.Dock = DockStyle.Fill;
            _errorLabel.Location = new Point(0, 168);
            _errorLabel.Name = "_errorLabel";
            _errorLabel.Size = new Size(557, 209);
            _errorLabel.TabIndex = 2;
            _errorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox1
            // 
            pictureBox1.Dock = DockStyle.Top;
            pictureBox1.Image = OemResources.WatermarkFormBackground;
            pictureBox1.Location = new Point(0, 0);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(557, 100);
            pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            pictureBox1.BorderStyle = BorderStyle.None;
            pictureBox1.TabIndex = 3;
            pictureBox1.TabStop = false;
            // 
            // WatermarkCheckerForm
            // 
	        Padding = new System.Windows.Forms.Padding(1, 0, 1, 1);
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(601, 377);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(_errorLabel);
            Controls.Add(_pictureView);
            Controls.Add(panel1);
            Controls.Add(pictureBox1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = OemResources.WatermarkChecker;
            Name = "WatermarkCheckerForm";
            Text = "<Watermark>";
            ((ISupportInitialize) (_pictureView)).EndInit();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((ISupportInitialize) (pictureBox1)).EndInit();
            ResumeLayout(false);
        }
    }
}
