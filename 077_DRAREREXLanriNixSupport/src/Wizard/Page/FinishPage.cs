/*
 * Final wizard page that reports the result of the collection run. The constructor checks once
 * whether the archive file exists. That result sets the header and description text and the button
 * caption, and it decides what the button opens: Explorer with the archive selected, or the
 * current log file.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.Wizard;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.WinFormControls.Button;

namespace DRAREREX.LanriNix.Support.Wizard.Page
{
    public class FinishPage : AbstractPage
    {
        private readonly string _archiveFilePath;
        private readonly bool _archiveFileExists;
        private IContainer components = null;
        private System.Windows.Forms.Label _descriptionLabel;
        private System.Windows.Forms.Label _headerLabel;
        private ThemeableButton _showArchiveFolderButton;

        public FinishPage(string archiveFilePath)
        {
            // The path must not be null; it is checked before any controls are built.
            _archiveFilePath = Guard.ArgumentNotNull(archiveFilePath, "archiveFilePath");
            InitializeComponent();

            // Checked only here; if the file appears or vanishes later, the page text and button
            // action still follow this first result.
            _archiveFileExists = File.Exists(_archiveFilePath);
            _showArchiveFolderButton.Text = _archiveFileExists
                ? StringResources.FinishPage_OpenArchiveButton
                : StringResources.FinishPage_OpenLogButton;

            _headerLabel.Text = StringResources.FinishPage_Header;
            _descriptionLabel.Text = _archiveFileExists
                ? StringResources.FinishPage_DescriptionFormat(Path.GetFileName(_archiveFilePath), @"DRAREREX")
                : StringResources.FinishPage_DescriptionWithErrorFormat(@"DRAREREX");
        }

        /// <summary>
        /// Only the two labels take the style color; the themed button keeps its own look.
        /// </summary>
        public void ApplyStyle(SupportWizardViewStyle style)
        {
            _descriptionLabel.ForeColor =
            _headerLabel.ForeColor =
                style.ForeColor;
        }

        /// <summary>
        /// Explorer's "/select," argument opens the containing folder with the archive highlighted;
        /// the other branch passes the log file path to Process.Start instead.
        /// </summary>
        private void showArchiveFolder_Click(object sender, EventArgs e)
        {
            if (_archiveFileExists)
                Process.Start(@"Explorer", "/select," + _archiveFilePath);
            else
                Process.Start(Log.GetCurrentLogFile());
        }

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
            this._descriptionLabel = new System.Windows.Forms.Label();
            this._headerLabel = new System.Windows.Forms.Label();
            this._showArchiveFolderButton = new ThemeableButton();
            this.SuspendLayout();
            // 
            // _descriptionLabel
            // 
            this._descriptionLabel.Location = new System.Drawing.Point(7, 54);
            this._descriptionLabel.Name = "_descriptionLabel";
            this._descriptionLabel.Size = new System.Drawing.Size(445, 50);
            this._descriptionLabel.TabIndex = 0;
            this._descriptionLabel.Text = "[desc]";
            // 
            // _headerLabel
            // 
            this._headerLabel.AutoSize = true;
            this._headerLabel.Font = FontFactory.MakeShortSpaceFont(11.9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._headerLabel.Location = new System.Drawing.Point(6, 19);
            this._headerLabel.Name = "_headerLabel";
            this._headerLabel.Size = new System.Drawing.Size(294, 24);
            this._headerLabel.TabIndex = 1;
            this._headerLabel.Text = "[System info collected:]";
            // 
            // _showArchiveFolderButton
            // 
            this._showArchiveFolderButton.Location = new System.Drawing.Point(10, 107);
            this._showArchiveFolderButton.Name = "_showArchiveFolderButton";
            this._showArchiveFolderButton.Size = new System.Drawing.Size(198, 23);
            this._showArchiveFolderButton.TabIndex = 2;
            this._showArchiveFolderButton.Text = "[Show]";
            this._showArchiveFolderButton.UseVisualStyleBackColor = true;
            this._showArchiveFolderButton.Click += new System.EventHandler(this.showArchiveFolder_Click);
            // 
            // FinishPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._showArchiveFolderButton);
            this.Controls.Add(this._headerLabel);
            this.Controls.Add(this._descriptionLabel);
            this.Name = "FinishPage";
            this.Size = new System.Drawing.Size(460, 399);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
