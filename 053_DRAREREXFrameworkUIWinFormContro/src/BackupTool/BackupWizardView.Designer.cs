using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.UI.WinFormControls.Pickers;
using DRAREREX.Framework.UI.WinFormControls.Button;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.BackupTool
{
    partial class BackupWizardView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ThemeableButton _backButton;
        private ThemeableButton _nextButton;
        private System.Windows.Forms.Label _headerLabel;
        private System.Windows.Forms.Label _subHeaderLabel;
        private System.Windows.Forms.Panel _borderPanel;
        private Panel _header;
        private Panel _footer;
        private Panel _pageContainer;

        #region Windows Form Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            _nextButton = new ThemeableButton();
            _backButton = new ThemeableButton();
            _headerLabel = new HeaderLabel3D(components);
            _subHeaderLabel = new HeaderLabel3D(components);
            _borderPanel = new System.Windows.Forms.Panel();
            _footer = new Panel();
            _pageContainer = new Panel();
            _header = new Panel();
            _borderPanel.SuspendLayout();
            _footer.SuspendLayout();
            _header.SuspendLayout();
            SuspendLayout();
            // 
            // _nextButton
            // 
            _nextButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _nextButton.Location = new Point(250, 10) + new Size(10 + new Size(123, 24).Width, 0);
            _nextButton.Name = "_nextButton";
            _nextButton.Padding = new Padding(0, 1, 0, 0);
            _nextButton.Size = new Size(123, 24);
            _nextButton.TabIndex = 0;
            _nextButton.Text = "ToNextPage >>";
            // 
            // _backButton
            // 
            _backButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _backButton.Location = new Point(250, 10);
            _backButton.Name = "_backButton";
            _backButton.Padding = new Padding(0, 1, 0, 0);
            _backButton.Size = new Size(123, 24);
            _backButton.TabIndex = 0;
            _backButton.Text = "<< ToPreviousPage";
            // 
            // _headerLabel
            // 
            _headerLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _headerLabel.AutoEllipsis = true;
            _headerLabel.BackColor = Color.Transparent;
            _headerLabel.Font = new Font("Arial", 12F, FontStyle.Bold);
            _headerLabel.Location = new Point(101, 7);
            _headerLabel.Name = "_headerLabel";
            _headerLabel.Size = new Size(459, 23);
            _headerLabel.TabIndex = 4;
            _headerLabel.Text = "Header";
            // 
            // _subHeaderLabel
            // 
            _subHeaderLabel.AutoEllipsis = true;
            _subHeaderLabel.BackColor = Color.Transparent;
            _subHeaderLabel.Location = new Point(104, 31);
            _subHeaderLabel.Name = "_subHeaderLabel";
            _subHeaderLabel.Size = new Size(507, 58);
            _subHeaderLabel.TabIndex = 5;
            _subHeaderLabel.Text = "SubHeader";
            // 
            // _borderPanel
            // 
            _borderPanel.AllowDrop = true;
            _borderPanel.BackColor = Color.Transparent;
            _borderPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            _borderPanel.Controls.Add(_footer);
            _borderPanel.Controls.Add(_pageContainer);
            _borderPanel.Controls.Add(_header);
            _borderPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _borderPanel.Location = new System.Drawing.Point(0, 0);
            _borderPanel.Margin = new Padding(0);
            _borderPanel.Name = "_borderPanel";
            _borderPanel.Size = new System.Drawing.Size(625, 418);
            _borderPanel.TabIndex = 0;
            // 
            // _footer
            // 
            _footer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            _footer.Controls.Add(_backButton);
            _footer.Controls.Add(_nextButton);
            _footer.Dock = DockStyle.Bottom;
            _footer.Location = new Point(0, 0);
            _footer.Margin = new Padding(0);
            _footer.Name = "_footer";
            _footer.Size = new Size(623, 75);
            _footer.TabIndex = 0;
            // 
            // _pageContainer
            // 
            _pageContainer.Dock = DockStyle.None;
            _pageContainer.Location = new Point(0, 93);
            _pageContainer.Name = "_pageContainer";
            _pageContainer.Size = new Size(623, 250);
            _pageContainer.TabIndex = 1;
            // 
            // _header
            // 
            _header.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            _header.Controls.Add(_subHeaderLabel);
            _header.Controls.Add(_headerLabel);
            _header.Dock = DockStyle.None;
            _header.Location = new Point(0, 0);
            _header.Margin = new Padding(0);
            _header.Name = "_header";
            _header.Size = new Size(623, 93);
            _header.TabIndex = 0;
            // 
            // BackupWizardView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(628, 418);
            this.MinimumSize = Size; 
            this.MaximumSize = Size;
            this.DoubleBuffered = true;
            MaximizeBox = false;
            MinimizeBox = false;
            this.Name = "BackupWizardView";
            StartPosition = FormStartPosition.CenterScreen;
            FormClosed += BackupWizardView_FormClosed;
            this.Controls.Add(_borderPanel);
            _borderPanel.ResumeLayout(false);
            _footer.ResumeLayout(false);
            _header.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
