/*
 * Shows a wizard page where the user picks one of three advanced licensing actions (save
 * activation key, rename domain or exclude from domain) and exposes the choice through Action. The
 * constructor sets the localized texts, then hides the save option when the product type is NoKey
 * and checks the first visible option. Checking an option raises its CheckedChanged handler, which
 * records the action in _selectedAction and replaces the header description with that option's
 * text. ApplyStyle can be called afterwards to recolor the three options.
 */
using System;
using System.ComponentModel;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;

namespace DRAREREX.Application.LicenseTool.Pages
{
    /// <summary>
    /// The class <c>AdvancedModePage</c> represents wizard page for choosing action including:
    /// - save activation key
    /// - rename domain
    /// - exclude from domain
    /// </summary>
    public class AdvancedModePage : Framework.UI.WinFormControls.LicenseTool.BasePage
    {
        #region Constructor

        /// <summary>
        /// Creates instance of an <c>AdvancedModePage</c>.
        /// </summary>
        public AdvancedModePage(DRAREREX.BusinessLayer.Contracts.ProductType productType)
        {
            InitializeComponent();
            HeaderDescription = Framework.UI.LocalizableResources.StringResources.LicenseTool_AdvancedModePageDescription;
            Header = Framework.UI.LocalizableResources.StringResources.LicenseTool_AdvancedModePageHeader;
            _saveActivationKeyButton.Text = Framework.UI.LocalizableResources.StringResources.
                                               LicenseTool_AdvancedMode_saveActivationKeyButtonTitle;
            _renameDomainButton.Text = Framework.UI.LocalizableResources.StringResources.
                                           LicenseTool_AdvancedMode_renameDomainButtonTitle;
            _excludeFromDomain.Text = Framework.UI.LocalizableResources.StringResources.
                                          HostTypeDescriptor_ExcludeServer;
            // The assignment inside the condition stores the result in Visible and also tests it:
            // for ProductType.NoKey the save option is hidden and rename becomes the default,
            // otherwise save is the default.
            if (_saveActivationKeyButton.Visible = (productType != DRAREREX.BusinessLayer.Contracts.ProductType.NoKey))
            {
                // None of the options is checked by the designer code, so this change raises
                // CheckedChanged, which sets _selectedAction and overwrites the HeaderDescription
                // assigned above.
                _saveActivationKeyButton.Checked = true;
            }
            else
            {
                _renameDomainButton.Checked = true;
            }
        }

        #endregion

        /// <summary>
        /// The chained assignment gives all three options the same style.ForeColor.
        /// </summary>
        public void ApplyStyle(Framework.UI.WinFormControls.LicenseTool.LicenseWizardViewStyle style)
        {
            _saveActivationKeyButton.ForeColor =
            _renameDomainButton.ForeColor =
            _excludeFromDomain.ForeColor = style.ForeColor;
        }

        /// <summary>
        /// Gets selected option in this page.
        /// </summary>
        public TypeOfAction Action
        {
            // Holds whichever action was recorded last; because the constructor always checks one
            // option, this is set before the page is shown.
            get { return _selectedAction; }
        }

        /// <summary>
        /// The handler does not read Checked, so it runs both when this option is checked and when
        /// it is unchecked by a sibling; _selectedAction ends as whatever the last-raised handler
        /// wrote.
        /// </summary>
        private void saveActivationKeyButton_CheckedChanged(object sender, EventArgs e)
        {
            _selectedAction = TypeOfAction.SaveActivationKey;
            HeaderDescription = Framework.UI.LocalizableResources.StringResources
                .LicenseTool_AdvancedMode_saveActivationKeyButtonDescription;
        }

        private void renameDomainButton_CheckedChanged(object sender, EventArgs e)
        {
            _selectedAction = TypeOfAction.RenameDomain;
            HeaderDescription = Framework.UI.LocalizableResources.StringResources
                .LicenseTool_AdvancedMode_renameDomainButtonDescription;
        }

        private void excludeFromDomain_CheckedChanged(object sender, EventArgs e)
        {
            _selectedAction = TypeOfAction.ExcludeFromDomain;
            HeaderDescription = Framework.UI.LocalizableResources.StringResources
                .LicenseTool_AdvancedMode_excludeFromDomainButtonDescription;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._renameDomainButton = new Framework.UI.WinFormControls.CustomRadioButton() {ManualColoring = true};
            this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._saveActivationKeyButton = new Framework.UI.WinFormControls.CustomRadioButton() { ManualColoring = true };
            this._excludeFromDomain = new Framework.UI.WinFormControls.CustomRadioButton() { ManualColoring = true };

            this._flowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // _renameDomainButton
            //
            this._renameDomainButton.Location = new System.Drawing.Point(5, 35);
            this._renameDomainButton.Margin = new System.Windows.Forms.Padding(5);
            this._renameDomainButton.Name = "_renameDomainButton";
            this._renameDomainButton.Size = new System.Drawing.Size(330, 20);
            this._renameDomainButton.TabIndex = 8;
            this._renameDomainButton.Text = "<ИЗМЕНИТЬ ИМЯ ДОМЕНА>";
            this._renameDomainButton.UseVisualStyleBackColor = true;
            this._renameDomainButton.CheckedChanged += renameDomainButton_CheckedChanged;
            //
            // _flowLayoutPanel
            //
            this._flowLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this._flowLayoutPanel.Controls.Add(this._saveActivationKeyButton);
            this._flowLayoutPanel.Controls.Add(this._renameDomainButton);
            this._flowLayoutPanel.Controls.Add(this._excludeFromDomain);
            this._flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._flowLayoutPanel.Location = new System.Drawing.Point(155, 12);
            this._flowLayoutPanel.Name = "_flowLayoutPanel";
            this._flowLayoutPanel.Size = new System.Drawing.Size(354, 168);
            this._flowLayoutPanel.TabIndex = 9;
            //
            // _saveActivationKeyButton
            //
            this._saveActivationKeyButton.Location = new System.Drawing.Point(5, 5);
            this._saveActivationKeyButton.Margin = new System.Windows.Forms.Padding(5);
            this._saveActivationKeyButton.Name = "_saveActivationKeyButton";
            this._saveActivationKeyButton.Size = new System.Drawing.Size(330, 20);
            this._saveActivationKeyButton.TabIndex = 5;
            this._saveActivationKeyButton.Text = "<СОХРАНИТЬ ЛИЦЕНЗИОННЫЙ ФАЙЛ>";
            this._saveActivationKeyButton.UseVisualStyleBackColor = true;
            this._saveActivationKeyButton.CheckedChanged += new System.EventHandler(this.saveActivationKeyButton_CheckedChanged);
            //
            // _excludeFromDomain
            //
            this._excludeFromDomain.Location = new System.Drawing.Point(5, 65);
            this._excludeFromDomain.Margin = new System.Windows.Forms.Padding(5);
            this._excludeFromDomain.Name = "_excludeFromDomain";
            this._excludeFromDomain.Size = new System.Drawing.Size(330, 20);
            this._excludeFromDomain.TabIndex = 9;
            this._excludeFromDomain.Text = "<ИСКЛЮЧИТЬ ИЗ ДОМЕНА>";
            this._excludeFromDomain.UseVisualStyleBackColor = true;
            this._excludeFromDomain.CheckedChanged += new System.EventHandler(this.excludeFromDomain_CheckedChanged);
            //
            // AdvancedModePage
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._flowLayoutPanel);
            this.Name = "AdvancedModePage";
            this.Size = new System.Drawing.Size(611, 228);
            this._flowLayoutPanel.ResumeLayout(false);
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

        private System.Windows.Forms.RadioButton _renameDomainButton;
        private System.Windows.Forms.FlowLayoutPanel _flowLayoutPanel;
        private System.Windows.Forms.RadioButton _saveActivationKeyButton;
        /// <summary>
        /// Written only by the CheckedChanged handlers and read by Action.
        /// </summary>
        private TypeOfAction _selectedAction;
        private System.Windows.Forms.RadioButton _excludeFromDomain;
    }
}
