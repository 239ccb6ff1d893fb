/*
 * Shows a borderless window with a background image, a title, two description lines, a progress
 * line and one button that closes the form with DialogResult Cancel. The constructor builds the
 * controls, fills in localized texts, and applies the shared appearance setter and theme manager.
 * It then applies its own Style, so the button colors and label fonts taken from Style override
 * what the theme set. Callers use ShowConnectingProgress to update the progress line and to
 * disable the button while a connection attempt runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM.Properties;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// Reconnection form.
    /// </summary>
    public sealed class ReconnectionForm : Form, IThemeable
    {
        /// <summary>
        /// Optional background image; when it is null, the OEM login window image is used instead.
        /// </summary>
        private readonly Bitmap _overrideBackground;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button returnButton;
        private Label titleLabel;
        private Label label1;
        private Label label2;
        private Label _labelProgressText;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="skinId">Application skin id.</param>
        /// <param name="overrideBackground">Background image.</param>
        public ReconnectionForm(string skinId, Bitmap overrideBackground)
        {
            SkinId = skinId;
            _overrideBackground = overrideBackground;
            // Style must exist before updateAppearanceOfControls reads it at the end of the
            // constructor.
            Style = new ReconnectionFormStyle();

            InitializeComponent();

            DoubleBuffered = true;
            AllowTransparency = false;

            Text = LocalizationManager.GetOsSpecificString("ConnectionForm_FormCaptionText");

            titleLabel.Text = StringResources.ReconnectionForm_TitleLabel;
            label1.Text = StringResources.ReconnectionForm_FirstDescriptionLabel;
            label2.Text = StringResources.ReconnectionForm_SecondDescriptionLabel;
            returnButton.Text = StringResources.ReconnectionForm_ConnectAnotherServer;

            // Cleared so that nothing shows until the first progress report.
            _labelProgressText.Text = "";

            var winFormControlAppearanceSetter = ServiceLocator.GetInstance<IWinFormControlAppearanceSetter>();
            var themeManager = ServiceLocator.GetInstance<IThemeManager>();
            winFormControlAppearanceSetter.SetAppearance(this);
            themeManager.Apply(this);

            updateAppearanceOfControls();
        }

        /// <summary>
        /// Shows connecting status.
        /// </summary>
        /// <param name="connecting">Connecting flag.</param>
        /// <param name="progress">Connection attempt progress.</param>
        public void ShowConnectingProgress(bool connecting, string progress = "")
        {
            _labelProgressText.Text = progress;
            // Example: ShowConnectingProgress(true, text) shows the text and disables the button;
            // calling it with false and no text clears the line and enables the button again.
            returnButton.Enabled = !connecting;
        }

        private void returnButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Id in current skin for search default background image.
        /// </summary>
        public string SkinId { get; private set; }

        /// <summary>
        /// Appearance style.
        /// </summary>
        public IReconnectionFormStyle Style { get; set; }

        private void updateAppearanceOfControls()
        {
            returnButton.BackColor = Style.ButtonBackColor;
            returnButton.ForeColor = Style.ButtonForeColor;
            returnButton.FlatStyle = Style.ButtonFlatStyle;
            // In flat style the one-pixel border takes the button's own back color, so it blends
            // with the fill.
            if (Style.ButtonFlatStyle == FlatStyle.Flat)
            {
                returnButton.FlatAppearance.BorderSize = 1;
                returnButton.FlatAppearance.BorderColor = Style.ButtonBackColor;
            }

            // The form is resized to the image, replacing the client size set in
            // InitializeComponent.
            BackgroundImage = _overrideBackground ?? OemResources.ConfiguratorLoginWindow;
            BackgroundImageLayout = ImageLayout.Stretch;
            Size = BackgroundImage.Size;

            titleLabel.ForeColor = Style.ToolsHeaderTextColor;
            label1.ForeColor = Style.ToolsHeaderTextColor;
            label2.ForeColor = Style.ToolsHeaderTextColor;
            _labelProgressText.ForeColor = Style.ToolsHeaderTextColor;

            // Each control gets a font created from its style entry; the button shares the
            // progress font.
            returnButton.Font = Style.ProgressFont.GetFont();
            titleLabel.Font = Style.TitleFont.GetFont();
            label1.Font = Style.MainFont.GetFont();
            label2.Font = Style.MainFont.GetFont();
            _labelProgressText.Font = Style.ProgressFont.GetFont();
        }

        #region IDisposable Members
        /// <summary>
        /// Dispose imolement
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposing the container also releases the four labels created with it.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            returnButton = new System.Windows.Forms.Button();
            titleLabel = new HeaderLabel3D(components);
            label1 = new HeaderLabel3D(components);
            label2 = new HeaderLabel3D(components);
            _labelProgressText = new HeaderLabel3D(components);
            SuspendLayout();
            // 
            // returnButton
            // 
            returnButton.DialogResult = DialogResult.Cancel;
            returnButton.Location = new Point(170, 345);
            returnButton.Name = "returnButton";
            returnButton.Size = new Size(260, 29);
            returnButton.TabIndex = 8;
            returnButton.Text = "(&Cancel)";
            returnButton.UseVisualStyleBackColor = true;
            returnButton.Click += returnButton_Click;
            // 
            // titleLabel
            // 
            titleLabel.BackColor = Color.Transparent;
            titleLabel.Location = new Point(0, 134);
            titleLabel.Name = "titleLabel";
            titleLabel.Size = new Size(599, 23);
            titleLabel.TabIndex = 9;
            titleLabel.Text = "title";
            titleLabel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            label1.BackColor = Color.Transparent;
            label1.Location = new Point(90, 185);
            label1.Name = "label1";
            label1.Size = new Size(420, 55);
            label1.TabIndex = 10;
            label1.Text = "label1";
            // 
            // label2
            // 
            label2.BackColor = Color.Transparent;
            label2.Location = new Point(90, 240);
            label2.Name = "label2";
            label2.Size = new Size(420, 55);
            label2.TabIndex = 11;
            label2.Text = "label2";
            // 
            // _labelProgressText
            // 
            _labelProgressText.BackColor = Color.Transparent;
            _labelProgressText.ForeColor = Color.Black;
            _labelProgressText.Location = new Point(225, 292);
            _labelProgressText.Name = "_labelProgressText";
            _labelProgressText.Size = new Size(325, 50);
            _labelProgressText.TabIndex = 12;
            _labelProgressText.Text = "_labelProgressText";
            _labelProgressText.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ReconnectionForm
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            BackColor = Color.FromArgb(241, 241, 242);
            ClientSize = new Size(600, 399);
            Controls.Add(_labelProgressText);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(titleLabel);
            Controls.Add(returnButton);
            FormBorderStyle = FormBorderStyle.None;
            Icon = OemResources.ConfiguratorAppIcon;
            Name = "ReconnectionForm";
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "(ReconnectionForm)";
            ResumeLayout(false);
        }
    }
}
