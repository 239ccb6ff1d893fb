/*
 * Wizard page that shows a read-only disclaimer about renaming the server, with a checkbox exposed
 * as CreateBackup. The constructor builds the controls and then fills in the localized text.
 * Whenever the disclaimer's text, font or size changes, its wrapped text is measured, and scroll
 * bars appear only when it is taller than the box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.BackupTool;
using DRAREREX.Framework.UI.WinFormControls.BackupTool.Pages;

namespace DRAREREX.Application.BackupTool.Pages
{
    public class RenameServerWarningPage
        : BasePage
    {
        public RenameServerWarningPage()
        {
            InitializeComponent();
            localizeControls();
        }
        /// <summary>
        /// Reads and writes the checkbox directly. The designer sets no initial state, so it starts
        /// unchecked.
        /// </summary>
        public bool CreateBackup
        {
            get { return _createBackup.Checked; }
            set { _createBackup.Checked = value; }
        }

        public void ApplyStyle( BackupWizardViewStyle style )
        {
            _createBackup.ForeColor = style.ForeColor;
            _createBackupLabel.ForeColor = style.ForeColor;
        }

        //
        // localize controls
        //
        private void localizeControls()
        {
            Header = StringResources.BackupTool_RenameServerWarningLabel;
            // Replace matches the two-character sequence backslash plus 'n' in the resource text,
            // not a newline, and turns each one into a real line break for the multiline box.
            _disclaimerTextBox.Text = StringResources.BackupTool_RenameServerDisclaimer.Replace( @"\n", Environment.NewLine );
            _createBackupLabel.Text = StringResources.BackupTool_RenameServerDisclaimer_CreateBackup_Text;
        }

        //
        // TextBox內容修改
        //
        private void disclaimerTextBox_Changed( object sender, EventArgs e )
        {
            // The width is fixed to the box and the height is capped at int.MaxValue, so the
            // result is the full height of the wrapped text. For example, text measuring 200
            // pixels in a box with a 128-pixel client height turns the scroll bars on.
            var sizeText = TextRenderer.MeasureText
                (
                    _disclaimerTextBox.Text,
                    _disclaimerTextBox.Font,
                    new Size( _disclaimerTextBox.Width, int.MaxValue ),
                    TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak
                );

            // Compares against the client height, excluding borders, and switches back to no
            // scroll bars when the text fits again.
            _disclaimerTextBox.ScrollBars = sizeText.Height > _disclaimerTextBox.ClientSize.Height ? ScrollBars.Both : ScrollBars.None;
        }

        // Clean up any resources being used.
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        // Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        private void InitializeComponent()
        {
            _createBackup = new System.Windows.Forms.CheckBox();
            _createBackupLabel = new System.Windows.Forms.Label();
            _disclaimerTextBox = new System.Windows.Forms.TextBox();
            SuspendLayout();
            // 
            // _createBackup
            // 
            _createBackup.AutoSize = true;
            _createBackup.Location = new System.Drawing.Point(39, 161);
            _createBackup.Margin = new System.Windows.Forms.Padding(0);
            _createBackup.Name = "_createBackup";
            _createBackup.Size = new System.Drawing.Size(15, 14);
            _createBackup.TabIndex = 3;
            _createBackup.UseVisualStyleBackColor = true;
            // 
            // _createBackupLabel
            // 
            _createBackupLabel.Location = new System.Drawing.Point(54, 161);
            _createBackupLabel.Margin = new System.Windows.Forms.Padding(0);
            _createBackupLabel.Name = "_createBackupLabel";
            _createBackupLabel.Size = new System.Drawing.Size(533, 56);
            _createBackupLabel.TabIndex = 4;
            _createBackupLabel.Text = "<createBackupLabel>";
            // 
            // _disclaimerTextBox
            // 
            _disclaimerTextBox.Location = new System.Drawing.Point(39, 19);
            _disclaimerTextBox.Multiline = true;
            _disclaimerTextBox.Name = "_disclaimerTextBox";
            _disclaimerTextBox.ReadOnly = true;
            _disclaimerTextBox.Size = new System.Drawing.Size(548, 128);
            _disclaimerTextBox.TabIndex = 5;
            _disclaimerTextBox.FontChanged += new System.EventHandler(disclaimerTextBox_Changed);
            _disclaimerTextBox.SizeChanged += new System.EventHandler(disclaimerTextBox_Changed);
            _disclaimerTextBox.TextChanged += new System.EventHandler(disclaimerTextBox_Changed);
            // 
            // RenameServerWarningPage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_disclaimerTextBox);
            Controls.Add(_createBackup);
            Controls.Add(_createBackupLabel);
            Name = "RenameServerWarningPage";
            Size = new System.Drawing.Size(590, 314);
            ResumeLayout(false);
            PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private CheckBox _createBackup;
        private Label _createBackupLabel;
        private TextBox _disclaimerTextBox;

        #endregion
    }
}
