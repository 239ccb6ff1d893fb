/*
 * User control that wraps an SmbSharePanel for entering a share path, user and password, with a
 * validation summary panel below it. When the inner panel raises Connect, the editor clears its
 * error message and raises Added with itself as sender. The host can then read Path, Login and
 * Pwd, report a failure through SetError, and switch the panel's progress state through
 * InProgress. The inner panel is painted with a vertical gradient from the shared archive editor
 * styles, and the editor draws a one-pixel border in BorderColor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.Pickers;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public class NewSmbSettingsEditor : ThemeableUserControl
    {
        private readonly ValidationSummaryPanel _validationSummaryPanel;
        private readonly SmbSharePanel _smbSettingsPanel = new SmbSharePanel();
        private readonly NonFlickerTableLayoutPanel _layoutPanel = new NonFlickerTableLayoutPanel();

        /// <summary>
        /// Raised through CallHelper.Call with this editor as sender, after any earlier error has
        /// been cleared.
        /// </summary>
        public event EventHandler Added;

        /// <summary>
        /// Write-only; the value is forwarded to the inner panel's IsProgress.
        /// </summary>
        public bool InProgress
        {
            set
            {
                _smbSettingsPanel.IsProgress = value;
            }
        }

        public string Path
        {
            get {return _smbSettingsPanel.Path;}
        }

        public string Login
        {
            get {return _smbSettingsPanel.User;}
        }

        /// <summary>
        /// Returns the password exactly as the inner panel holds it, as a plain string.
        /// </summary>
        public string Pwd
        {
            get {return _smbSettingsPanel.Password;}
        }

        public Color BorderColor { get; set; }

        public NewSmbSettingsEditor()
        {
            // Clearing the error first means a stale message is gone before Added handlers run, so
            // a handler can set a new error.
            _smbSettingsPanel.Connect += (sender, args) =>
                                           {
                                               SetError(String.Empty);
                                               CallHelper.Call(Added, this);
                                           };

            _validationSummaryPanel = new ValidationSummaryPanel()
            {
                AutoSize = true
            };

            Initialize();
            
            // Attached after Initialize. Fills the panel's client rectangle with a top-to-bottom
            // gradient between the two style colours.
            _smbSettingsPanel.Paint += (sender, args) =>
                                           {
                                               var color1 = BaseArchiveEditorPanelStyles.GradientColorFromColor;
                                               var color2 = BaseArchiveEditorPanelStyles.GradientColorToColor;

                                               args.Graphics.DrawGradient(
                                                   _smbSettingsPanel.ClientRectangle,
                                                   color1,
                                                   color2,
                                                   LinearGradientMode.Vertical);

                                           };
        }

        /// <summary>
        /// A null or empty message passes an empty list, which clears the summary. Any other
        /// message becomes a single error entry.
        /// </summary>
        public void SetError(String message)
        {
            List<ValidationSummaryMessage> messages = new List<ValidationSummaryMessage>();
            if (!String.IsNullOrEmpty(message))
            {
                messages.Add(new ValidationSummaryMessage
                {
                    Message = message,
                    MessageType = ValidationSummaryPanelMessageType.Error
                });
            }

            _validationSummaryPanel.SetMessages(messages);
        }

        /// <summary>
        /// Clears and disposes the layout panel's children and clears its styles before building a
        /// one-column grid: settings panel in row 0, validation summary in row 1.
        /// </summary>
        protected void Initialize()
        {
            BorderColor = WinFormControlAppearanceSetter.Style.BorderColor;

            AutoSize = true;

            _layoutPanel.AutoSize = true;
            _layoutPanel.Padding = Padding.Empty;
            _layoutPanel.Margin = Padding.Empty;
            _layoutPanel.Dock = DockStyle.Fill;
            _layoutPanel.Name = "_layoutPanel";

            ControlExtensions.ClearAndDisposeControls(_layoutPanel);
            _layoutPanel.ColumnStyles.Clear();
            _layoutPanel.RowStyles.Clear();
            _layoutPanel.ColumnCount = 1;
            _layoutPanel.RowCount = 2;
            _layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

            _smbSettingsPanel.Padding = Padding.Empty;
            _smbSettingsPanel.Margin = Padding.Empty;
            _smbSettingsPanel.Dock = DockStyle.Fill;
            _layoutPanel.RowStyles.Add(new RowStyle());
            _layoutPanel.Controls.Add(_smbSettingsPanel, 0, 0);

            // The summary starts hidden with zero size, so it takes no space until it is used.
            _validationSummaryPanel.Size = Size.Empty;
            _validationSummaryPanel.Margin = Padding.Empty;
            _validationSummaryPanel.Padding = Padding.Empty;
            _validationSummaryPanel.Dock = DockStyle.Top;
            _validationSummaryPanel.Visible = false;
            _layoutPanel.RowStyles.Add(new RowStyle());
            _layoutPanel.Controls.Add(_validationSummaryPanel, 0, 1);

            Controls.Add(_layoutPanel);

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.None;
            BackColor = SystemColors.Control;
            Name = "NewSmbSettingsEditor";

            Margin = new Padding(5);
            // The one-pixel padding leaves room for the border drawn in OnPaint.
            Padding = new Padding(1);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, BorderColor, ButtonBorderStyle.Solid);
        }
    }
}
