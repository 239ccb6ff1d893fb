/*
 * Shows a vertical list of validation messages, each row an icon followed by wrapping text,
 * colored by message type. A row can be clicked to open its help URL. SetMessages reuses existing
 * rows by index: it removes surplus rows from the end, updates kept rows in place and appends new
 * ones. A null or empty list clears every row and hides the panel. The icons come from
 * OnSkinApplied, and rows read the error icon's size when they are created. The panel's height
 * follows the inner table's height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public class ValidationSummaryPanel : ThemeableUserControl
    {
        private Image _infoImage;
        private Image _errorImage;
        private Image _warningImage;
        /// <summary>
        /// Space around each message text; its Horizontal total is subtracted when computing the
        /// wrap width.
        /// </summary>
        private readonly Padding _messageMargins = new Padding(3);
        /// <summary>
        /// Not readonly because OnSkinApplied sets Top to center the icon. Padding is a struct, so
        /// icons created before that keep the margin they were given.
        /// </summary>
        private Padding _iconMargins = new Padding(6, 0, 0, 0);

        /// <summary>
        /// Index i matches row i of _tableLayoutPanel; removeExtraRows and addMessages rely on that
        /// match.
        /// </summary>
        private readonly List<MessageItem> _messages = new List<MessageItem>();
        private readonly NonFlickerTableLayoutPanel _tableLayoutPanel = new NonFlickerTableLayoutPanel();

        public ValidationSummaryPanel()
        {
            _tableLayoutPanel.ColumnCount = 1;
            // A single absolute-width column; OnSkinApplied sets its width to the error icon's
            // width.
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute));

            _tableLayoutPanel.Padding = Padding.Empty;
            _tableLayoutPanel.Margin = Padding.Empty;

            // With AddRows, the table grows when a row is added beyond its current count.
            _tableLayoutPanel.LayoutSettings.GrowStyle = TableLayoutPanelGrowStyle.AddRows;
            _tableLayoutPanel.Dock = DockStyle.Top;
            // The table auto-sizes to its rows. Its SizeChanged handler copies that height to this
            // panel so it grows and shrinks with the content.
            _tableLayoutPanel.AutoSize = true;
            _tableLayoutPanel.Size = Size.Empty;
            Controls.Add(_tableLayoutPanel);
            
            _tableLayoutPanel.SizeChanged += tableLayoutPanel_SizeChanged;
        }

        /// <summary>
        /// Resource keys resolved through ResourceManager.GetResource in OnSkinApplied.
        /// </summary>
        public String PropertyErrorStatusImage { get; set; }

        public String PropertyWarningStatusImage { get; set; }

        public String PropertyInfoStatusImage { get; set; }

        /// <summary>
        /// Per-type colors; a type outside Info, Error and Warning falls back to the panel's own
        /// BackColor and ForeColor.
        /// </summary>
        public Color BackColorInfo { get; set; }
        public Color BackColorError { get; set; }
        public Color BackColorWarning { get; set; }

        public Color ForeColorInfo { get; set; }
        public Color ForeColorError { get; set; }
        public Color ForeColorWarning { get; set; }

        /// <summary>
        /// Wraps each string as an Error message. ToList is used because SetMessages needs an
        /// indexed, counted list.
        /// </summary>
        public void SetErrors(IEnumerable<string> errors)
        {
            SetMessages(errors
                .Select(error => new ValidationSummaryMessage
                                            {
                                                Message = error,
                                                MessageType = ValidationSummaryPanelMessageType.Error
                                            })
                .ToList());
        }

        public void SetMessages(IList<ValidationSummaryMessage> messages)
        {
            // Layout stays suspended for the whole update; both the empty path and the normal path
            // resume it.
            _tableLayoutPanel.SuspendLayout();

            // On null or empty input, all row controls are disposed, the row state is reset and
            // the panel is hidden. An empty table size collapses the panel height through the
            // SizeChanged handler.
            if (messages == null || !messages.Any())
            {
                _tableLayoutPanel.ClearAndDisposeControls();
                _tableLayoutPanel.RowCount = 0;
                _tableLayoutPanel.RowStyles.Clear();
                _messages.Clear();
                Visible = false;
                _tableLayoutPanel.Size = Size.Empty;
                _tableLayoutPanel.ResumeLayout();
                return;
            }

            // Shrinks first so the kept rows line up with the first messages. Example: with 5 rows
            // and 3 messages, rows 4 and 3 are removed and rows 0–2 updated. With 2 rows and 4
            // messages, rows 0–1 are updated and 2 rows are added.
            removeExtraRows(messages.Count());

            addMessages(messages);

            Visible = true;

            _tableLayoutPanel.ResumeLayout();
        }

        protected override void OnSkinApplied()
        {
            _infoImage = ResourceManager.GetResource(PropertyInfoStatusImage);
            _errorImage = ResourceManager.GetResource(PropertyErrorStatusImage);
            _warningImage = ResourceManager.GetResource(PropertyWarningStatusImage);
            // The icon column is exactly as wide as the error icon.
            _tableLayoutPanel.ColumnStyles[0].Width = _errorImage.Width;

            // Measures a one-character label in the panel font to get the height of a single text
            // line.
            var messageHeight = createMessage(new ValidationSummaryMessage
                                                   {
                                                       MessageType = ValidationSummaryPanelMessageType.Info,
                                                       Message = "0"
                                                   })
                .Height;

            // Centers the icon against the first text line. Example: a line height of 19 and an
            // icon height of 16 give a Top of 3/2 = 1 with integer division.
            _iconMargins.Top = (messageHeight - _errorImage.Height)/2;

            base.OnSkinApplied();
        }

        private void removeExtraRows(Int32 messageCount)
        {
            // Removes from the end so the indices of the kept rows stay valid; the row style and
            // RowCount are reduced in step with the list.
            while (_messages.Count > messageCount)
            {
                var lastRowIndex = _messages.Count - 1;
                var message = _messages[lastRowIndex];
                _messages.RemoveAt(lastRowIndex);
                _tableLayoutPanel.Controls.Remove(message.LayoutPanel);
                _tableLayoutPanel.RowStyles.RemoveAt(lastRowIndex);
                _tableLayoutPanel.RowCount = _tableLayoutPanel.RowCount - 1;
            }
        }

        private void addMessages(IEnumerable<ValidationSummaryMessage> messages)
        {
            var i = 0;
            foreach (var message in messages)
            {
                if (i < _messages.Count)
                {
                    updateMessageItem(_messages[i], message);
                }
                else
                {
                    addMessage(message);
                }
                i++;
            }
        }

        private void addMessage(ValidationSummaryMessage message)
        {
            // The row is added first so rowIndex points at the new last row.
            _tableLayoutPanel.RowCount++;
            _tableLayoutPanel.RowStyles.Add(new RowStyle());

            var rowIndex = _tableLayoutPanel.RowCount - 1;

            var iconControl = createMessageIcon(message);
            var messageTextControl = createMessage(message);

            // The inner row has the icon in column 0 and the text in column 1. It fills its table
            // cell and auto-sizes to the text height.
            var layoutPanel = new NonFlickerTableLayoutPanel
            {
                Padding = Padding.Empty,
                Margin = Padding.Empty,
                LayoutSettings = {GrowStyle = TableLayoutPanelGrowStyle.AddRows},
                Dock = DockStyle.Fill,
                AutoSize = true,
                Size = Size.Empty,
                ColumnCount = 2,
                RowCount = 1
            };
            layoutPanel.ColumnStyles.Add(new ColumnStyle());
            layoutPanel.ColumnStyles.Add(new ColumnStyle());
            layoutPanel.RowStyles.Add(new RowStyle());

            layoutPanel.Controls.Add(iconControl, 0, 0);
            layoutPanel.Controls.Add(messageTextControl, 1, 0);
            // Clicks on the row background, the icon and the text all reach message_Click, which
            // reads the URL from the clicked control's Tag.
            layoutPanel.Click += message_Click;

            _tableLayoutPanel.Controls.Add(layoutPanel, 0, rowIndex);

            // Limits the text width so long messages wrap. When the client width is 0, before
            // layout, MaximumSize.Width is used instead. Example: 400 - 6 - 16 - 6 = 372. The
            // result is clamped at 0, and a height of 0 leaves the height unlimited.
            Action action = () =>
            {
                var summaryPanelClientWidth = ClientSize.Width > 0 ? ClientSize.Width : MaximumSize.Width;
                messageTextControl.MaximumSize = new Size(
                    Math.Max(
                        summaryPanelClientWidth - _iconMargins.Left - _errorImage.Width - _messageMargins.Horizontal, 0),
                    0);
            };

            action();
            // Runs again whenever the row resizes so the wrap width follows the panel width.
            layoutPanel.ClientSizeChanged += (sender, args) => { action(); };


            var item = new MessageItem
            {
                LayoutPanel = layoutPanel,
                IconControl = iconControl,
                MessageControl = messageTextControl
            };
            // Colors, icon, cursor and URL are applied through the same path used when an existing
            // row is reused.
            updateMessageItem(item, message);
            _messages.Add(item);
        }

        private void message_Click(Object sender, EventArgs e)
        {
            var control = sender as Control;
            // Each clickable control carries the help URL in its Tag; a null or empty value does
            // nothing.
            var url = control.Tag as String;
            if (!String.IsNullOrEmpty(url))
            {
                PortabilityUtils.FileManager.OpenUrl(url);
            }
        }

        private void updateMessageItem(MessageItem item, ValidationSummaryMessage message)
        {
            item.LayoutPanel.BackColor = getMessageBackColor(message);

            item.IconControl.Image = getMessageIcon(message);
            item.IconControl.ForeColor = getMessageForeColor(message);

            // The hand cursor appears only when a help URL exists. The cursor and the URL are
            // copied to the text and the icon so every part of the row behaves the same.
            item.LayoutPanel.Cursor = String.IsNullOrEmpty(message.UrlHelp) ? Cursors.Default : Cursors.Hand;
            item.LayoutPanel.Tag = message.UrlHelp;

            item.MessageControl.Cursor = item.LayoutPanel.Cursor;
            item.MessageControl.Tag = item.LayoutPanel.Tag;

            item.IconControl.Cursor = item.LayoutPanel.Cursor;
            item.IconControl.Tag = item.LayoutPanel.Tag;

            item.MessageControl.Text = message.Message;
        }

        private Color getMessageBackColor(ValidationSummaryMessage message)
        {
            switch (message.MessageType)
            {
                case ValidationSummaryPanelMessageType.Warning:
                    return BackColorWarning;
                case ValidationSummaryPanelMessageType.Error:
                    return BackColorError;
                case ValidationSummaryPanelMessageType.Info:
                    return BackColorInfo;
            }
            return BackColor;
        }

        private Color getMessageForeColor(ValidationSummaryMessage message)
        {
            switch (message.MessageType)
            {
                case ValidationSummaryPanelMessageType.Warning:
                    return ForeColorWarning;
                case ValidationSummaryPanelMessageType.Error:
                    return ForeColorError;
                case ValidationSummaryPanelMessageType.Info:
                    return ForeColorInfo;
            }
            return ForeColor;
        }

        private Label createMessageIcon(ValidationSummaryMessage message)
        {
            var icon = getMessageIcon(message);
            var iconControl = new Label
            {
                BackColor = Color.Transparent,
                Margin = _iconMargins,
                Image = icon,
                Size = icon.Size
            };

            iconControl.Click += message_Click;

            return iconControl;
        }

        /// <summary>
        /// Error, and any type other than Warning or Info, gets the error icon.
        /// </summary>
        private Image getMessageIcon(ValidationSummaryMessage message)
        {
            switch (message.MessageType)
            {
                case ValidationSummaryPanelMessageType.Warning:
                    return _warningImage;
                case ValidationSummaryPanelMessageType.Info:
                    return _infoImage;
            }
            return _errorImage;
        }


        /// <summary>
        /// The label auto-sizes and docks to fill its cell; wrapping comes from the MaximumSize set
        /// in addMessage. The font is copied from the panel at creation time.
        /// </summary>
        private Label createMessage(ValidationSummaryMessage message)
        {
            var messageLabel = new Label
            {
                BackColor = Color.Transparent,
                Font = Font,
                ForeColor = getMessageForeColor(message),
                Margin = _messageMargins,
                AutoSize = true,
                Text = message.Message,
                Dock = DockStyle.Fill
            };
            messageLabel.Click += message_Click;
            return messageLabel;
        }

        private void tableLayoutPanel_SizeChanged(object sender, EventArgs e)
        {
            // Keeps this panel exactly as tall as the table content.
            Height = _tableLayoutPanel.Height;
        }

        #region Nested types

        /// <summary>
        /// Keeps the controls of one row together so SetMessages can update a row instead of
        /// rebuilding it.
        /// </summary>
        private class MessageItem
        {
            public NonFlickerTableLayoutPanel LayoutPanel { get; set; }

            public Label IconControl { get; set; }

            public Control MessageControl { get; set; }
        }

        #endregion
    }
}
