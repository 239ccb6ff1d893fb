using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.Utility;
using System;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Holds the current user's settings groups; CancelChanges drops unsaved edits and the Save
    /// methods store one group each.
    /// </summary>
    public interface IConfigurationManager : IDisposable
    {
        IUser CurrentUser { get; }
        ISystemConfigurationStorage ApplicationConfiguration { get; }
        /// <summary>
        /// Reports which group changed.
        /// </summary>
        event DataEventHandler<ConfigurationSettingsGroup> ConfigurationChanged;
        IUIOptions UIOptions { get; }
        IJournalSettings JournalSettings { get; }
        ICommonExportSettings CommonExportSettings { get; }
        IAlertTimeoutSettings AlertTimeoutSettings { get; }
        IDomainBookmarkSettings BookmarkSettings { get; }
        IPTZTimeoutSettings PTZTimeoutSettings { get; }

        /// <summary>
        /// Cancel unsaved changes
        /// </summary>
        void CancelChanges();

        void SaveUIOptions(IUIOptions uiOptions);
        void SaveJournalSettings(IJournalSettings journalSettings);
        void SaveCommonExportSettings(ICommonExportSettings commonExportSettings);
        void SaveAlertTimeoutSettings(IAlertTimeoutSettings alertTimeoutSettings);
        void SavePTZTimeoutSettings(IPTZTimeoutSettings ptzTimeoutSettings);
        void SaveBookmarkSettings(IDomainBookmarkSettings settings);
    }
}
