/*
 * Shows the first wizard page, where the user chooses activation, deactivation or advanced mode
 * and can open the activation guide PDF. After construction, SetProductType must be called: it
 * stores the no-key flag and product type, fills the control texts and tooltip, and resets the
 * mode to ActivationMode to match the radio button checked by the designer. Each radio button's
 * Click handler overwrites _workingMode, which the wizard reads through GetWorkingMode. The guide
 * link builds a platform-specific path and opens it; open failures are logged, and some Win32
 * failures also show an error box.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Security;
using System.Windows.Forms;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Application.LicenseTool.Pages
{
    public class ChooseLicenseUtilityModePage : Framework.UI.WinFormControls.LicenseTool.BasePage
    {
        /// <summary>
        /// Relative to the parent of the application base directory; joined with ".." in the link
        /// handler.
        /// </summary>
        private const string WINDOWS_ACTIVATION_GUIDE_PATH = "Help\\ActivationGuide.pdf";

        /// <summary>
        /// Computed once per type and passed into the localized error message shown when the PDF
        /// cannot be opened.
        /// </summary>
        private static readonly string _pdfFileMask = FileFilterHelper.GetFilesMask("pdf");

        /// <summary>
        /// Built per instance at construction from the current culture, so a culture "de" gives
        /// "Docs/bin/Help/de/ActivationGuide.pdf"; later culture changes are not seen.
        /// </summary>
        private string LINUX_ACTIVATION_GUIDE_PATH =
                       "Docs/bin/Help/" + 
                       System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName + 
                       "/ActivationGuide.pdf";
        /// <summary>
        /// Stays AdvancedMode until SetProductType or a button click changes it.
        /// </summary>
        private WorkingMode _workingMode = WorkingMode.AdvancedMode;
        private bool _isNoKey = false;
        private readonly string _productTypeString;
        private DRAREREX.BusinessLayer.Contracts.ProductType _productType;

        #region Constructor

        /// <summary>
        /// Create instance of an <c>ChooseLicenseUtilityModePage</c> class.
        /// </summary>
        /// <param name="productType">Current license type text to show.</param>
        public ChooseLicenseUtilityModePage(string productType)
        {
            InitializeComponent();
            _productTypeString = productType;
        }
        #endregion

        public void ApplyStyle(Framework.UI.WinFormControls.LicenseTool.LicenseWizardViewStyle style)
        {
            _activateButton.ForeColor =
            _deactivateButton.ForeColor =
            _advancedModeButton.ForeColor = style.ForeColor;
            // The link color comes from the OEM tuning value, not from the passed style.
            _labelActivationGuide.LinkColor = Framework.UI.OEM.OemUiTuning.UtilityToolsHeaderTextColor;
        }

        public WorkingMode GetWorkingMode()
        {
            return _workingMode;
        }

        /// <summary>
        /// Configures the <c> ChooseLicenseUtilityModePage </c>.
        /// </summary>
        /// <param name="isNoKey"><c> true </c> if license isn't installed.</param>
        /// <param name="productType">Current Domain Controller's Products type.</param>
        public void SetProductType(bool isNoKey, DRAREREX.BusinessLayer.Contracts.ProductType productType)
        {
            // Both fields must be set before setControlsText, which reads _isNoKey and
            // _productType.
            _isNoKey = isNoKey;
            _productType = productType;
            setControlsText();
            setToolTipsText();
            // Matches _activateButton, which the designer code checks by default.
            _workingMode = WorkingMode.ActivationMode;
        }

        #region Configuration of PAGE components

        private void setControlsText()
        {
            // Fills the title's format placeholder with an empty string.
            _activateButton.Text = string.Format(
                Framework.UI.LocalizableResources.StringResources.LicenseTool_ChooseLicenseUtilityMode_ActivateButtonTitle, "");

            _labelActivationGuide.AutoSize = true;
            _labelActivationGuide.Text = Framework.UI.LocalizableResources.StringResources.LicenseTool_ActivationGuide;
            if (PortabilityUtils.IsRunUnderUnix)
            {
                // On Unix a non-breaking space is appended to the auto-sized link text.
                _labelActivationGuide.Text += "\u00A0";
            }
            
            _deactivateButton.Text = Framework.UI.LocalizableResources.StringResources.
                                        LicenseTool_ChooseLicenseUtilityMode_DeactivateButtonTitle;
            // Deactivation is offered only when a license is installed.
            _deactivateButton.Visible = _isNoKey == false;

            _advancedModeButton.Text = Framework.UI.LocalizableResources.StringResources.
                                           LicenseTool_ChooseLicenseUtilityMode_advancedModeButtonTitle;

            // The leading newline puts the license line below the header's first line.
            HeaderDescription = "\n" + getCurrentLicenseTypeDescription(_productType);
        }

        private string getCurrentLicenseTypeDescription(DRAREREX.BusinessLayer.Contracts.ProductType type)
        {
            // The resource text becomes part of the format string, so a product string "Standard"
            // yields "<resource text>: Standard".
            return String.Format(Framework.UI.LocalizableResources.StringResources.LicenseTool_CurrentLicenseText +
                ": {0}", this._productTypeString);
        }

        private void setToolTipsText()
        {
            _toolTip.SetToolTip(_labelActivationGuide, Framework.UI.LocalizableResources.StringResources.LicenseTool_ActivationGuideTooltip);
        }

        private void labelActivationGuide_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // On Unix the path is relative to the parent of the executing assembly's
                // directory; elsewhere it goes one level up from the application base directory.
                var pdfPath = PortabilityUtils.IsRunUnderUnix ?
                        PathUtility.Combine(
                            false,
                            Directory.GetParent(Assembly.GetExecutingAssembly().Location).Parent.FullName,
                            LINUX_ACTIVATION_GUIDE_PATH) :
                        Path.Combine(PathUtility.AppBaseDirectory, "..", WINDOWS_ACTIVATION_GUIDE_PATH);
                
                PortabilityUtils.FileManager.OpenFile(pdfPath);
            }
            catch (Win32Exception ex)
            {
                Log.Error(ex, "Can't open activation guide.");

                // The error box appears only on OS version 6.2 or later with UAC inactive; in
                // other cases the failure is only logged.
                if ((Environment.OSVersion.Version >= new Version(0x06, 0x02, 0x00, 0x00)) && (! ShellManager.IsUACActive))
                {
                    ExtendedMessageBox.ShowError(this, Framework.UI.LocalizableResources.StringResources
                        .ChooseLicenseUtilityModePage_ErrorOpeningPdfFormat(_pdfFileMask), null);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can't open activation guide.");
            }
        }

        private void activateButton_Click(object sender, EventArgs e)
        {
            // Click rather than CheckedChanged is used, so only a user click or PerformClick
            // changes the mode.
            _workingMode = WorkingMode.ActivationMode;
        }

        private void deactivateButton_Click(object sender, EventArgs e)
        {
            _workingMode = WorkingMode.DeactivationMode;
        }

        private void advancedModeButton_Click(object sender, EventArgs e)
        {
            _workingMode = WorkingMode.AdvancedMode;
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._labelActivationGuide = new System.Windows.Forms.LinkLabel();
            this._activateButton = new Framework.UI.WinFormControls.CustomRadioButton() { ManualColoring = true };
            this._deactivateButton = new Framework.UI.WinFormControls.CustomRadioButton() { ManualColoring = true };
            this._advancedModeButton = new Framework.UI.WinFormControls.CustomRadioButton() { ManualColoring = true };
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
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
            this._labelActivationGuide.Text = "Activation guide";
            this._labelActivationGuide.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labelActivationGuide_LinkClicked);
            // 
            // _activateButton
            // 
            this._activateButton.Checked = true;
            this._activateButton.Location = new System.Drawing.Point(0, 0);
            this._activateButton.Margin = new System.Windows.Forms.Padding(0);
            this._activateButton.Name = "_activateButton";
            this._activateButton.Size = new System.Drawing.Size(277, 30);
            this._activateButton.TabIndex = 4;
            this._activateButton.TabStop = true;
            this._activateButton.Text = "Activate";
            this._activateButton.UseVisualStyleBackColor = true;
            this._activateButton.Click += new System.EventHandler(this.activateButton_Click);
            // 
            // _deactivateButton
            // 
            this._deactivateButton.Location = new System.Drawing.Point(0, 30);
            this._deactivateButton.Margin = new System.Windows.Forms.Padding(0);
            this._deactivateButton.Name = "_deactivateButton";
            this._deactivateButton.Size = new System.Drawing.Size(332, 30);
            this._deactivateButton.TabIndex = 5;
            this._deactivateButton.Text = "Deactivate";
            this._deactivateButton.UseVisualStyleBackColor = true;
            this._deactivateButton.Click += new System.EventHandler(this.deactivateButton_Click);
            // 
            // _advancedModeButton
            // 
            this._advancedModeButton.Location = new System.Drawing.Point(0, 60);
            this._advancedModeButton.Margin = new System.Windows.Forms.Padding(0);
            this._advancedModeButton.Name = "_advancedModeButton";
            this._advancedModeButton.Size = new System.Drawing.Size(332, 30);
            this._advancedModeButton.TabIndex = 7;
            this._advancedModeButton.Text = "Additional";
            this._advancedModeButton.UseVisualStyleBackColor = true;
            this._advancedModeButton.Click += new System.EventHandler(this.advancedModeButton_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this._activateButton);
            this.flowLayoutPanel1.Controls.Add(this._deactivateButton);
            this.flowLayoutPanel1.Controls.Add(this._advancedModeButton);
            this.flowLayoutPanel1.Controls.Add(this._labelActivationGuide);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(160, 12);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(256, 182);
            this.flowLayoutPanel1.TabIndex = 8;
            // 
            // ChooseLicenseUtilityModePage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "ChooseLicenseUtilityModePage";
            this.Size = new System.Drawing.Size(623, 207);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region Component Designer generated method

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
        #endregion

        /// <summary>
        /// The class <c>RadioButtonIgnoreColoring</c> represents RadioButton which should not be ColorChanged
        /// </summary>
        [InvariantAppeareranceControlAttribute]
        private class RadioButtonIgnoreColoring : System.Windows.Forms.RadioButton
        {
        }

        private ToolTip _toolTip;
        private LinkLabel _labelActivationGuide;
        private FlowLayoutPanel flowLayoutPanel1;
        private RadioButton _deactivateButton;
        private RadioButton _activateButton;
        private RadioButton _advancedModeButton;
    }
}
