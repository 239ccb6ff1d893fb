using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// The client's settings store, registered in the service locator at start.
    /// </summary>
    public interface IConfigurationStorage
    {
        event EventHandler ConfigurationChanged;

        string FileName { get; }
        bool IsFirstExecution { get; }

        string CultureName { get; set; }
        CalendarType CalendarType { get; set; }
        object UIOptions { get; set; }
        string SerializedUIOptions { get; set; }
        HostName HostName { get; set; }
        string UserName { get; set; }
        string ClusterNodeName { get; set; }
        bool AllowRememberPassword { get; set; }
        string FormArangements { get; set; }
        bool IsTopToolbarPinned { get; set; }
        int LayoutToolbarSplitterPosition { get; set; }
        int AudioSourceId { get; set; }
        string EntryPathToDirectoryOfBackupTool { get; set; }
        IEnumerable<string> CashHotKeysDeviceNames { get; set; }
        ProxyServerSettings ProxyServer { get; set; }
        RememberMeSection AutoLogon { get; }
        ExportUserSettingsSection ExportUserSettings { get; }
        QuickExportSettingsSection QuickExportSettings { get; }
        LiveExportSettingsSection LiveExportSettings { get; }
        DialogSettingsSection DialogSettings { get; }
        DeviceTreeSettingsSection DeviceTreeSettings { get; }

        bool UsePrimaryScreen { get; }
        bool IsHardwareAcceleration { get; }
        int AlertPreviewDuration { get; }
        int MaxAlertCount { get; }
        int MaxAlertPreviewWindowZoom { get; }
        int MultiplierAlertPreviewWindowZoom { get; }
        int TopToolbarAnimationTime { get; }
        int TopToolbarHideDelay { get; }
        int DeltaToDetectAbsenceOfArchiveRecord { get; }
        bool DetailedTimeForArchiveDepth { get; }
        int MapImageMaxSizeInPixels { get; }
        int MapSlideAnimationTime { get; }
        int LinkLineAnimationTime { get; }
        int MapOnlyViewModeTransformationTime { get; }
        int ImmersionModeTransformationTime { get; }
        int LdapConnectionTimeoutSeconds { get; }
        bool IsShowTitlesTime { get; }
        bool AllowIpServerChannelRemove { get; }

        string FontToString(Font font);
        Font ParseFont(string value);
        string ColorToString(Color color);
        Color ParseColor(string value);

        void Save();

        int AlertPreviewSize { get; }
    }
}
