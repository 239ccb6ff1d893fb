/*
 * Central access to the current user, the application configuration and each settings group. It
 * has one Save method per group and CancelChanges for unsaved edits. ConfigurationChanged names
 * the changed group as a ConfigurationSettingsGroup.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.Utility;
using System;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public partial interface IConfigurationManager : IDisposable
    {
        IUser CurrentUser { get; }
        ISystemConfigurationStorage ApplicationConfiguration { get; }
        event DataEventHandler<ConfigurationSettingsGroup> ConfigurationChanged;
        IUIOptions UIOptions { get; }
        // The journal, alert and PTZ settings are the Settings namespace's, which the settings classes implement;
        // this namespace repeats them.
        Settings.IJournalSettings JournalSettings { get; }
        ICommonExportSettings CommonExportSettings { get; }
        Settings.IAlertTimeoutSettings AlertTimeoutSettings { get; }
        IDomainBookmarkSettings BookmarkSettings { get; }
        Settings.IPTZTimeoutSettings PTZTimeoutSettings { get; }

        /// <summary>
        /// Cancel unsaved changes
        /// </summary>
        void CancelChanges();

        /// <summary>
        /// Each Save method takes the same type its matching property returns, so a caller can
        /// change the object it read and pass it back.
        /// </summary>
        void SaveUIOptions(IUIOptions uiOptions);
        void SaveJournalSettings(Settings.IJournalSettings journalSettings);
        void SaveCommonExportSettings(ICommonExportSettings commonExportSettings);
        void SaveAlertTimeoutSettings(Settings.IAlertTimeoutSettings alertTimeoutSettings);
        void SavePTZTimeoutSettings(Settings.IPTZTimeoutSettings ptzTimeoutSettings);
        void SaveBookmarkSettings(IDomainBookmarkSettings settings);
    }
}
