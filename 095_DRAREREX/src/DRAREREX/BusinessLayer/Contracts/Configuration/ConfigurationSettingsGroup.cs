namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Identifies which settings group changed in ConfigurationChanged; None is the default value.
    /// </summary>
    public enum ConfigurationSettingsGroup
    {
        None,

        JournalSettings,

        AlertTimeoutSettings,

        PTZSettings,

        UIOptions,

        CommonExportSettings,

        BookmarkSettings
    }
}
