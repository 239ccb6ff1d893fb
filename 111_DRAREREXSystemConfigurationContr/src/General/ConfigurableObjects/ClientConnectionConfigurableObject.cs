/*
 * Manages the list of preferred client connections shown in the general settings panel. It keeps a
 * working ClientConnectionOptions that is loaded from configuration at construction and bound to
 * the editor once the editor exists. Editor events flow back in: a change in the editor's modified
 * state refreshes the editing status, and the shared save and load buttons export the list to, or
 * import it from, a JSON file the user picks. Applying copies the editor's list into the working
 * options and saves them, and cancelling reverts them; both then rebind the editor and refresh the
 * status. Editor handlers are attached in OnEditorCreated and detached on disposal.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using System.Collections.Generic;
using System.Linq;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects
{
    public class ClientConnectionConfigurableObject : BaseGeneralSettingsConfigurableObject<ClientConnectionOptions>
    {
        private const string COLUMN_SEPARATOR_FOR_TEXT_FILE = "\t";

        /// <summary>
        /// Built once by the static constructor from a single JSON entry and shared by both file
        /// dialogs.
        /// </summary>
        private static readonly string _jsonFileFilter;
        private ClientConnectionSettingsEditor _editor;
        /// <summary>
        /// This is separate from the options instance handed to the base constructor; it is the one
        /// bound to the editor, saved on apply, reverted on cancel and replaced on import.
        /// </summary>
        private readonly ClientConnectionOptions _connectionOptions;
        /// <summary>
        /// Created on first use and then kept, so later save and open dialogs reuse the same
        /// instance and its settings, apart from the file name that is reset before each save.
        /// </summary>
        private SaveFileDialog _saveFileDialog;
        private OpenFileDialog _loadFileDialog;
        private readonly IConfigurationStorage _configStorage;

        private ClientConnectionConfigurableObject(IConfigurationManager configurationManager)
            : base(new ClientConnectionOptions(), StringResources.ClientConfigurationConfiguration_ObjectName, DisplayableObjectType.ClientConnectionConfiguration, configurationManager)
        {
            _connectionOptions = new ClientConnectionOptions();
            _connectionOptions.LoadSettingsFromConfig();
            _configStorage = DependencyInjector.ServiceLocator.GetInstance<IConfigurationStorage>();
        }

        public static ClientConnectionConfigurableObject Create(IConfigurationManager configurationManager)
        {
            return new ClientConnectionConfigurableObject(configurationManager);
        }

        protected override void OnEditorCreated()
        {
            _editor.BindSettings(_connectionOptions, true);
            _editor.ModifiedChanged += editor_ModifiedChanged;
            _editor.SharedDBLoad += view_SharedDBLoad;
            _editor.SharedDBSave += view_SharedDBSave;
        }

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

        public override void CancelChanges()
        {
            // The whole revert runs through the UI-thread marshalling call because it rebinds the
            // editor control.
            DependencyInjector.ServiceLocator.GetInstance<ISynchronizeInvoke>().SyncMarshalToUIThreadIfRequired(() =>
            {
                base.CancelChanges();
                _connectionOptions.CancelChanges();
                // The editor may not exist yet if the panel was never opened; the options are
                // reverted either way.
                _editor?.BindSettings(_connectionOptions, true);
                UpdateEditingStatus();
            });
        }

        protected override EditingStatus HasChanges()
        {
            // Without an editor, or with an editor that reports no modification, the object counts
            // as unchanged; only a modified editor's own Status is passed on.
            return _editor?.IsModified != true ? EditingStatus.Unchanged : _editor.Status;
        }

        protected override BaseGeneralSettingsEditor CreateEditor()
        {
            _editor = new ClientConnectionSettingsEditor();
            return _editor;
        }

        protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
            // If the editor was never created nothing was edited, so neither the base step nor the
            // save runs.
            if (_editor == null)
                return;
            await base.ProcessApplyChanges(progressTracker);
            CallHelper.SyncMarshalToUiIfRequired(() =>
            {
                // The editor's list must be copied in before Save; otherwise the stored options
                // would keep the old connections.
                updateOptions();
                _connectionOptions.Save();
                _editor.BindSettings(_connectionOptions, true);
                UpdateEditingStatus();
            });
        }

        private void updateOptions()
        {
            _connectionOptions.PreferredConnections = _editor.PreferredConnections.ToList();
        }

        private void view_SharedDBSave(object sender, EventArgs e)
        {
            // Copies the editor's current list first, so the exported file also contains edits
            // that have not been applied yet.
            updateOptions();

            if (_saveFileDialog == null)
            {
                _saveFileDialog = new SaveFileDialog
                                      {
                                          Filter = _jsonFileFilter,
                                          InitialDirectory = _configStorage.EntryPathToDirectoryOfBackupTool
                                      };
            }

            _saveFileDialog.FileName = "PreferredServers";

            if (_saveFileDialog.ShowDialog(_editor.FindForm()) != DialogResult.OK)
                return;

            try
            {
                var alignedTextFileExporter = new AlignedTextFileExporter(_saveFileDialog.FileName, COLUMN_SEPARATOR_FOR_TEXT_FILE, Encoding.UTF8);
                // Newtonsoft names the anonymous property after the member, so the single row
                // holds an object such as {"PreferredConnections":[...]}, which is the shape the
                // load handler reads back as ClientConnectionOptions.
                alignedTextFileExporter.AddRow(new[] { JsonConvert.SerializeObject(new { _connectionOptions.PreferredConnections }) });
                alignedTextFileExporter.Export(false);

                _editor.SetSharedDBSaveResult(StringResources.SaveInfoPanel_SaveProcessCompleted);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error occurred while saving configuration");
                DependencyInjector.ServiceLocator.GetInstanceOrDefault<DRAREREX.System.Video.Contracts.Controllers.INotificationPanelManager>()
                                 .AddMessage(StringResources.SaveInfoPanel_ErrorInSaveProcess, false);
            }
        }

        private void view_SharedDBLoad(object sender, EventArgs e)
        {
            if (_loadFileDialog == null)
            {
                _loadFileDialog = new OpenFileDialog
                                      {
                                          Filter = _jsonFileFilter,
                                          InitialDirectory = _configStorage.EntryPathToDirectoryOfBackupTool
                                      };
            }

            if (_loadFileDialog.ShowDialog(_editor.FindForm()) != DialogResult.OK)
                return;

            try
            {
                // Any failure while reading or parsing the file lands in the catch below, which
                // logs it and posts an error notification instead of the completion message.
                var connectionOptions = SerializeHelper.DeserializeObject<ClientConnectionOptions>(File.ReadAllText(_loadFileDialog.FileName));
                // If the content deserializes to null, the options and the editor are left
                // untouched and no message is shown.
                if (connectionOptions != null)
                {
                    // Duplicates are dropped on import, so a file listing [A, B, A] yields [A, B].
                    // Here the list only goes into the working options and the editor; it is saved
                    // only by a later apply.
                    _connectionOptions.PreferredConnections = connectionOptions.PreferredConnections.Distinct().ToList();

                    _editor.BindSettings(_connectionOptions, false);
                    _editor.SetSharedDBSaveResult(StringResources.SaveInfoPanel_LoadProcessCompleted);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error occurred while loading configuration");
                DependencyInjector.ServiceLocator.GetInstanceOrDefault<DRAREREX.System.Video.Contracts.Controllers.INotificationPanelManager>()
                                  .AddMessage(StringResources.SaveInfoPanel_ErrorInLoadProcess, false);
            }
        }

        private void editor_ModifiedChanged(object sender, EventArgs e)
        {
            UpdateEditingStatus();
        }

        /// <summary>
        /// Runs once for the type before its first use and gives both dialogs a filter for json
        /// files.
        /// </summary>
        static ClientConnectionConfigurableObject()
        {
            var filters = new Dictionary<string, string[]> { { StringResources.FilterName_JsonFiles, new[] { "json" } } };
            _jsonFileFilter = FileFilterHelper.GetFilesFilter(filters);
        }
    }
}
