using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// The settings of the current client: user values in the user section and in sections of
    /// their own, and application values from appSettings, read once.
    /// </summary>
    public sealed partial class ConfigurationStorage
    {
        #region User keys

        private const string CALENDAR_TYPE = "CalendarType";
        private const string SERIALIZED_UI_OPTIONS = "UIOptions";
        private const string CLUSTER_NODE_NAME = "ClusterNodeName";
        private const string ALLOW_REMEMBER_PASSWORD = "AllowRememberPassword";
        private const string IS_TOP_TOOLBAR_PINNED = "IsTopToolbarPinned";
        private const string LAYOUT_TOOLBAR_SPLITTER_POSITION = "LayoutToolbarSplitterPosition";
        private const string AUDIO_SOURCE_ID = "AudioSourceId";
        private const string ENTRY_PATH_TO_DIRECTORY_OF_BACKUP_TOOL = "PathToDirectoryOfBackupTool";
        private const string PATH_TO_DIRECTORY_OF_IMPORTING_VIDEO = "PathToDirectoryOfImportingVideo";
        private const string CASH_HOT_KEYS_DEVICE_NAMES = "HotKeysDeviceNames";
        private const string PROXY_MODE = "ProxyMode";
        private const string PROXY_ADDRESS = "ProxyAddress";
        private const string PROXY_PORT = "ProxyPort";
        private const string PROXY_USERNAME = "ProxyUsername";
        private const string PROXY_PASSWORD = "ProxyPassword";

        private const char DEVICE_NAMES_SEPARATOR = '|';
        private const int DEFAULT_LAYOUT_TOOLBAR_SPLITTER_POSITION = 250;
        private const int NO_AUDIO_SOURCE = -1;
        private const int RELOAD_DELAY_MS = 300;

        #endregion User keys

        #region Sections

        private const string COMMON_SETTINGS_SECTION = "CommonSettings";
        private const string AUTO_LOGON_SECTION = "AutoLogon";
        private const string EXPORT_USER_SETTINGS_SECTION = "ExportUserSettings";
        private const string QUICK_EXPORT_SETTINGS_SECTION = "QuickExportSettings";
        private const string LIVE_EXPORT_SETTINGS_SECTION = "LiveExportSettings";
        private const string DIALOG_SETTINGS_SECTION = "DialogSettings";
        private const string DEVICE_TREE_SETTINGS_SECTION = "DeviceTreeSettings";

        #endregion Sections

        #region Application keys

        private const string TOP_TOOLBAR_ANIMATION_TIME = "TopToolbarAnimationTime";
        private const int DEFAULT_TOP_TOOLBAR_ANIMATION_TIME = 300;
        private const string LDAP_CONNECTION_TIMEOUT_SECONDS = "LdapConnectionTimeoutSeconds";
        private const int DEFAULT_LDAP_CONNECTION_TIMEOUT_SECONDS = 30;
        private const string SHOW_TITLES_TIME = "ShowTitlesTime";
        private const string ALLOW_IP_SERVER_CHANNEL_REMOVE = "AllowIpServerChannelRemove";
        private const string DETAILED_TIME_FOR_ARCHIVE_DEPTH = "DetailedTimeForArchiveDepth";

        #endregion Application keys

        private FileSystemWatcher _watcher;
        // A save writes the file in several steps, each raising an event: the file is read again once they stop.
        private System.Threading.Timer _reloadTimer;

        /// <summary>
        /// Raised after a save, and, for a storage that monitors changes, after another process
        /// saved the settings and they were read again.
        /// </summary>
        public event EventHandler ConfigurationChanged;

        /// <summary>
        /// The user settings file.
        /// </summary>
        public string FileName => _configuration.FilePath;

        #region User settings

        /// <summary>
        /// The interface culture; until one is chosen, the application's configured localization.
        /// </summary>
        public string CultureName
        {
            get
            {
                var cultureName = getSection<CommonSettingsSection>(COMMON_SETTINGS_SECTION).CultureName;
                return string.IsNullOrEmpty(cultureName) ? Localization : cultureName;
            }
            set => getSection<CommonSettingsSection>(COMMON_SETTINGS_SECTION).CultureName = value;
        }

        public CalendarType CalendarType { get; set; }

        /// <summary>
        /// The user interface options object, cached by the business layer; SerializedUIOptions
        /// is its stored form.
        /// </summary>
        public object UIOptions { get; set; }

        public string SerializedUIOptions { get; set; }

        public string ClusterNodeName { get; set; }

        public bool AllowRememberPassword { get; set; }

        public bool IsTopToolbarPinned { get; set; }

        public int LayoutToolbarSplitterPosition { get; set; }

        /// <summary>
        /// The chosen microphone; -1 for none.
        /// </summary>
        public int AudioSourceId { get; set; }

        public string EntryPathToDirectoryOfBackupTool { get; set; }

        public string PathToDirectoryOfImportingVideo { get; set; }

        public IEnumerable<string> CashHotKeysDeviceNames { get; set; }

        public ProxyServerSettings ProxyServer { get; set; }

        public RememberMeSection AutoLogon => getSection<RememberMeSection>(AUTO_LOGON_SECTION);

        public ExportUserSettingsSection ExportUserSettings => getSection<ExportUserSettingsSection>(EXPORT_USER_SETTINGS_SECTION, section => section.OutputPath = EntryPathToDirectoryOfExportingVideo);

        public QuickExportSettingsSection QuickExportSettings => getSection<QuickExportSettingsSection>(QUICK_EXPORT_SETTINGS_SECTION, section => section.OutputPath = EntryPathToDirectoryOfExportingVideo);

        public LiveExportSettingsSection LiveExportSettings => getSection<LiveExportSettingsSection>(LIVE_EXPORT_SETTINGS_SECTION, section => section.OutputPath = EntryPathToDirectoryOfExportingVideo);

        public DialogSettingsSection DialogSettings => getSection<DialogSettingsSection>(DIALOG_SETTINGS_SECTION);

        public DeviceTreeSettingsSection DeviceTreeSettings => getSection<DeviceTreeSettingsSection>(DEVICE_TREE_SETTINGS_SECTION);

        #endregion User settings

        #region Application settings

        public string ApplicationThemeName => DefaultThemeName;

        public bool UsePrimaryScreen { get; private set; }

        public int TopToolbarAnimationTime { get; private set; }

        public int TopToolbarHideDelay => HideDelayOfTopToolbar;

        public int LdapConnectionTimeoutSeconds { get; private set; }

        public bool IsShowTitlesTime { get; private set; }

        public bool AllowIpServerChannelRemove { get; private set; }

        public bool DetailedTimeForArchiveDepth { get; private set; }

        #endregion Application settings

        #region Text forms of fonts and colors

        /// <summary>
        /// The invariant text form of a font, e.g. "Arial, 10pt, style=Bold"; empty for no font.
        /// </summary>
        public string FontToString(Font font)
        {
            return font == null ? string.Empty : new FontConverter().ConvertToInvariantString(font);
        }

        /// <summary>
        /// The font from its text form; null for empty or unreadable text.
        /// </summary>
        public Font ParseFont(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            try
            {
                return (Font)new FontConverter().ConvertFromInvariantString(value);
            }
            catch (Exception e)
            {
                Log.Warn(e, $"[ConfigurationStorage]: font '{value}' can't be read.");
                return null;
            }
        }

        /// <summary>
        /// The color as "#AARRGGBB" (alpha kept); empty for Color.Empty.
        /// </summary>
        public string ColorToString(Color color)
        {
            return color.IsEmpty ? string.Empty : "#" + color.ToArgb().ToString("X8", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The color from "#AARRGGBB"; Color.Empty for empty or unreadable text.
        /// </summary>
        public Color ParseColor(string value)
        {
            if (!string.IsNullOrEmpty(value) && value.StartsWith("#", StringComparison.Ordinal)
                && int.TryParse(value.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var argb))
            {
                return Color.FromArgb(argb);
            }
            return Color.Empty;
        }

        #endregion Text forms of fonts and colors

        public void Dispose()
        {
            _watcher?.Dispose();
            _watcher = null;
            _reloadTimer?.Dispose();
        }

        private void readApplicationSettings()
        {
            UsePrimaryScreen = getBoolValue(USE_PRIMARY_SCREEN, false);
            TopToolbarAnimationTime = getIntValue(TOP_TOOLBAR_ANIMATION_TIME, DEFAULT_TOP_TOOLBAR_ANIMATION_TIME);
            LdapConnectionTimeoutSeconds = getIntValue(LDAP_CONNECTION_TIMEOUT_SECONDS, DEFAULT_LDAP_CONNECTION_TIMEOUT_SECONDS);
            IsShowTitlesTime = getBoolValue(SHOW_TITLES_TIME, true);
            AllowIpServerChannelRemove = getBoolValue(ALLOW_IP_SERVER_CHANNEL_REMOVE, false);
            DetailedTimeForArchiveDepth = getBoolValue(DETAILED_TIME_FOR_ARCHIVE_DEPTH, false);
        }

        private void addMissingOtherUserSettings(AppSettingsSection section)
        {
            addIfMissing(section, CALENDAR_TYPE, ((int)CalendarType.Gregorian).ToString(CultureInfo.InvariantCulture));
            addIfMissing(section, SERIALIZED_UI_OPTIONS, string.Empty);
            addIfMissing(section, CLUSTER_NODE_NAME, string.Empty);
            addIfMissing(section, ALLOW_REMEMBER_PASSWORD, bool.TrueString);
            addIfMissing(section, IS_TOP_TOOLBAR_PINNED, bool.FalseString);
            addIfMissing(section, LAYOUT_TOOLBAR_SPLITTER_POSITION, DEFAULT_LAYOUT_TOOLBAR_SPLITTER_POSITION.ToString(CultureInfo.InvariantCulture));
            addIfMissing(section, AUDIO_SOURCE_ID, NO_AUDIO_SOURCE.ToString(CultureInfo.InvariantCulture));
            addIfMissing(section, ENTRY_PATH_TO_DIRECTORY_OF_BACKUP_TOOL, Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            addIfMissing(section, PATH_TO_DIRECTORY_OF_IMPORTING_VIDEO, Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            // The keyboard (015's NativeKeyboardHotKeysDevice, which can't be deleted) is configured from the start;
            // joysticks are added on the hot keys page.
            addIfMissing(section, CASH_HOT_KEYS_DEVICE_NAMES, "NativeKeyboard");
            addIfMissing(section, PROXY_MODE, ProxyServerSettings.EProxyMode.Default.ToString());
            addIfMissing(section, PROXY_ADDRESS, string.Empty);
            addIfMissing(section, PROXY_PORT, "0");
            addIfMissing(section, PROXY_USERNAME, string.Empty);
            addIfMissing(section, PROXY_PASSWORD, string.Empty);
        }

        private static void addIfMissing(AppSettingsSection section, string key, string defaultValue)
        {
            if (section.Settings[key] == null)
            {
                section.Settings.Add(key, defaultValue);
            }
        }

        /// <summary>
        /// Unreadable numbers and names fall back to the defaults rather than failing the start.
        /// </summary>
        private void refreshOtherUserSettings()
        {
            CalendarType = int.TryParse(userValue(CALENDAR_TYPE), out var calendar) ? (CalendarType)calendar : CalendarType.Gregorian;
            // The cached options (e.g. the command line's --full_screen) are dropped only when the stored copy changed.
            var serializedUIOptions = userValue(SERIALIZED_UI_OPTIONS);
            if (serializedUIOptions != SerializedUIOptions)
            {
                SerializedUIOptions = serializedUIOptions;
                UIOptions = null;
            }
            ClusterNodeName = userValue(CLUSTER_NODE_NAME);
            AllowRememberPassword = !bool.TryParse(userValue(ALLOW_REMEMBER_PASSWORD), out var allowRemember) || allowRemember;
            bool.TryParse(userValue(IS_TOP_TOOLBAR_PINNED), out var isPinned);
            IsTopToolbarPinned = isPinned;
            LayoutToolbarSplitterPosition = int.TryParse(userValue(LAYOUT_TOOLBAR_SPLITTER_POSITION), out var position) ? position : DEFAULT_LAYOUT_TOOLBAR_SPLITTER_POSITION;
            AudioSourceId = int.TryParse(userValue(AUDIO_SOURCE_ID), out var audioSourceId) ? audioSourceId : NO_AUDIO_SOURCE;
            EntryPathToDirectoryOfBackupTool = userValue(ENTRY_PATH_TO_DIRECTORY_OF_BACKUP_TOOL);
            PathToDirectoryOfImportingVideo = userValue(PATH_TO_DIRECTORY_OF_IMPORTING_VIDEO);
            CashHotKeysDeviceNames = userValue(CASH_HOT_KEYS_DEVICE_NAMES).Split(new[] { DEVICE_NAMES_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries);
            ProxyServer = new ProxyServerSettings
            {
                ProxyMode = Enum.TryParse(userValue(PROXY_MODE), out ProxyServerSettings.EProxyMode mode) ? mode : ProxyServerSettings.EProxyMode.Default,
                Address = userValue(PROXY_ADDRESS),
                Port = int.TryParse(userValue(PROXY_PORT), out var port) ? port : 0,
                Username = userValue(PROXY_USERNAME),
                Password = unprotectPassword(userValue(PROXY_PASSWORD))
            };
        }

        private void setOtherUserSectionSettings()
        {
            setUserValue(CALENDAR_TYPE, ((int)CalendarType).ToString(CultureInfo.InvariantCulture));
            setUserValue(SERIALIZED_UI_OPTIONS, SerializedUIOptions);
            setUserValue(CLUSTER_NODE_NAME, ClusterNodeName);
            setUserValue(ALLOW_REMEMBER_PASSWORD, AllowRememberPassword ? bool.TrueString : bool.FalseString);
            setUserValue(IS_TOP_TOOLBAR_PINNED, IsTopToolbarPinned ? bool.TrueString : bool.FalseString);
            setUserValue(LAYOUT_TOOLBAR_SPLITTER_POSITION, LayoutToolbarSplitterPosition.ToString(CultureInfo.InvariantCulture));
            setUserValue(AUDIO_SOURCE_ID, AudioSourceId.ToString(CultureInfo.InvariantCulture));
            setUserValue(ENTRY_PATH_TO_DIRECTORY_OF_BACKUP_TOOL, EntryPathToDirectoryOfBackupTool);
            setUserValue(PATH_TO_DIRECTORY_OF_IMPORTING_VIDEO, PathToDirectoryOfImportingVideo);
            setUserValue(CASH_HOT_KEYS_DEVICE_NAMES, string.Join(DEVICE_NAMES_SEPARATOR.ToString(), CashHotKeysDeviceNames ?? new string[0]));
            var proxy = ProxyServer ?? ProxyServerSettings.Empty();
            setUserValue(PROXY_MODE, proxy.ProxyMode.ToString());
            setUserValue(PROXY_ADDRESS, proxy.Address);
            setUserValue(PROXY_PORT, proxy.Port.ToString(CultureInfo.InvariantCulture));
            setUserValue(PROXY_USERNAME, proxy.Username);
            setUserValue(PROXY_PASSWORD, protectPassword(proxy.Password));
        }

        private string userValue(string key)
        {
            return _userSection.Settings[key].Value ?? string.Empty;
        }

        /// <summary>
        /// A user section reopened after a failed save may lack the key; it is added then.
        /// </summary>
        private void setUserValue(string key, string value)
        {
            if (_userSection.Settings[key] == null)
            {
                _userSection.Settings.Add(key, value ?? string.Empty);
                return;
            }
            _userSection.Settings[key].Value = value ?? string.Empty;
        }

        /// <summary>
        /// The section of the current configuration, added (writable in the user file) when the file
        /// has none yet, with its defaults and what initialize sets (the export sections start in the default export folder).
        /// </summary>
        private T getSection<T>(string sectionName, Action<T> initialize = null) where T : ConfigurationSection, new()
        {
            if (_configuration.Sections[sectionName] is T section)
            {
                return section;
            }
            section = new T();
            initialize?.Invoke(section);
            section.SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
            _configuration.Sections.Add(sectionName, section);
            return section;
        }

        private void startMonitoringChanges()
        {
            var directory = Path.GetDirectoryName(_configuration.FilePath);
            Directory.CreateDirectory(directory);
            _watcher = new FileSystemWatcher(directory, Path.GetFileName(_configuration.FilePath))
            {
                NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.Size
            };
            _reloadTimer = new System.Threading.Timer(state => reloadAfterOutsideChange());
            _watcher.Changed += onSettingsFileChanged;
            _watcher.Created += onSettingsFileChanged;
            _watcher.Renamed += onSettingsFileChanged;
            _watcher.EnableRaisingEvents = true;
        }

        private void onSettingsFileChanged(object sender, FileSystemEventArgs e)
        {
            _reloadTimer.Change(RELOAD_DELAY_MS, System.Threading.Timeout.Infinite);
        }

        private void reloadAfterOutsideChange()
        {
            try
            {
                reloadConfigFile();
                checkUserSectionAndSetFirstlyCreatedFlags(_userSection);
                RefreshUserSettings();
                onConfigurationChanged();
            }
            catch (Exception e)
            {
                Log.Warn(e, "[ConfigurationStorage]: changed settings file can't be read yet.");
            }
        }

        private void onConfigurationChanged()
        {
            ConfigurationChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
