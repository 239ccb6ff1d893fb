/*
 * A wizard page that lets the user pick a backup-tool working mode with radio buttons and hands
 * the choice back through GetWorkingMode. Each button's Click handler writes its WorkingMode into
 * _workingMode, and the constructor sets the starting value to match the button it checks. The
 * constructor uses the provider's connection state to build the header text and to enable or
 * disable the modes that need a domain. ApplyStyle recolors the controls. A link label opens a PDF
 * guide and logs any failure.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.BackupTool.Pages;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using StringResources = DRAREREX.Framework.UI.LocalizableResources.StringResources;
using System.ComponentModel;
using DRAREREX.Application.BackupTool.Contracts;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.UI.WinFormControls.BackupTool;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Application.BackupTool.Pages
{
    internal class ChooseModePage : BasePage
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<ChooseModePage>();
        /// <summary>
        /// Built once from the "pdf" extension and used only in the error message shown when the
        /// guide cannot be opened.
        /// </summary>
        private static readonly string _pdfFileMask = FileFilterHelper.GetFilesMask(new[] { "pdf" });

        /// <summary>
        /// The selection is never read back from the buttons' Checked state, so this field must be
        /// set in step with whichever button is checked.
        /// </summary>
        private WorkingMode _workingMode;

        private IContainer components;
        private ToolTip _toolTip;
        private LinkLabel _labelActivationGuide;
        private RadioButton _revertButton;
        private RadioButton _revertShdButton;
        private RadioButton _backupButton;
        private RadioButton _restoreButton;
        private FlowLayoutPanel flowLayoutPanel1;
        private RadioButton _renameButton;

        [InvariantAppeareranceControlAttribute]
        private class RadioButtonIgnoreColoring : RadioButton
        {}

        public ChooseModePage(IBackupBusinessLayerProvider businessLayerProvider)
        {
            InitializeComponent();

            // A null provider counts as disconnected, so the connected branch below never
            // dereferences a null provider.
            var isConnected = businessLayerProvider != null && businessLayerProvider.IsConnected;

            Header = StringResources.BackupTool_Mode_Select;
            // When connected, the description has three lines: product type, domain name and host
            // count; with 3 hosts the last line ends in ": 3".
            HeaderDescription = !isConnected
                ? StringResources.BackupTool_Mode_DomainUnavailable
                : StringResources.LicenseTool_CurrentLicenseText + ": " + businessLayerProvider.CurrentHostProductTypeLocalizedString
                    + "\n" + StringResources.BackupTool_Mode_DomainName + ": " + businessLayerProvider.DomainName
                    + "\n" + string.Format(StringResources.BackupTool_Mode_NumberOfHosts + ": {0}", businessLayerProvider.HostNames.Count);

            _labelActivationGuide.Text = StringResources.BackupTool_Guide;

            // Revert, shared-DB revert and backup need a connection, while restore and rename stay
            // usable offline.
            _revertButton.Enabled = isConnected;
            _revertShdButton.Enabled = isConnected;
            _revertButton.Visible = _revertShdButton.Visible = true;
            _backupButton.Enabled = isConnected;

            _backupButton.Text = StringResources.BackupTool_Mode_Backup;
            _restoreButton.Text = StringResources.BackupTool_Mode_Restore;
            _revertButton.Text = StringResources.BackupTool_Mode_Revert;
            _revertShdButton.Text = StringResources.BackupTool_Mode_Revert + "(SharedDB)";
            _renameButton.Text = StringResources.BackupTool_Mode_Rename;
            // Rename is hidden when running under Unix.
            _renameButton.Visible = !PortabilityUtils.IsRunUnderUnix;

            // The designer checks Revert by default, and checking Restore unchecks it because both
            // share a container; _workingMode is then set to agree with the checked button.
            _restoreButton.Checked = !isConnected;
            _workingMode = isConnected ? WorkingMode.Revert : WorkingMode.Restore;

            _toolTip.SetToolTip(_labelActivationGuide, StringResources.BackupTool_GuideTooltip);
        }

        public void ApplyStyle(BackupWizardViewStyle style)
        {
            _revertButton.ForeColor = _revertShdButton.ForeColor = 
            _backupButton.ForeColor = _restoreButton.ForeColor = 
                flowLayoutPanel1.ForeColor = _renameButton.ForeColor = style.ForeColor;

            // Keeps the link readable: red on white-text styles, blue otherwise.
            _labelActivationGuide.LinkColor = (style.ForeColor == System.Drawing.Color.White) ? System.Drawing.Color.Red : System.Drawing.Color.Blue;
        }
        
        public WorkingMode GetWorkingMode()
        {
            return _workingMode;
        }

        private void labelActivationGuide_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The file name is relative, so it is resolved against the process's current
                // directory.
                var process = new System.Diagnostics.Process { StartInfo = { FileName = @"..\Help\BackupToolGuide.pdf" } };
                process.Start();
            }
            catch (Win32Exception exception)
            {
                Log.Error(exception, "Can't open activation guide.");

                // The user is told only on OS version 6.2 or later with UAC inactive; otherwise
                // the failure is just logged.
                if (Environment.OSVersion.Version >= new Version(6,2,0,0) && !ShellManager.IsUACActive)
                {
                    ExtendedMessageBox.ShowError(this, StringResources.ChooseLicenseUtilityModePage_ErrorOpeningPdfFormat(_pdfFileMask), null);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Can't open activation guide.");
            }
        }

        private void revertButton_Click(object sender, EventArgs e)
        {
            _workingMode = WorkingMode.Revert;
        }

        private void revertShdButton_Click(object sender, EventArgs e)
        {
            _workingMode = WorkingMode.RevertShd;
        }

        private void backupButton_Click(object sender, EventArgs e)
        {
            _workingMode = WorkingMode.Backup;
        }

        private void restoreButton_Click(object sender, EventArgs e)
        {
            _workingMode = WorkingMode.Restore;
        }

        private void renameButton_Click(object sender, EventArgs e)
        {
            _workingMode = WorkingMode.Rename;
        }

        /// <summary>
        /// The components container owns the tooltip, so disposing it releases the tooltip too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The radio buttons are CustomRadioButton with ManualColoring, so the ForeColor set in
        /// ApplyStyle takes effect. All of them sit in flowLayoutPanel1, which stacks them in the
        /// order they are added. The guide link starts hidden and is not shown anywhere on this
        /// page.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._labelActivationGuide = new System.Windows.Forms.LinkLabel();
            this._revertButton = new CustomRadioButton { ManualColoring = true };
            this._revertShdButton = new CustomRadioButton { ManualColoring = true };
            this._backupButton = new CustomRadioButton { ManualColoring = true };
            this._restoreButton = new CustomRadioButton { ManualColoring = true };
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this._renameButton = new CustomRadioButton { ManualColoring = true };
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _labelActivationGuide
            // 
            this._labelActivationGuide.Location = new System.Drawing.Point(3, 95);
            this._labelActivationGuide.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this._labelActivationGuide.Name = "_labelActivationGuide";
            this._labelActivationGuide.Size = new System.Drawing.Size(447, 17);
            this._labelActivationGuide.TabIndex = 3;
            this._labelActivationGuide.TabStop = true;
            this._labelActivationGuide.Text = "Backup and restore guide";
            this._labelActivationGuide.Visible = false;
            this._labelActivationGuide.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labelActivationGuide_LinkClicked);
            // 
            // _revertButton
            // 
            this._revertButton.Checked = true;
            this._revertButton.Location = new System.Drawing.Point(0, 0);
            this._revertButton.Margin = new System.Windows.Forms.Padding(0);
            this._revertButton.Name = "_revertButton";
            this._revertButton.Size = new System.Drawing.Size(310, 30);
            this._revertButton.TabIndex = 4;
            this._revertButton.TabStop = true;
            this._revertButton.Text = "Revert";
            this._revertButton.UseVisualStyleBackColor = true;
            this._revertButton.Click += new System.EventHandler(this.revertButton_Click);
            // 
            // _revertShdButton
            // 
            this._revertShdButton.Location = new System.Drawing.Point(0, 30);
            this._revertShdButton.Margin = new System.Windows.Forms.Padding(0);
            this._revertShdButton.Name = "_revertShdButton";
            this._revertShdButton.Size = new System.Drawing.Size(310, 30);
            this._revertShdButton.TabIndex = 5;
            this._revertShdButton.TabStop = true;
            this._revertShdButton.Text = "Revert";
            this._revertShdButton.UseVisualStyleBackColor = true;
            this._revertShdButton.Click += new System.EventHandler(this.revertShdButton_Click);
            // 
            // _backupButton
            // 
            this._backupButton.Location = new System.Drawing.Point(0, 60);
            this._backupButton.Margin = new System.Windows.Forms.Padding(0);
            this._backupButton.Name = "_backupButton";
            this._backupButton.Size = new System.Drawing.Size(310, 30);
            this._backupButton.TabIndex = 6;
            this._backupButton.TabStop = true;
            this._backupButton.Text = "Backup";
            this._backupButton.UseVisualStyleBackColor = true;
            this._backupButton.Click += new System.EventHandler(this.backupButton_Click);
            // 
            // _restoreButton
            // 
            this._restoreButton.Location = new System.Drawing.Point(0, 90);
            this._restoreButton.Margin = new System.Windows.Forms.Padding(0);
            this._restoreButton.Name = "_restoreButton";
            this._restoreButton.Size = new System.Drawing.Size(310, 30);
            this._restoreButton.TabIndex = 7;
            this._restoreButton.Text = "Restore";
            this._restoreButton.UseVisualStyleBackColor = true;
            this._restoreButton.Click += new System.EventHandler(this.restoreButton_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this._revertButton);
            this.flowLayoutPanel1.Controls.Add(this._revertShdButton);
            this.flowLayoutPanel1.Controls.Add(this._backupButton);
            this.flowLayoutPanel1.Controls.Add(this._restoreButton);
            this.flowLayoutPanel1.Controls.Add(this._renameButton);
            this.flowLayoutPanel1.Controls.Add(this._labelActivationGuide);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(130, 12);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(310, 212);
            this.flowLayoutPanel1.TabIndex = 9;
            // 
            // _renameButton
            // 
            this._renameButton.Location = new System.Drawing.Point(0, 120);
            this._renameButton.Margin = new System.Windows.Forms.Padding(0);
            this._renameButton.Name = "_renameButton";
            this._renameButton.Size = new System.Drawing.Size(310, 30);
            this._renameButton.TabIndex = 8;
            this._renameButton.Text = "Rename";
            this._renameButton.UseVisualStyleBackColor = true;
            this._renameButton.Click += new System.EventHandler(this.renameButton_Click);
            // 
            // ChooseModePage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "ChooseModePage";
            this.Size = new System.Drawing.Size(623, 237);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
