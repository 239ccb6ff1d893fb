/*
 * Drop-down editor that picks a folder on a remote share. The user enters path, user and password
 * in SmbSharePanel. Connect loads that folder through FileSystem, rejects it if it is not
 * writable, attaches its space info and hands it to SetSelectedValue. Failures appear in a
 * validation summary panel below the inputs, and Cancel disposes the current
 * CancellationDisposable, which cancels its token. SaveState and RestoreState copy the three
 * entries out and back so a caller can move them between instances.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Windows.Forms;
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.WinFormControls.Pickers;
using FileInfo = Norvivio.Bl.Config.FileInfo;
using DRAREREX.Framework.Utility;
using StringResources = DRAREREX.Framework.UI.LocalizableResources.StringResources;

namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
    public class SmbShareEditor : BaseDropDownPickerView
    {

        #region Properties

        public INodeRemoteFileSystem FileSystem { get; set; }

        #endregion

        #region Methods

        public override void SetError(string message)
        {
            // A null or empty message yields an empty list, which clears the panel.
            var messages = new List<ValidationSummaryMessage>();
            if (!string.IsNullOrEmpty(message))
            {
                messages.Add(new ValidationSummaryMessage
                {
                    Message = message,
                    MessageType = ValidationSummaryPanelMessageType.Error
                });
            }
            _validationSummaryPanel.SetMessages(messages);
        }

        public override object SaveState()
        {
            // A snapshot of what is in the three fields now.
            var state = new SmbShareEditorState
            {
                Path = _smbSharePanel.Path,
                User = _smbSharePanel.User,
                Password = _smbSharePanel.Password,
            };
            return state;
        }

        public override void RestoreState(object state)
        {
            // State of any other type is ignored. Empty saved entries never overwrite what is
            // already in a field.
            var restoreEditorState = state as SmbShareEditorState;
            if (restoreEditorState != null)
            {
                if(!restoreEditorState.Path.IsNullOrEmpty())
                    _smbSharePanel.Path = restoreEditorState.Path;
                if (!restoreEditorState.User.IsNullOrEmpty())
                    _smbSharePanel.User = restoreEditorState.User;
                if (!restoreEditorState.Password.IsNullOrEmpty())
                    _smbSharePanel.Password = restoreEditorState.Password;
            }
        }

        #endregion

        #region ctor

        public SmbShareEditor()
        {
            // This is created before initialize because initialize puts it in the layout; the
            // other panels come from field initializers.
            _validationSummaryPanel = new ValidationSummaryPanel();
            initialize();
            _smbSharePanel.Connect += async (object sender, EventArgs args) =>
            {
                // Each attempt gets its own token source, so Cancel acts on the most recent
                // attempt.
                _cancellation = new CancellationDisposable();
                // Clears the message left by an earlier attempt.
                SetError(string.Empty);
                _smbSharePanel.IsProgress = true;

                // The values are read before awaiting, so the request uses what was entered at the
                // time of the click.
                var path = _smbSharePanel.Path;
                var user = _smbSharePanel.User;
                var password = _smbSharePanel.Password;

                FileInfo file;
                try
                {
                    file = await connectSmbShareAsync(path, user, password, _cancellation.Token);
                }
                catch (TaskCanceledException)
                {
                    return;
                }
                catch (Exception e)
                {
                    // The original exception stays as the inner one, so the log still shows the
                    // parse error while the user sees the localized invalid-path text.
                    if (e is UriFormatException)
                        e = new Exception(StringResources.BaseArchiveEditor_InvalidUNCPath, e);
                    Log.Error(e, "[SmbShareEditor]: An error occurred while connecting SMB share, path<{0}> user<{1}>", path, user);
                    // The shown text is the localized error prefix, ": " and the exception
                    // message.
                    SetError(StringResources.ValidationSummaryPanel_Error + ": " + e.Message);
                    return;
                }
                finally
                {
                    // Runs on every exit, including the returns in the catch blocks, so progress
                    // never stays on.
                    _smbSharePanel.IsProgress = false;
                }
                // Only a successful connect gets here. Validating can still reject the value, and
                // then Closed is not raised.
                SetSelectedValue(file);
            };
            // Before the first Connect the field is null, so Cancel does nothing.
            _smbSharePanel.Cancel += (s, e) => _cancellation?.Dispose();
        }

        #endregion

        #region Class SmbShareEditorState

        private class SmbShareEditorState
        {
            public string Path { get; set; }
            public string User { get; set; }
            public string Password { get; set; }
        }

        #endregion

        #region Work with SMB

        /// <summary>
        /// Both calls use the same credentials and token. A folder that is not writable throws with
        /// the permission message before space info is requested, and the Connect handler catches
        /// and displays it.
        /// </summary>
        private async Task<FileInfo> connectSmbShareAsync(string path, string user, string password,
            System.Threading.CancellationToken token)
        {
            var folder = await FileSystem.GetFileAsync(path, user, password, token);
            
            if (!folder.IsWritable)
            {
                throw new Exception(StringResources.ArchiveVolumeEditor_CreateFileArchivePermissionError);
            }

            folder.SpaceInfo = await FileSystem.GetSpaceInfoAsync(path, user, password, token);

            return folder;
        }

        #endregion

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            // Cancels any connect attempt still pending when the editor goes away.
            _cancellation?.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        #region Initialize

        /// <summary>
        /// Builds a one-column, two-row layout with the share panel on top and the validation
        /// summary below. Existing children are disposed first, so the layout starts empty.
        /// </summary>
        private void initialize()
        {
            _layoutPanel.AutoSize = true;
            _layoutPanel.Padding = Padding.Empty;
            _layoutPanel.Margin = Padding.Empty;
            _layoutPanel.Dock = DockStyle.Top;
            _layoutPanel.Name = nameof(_layoutPanel);
            _layoutPanel.ClearAndDisposeControls();
            _layoutPanel.ColumnStyles.Clear();
            _layoutPanel.RowStyles.Clear();
            _layoutPanel.ColumnCount = 1;
            _layoutPanel.RowCount = 2;
            _layoutPanel.ColumnStyles.Add(new ColumnStyle());

            _smbSharePanel.Padding = Padding.Empty;
            _smbSharePanel.Margin = Padding.Empty;
            _smbSharePanel.Dock = DockStyle.Top;
            _layoutPanel.RowStyles.Add(new RowStyle());
            _layoutPanel.Controls.Add(_smbSharePanel, 0, 0);

            _validationSummaryPanel.AutoSize = true;
            _validationSummaryPanel.Size = global::System.Drawing.Size.Empty;
            _validationSummaryPanel.Margin = Padding.Empty;
            _validationSummaryPanel.Padding = Padding.Empty;
            _validationSummaryPanel.Dock = DockStyle.Top;
            // The summary starts hidden.
            _validationSummaryPanel.Visible = false;
            _layoutPanel.RowStyles.Add(new RowStyle());
            _layoutPanel.Controls.Add(_validationSummaryPanel, 0, 1);

            Controls.Add(_layoutPanel);
            AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.None;
            BackColor = global::System.Drawing.SystemColors.Control;
            Name = nameof(SmbShareEditor);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Margin = Padding.Empty;
            Padding = Padding.Empty;
        }

        #endregion

        #region Members

        private readonly NonFlickerTableLayoutPanel _layoutPanel = new NonFlickerTableLayoutPanel();
        private readonly ValidationSummaryPanel _validationSummaryPanel;

        private readonly SmbSharePanel _smbSharePanel = new SmbSharePanel();
        private CancellationDisposable _cancellation;

        #endregion

    }
}
