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
    /// until Save is called.
    /// </summary>
    public class ExportUserSetting : IExportUserSettings
    {
        public ExportUserSetting()
        {
            _configurationStorage = ServiceLocator.GetInstance<ConfigurationStorage>();

            refresh();
        }
        [DisplayName("ExportSettingsEditor_VideoRecording")]
        public EOutputFormat VideoFormat { get; set; }

        [DisplayName("ExportSettingsEditor_Snapshot")]
        public EOutputFormat SnapshotFormat { get; set; }

        [DisplayName("ExportSettingsEdito_VideoFileSize")]
        public int VideoFileSizeInMB { get; set; }

        [DisplayName("ExportSettingsEdito_FrameRate")]
        public EFrameFrequency FrameFrequency { get; set; }

        [DisplayName("CameraTableBuilder_FrameRate")]
        public float Fps { get; set; }

        [DisplayName("SearchPanel_Speed")]
        public float Speed { get; set; }

        /// <summary>
        /// First is the codec name and Second its quality; they are stored as two separate storage
        /// values.
        /// </summary>
        [DisplayName("ExportSettingsEditor_Codec")]
        public Pair<string, int> AVICodec { get; set; }

        [DisplayName("ExportSettingsEditor_Password")]
        public string Password { get; set; }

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
        /// Reports whether the storage created the export settings during the current run rather
        /// than loading them.
        /// </summary>
        public bool IsCreatedAtThisRun() {  return _configurationStorage.IsExportSettingsCreatedAtThisRun; }

        public void CancelChanges()
        {
            refresh();
        }

        private void refresh()
        {
            VideoFormat = _configurationStorage.VideoFormat;
            SnapshotFormat = _configurationStorage.SnapshotFormat;
            Fps = _configurationStorage.Fps;
            Speed = _configurationStorage.Speed;
            VideoFileSizeInMB = _configurationStorage.VideoFileSizeInMB;
            FrameFrequency = _configurationStorage.FrameFrequency;
            // A new Pair is built on every refresh, so changes to the pair in the editor do not
            // touch storage until Save.
            AVICodec = new Pair<string, int>(_configurationStorage.AVICodec, _configurationStorage.AVICodecQuality);
            PathToDirectoryOfExportingVideo = _configurationStorage.EntryPathToDirectoryOfExportingVideo;
            PathToDirectoryOfExportingSnapshot = _configurationStorage.EntryPathToDirectoryOfExportingSnapshot;
            IsExportSnapshotOnFreeze = _configurationStorage.ExportSnapshotOnFreeze;
            IsExportTitles = _configurationStorage.ExportTitles;
            PDFBackgroundImagePath = _configurationStorage.PDFBackgroundImagePath;
            PDFCommentPosition = _configurationStorage.PDFCommentPosition;
            PDFTimestampPosition = _configurationStorage.PDFTimestampPosition;
            PDFSnapshotPosition = _configurationStorage.PDFSnapshotPosition;
            // The same Font instance held by the storage is shared here, not copied.
            PDFTextFont = _configurationStorage.PDFTextFont;
            PDFTextColor = _configurationStorage.PDFTextColor;
            PDFLayout = _configurationStorage.PDFLayout;
            Password = _configurationStorage.ExportPassword;
        }

        /// <summary>
        /// Every property is written back before the single storage Save, so a save persists all
        /// fields together.
        /// </summary>
        public void Save()
        {
            _configurationStorage.VideoFormat = VideoFormat;
            _configurationStorage.SnapshotFormat = SnapshotFormat;
            _configurationStorage.VideoFileSizeInMB = VideoFileSizeInMB;
            _configurationStorage.FrameFrequency = FrameFrequency;
            _configurationStorage.Fps = Fps;
            _configurationStorage.Speed = Speed;
            // A null AVICodec throws NullReferenceException here before anything is saved to disk,
            // though earlier fields are already assigned to storage.
            _configurationStorage.AVICodec = AVICodec.First;
            _configurationStorage.AVICodecQuality = AVICodec.Second;
            _configurationStorage.EntryPathToDirectoryOfExportingVideo = PathToDirectoryOfExportingVideo;
            _configurationStorage.EntryPathToDirectoryOfExportingSnapshot = PathToDirectoryOfExportingSnapshot;
            _configurationStorage.ExportSnapshotOnFreeze = IsExportSnapshotOnFreeze;
            _configurationStorage.ExportTitles = IsExportTitles;
            _configurationStorage.PDFBackgroundImagePath = PDFBackgroundImagePath;
            _configurationStorage.PDFCommentPosition = PDFCommentPosition;
            _configurationStorage.PDFTimestampPosition = PDFTimestampPosition;
            _configurationStorage.PDFSnapshotPosition = PDFSnapshotPosition;
            _configurationStorage.PDFTextFont = PDFTextFont;
            _configurationStorage.PDFTextColor = PDFTextColor;
            _configurationStorage.PDFLayout = PDFLayout;
            _configurationStorage.ExportPassword = Password;
            _configurationStorage.Save();
        }

        private readonly ConfigurationStorage _configurationStorage;
    }
}
