using System.Configuration;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// What the export dialog wrote last: the enums are stored as their numbers, fonts and colors
    /// in the text forms of ConfigurationStorage. Until a font is chosen the titles' font is the plain default one (the
    /// export's options and the titles dialog read a font).
    /// </summary>
    public class ExportUserSettingsSection : ConfigurationSection
    {
        [ConfigurationProperty("outputFormat", DefaultValue = 0)]
        public int OutputFormat { get => (int)base["outputFormat"]; set => base["outputFormat"] = value; }

        [ConfigurationProperty("maxFileSizeInMb", DefaultValue = 0)]
        public int MaxFileSizeInMb { get => (int)base["maxFileSizeInMb"]; set => base["maxFileSizeInMb"] = value; }

        [ConfigurationProperty("frameFrequency", DefaultValue = 0)]
        public int FrameFrequency { get => (int)base["frameFrequency"]; set => base["frameFrequency"] = value; }

        [ConfigurationProperty("fps", DefaultValue = 25f)]
        public float Fps { get => (float)base["fps"]; set => base["fps"] = value; }

        [ConfigurationProperty("speed", DefaultValue = 1f)]
        public float Speed { get => (float)base["speed"]; set => base["speed"] = value; }

        [ConfigurationProperty("videoCodec", DefaultValue = "")]
        public string VideoCodec { get => (string)base["videoCodec"]; set => base["videoCodec"] = value; }

        [ConfigurationProperty("videoCodecQuality", DefaultValue = 0)]
        public int VideoCodecQuality { get => (int)base["videoCodecQuality"]; set => base["videoCodecQuality"] = value; }

        [ConfigurationProperty("videoResolution", DefaultValue = 0)]
        public int VideoResolution { get => (int)base["videoResolution"]; set => base["videoResolution"] = value; }

        [ConfigurationProperty("maskingPrivacy", DefaultValue = 0)]
        public int MaskingPrivacy { get => (int)base["maskingPrivacy"]; set => base["maskingPrivacy"] = value; }

        [ConfigurationProperty("addPlayer", DefaultValue = false)]
        public bool AddPlayer { get => (bool)base["addPlayer"]; set => base["addPlayer"] = value; }

        [ConfigurationProperty("includeAudio", DefaultValue = true)]
        public bool IncludeAudio { get => (bool)base["includeAudio"]; set => base["includeAudio"] = value; }

        [ConfigurationProperty("addBookmarkMarkers", DefaultValue = false)]
        public bool AddBookmarkMarkers { get => (bool)base["addBookmarkMarkers"]; set => base["addBookmarkMarkers"] = value; }

        [ConfigurationProperty("outputPath", DefaultValue = "")]
        public string OutputPath { get => (string)base["outputPath"]; set => base["outputPath"] = value; }

        [ConfigurationProperty("textFont", DefaultValue = "Tahoma, 12pt")]
        public string TextFont { get => (string)base["textFont"]; set => base["textFont"] = value; }

        [ConfigurationProperty("textColor", DefaultValue = "")]
        public string TextColor { get => (string)base["textColor"]; set => base["textColor"] = value; }

        [ConfigurationProperty("textBackgroundColor", DefaultValue = "")]
        public string TextBackgroundColor { get => (string)base["textBackgroundColor"]; set => base["textBackgroundColor"] = value; }

        [ConfigurationProperty("SubtitleCast")]
        public SubtitleCastElement SubtitleCast { get => (SubtitleCastElement)base["SubtitleCast"]; set => base["SubtitleCast"] = value; }

        // the older export page's entries (028 ExportUserSetting)
        [ConfigurationProperty("snapshotFormat", DefaultValue = 0)]
        public int SnapshotFormat { get => (int)base["snapshotFormat"]; set => base["snapshotFormat"] = value; }

        [ConfigurationProperty("exportTitles", DefaultValue = false)]
        public bool ExportTitles { get => (bool)base["exportTitles"]; set => base["exportTitles"] = value; }

        [ConfigurationProperty("password", DefaultValue = "")]
        public string Password { get => (string)base["password"]; set => base["password"] = value; }
    }

    /// <summary>
    /// What the one-click export of the archive uses.
    /// </summary>
    public class QuickExportSettingsSection : ConfigurationSection
    {
        [ConfigurationProperty("outputFormat", DefaultValue = 0)]
        public int OutputFormat { get => (int)base["outputFormat"]; set => base["outputFormat"] = value; }

        [ConfigurationProperty("outputPath", DefaultValue = "")]
        public string OutputPath { get => (string)base["outputPath"]; set => base["outputPath"] = value; }

        [ConfigurationProperty("addVideoAnaliticsTracks", DefaultValue = false)]
        public bool AddVideoAnaliticsTracks { get => (bool)base["addVideoAnaliticsTracks"]; set => base["addVideoAnaliticsTracks"] = value; }

        [ConfigurationProperty("addBookmarkMarkers", DefaultValue = false)]
        public bool AddBookmarkMarkers { get => (bool)base["addBookmarkMarkers"]; set => base["addBookmarkMarkers"] = value; }

        [ConfigurationProperty("textFont", DefaultValue = "Tahoma, 12pt")]
        public string TextFont { get => (string)base["textFont"]; set => base["textFont"] = value; }

        [ConfigurationProperty("textColor", DefaultValue = "")]
        public string TextColor { get => (string)base["textColor"]; set => base["textColor"] = value; }

        [ConfigurationProperty("textBackgroundColor", DefaultValue = "")]
        public string TextBackgroundColor { get => (string)base["textBackgroundColor"]; set => base["textBackgroundColor"] = value; }

        [ConfigurationProperty("SubtitleCast")]
        public SubtitleCastElement SubtitleCast { get => (SubtitleCastElement)base["SubtitleCast"]; set => base["SubtitleCast"] = value; }
    }

    /// <summary>
    /// What the export of live video uses.
    /// </summary>
    public class LiveExportSettingsSection : ConfigurationSection
    {
        [ConfigurationProperty("outputFormat", DefaultValue = 0)]
        public int OutputFormat { get => (int)base["outputFormat"]; set => base["outputFormat"] = value; }

        [ConfigurationProperty("outputPath", DefaultValue = "")]
        public string OutputPath { get => (string)base["outputPath"]; set => base["outputPath"] = value; }

        [ConfigurationProperty("textFont", DefaultValue = "Tahoma, 12pt")]
        public string TextFont { get => (string)base["textFont"]; set => base["textFont"] = value; }

        [ConfigurationProperty("textColor", DefaultValue = "")]
        public string TextColor { get => (string)base["textColor"]; set => base["textColor"] = value; }

        [ConfigurationProperty("textBackgroundColor", DefaultValue = "")]
        public string TextBackgroundColor { get => (string)base["textBackgroundColor"]; set => base["textBackgroundColor"] = value; }

        [ConfigurationProperty("SubtitleCast")]
        public SubtitleCastElement SubtitleCast { get => (SubtitleCastElement)base["SubtitleCast"]; set => base["SubtitleCast"] = value; }
    }

    /// <summary>
    /// The secondary dialog chosen in the export notes and bookmark editor dialogs, and the
    /// bookmark editor's last choices.
    /// </summary>
    public class DialogSettingsSection : ConfigurationSection
    {
        [ConfigurationProperty("exportNotesSecondaryDialog", DefaultValue = 0)]
        public int ExportNotesSecondaryDialog { get => (int)base["exportNotesSecondaryDialog"]; set => base["exportNotesSecondaryDialog"] = value; }

        [ConfigurationProperty("bookmarkEditSecondaryDialog", DefaultValue = 0)]
        public int BookmarkEditSecondaryDialog { get => (int)base["bookmarkEditSecondaryDialog"]; set => base["bookmarkEditSecondaryDialog"] = value; }

        [ConfigurationProperty("BookmarkEditorSettings")]
        public BookmarkEditorSettingsElement BookmarkEditorSettings { get => (BookmarkEditorSettingsElement)base["BookmarkEditorSettings"]; set => base["BookmarkEditorSettings"] = value; }
    }

    public class BookmarkEditorSettingsElement : ConfigurationElement
    {
        [ConfigurationProperty("isProtect", DefaultValue = false)]
        public bool IsProtect { get => (bool)base["isProtect"]; set => base["isProtect"] = value; }

        [ConfigurationProperty("isIndefinitely", DefaultValue = false)]
        public bool IsIndefinitely { get => (bool)base["isIndefinitely"]; set => base["isIndefinitely"] = value; }

        [ConfigurationProperty("isConfidentially", DefaultValue = false)]
        public bool IsConfidentially { get => (bool)base["isConfidentially"]; set => base["isConfidentially"] = value; }

        [ConfigurationProperty("storageDays", DefaultValue = 0)]
        public int StorageDays { get => (int)base["storageDays"]; set => base["storageDays"] = value; }
    }

    /// <summary>
    /// How the device tree of the configuration panel is shown.
    /// </summary>
    public class DeviceTreeSettingsSection : ConfigurationSection
    {
        [ConfigurationProperty("showUnallocatedDevicesFolder", DefaultValue = false)]
        public bool ShowUnallocatedDevicesFolder { get => (bool)base["showUnallocatedDevicesFolder"]; set => base["showUnallocatedDevicesFolder"] = value; }
    }
}
