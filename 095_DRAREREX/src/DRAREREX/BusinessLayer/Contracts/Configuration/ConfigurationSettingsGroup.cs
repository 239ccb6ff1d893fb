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

        BookmarkSettings,

        // the short names the configuration manager and the settings tabs use for the same groups
        Journal = JournalSettings,

        CommonExport = CommonExportSettings,

        Bookmark = BookmarkSettings,

        // the video channel's name (133 VideoChannel)
        UI = UIOptions,

        // the layout selector's name (123 LayoutSelectorController)
        UISettings = UIOptions,

        // the general tab's name (111 AlertTimeoutSettingsConfigurableObject)
        AlertTimeout = AlertTimeoutSettings,
        // the map's marker controllers' name (101 MapController) for the group that holds ShowCameraId
        BusinessLayer = UIOptions,
        // the export pages' name (111 ExportSettingsConfigurableObject, QuickExportSettingsConfigurableObject) for the
        // group the server's ExportSettingsChanged raises
        ExportSettings = CommonExportSettings
    }
}
