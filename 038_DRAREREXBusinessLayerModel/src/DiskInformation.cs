using DRAREREX.BusinessLayer.Contracts.Configuration;

namespace DRAREREX.BusinessLayer.Model
{
    /// <summary>
    /// Disk information
    /// </summary>
    internal class DiskInformation : IDiskInformation
    {
        #region Fields

        private readonly long _freeSpace;
        #endregion

        #region Constructors

        /// <summary>
        /// Ctor
        /// </summary>
        public DiskInformation(string name, bool isDiskFormattingForbidden, bool isRawDisk, long freeSpace, long usedSpace, bool selectedForArchiveCreation, long archiveSizeInBytes)
        {
            Name = name;
            IsDiskFormattingForbidden = isDiskFormattingForbidden;
            IsRawDisk = isRawDisk;
            UsedSpace = usedSpace;
            _freeSpace = freeSpace;
            SelectedForArchiveCreation = selectedForArchiveCreation;
            ArchiveSizeInBytes = archiveSizeInBytes;
            // These defaults hold for disks with no archive volume; the second constructor
            // overwrites them after this body runs.
            ArchiveVolumeExists = false;
            ArchiveVolumeSize = 0;
        }

        /// <summary>
        /// Ctor
        /// </summary>
        public DiskInformation(string name, bool isDiskFormattingForbidden, bool isRawDisk, long freeSpace, long usedSpace, bool selectedForArchiveCreation, long archiveSizeInBytes, bool archiveVolumeExists, long archiveVolumeSize) : this(name, isDiskFormattingForbidden, isRawDisk, freeSpace, usedSpace, selectedForArchiveCreation, archiveSizeInBytes)
        {
            ArchiveVolumeExists = archiveVolumeExists;
            ArchiveVolumeSize = archiveVolumeSize;
            // Reuse of the existing volume defaults to on whenever one is found; callers can still
            // clear IsUseExistingVolume.
            IsUseExistingVolume = archiveVolumeExists;
        }

        #endregion

        #region IDiskInformation implementation
        /// <summary>
        /// Name of the device
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Disk formatting forbidden flag
        /// </summary>
        public bool IsDiskFormattingForbidden { get; private set; }

        /// <summary>
        /// raw device flag
        /// </summary>
        public bool IsRawDisk { get; private set; }

        /// <summary>
        /// Free space on the device
        /// </summary>
        public long FreeSpace
        {
            get
            {
                // Space held by an existing archive volume counts as free because that volume can
                // be reused. Example: 40 GB free plus a 60 GB volume reports 100 GB. The flag is
                // set only by the second constructor, so disks built with the first never add
                // ArchiveVolumeSize.
                return ArchiveVolumeExists ? _freeSpace + ArchiveVolumeSize : _freeSpace;
            }
        }

        /// <summary>
        /// Used space on the device
        /// </summary>
        public long UsedSpace { get; private set; }

        /// <summary>
        /// Gets device size
        /// </summary>
        public long TotalSpace
        {
            // Uses the stored free space, not FreeSpace, so an existing archive volume is not
            // added to the device size. Example: 40 GB free and 200 GB used give 240 GB even when
            // a 60 GB volume exists.
            get { return _freeSpace + UsedSpace; }
        }

        /// <summary>
        /// Selected for archive creation
        /// </summary>
        public bool SelectedForArchiveCreation { get; set; }

        /// <summary>
        /// Archive size
        /// </summary>
        public long ArchiveSizeInBytes { get; set; }

        /// <summary>
        /// Use existing volume
        /// </summary>
        public bool IsUseExistingVolume { get; set; }

        /// <summary>
        /// Archive volume exists on disk
        /// </summary>
        public bool ArchiveVolumeExists { get; private set; }

        /// <summary>
        /// Archive size on disk
        /// </summary>
        public long ArchiveVolumeSize { get; private set; }

        #endregion
    }
}
