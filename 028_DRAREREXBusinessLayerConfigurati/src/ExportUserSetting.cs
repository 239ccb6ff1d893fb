/*
 * Gives the user an editable set of export options drawn from two places. ConfigurationStorage,
 * fetched from the service locator, supplies the video and snapshot formats, frame and codec
 * values, directories and password. The injected configuration manager's common export settings
 * supply the PDF layout values. The constructor and CancelChanges both run refresh, which copies
 * the current stored values into the properties, so cancelling simply reloads them. Save reverses
 * the mapping: it saves the storage first, then passes the common export settings back to the
 * manager.
 */
using System.ComponentModel;
using System.Drawing;

using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;

using DRAREREX.Framework.Utility.DependencyInjector;

using garvito.ngp.BusinessLayer.ExportSettings;

namespace DRAREREX.BusinessLayer.Configuration
{
    /// <summary>
    /// Editable copy of the export settings shown to the user; nothing reaches ConfigurationStorage
    /// or the common export settings until Save is called.
    /// </summary>
    public class ExportUserSetting : IExportUserSettings
    {
        /// <summary>
        /// Both fields must be assigned before refresh runs, since refresh reads from each of them.
        /// </summary>
        public ExportUserSetting(IConfigurationManager configurationManager)
        {
            _configurationStorage = ServiceLocator.GetInstance<ConfigurationStorage>();
            _configurationManager = configurationManager;

            refresh();
        }
        [DisplayName("ExportSettingsEditor_VideoRecording")]
        public EOutputFormat VideoFormat { get; set; }

        [DisplayName("ExportSettingsEditor_Snapshot")]
        public EOutputFormat SnapshotFormat { get; set; }

        /// <summary>
        /// Maps to MaxFileSizeInMb in the stored export settings.
        /// </summary>
        [DisplayName("ExportSettingsEdito_VideoFileSize")]
        public int VideoFileSizeInMB { get; set; }

        [DisplayName("ExportSettingsEdito_FrameRate")]
        public EFrameFrequency FrameFrequency { get; set; }

        [DisplayName("CameraTableBuilder_FrameRate")]
        public float Fps { get; set; }

        [DisplayName("SearchPanel_Speed")]
        public float Speed { get; set; }

        /// <summary>
        /// First holds the codec name (VideoCodec) and Second its quality (VideoCodecQuality).
        /// Refresh builds a new pair each time, and Save splits it back into the two stored values.
        /// </summary>
        [DisplayName("ExportSettingsEditor_Codec")]
        public Pair<string, int> AVICodec { get; set; }

        [DisplayName("ExportSettingsEditor_Password")]
        public string Password { get; set; }

        /// <summary>
        /// Both directory paths and IsExportSnapshotOnFreeze live directly on ConfigurationStorage
        /// rather than on its ExportUserSettings object.
        /// </summary>
        [DisplayName("ExportSettingsEditor_VideoExportGroupBox")]
        public string PathToDirectoryOfExportingVideo { get; set; }

        [DisplayName("ExportSettingsEditor_SnapshotExportGroupBox")]
        public string PathToDirectoryOfExportingSnapshot { get; set; }

        [DisplayName("ExportSettingsEditor_ExportToSnaphotOnFreeze")]
        [TypeConverter(typeof(LocalizableBooleanTypeConverter))]
        public bool IsExportSnapshotOnFreeze { get; set; }

        [DisplayName("ExportSettingsEditor_ExportTitles")]
        [TypeConverter(typeof(LocalizableBooleanTypeConverter))]
        public bool IsExportTitles { get; set; }

        /// <summary>
        /// This and the following PDF properties come from the common export settings, not from
        /// ConfigurationStorage.
        /// </summary>
        [DisplayName("ExportSettingsEditor_PDFBackgroundImagePath")]
        public string PDFBackgroundImagePath { get; set; }

        [DisplayName("ExportSettingsEditor_PDFCommentPosition")]
        public RectangleF PDFCommentPosition { get; set; }

        [DisplayName("ExportSettingsEditor_PDFTimestampPosition")]
        public RectangleF PDFTimestampPosition { get; set; }

        [DisplayName("ExportSettingsEditor_PDFSnapshotPosition")]
        public RectangleF PDFSnapshotPosition { get; set; }

        [DisplayName("ExportSettingsEditor_PDFTextFont")]
        public Font PDFTextFont { get; set; }

        [DisplayName("ExportSettingsEditor_PDFTextColor")]
        public Color PDFTextColor { get; set; }

        [DisplayName("ExportSettingsEditor_PDFLayout")]
        public EPdfLayout PDFLayout { get; set; }

        /// <summary>
        /// Reads the storage flag directly, so pending edits on this object do not affect the
        /// answer.
        /// </summary>
        public bool IsCreatedAtThisRun() {  return _configurationStorage.IsExportSettingsCreatedAtThisRun; }

        /// <summary>
        /// Unsaved edits to every property, PDF ones included, are overwritten with the stored
        /// values.
        /// </summary>
        public void CancelChanges()
        {
            refresh();
        }

        private void refresh()
        {
            var settings = _configurationStorage.ExportUserSettings;
            var pdfSettings = _configurationManager.CommonExportSettings;
            // The stored formats and frame frequency are ints cast to the enums without a range
            // check, so a stored number that matches no enum member comes through as an undefined
            // enum value.
            VideoFormat = (EOutputFormat)settings.OutputFormat;
            SnapshotFormat = (EOutputFormat)settings.SnapshotFormat;
            Fps = settings.Fps;
            Speed = settings.Speed;
            VideoFileSizeInMB = settings.MaxFileSizeInMb;
            FrameFrequency = (EFrameFrequency)settings.FrameFrequency;
            AVICodec = new Pair<string, int>(settings.VideoCodec, settings.VideoCodecQuality);
            PathToDirectoryOfExportingVideo = _configurationStorage.EntryPathToDirectoryOfExportingVideo;
            PathToDirectoryOfExportingSnapshot = _configurationStorage.EntryPathToDirectoryOfExportingSnapshot;
            IsExportSnapshotOnFreeze = _configurationStorage.ExportSnapshotOnFreeze;
            IsExportTitles = settings.ExportTitles;
            PDFBackgroundImagePath = pdfSettings.PdfBackgroundPath;
            PDFCommentPosition = pdfSettings.PdfCommentPosition;
            PDFTimestampPosition = pdfSettings.PdfTimestampPosition;
            PDFSnapshotPosition = pdfSettings.PdfSnapshotPosition;
            // The same Font instance held by the common export settings is shared here, not copied.
            PDFTextFont = pdfSettings.PdfTextFont;
            PDFTextColor = pdfSettings.PdfTextColor;
            PDFLayout = pdfSettings.PdfLayout;
            Password = settings.Password;
        }

        /// <summary>
        /// Every storage property is written back before the single storage Save, so a save persists
        /// them together; the PDF entries are then saved with the common export settings.
        /// </summary>
        public void Save()
        {
            var settings = _configurationStorage.ExportUserSettings;
            var pdfSettings = _configurationManager.CommonExportSettings;
            // Enum values go back as their underlying ints, the reverse of the casts in refresh.
            settings.OutputFormat = (int)VideoFormat;
            settings.SnapshotFormat = (int)SnapshotFormat;
            settings.MaxFileSizeInMb = VideoFileSizeInMB;
            settings.FrameFrequency = (int)FrameFrequency;
            settings.Fps = Fps;
            settings.Speed = Speed;
            // A null AVICodec would throw here, after the fields above have already been changed
            // on settings but before anything is saved.
            settings.VideoCodec = AVICodec.First;
            settings.VideoCodecQuality = AVICodec.Second;
            _configurationStorage.EntryPathToDirectoryOfExportingVideo = PathToDirectoryOfExportingVideo;
            _configurationStorage.EntryPathToDirectoryOfExportingSnapshot = PathToDirectoryOfExportingSnapshot;
            _configurationStorage.ExportSnapshotOnFreeze = IsExportSnapshotOnFreeze;
            settings.ExportTitles = IsExportTitles;
            settings.Password = Password;
            // Storage is saved before the PDF values are assigned, so if a later step throws, the
            // non-PDF values stay persisted.
            _configurationStorage.Save();
            // The PDF entries are the common export settings', which the server keeps.
            pdfSettings.PdfBackgroundPath = PDFBackgroundImagePath;
            // Runs right after the new path is assigned, so it loads from the path just chosen,
            // before the settings are handed to the manager.
            pdfSettings.LoadPdfBackgroundDataFromFile();
            pdfSettings.PdfCommentPosition = PDFCommentPosition;
            pdfSettings.PdfTimestampPosition = PDFTimestampPosition;
            pdfSettings.PdfSnapshotPosition = PDFSnapshotPosition;
            pdfSettings.PdfTextFont = PDFTextFont;
            pdfSettings.PdfTextColor = PDFTextColor;
            pdfSettings.PdfLayout = PDFLayout;
            _configurationManager.SaveCommonExportSettings(pdfSettings);
        }

        /// <summary>
        /// Both are set once in the constructor: storage comes from the service locator and the
        /// manager is injected.
        /// </summary>
        private readonly ConfigurationStorage _configurationStorage;
        private readonly IConfigurationManager _configurationManager;
    }
}
