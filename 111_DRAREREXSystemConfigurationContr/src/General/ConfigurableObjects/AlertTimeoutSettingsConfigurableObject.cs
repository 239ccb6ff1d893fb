/*
 * Presents the alert timeout settings (pending and idle time limits in seconds, and the
 * comment-required flags for alarm, false and warning alerts) in an editor and writes them back
 * through the configuration manager. The editor and the manager's AlertTimeoutSettings are
 * synchronized in both directions: updateEditor copies manager values into the editor, and
 * updateConfigManager copies editor values back before saving. Editor PropertyChanged events mark
 * the object as Changed. Outside configuration changes to the AlertTimeout group refresh the
 * editor only while there are no pending edits.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using IAlertTimeoutSettings = DRAREREX.BusinessLayer.Contracts.Configuration.Settings.IAlertTimeoutSettings;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;


namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects
{
    public class AlertTimeoutSettingsConfigurableObject : BaseGeneralSettingsConfigurableObject<IAlertTimeoutSettings>
    {
        /// <summary>
        /// Null until CreateEditor runs; updateEditor returns early while it is null.
        /// </summary>
        private AlertTimeoutSettingsEditor _editor;

        private AlertTimeoutSettingsConfigurableObject(IAlertTimeoutSettings alertTimeoutSettings, IConfigurationManager configurationManager) :
            base(alertTimeoutSettings, StringResources.AlertTimeoutSettingsEditor_Caption, DisplayableObjectType.AlertTimeoutSettings, configurationManager)
        {
        }

        /// <summary>
        /// The business object handed to the base class is the result of Clone on the manager's
        /// current settings, while saving writes to ConfigurationManager.AlertTimeoutSettings
        /// itself.
        /// </summary>
        public static AlertTimeoutSettingsConfigurableObject Create(IConfigurationManager configurationManager)
        {
            return new AlertTimeoutSettingsConfigurableObject(getAlertTimeoutSettings(configurationManager), configurationManager);
        }

        /// <summary>
        /// The base class calls this after CreateEditor and Bind, so the editor shows the stored
        /// values as soon as it exists.
        /// </summary>
        protected override void OnEditorCreated()
        {
            updateEditor();
        }

        /// <summary>
        /// Editor values are copied into the manager's settings first, then those settings are
        /// persisted, and only then is the status reset to Unchanged.
        /// </summary>
        public override async Task SaveChanges()
        {
            updateConfigManager();
            ConfigurationManager.SaveAlertTimeoutSettings(ConfigurationManager.AlertTimeoutSettings);

            EditingStatus = EditingStatus.Unchanged;
        }

        /// <summary>
        /// Reverts in three steps: reload the editor from the manager, replace the business object
        /// with a fresh clone, and clear the editing status.
        /// </summary>
        public override void CancelChanges()
        {
            updateEditor();
            UpdateBusinessObject();
            EditingStatus = EditingStatus.Unchanged;
        }

        protected override BaseGeneralSettingsEditor CreateEditor()
        {
            _editor = new AlertTimeoutSettingsEditor();
            _editor.PropertyChanged += editor_PropertyChanged;
            return _editor;
        }

        public override void Dispose()
        {
            if (_editor != null)
            {
                _editor.PropertyChanged -= editor_PropertyChanged;
            }

            base.Dispose();
        }

        /// <summary>
        /// Fires only for assignments made while the handler is attached, which excludes the
        /// loading done in updateEditor.
        /// </summary>
        private void editor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            EditingStatus = EditingStatus.Changed;
        }

        protected override void UpdateBusinessObject()
        {
            UpdateBusinessObject(getAlertTimeoutSettings(ConfigurationManager));
        }

        private void updateConfigManager()
        {
            ConfigurationManager.AlertTimeoutSettings.AlertPendingMaxTimeInSeconds = _editor.AlertPendingMaxTimeInSeconds;
            ConfigurationManager.AlertTimeoutSettings.AlertProcessingMaxIdleTimeInSeconds = _editor.AlertProcessingMaxIdleTimeInSeconds;
            ConfigurationManager.AlertTimeoutSettings.IsCommentRequiredForAlarmAlert = _editor.IsCommentRequiredForAlarmAlert;
            ConfigurationManager.AlertTimeoutSettings.IsCommentRequiredForFalseAlert = _editor.IsCommentRequiredForFalseAlert;
            ConfigurationManager.AlertTimeoutSettings.IsCommentRequiredForWarningAlert = _editor.IsCommentRequiredForWarningAlert;
        }
        private void updateEditor()
        {
            if (_editor == null)
            {
                return;
            }
            // Detached during programmatic loading; without this, refreshing the editor would
            // raise PropertyChanged and wrongly flag the object as Changed.
            _editor.PropertyChanged -= editor_PropertyChanged;
            _editor.AlertPendingMaxTimeInSeconds = ConfigurationManager.AlertTimeoutSettings.AlertPendingMaxTimeInSeconds;
            _editor.AlertProcessingMaxIdleTimeInSeconds = ConfigurationManager.AlertTimeoutSettings.AlertProcessingMaxIdleTimeInSeconds;
            _editor.IsCommentRequiredForAlarmAlert = ConfigurationManager.AlertTimeoutSettings.IsCommentRequiredForAlarmAlert;
            _editor.IsCommentRequiredForFalseAlert = ConfigurationManager.AlertTimeoutSettings.IsCommentRequiredForFalseAlert;
            _editor.IsCommentRequiredForWarningAlert = ConfigurationManager.AlertTimeoutSettings.IsCommentRequiredForWarningAlert;
            _editor.PropertyChanged += editor_PropertyChanged;
        }

        protected override void OnConfigurationChanged(ConfigurationSettingsGroup group)
        {
            // Ignores other settings groups, and skips refreshing while the user has unsaved edits
            // so they are not overwritten.
            if (group != ConfigurationSettingsGroup.AlertTimeout || EditingStatus == EditingStatus.Changed)
                return;

            updateEditor();
        }

        private static IAlertTimeoutSettings getAlertTimeoutSettings(IConfigurationManager configurationManager)
        {
            return configurationManager.AlertTimeoutSettings.Clone<IAlertTimeoutSettings>();
        }
    }
}
