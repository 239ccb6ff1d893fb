/*
 * Presents journal settings as a general-settings configurable object edited in a
 * JournalSettingsEditor. The business object is a Clone of the manager's journal settings. Save
 * hands it back to the configuration manager, while cancel or an outside journal change replaces
 * it with a fresh Clone. Outside changes are ignored while the edit status is Changed.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using IJournalSettings = DRAREREX.BusinessLayer.Contracts.Configuration.Settings.IJournalSettings;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using System.Threading.Tasks;

namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects
{
    public class JournalSettingsConfigurableObject : BaseGeneralSettingsConfigurableObject<IJournalSettings>
    {
        #region Constructors

        private JournalSettingsConfigurableObject(IJournalSettings journalSettings, IConfigurationManager configurationManager)
            : base(journalSettings, StringResources.JournalSettingsEditor_Caption, DisplayableObjectType.JournalSettingsConfigurableObject, configurationManager)
        {
        }

        #endregion


        #region Public methods

        public static JournalSettingsConfigurableObject Create(IConfigurationManager configurationManager)
        {
            return new JournalSettingsConfigurableObject(getJournalSettings(configurationManager), configurationManager);
        }

        /// <summary>
        /// Marked async but contains no await, so it completes synchronously. It does not set
        /// EditingStatus itself.
        /// </summary>
        public override async Task SaveChanges()
        {
            ConfigurationManager.SaveJournalSettings(BusinessObject);
        }

        public override void CancelChanges()
        {
            // Discards edits by swapping in a fresh Clone taken from the configuration manager.
            UpdateBusinessObject();
        }

        #endregion


        #region Protected methods

        protected override BaseGeneralSettingsEditor CreateEditor()
        {
            return new JournalSettingsEditor();
        }

        protected override void UpdateBusinessObject()
        {
            UpdateBusinessObject(getJournalSettings(ConfigurationManager));
        }

        protected override void OnConfigurationChanged(ConfigurationSettingsGroup group)
        {
            // Reacts only to the journal group. While edits are pending (Changed), it returns so
            // those edits are not replaced.
            if (group != ConfigurationSettingsGroup.JournalSettings || EditingStatus == EditingStatus.Changed)
            {
                return;
            }

            UpdateBusinessObject();
        }

        #endregion


        #region Private methods

        private static IJournalSettings getJournalSettings(IConfigurationManager configurationManager)
        {
            // Both Create and UpdateBusinessObject go through this helper, so the business object
            // always starts from the Clone result.
            return configurationManager.JournalSettings.Clone();
        }

        #endregion
    }
}
