/*
 * Lets the user edit automatic server connection settings in a general-settings panel, and export
 * or import the host list as JSON. A private options object is loaded from configuration at
 * construction and serves as the working copy. The editor is bound to it when created; apply
 * copies the editor fields into it and saves it, and cancel reverts it and rebinds the editor. The
 * editor's load and save events open file dialogs. Saving writes the host names and main host as
 * one JSON row. Loading reads them back into the options and the editor, but nothing is saved
 * until apply.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers;
using Newtonsoft.Json;

namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects
{
    /// <summary>
    /// Provides options to configure the automatic connection to servers.
    /// </summary>
    public class AutomaticConnectionConfigurableObject : BaseGeneralSettingsConfigurableObject<AutomaticConnectionOptions>
    {
        #region Private fields

        /// <summary>
        /// Column separator handed to the text exporter; the save handler only ever adds a single
        /// one-column row.
        /// </summary>
        private const string COLUMN_SEPARATOR_FOR_TEXT_FILE = "\t";

        /// <summary>
        /// Built once by the static constructor and shared by both file dialogs, so load and save
        /// offer the same JSON filter.
        /// </summary>
        private readonly static string _jsonFileFilter;
        /// <summary>
        /// Null until CreateEditor runs. HasChanges, CancelChanges and ProcessApplyChanges check
        /// for null, while the file handlers run only from editor events and so rely on it
        /// existing.
        /// </summary>
        private AutomaticConnectionSettingsEditor _editor;
        /// <summary>
        /// Working copy kept apart from the options instance handed to the base class; every bind,
        /// apply and import goes through this one.
        /// </summary>
        private readonly AutomaticConnectionOptions _connectionOptions;
        /// <summary>
        /// Both dialogs are created on first use and then reused, so their settings carry over
        /// between openings.
        /// </summary>
        private SaveFileDialog _saveFileDialog;
        private OpenFileDialog _loadFileDialog;
        private readonly IConfigurationStorage _configStorage;
        #endregion

        #region Constructor

        /// <summary>
        /// Builds the JSON-only filter string once for the type, before any instance exists.
        /// </summary>
        static AutomaticConnectionConfigurableObject()
        {
            var filters = new Dictionary<string, string[]>
            {
                { StringResources.FilterName_JsonFiles, new[] { "json" } }
            };

            _jsonFileFilter = FileFilterHelper.GetFilesFilter(filters);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutomaticConnectionConfigurableObject"/> class.
        /// </summary>
        /// <param name="configurationManager">The manager of the current configuration.</param>
        private AutomaticConnectionConfigurableObject(IConfigurationManager configurationManager)
            : base(new AutomaticConnectionOptions(),
                   StringResources.AutomaticConnectionSettingsEditor_Caption,
                   DisplayableObjectType.AutomaticConnectionConfigurationPanel,
                   configurationManager)
        {
            _connectionOptions = new AutomaticConnectionOptions();
            // Loads the stored values so the editor shows them when it is first bound.
            _connectionOptions.LoadSettingsFromConfig();
            _configStorage = ServiceLocator.GetInstance<IConfigurationStorage>();
        }

        #endregion Constructor

        #region Public methods

        /// <summary>
        /// Creates the specified configuration manager.
        /// </summary>
        /// <param name="configurationManager">The configuration manager.</param>
        /// <returns>An instance of <see cref="AutomaticConnectionConfigurableObject"/> class.</returns>
        public static AutomaticConnectionConfigurableObject Create(IConfigurationManager configurationManager)
        {
            return new AutomaticConnectionConfigurableObject(configurationManager);
        }

        /// <summary>
        /// Cancels all changes that were made.
        /// </summary>
        public override void CancelChanges()
        {
            // The whole cancel runs on the UI thread because it touches the editor control, and
            // the call may arrive from another thread.
            ServiceLocator.GetInstance<ISynchronizeInvoke>().SyncMarshalToUIThreadIfRequired(() =>
            {
                base.CancelChanges();
                // The working copy is reverted before rebinding so the editor shows the reverted
                // values; with no editor yet, only the options are reset.
                _connectionOptions.CancelChanges();
                _editor?.BindSettings(_connectionOptions, true);
                UpdateEditingStatus();
            });
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public override void Dispose()
        {
            if (_editor != null)
            {
                _editor.ModifiedChanged -= editor_ModifiedChanged;
                _editor.SharedDBLoad -= view_SharedDBLoad;
                _editor.SharedDBSave -= view_SharedDBSave;
            }

            base.Dispose();
        }

        #endregion Public methods

        #region Protected methods

        protected override void OnEditorCreated()
        {
            // Binds before subscribing, so any ModifiedChanged raised while the controls are
            // filled is not handled here.
            _editor.BindSettings(_connectionOptions, true);
            _editor.ModifiedChanged += editor_ModifiedChanged;
            _editor.SharedDBLoad += view_SharedDBLoad;
            _editor.SharedDBSave += view_SharedDBSave;
        }

        /// <summary>
        /// Gets a value indicating whether the object changes its state.
        /// </summary>
        /// <returns>
        /// An instance of <see cref="EditingStatus"/> enum that can take the following values:
        /// Unchanged, Changed, New.
        /// </returns>
        protected override EditingStatus HasChanges()
        {
            // No editor means nothing was edited. Otherwise the editor's own Status is reported,
            // but only while its IsModified flag is set.
            if (_editor == null || !_editor.IsModified)
            {
                return EditingStatus.Unchanged;
            }

            return _editor.Status;
        }

        /// <summary>
        /// Creates the editor.
        /// </summary>
        /// <returns>An instance of <see cref="BaseGeneralSettingsEditor"/> class.</returns>
        protected override BaseGeneralSettingsEditor CreateEditor()
        {
            _editor = new AutomaticConnectionSettingsEditor();

            return _editor;
        }

        /// <summary>
        /// Applies changes to the object.
        /// </summary>
        /// <param name="progressTracker">The progress tracker.</param>
        protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
            // Without an editor nothing can have changed, so even the base apply step is skipped.
            if (_editor == null)
            {
                return;
            }

            await base.ProcessApplyChanges(progressTracker);

            // The editor is read and rebound on the UI thread. The order is copy, save, rebind,
            // then refresh status, so the status reflects the saved state.
            CallHelper.SyncMarshalToUiIfRequired(() =>
            {
                updateOptions();
                _connectionOptions.Save();

                _editor.BindSettings(_connectionOptions, true);
                UpdateEditingStatus();
            });
        }

        #endregion Protected methods

        #region Private methods

        private void updateOptions()
        {
            // ToList makes a new list, so the options do not hold the editor's sequence itself.
            _connectionOptions.HostNames = _editor.AutologonHostName.ToList();
            _connectionOptions.MainHostName = _editor.MainHostName;
            _connectionOptions.Login = _editor.Login;
            _connectionOptions.Password = _editor.Password;
            _connectionOptions.MaxReconnectAttempts = _editor.MaxReconnectAttempts;
            _connectionOptions.ConnectTimeoutSeconds = _editor.ConnectTimeoutSeconds;
            _connectionOptions.CrossSystem = _editor.CrossSystem;
        }

        private void view_SharedDBSave(object sender, EventArgs e)
        {
            // Copies the current editor values into the working copy first, so the file holds what
            // is on screen even if it was never applied. The working copy is changed in memory but
            // not saved.
            updateOptions();

            if (_saveFileDialog == null)
            {
                _saveFileDialog = new SaveFileDialog { Filter = _jsonFileFilter, InitialDirectory = _configStorage.EntryPathToDirectoryOfBackupTool };
            }

            // The suggested name is reset every time, replacing whatever name the user picked
            // last.
            _saveFileDialog.FileName = "AutomaticConnectionHosts";
            if (_saveFileDialog.ShowDialog(_editor.FindForm()) != DialogResult.OK)
            {
                return;
            }

            try
            {
                // Only the host list and main host are exported; login, password, reconnect
                // attempts, timeout and cross-system values stay out of the file.
                var alternateConnections = new
                {
                    _connectionOptions.HostNames,
                    _connectionOptions.MainHostName
                };

                var serializedData = JsonConvert.SerializeObject(alternateConnections);

                // The whole JSON text is written in UTF-8 as one single-column row.
                var exporter = new AlignedTextFileExporter(_saveFileDialog.FileName, COLUMN_SEPARATOR_FOR_TEXT_FILE, Encoding.UTF8);
                exporter.AddRow(new[] { serializedData });
                exporter.Export(false);

                _editor.SetSharedDBSaveResult(StringResources.SaveInfoPanel_SaveProcessCompleted);
            }
            catch(Exception exception)
            {
                // Failures are logged and shown in the notification panel instead of leaving the
                // event handler.
                Log.Error(exception, "Error occurred while saving configuration");
                ServiceLocator.GetInstanceOrDefault<INotificationPanelManager>()
                    .AddMessage(StringResources.SaveInfoPanel_ErrorInSaveProcess, false, false, false);
            }

        }

        private void view_SharedDBLoad(object sender, EventArgs e)
        {
            if (_loadFileDialog == null)
            {
                _loadFileDialog = new OpenFileDialog { Filter = _jsonFileFilter, InitialDirectory = _configStorage.EntryPathToDirectoryOfBackupTool };
            }

            if (_loadFileDialog.ShowDialog(_editor.FindForm()) != DialogResult.OK)
            {
                return;
            }

            try
            {
                // The file is read as a full options object, but only its two host fields are used
                // below.
                var autoConnectOptions = SerializeHelper.DeserializeObject<AutomaticConnectionOptions>(File.ReadAllText(_loadFileDialog.FileName));

                // A file that deserializes to null changes nothing and shows no message.
                if (autoConnectOptions is not null)
                {
                    // Duplicates are dropped and first occurrences are kept in order; for example,
                    // hosts a, b, a become a, b.
                    _connectionOptions.HostNames = autoConnectOptions.HostNames.Distinct().ToList();
                    _connectionOptions.MainHostName = autoConnectOptions.MainHostName;

                    // Only the working copy and the editor change here; nothing is saved until
                    // apply. This bind passes false, where cancel and apply pass true.
                    _editor.BindSettings(_connectionOptions, false);
                    _editor.SetSharedDBSaveResult(StringResources.SaveInfoPanel_LoadProcessCompleted);
                }
            }
            catch(Exception exception)
            {
                Log.Error(exception, "Error occurred while loading configuration");
                ServiceLocator.GetInstanceOrDefault<INotificationPanelManager>()
                    .AddMessage(StringResources.SaveInfoPanel_ErrorInLoadProcess, false, false, false);
            }
        }

        private void editor_ModifiedChanged(object sender, EventArgs e)
        {
            // Refreshes the editing status each time the editor's modified flag changes.
            UpdateEditingStatus();
        }

        #endregion Private methods
    }
}
