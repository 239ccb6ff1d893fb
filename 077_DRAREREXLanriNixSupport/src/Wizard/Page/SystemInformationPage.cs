/*
 * Wizard page showing version details for the product, drivers and detectors, a support notice,
 * and four check boxes that choose what data to collect. The check boxes are exposed as read-only
 * properties, which the wizard state reads when the user moves on. A button opens a separate
 * process list window. Its presenter is created lazily on the first click with a WMI-based
 * information source, started each time the window becomes visible, and stopped when the window
 * closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.Wizard;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.OEM;
using System.Drawing;
using Support;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.UI.WinFormControls.Button;

namespace DRAREREX.LanriNix.Support.Wizard.Page
{
    public class SystemInformationPage : AbstractPage
    {
        /// <summary>
        /// Null until the first button click; after that the same presenter is reused for every
        /// later opening of the window.
        /// </summary>
        private ProcessInformationPresenter _processInformationPresenter;
        /// <summary>
        /// Created once in the constructor and reused, so its event handlers are attached only
        /// once.
        /// </summary>
        private readonly ProcessListView _processView;
        private IContainer components = null;
        private Label _headerLabel;
        private Label _supportInformationLabel;
        private ThemeableButton _showProcessForm;
        private CheckBox _checkObvetixProcessDumpCollection;
        private CheckBox _checkObvetixSystemEventLogCollection;
        private CheckBox _checkAllowSecurityLogCollection;
        private CheckBox _checkAllowSelfAnalyzeCollection;
        private Label _processToolLabel;
        private Label _modulesDescLabel;
        private Label _driverVersion;
        private Label _detectorsVersion;
        private Label _productVersion;

        public SystemInformationPage(string productVersion, string driversVersion, string detectorsVersion)
        {
            InitializeComponent();
            _processView = new ProcessListView();
            _processView.VisibleChanged += processView_VisibleChanged;
            _processView.FormClosing += processView_FormClosing;

            _headerLabel.Text = StringResources.SystemInformationPage_Header;
            _supportInformationLabel.Text = StringResources.SystemInformationPage_SupportInformationFormat(@"DRAREREX", @"https://support.vendor.example/");
            _checkObvetixProcessDumpCollection.Text = StringResources.SystemInformationPage_AllowDumpsFormat(@"IntellectX");
            _checkObvetixSystemEventLogCollection.Text = StringResources.SystemInformationPage_AllowCollectEventDatabase;
            _checkAllowSecurityLogCollection.Text = StringResources.SystemInformationPage_AllowLogs;
            _checkAllowSelfAnalyzeCollection.Text = StringResources.SystemInformationPage_AllowSelfAnalyze;
            _processToolLabel.Text = StringResources.SystemInformationPage_ProcessTool_Description;
            _showProcessForm.Text = StringResources.SystemInformationPage_ProcessTool_Starter;
            _modulesDescLabel.Text = StringResources.SystemInformationPage_Modules;

            _productVersion.Text = StringResources.SystemInformationPage_SmartVersionFormat(productVersion, @"IntellectX");
            _driverVersion.Text = StringResources.SystemInformationPage_DriverVersionFormat(driversVersion);
            _detectorsVersion.Text = StringResources.SystemInformationPage_DetectorsFormat(detectorsVersion);
        }

        /// <summary>
        /// The four properties read the live Checked values, so they reflect the boxes at the
        /// moment they are queried.
        /// </summary>
        public bool AllowObvetixProcessDumpCollection
        {
            get { return _checkObvetixProcessDumpCollection.Checked; }
        }

        public bool AllowObvetixSystemEventLogCollection
        {
            get { return _checkObvetixSystemEventLogCollection.Checked; }
        }

        public bool AllowSecurityLogCollection
        {
            get { return _checkAllowSecurityLogCollection.Checked; }
        }

        public bool AllowSelfAnalyzeDataCollection
        {
            get { return _checkAllowSelfAnalyzeCollection.Checked; }
        }

        /// <summary>
        /// One chained assignment gives every label and check box the style color; the process
        /// button is left out.
        /// </summary>
        public void ApplyStyle(SupportWizardViewStyle style)
        {
            _headerLabel.ForeColor = _supportInformationLabel.ForeColor = _checkObvetixProcessDumpCollection.ForeColor =
                _checkObvetixSystemEventLogCollection.ForeColor = _checkAllowSecurityLogCollection.ForeColor =
                    _checkAllowSelfAnalyzeCollection.ForeColor = _processToolLabel.ForeColor = _modulesDescLabel.ForeColor =
                    _driverVersion.ForeColor = _detectorsVersion.ForeColor = _productVersion.ForeColor = style.ForeColor;
        }

        /// <summary>
        /// The presenter must exist before Show, because Show raises VisibleChanged and that
        /// handler starts the presenter only if it is not null.
        /// </summary>
        private void showProcessForm_Click(object sender, EventArgs e)
        {
            if (_processInformationPresenter == null)
                _processInformationPresenter = new ProcessInformationPresenter(new WmiProcessInformationObtain(), _processView);

            _processView.Show();
        }

        /// <summary>
        /// VisibleChanged also fires when the window hides, so the presenter starts only when the
        /// window has become visible.
        /// </summary>
        void processView_VisibleChanged(object sender, EventArgs e)
        {
            if (_processInformationPresenter != null && _processView.Visible)
                _processInformationPresenter.Start();
        }

        /// <summary>
        /// The presenter is stopped when the window closes; if the window was never opened from
        /// this page, there is nothing to stop.
        /// </summary>
        void processView_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_processInformationPresenter != null)
                _processInformationPresenter.Stop();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// The check boxes are custom controls with manual coloring and the OEM label color, which
        /// ApplyStyle may later replace. Three start checked; the event-log box ends unchecked
        /// because its CheckState is set after Checked.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemInformationPage));
            this._headerLabel = new System.Windows.Forms.Label();
            this._supportInformationLabel = new System.Windows.Forms.Label();
            this._showProcessForm = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
            this._checkObvetixProcessDumpCollection = new DRAREREX.Framework.UI.WinFormControls.CustomCheckBox
            {
                ManualColoring = true,
                ForeColor = OemUiTuning.LabelTextColor
            };
            this._checkObvetixSystemEventLogCollection = new DRAREREX.Framework.UI.WinFormControls.CustomCheckBox
            {
                ManualColoring = true,
                ForeColor = OemUiTuning.LabelTextColor
            };
            this._checkAllowSecurityLogCollection = new DRAREREX.Framework.UI.WinFormControls.CustomCheckBox
            {
                ManualColoring = true,
                ForeColor = OemUiTuning.LabelTextColor
            };
            this._checkAllowSelfAnalyzeCollection = new DRAREREX.Framework.UI.WinFormControls.CustomCheckBox
            {
                ManualColoring = true,
                ForeColor = OemUiTuning.LabelTextColor
            };
            this._processToolLabel = new System.Windows.Forms.Label();
            this._modulesDescLabel = new System.Windows.Forms.Label();
            this._driverVersion = new System.Windows.Forms.Label();
            this._detectorsVersion = new System.Windows.Forms.Label();
            this._productVersion = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _headerLabel
            // 
            this._headerLabel.AutoSize = true;
            this._headerLabel.Font = FontFactory.MakeShortSpaceFont(11.9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(1)));
            this._headerLabel.Location = new System.Drawing.Point(6, 19);
            this._headerLabel.Name = "_headerLabel";
            this._headerLabel.Size = new System.Drawing.Size(319, 24);
            this._headerLabel.TabIndex = 0;
            this._headerLabel.Text = "[Installed software info:]";
            // 
            // _supportInformationLabel
            // 
            this._supportInformationLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this._supportInformationLabel.Location = new System.Drawing.Point(7, 152);
            this._supportInformationLabel.Name = "_supportInformationLabel";
            this._supportInformationLabel.Size = new System.Drawing.Size(450, 82);
            this._supportInformationLabel.TabIndex = 1;
            this._supportInformationLabel.Text = resources.GetString("_supportInformationLabel.Text");
            // 
            // _showProcessForm
            // 
            this._showProcessForm.Location = new System.Drawing.Point(10, 361);
            this._showProcessForm.Name = "_showProcessForm";
            this._showProcessForm.Size = new System.Drawing.Size(198, 23);
            this._showProcessForm.TabIndex = 3;
            this._showProcessForm.Text = "[Show]";
            this._showProcessForm.Click += new System.EventHandler(this.showProcessForm_Click);
            // 
            // _checkObvetixProcessDumpCollection
            // 
            this._checkObvetixProcessDumpCollection.AutoSize = true;
            this._checkObvetixProcessDumpCollection.Checked = true;
            this._checkObvetixProcessDumpCollection.CheckState = System.Windows.Forms.CheckState.Checked;
            this._checkObvetixProcessDumpCollection.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._checkObvetixProcessDumpCollection.Location = new System.Drawing.Point(10, 237);
            this._checkObvetixProcessDumpCollection.Name = "_checkObvetixProcessDumpCollection";
            this._checkObvetixProcessDumpCollection.Size = new System.Drawing.Size(75, 17);
            this._checkObvetixProcessDumpCollection.TabIndex = 12;
            this._checkObvetixProcessDumpCollection.Text = "<Dumps>";
            this._checkObvetixProcessDumpCollection.UseVisualStyleBackColor = true;
            // 
            // _checkObvetixSystemEventLogCollection
            // 
            this._checkObvetixSystemEventLogCollection.AutoSize = true;
            this._checkObvetixSystemEventLogCollection.Checked = true;
            this._checkObvetixSystemEventLogCollection.CheckState = System.Windows.Forms.CheckState.Unchecked;
            this._checkObvetixSystemEventLogCollection.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._checkObvetixSystemEventLogCollection.Location = new System.Drawing.Point(10, 260);
            this._checkObvetixSystemEventLogCollection.Name = "_checkObvetixSystemEventLogCollection";
            this._checkObvetixSystemEventLogCollection.Size = new System.Drawing.Size(75, 17);
            this._checkObvetixSystemEventLogCollection.TabIndex = 13;
            this._checkObvetixSystemEventLogCollection.Text = "<Events>";
            this._checkObvetixSystemEventLogCollection.UseVisualStyleBackColor = true;
            // 
            // _checkAllowSecurityLogCollection
            // 
            this._checkAllowSecurityLogCollection.AutoSize = true;
            this._checkAllowSecurityLogCollection.Checked = true;
            this._checkAllowSecurityLogCollection.CheckState = System.Windows.Forms.CheckState.Checked;
            this._checkAllowSecurityLogCollection.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._checkAllowSecurityLogCollection.Location = new System.Drawing.Point(10, 283);
            this._checkAllowSecurityLogCollection.Name = "_checkAllowSecurityLogCollection";
            this._checkAllowSecurityLogCollection.Size = new System.Drawing.Size(63, 17);
            this._checkAllowSecurityLogCollection.TabIndex = 11;
            this._checkAllowSecurityLogCollection.Text = "<Logs>";
            this._checkAllowSecurityLogCollection.UseVisualStyleBackColor = true;
            // 
            // _checkAllowSelfAnalyzeCollection
            // 
            this._checkAllowSelfAnalyzeCollection.AutoSize = true;
            this._checkAllowSelfAnalyzeCollection.Checked = true;
            this._checkAllowSelfAnalyzeCollection.CheckState = System.Windows.Forms.CheckState.Checked;
            this._checkAllowSelfAnalyzeCollection.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._checkAllowSelfAnalyzeCollection.Location = new System.Drawing.Point(10, 306);
            this._checkAllowSelfAnalyzeCollection.Name = "_checkAllowSelfAnalyzeCollection";
            this._checkAllowSelfAnalyzeCollection.Size = new System.Drawing.Size(63, 17);
            this._checkAllowSelfAnalyzeCollection.TabIndex = 15;
            this._checkAllowSelfAnalyzeCollection.Text = "<Analyze>";
            this._checkAllowSelfAnalyzeCollection.UseVisualStyleBackColor = true;
            // 
            // _processToolLabel
            // 
            this._processToolLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this._processToolLabel.AutoSize = true;
            this._processToolLabel.Location = new System.Drawing.Point(7, 336);
            this._processToolLabel.Name = "_processToolLabel";
            this._processToolLabel.Size = new System.Drawing.Size(146, 13);
            this._processToolLabel.TabIndex = 1;
            this._processToolLabel.Text = "<Detailed analysis>";
            // 
            // _modulesDescLabel
            // 
            this._modulesDescLabel.AutoSize = true;
            this._modulesDescLabel.Font = FontFactory.MakeShortSpaceFont(8.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
                ((byte)(1)));
            this._modulesDescLabel.Location = new System.Drawing.Point(7, 58);
            this._modulesDescLabel.Name = "_modulesDescLabel";
            this._modulesDescLabel.Size = new System.Drawing.Size(26, 17);
            this._modulesDescLabel.TabIndex = 14;
            this._modulesDescLabel.Text = "<>";
            // 
            // _driverVersion
            // 
            this._driverVersion.AutoSize = true;
            this._driverVersion.Font = FontFactory.MakeShortSpaceFont(8.5F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._driverVersion.Location = new System.Drawing.Point(22, 92);
            this._driverVersion.Name = "_driverVersion";
            this._driverVersion.Size = new System.Drawing.Size(24, 17);
            this._driverVersion.TabIndex = 14;
            this._driverVersion.Text = "<>";
            // 
            // _detectorsVersion
            // 
            this._detectorsVersion.AutoSize = true;
            this._detectorsVersion.Font = FontFactory.MakeShortSpaceFont(8.5F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._detectorsVersion.Location = new System.Drawing.Point(22, 109);
            this._detectorsVersion.Name = "_detectorsVersion";
            this._detectorsVersion.Size = new System.Drawing.Size(24, 17);
            this._detectorsVersion.TabIndex = 14;
            this._detectorsVersion.Text = "<>";
            // 
            // _productVersion
            // 
            this._productVersion.AutoSize = true;
            this._productVersion.Font = FontFactory.MakeShortSpaceFont(8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(1)));
            this._productVersion.Location = new System.Drawing.Point(22, 75);
            this._productVersion.Name = "_productVersion";
            this._productVersion.Size = new System.Drawing.Size(24, 17);
            this._productVersion.TabIndex = 14;
            this._productVersion.Text = "<>";
            // 
            // SystemInformationPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._productVersion);
            this.Controls.Add(this._detectorsVersion);
            this.Controls.Add(this._driverVersion);
            this.Controls.Add(this._modulesDescLabel);
            this.Controls.Add(this._checkObvetixProcessDumpCollection);
            this.Controls.Add(this._checkObvetixSystemEventLogCollection);
            this.Controls.Add(this._checkAllowSecurityLogCollection);
            this.Controls.Add(this._checkAllowSelfAnalyzeCollection);
            this.Controls.Add(this._showProcessForm);
            this.Controls.Add(this._processToolLabel);
            this.Controls.Add(this._supportInformationLabel);
            this.Controls.Add(this._headerLabel);
            this.Name = "SystemInformationPage";
            this.Size = new System.Drawing.Size(460, 399);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
