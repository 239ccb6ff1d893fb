namespace DRAREREX.BusinessLayer.Configuration.SerializableObjects
{
    using System;
    using System.IO;
    using System.Runtime.Serialization;
    using Contracts.Configuration.Settings;
    using Contracts;
    using Framework.Utility;

    /// <summary>
    /// Specifies an export settings.
    /// </summary>
    [Serializable]
    public class ExportSettings : SerializableObject, IExportSettings
    {
        private const int SERIALIZATION_VERSION = 1;
        public const string ENTRY_PATH_TO_DIRECTORY_OF_EXPORTING_VIDEO = "path_to_directory_of_exporting_video";
        public const string ENTRY_PATH_TO_DIRECTORY_OF_EXPORTING_SNAPSHOT = "path_to_directory_of_exporting_snapshot";
        /// <summary>
        /// Entries marked MinVersion 1 are expected only from streams written at version 1 or
        /// later.
        /// </summary>
        public const string EXPORT_SNAPSHOT_ON_FREEZE = "export_snapshot_on_freeze";
        public const string EXPORT_TITLES = "export_titles";

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportSettings"/> class. 
        /// </summary>
        public ExportSettings()
        {
            PathToDirectoryOfExportingVideo = string.Empty;
            PathToDirectoryOfExportingSnapshot = string.Empty;
            IsExportSnapshotOnFreeze = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportSettings"/> class. 
        /// </summary>
        /// <param name="info">A serialization info.</param>
        /// <param name="context">A streaming context.</param>
        protected ExportSettings(SerializationInfo info, StreamingContext context)
            : base(info, context, VersionCheck.Strict)
        {
        }

        protected override int GetSerializationVersion()
        {
            return SERIALIZATION_VERSION;
        }

        /// <summary> 
        /// Gets the path to the directory of exporting videos. 
        /// </summary> 
        /// <value>The path to the directory of exporting videos.</value> 
        [Serialize(ENTRY_PATH_TO_DIRECTORY_OF_EXPORTING_VIDEO)]
        private string _pathToDirectoryOfExportingVideo;
        public string PathToDirectoryOfExportingVideo
        {
            // An empty stored path is never returned; the getter substitutes the default folder
            // each time, so the default follows the current user's Documents folder.
            get { return getPathOrDefault(_pathToDirectoryOfExportingVideo); }
            set { _pathToDirectoryOfExportingVideo = value; }
        }

        /// <summary> 
        /// Gets the path to the directory of exporting snapshots. 
        /// </summary> 
        /// <value>The path to the directory of exporting snapshots.</value> 
        [Serialize(ENTRY_PATH_TO_DIRECTORY_OF_EXPORTING_SNAPSHOT)]
        private string _pathToDirectoryOfExportingSnapshot;

        public string PathToDirectoryOfExportingSnapshot
        {
            get { return getPathOrDefault(_pathToDirectoryOfExportingSnapshot); }
            set { _pathToDirectoryOfExportingSnapshot = value; }
        }

        /// <summary>
        /// Export snapshot on pause/freeze.
        /// </summary>
        [Serialize(EXPORT_SNAPSHOT_ON_FREEZE, MinVersion = 1)]
        private bool _isExportSnapshotOnFreeze;

        public bool IsExportSnapshotOnFreeze
        {
            get { return _isExportSnapshotOnFreeze; }
            set { _isExportSnapshotOnFreeze = value; }
        }

        /// <summary>
        /// Display the title in the exported file.
        /// </summary>
        [Serialize(EXPORT_TITLES, MinVersion = 1)]
        private bool _isExportTitles;

        public bool IsExportTitles
        {
            get { return _isExportTitles; }
            set { _isExportTitles = value; }
        }


        private static string getPathOrDefault(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                return path;
            }

            string documents = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            if (!string.IsNullOrEmpty(documents))
            {
                return Path.Combine(documents, DEFAULT_EXPORT_DIRECTORY);
            }

            return string.Empty;
        }

        /// <summary>
        /// Built with Path.Combine so the separator matches the platform.
        /// </summary>
        public static readonly string DEFAULT_EXPORT_DIRECTORY = Path.Combine("DRAREREX", "Export");
    }
}
