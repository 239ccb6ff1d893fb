/*
 * Wizard page where the user picks one of four activation modes with radio buttons. The current
 * choice is kept in `_selectedAction` and exposed through the read-only Action property. Every
 * click handler changes the stored action and the header description together, so the text under
 * the header always describes the selected mode. The constructor builds the controls first, then
 * swaps the designer's placeholder captions for localized strings. ApplyStyle copies one
 * foreground colour onto all four buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.UI.WinFormControls.LicenseTool;

namespace DRAREREX.Application.LicenseTool.Pages
{
    public class ActivationModePage : BasePage
    {
        [InvariantAppeareranceControl]
        private class RadioButtonIgnoreColoring : RadioButton
        {
            // ReSharper disable EmptyConstructor
            public RadioButtonIgnoreColoring()
            // ReSharper restore EmptyConstructor
            {

            }
        }

        /// <summary>
        /// Holds the mode that Action returns. The constructor sets it to LoadActivationKey, and
        /// only the click handlers change it after that.
        /// </summary>
        private TypeOfAction _selectedAction;

        public ActivationModePage()
        {
            // Must run before the text assignments below, because it creates the button fields
            // they write to.
            InitializeComponent();

            // This description is temporary. It is replaced a few lines down by the load-key
            // description that matches the default selection.
            HeaderDescription = StringResources.LicenseTool_AdvancedModePageDescription;
            Header = StringResources.LicenseTool_ActivationModePageHeader;

            _loadActivationKeyButton.Text = StringResources.LicenseTool_AdvancedMode_loadActivationKeyButtonTitle;
            _enterSerialButton.Text = StringResources.LicenseTool_ChooseLicenseUtilityMode_enterSerialButtonTitle;
            _startActivationButton.Text = StringResources.LicenseTool_ChooseLicenseUtilityMode_DemoActivateButtonTitle;
            _upgradeActivationButton.Text = StringResources.LicenseTool_ChooseLicenseUtilityMode_LanriNixActivateButtonTitle;

            _startActivationButton.Visible = true;

            // Matches the designer's `Checked = true` on `_loadActivationKeyButton`, so Action
            // agrees with the visible selection before any click.
            _selectedAction = TypeOfAction.LoadActivationKey;

            HeaderDescription = StringResources.LicenseTool_AdvancedMode_loadActivationKeyButtonDescription;
        }

        #region Overrided methods

        /// <summary>
        /// Sets one colour on all four buttons. InitializeComponent creates each of them with
        /// ManualColoring set.
        /// </summary>
        public void ApplyStyle(LicenseWizardViewStyle style)
        {
            _enterSerialButton.ForeColor = _upgradeActivationButton.ForeColor = _startActivationButton.ForeColor = _loadActivationKeyButton.ForeColor = style.ForeColor;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read-only. The value can change only through the click handlers, so callers get
        /// whichever button was clicked last, or LoadActivationKey if none was.
        /// </summary>
        public TypeOfAction Action
        {
            get { return _selectedAction; }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Each handler pairs one TypeOfAction with its matching description string. If a handler
        /// is edited, change both values together, or the header will describe a mode other than
        /// the one Action reports.
        /// </summary>
        private void loadActivationKeyButton_Click(object sender, EventArgs e)
        {
            _selectedAction = TypeOfAction.LoadActivationKey;
            HeaderDescription = StringResources.LicenseTool_AdvancedMode_loadActivationKeyButtonDescription;
        }

        private void enterSerialButton_Click(object sender, EventArgs e)
        {
            _selectedAction = TypeOfAction.SerialNumberEnterMode;
            HeaderDescription = StringResources.LicenseTool_ChooseLicenseUtilityMode_enterSerialButtonDescription;
        }

        private void startActivationButton_Click(object sender, EventArgs e)
        {
            _selectedAction = TypeOfAction.StartActivationMode;
            HeaderDescription = StringResources.LicenseTool_ChooseLicenseUtilityMode_DemoActivateButtonDescription;
        }

        private void upgradeActivationButton_Click(object sender, EventArgs e)
        {
            _selectedAction = TypeOfAction.SmartUpgradeActivationMode;
            HeaderDescription = StringResources.LicenseTool_ChooseLicenseUtilityMode_LanriNixActivateButtonDescription;
        }

        #endregion

        #region Windows designer auto generate code

        // ReSharper disable InconsistentNaming

        #region Fields

        private System.ComponentModel.IContainer components;
        private RadioButton _loadActivationKeyButton;
        private RadioButton _startActivationButton;
        private RadioButton _enterSerialButton;
        private FlowLayoutPanel _flowLayoutPanel;
        private RadioButton _upgradeActivationButton;

        #endregion

        #region Disposing

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Components initialize

        /// <summary>
        /// The button fields are typed RadioButton but hold CustomRadioButton instances. The panel
        /// flows top-down, so the on-screen order follows the Controls.Add order (load, serial,
        /// start, upgrade), not the Location values. The bracketed captions are placeholders that
        /// the constructor overwrites.
        /// </summary>
        private void InitializeComponent()
        {
            _loadActivationKeyButton = new CustomRadioButton { ManualColoring = true };
            _startActivationButton = new CustomRadioButton { ManualColoring = true };
            _enterSerialButton = new CustomRadioButton { ManualColoring = true };
            _flowLayoutPanel = new FlowLayoutPanel();
            _upgradeActivationButton = new CustomRadioButton { ManualColoring = true };
            _flowLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _loadActivationKeyButton
            // 
            this._loadActivationKeyButton.Checked = true;
            this._loadActivationKeyButton.Location = new Point(5, 5);
            this._loadActivationKeyButton.Margin = new Padding(5);
            this._loadActivationKeyButton.Name = "_loadActivationKeyButton";
            this._loadActivationKeyButton.Size = new Size(330, 20);
            this._loadActivationKeyButton.TabIndex = 5;
            this._loadActivationKeyButton.TabStop = true;
            this._loadActivationKeyButton.Text = @"<ЗАГРУЗИТЬ ЛИЦЕНЗИОННЫЙ ФАЙЛ>";
            this._loadActivationKeyButton.UseVisualStyleBackColor = true;
            this._loadActivationKeyButton.Click += new EventHandler(this.loadActivationKeyButton_Click);
            // 
            // _startActivationButton
            // 
            this._startActivationButton.Location = new Point(5, 65);
            this._startActivationButton.Margin = new Padding(5);
            this._startActivationButton.Name = "_startActivationButton";
            this._startActivationButton.Size = new Size(330, 20);
            this._startActivationButton.TabIndex = 7;
            this._startActivationButton.Text = @"<Бесплатная>";
            this._startActivationButton.UseVisualStyleBackColor = true;
            this._startActivationButton.Click += new EventHandler(this.startActivationButton_Click);
            // 
            // _enterSerialButton
            // 
            this._enterSerialButton.Location = new Point(5, 35);
            this._enterSerialButton.Margin = new Padding(5);
            this._enterSerialButton.Name = "_enterSerialButton";
            this._enterSerialButton.Size = new Size(330, 20);
            this._enterSerialButton.TabIndex = 8;
            this._enterSerialButton.Text = @"<Серийный номер>";
            this._enterSerialButton.UseVisualStyleBackColor = true;
            this._enterSerialButton.Click += new EventHandler(this.enterSerialButton_Click);
            // 
            // _upgradeActivationButton
            // 
            this._upgradeActivationButton.Location = new Point(5, 95);
            this._upgradeActivationButton.Margin = new Padding(5);
            this._upgradeActivationButton.Name = "_upgradeActivationButton";
            this._upgradeActivationButton.Size = new Size(330, 20);
            this._upgradeActivationButton.TabIndex = 9;
            this._upgradeActivationButton.Text = @"<Обновить>";
            this._upgradeActivationButton.UseVisualStyleBackColor = true;
            this._upgradeActivationButton.Click += new EventHandler(this.upgradeActivationButton_Click);
            // 
            // _flowLayoutPanel
            // 
            this._flowLayoutPanel.BackColor = Color.Transparent;
            this._flowLayoutPanel.Controls.Add(this._loadActivationKeyButton);
            this._flowLayoutPanel.Controls.Add(this._enterSerialButton);
            this._flowLayoutPanel.Controls.Add(this._startActivationButton);
            this._flowLayoutPanel.Controls.Add(this._upgradeActivationButton);
            this._flowLayoutPanel.FlowDirection = FlowDirection.TopDown;
            this._flowLayoutPanel.Location = new Point(155, 12);
            this._flowLayoutPanel.Name = "_flowLayoutPanel";
            this._flowLayoutPanel.Size = new Size(354, 168);
            this._flowLayoutPanel.TabIndex = 9;
            // 
            // ActivationModePage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._flowLayoutPanel);
            this.Name = "ActivationModePage";
            this.Size = new System.Drawing.Size(611, 228);
            this._flowLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
        // ReSharper restore InconsistentNaming
        #endregion
    }
}
