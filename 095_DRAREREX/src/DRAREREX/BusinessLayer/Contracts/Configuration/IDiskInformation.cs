/*
 * Describes one disk through read-only name, format and raw flags and free, used and total space,
 * plus settable choices for creating an archive on it.
 */
namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IDiskInformation
    {
        string Name { get; }
        bool IsDiskFormattingForbidden { get; }
        bool IsRawDisk { get; }
        long FreeSpace { get; }
        long UsedSpace { get; }
        long TotalSpace { get; }

        /// <summary>
        /// Unlike the members above, these can be set, so callers record on the object whether and
        /// how large an archive is made here.
        /// </summary>
        bool SelectedForArchiveCreation { get; set; }
        long ArchiveSizeInBytes { get; set; }
        bool ArchiveVolumeExists { get; }
        long ArchiveVolumeSize { get; }
        /// <summary>
        /// Показывает нужно ли выбирать существующий архив
        /// </summary>
        bool IsUseExistingVolume { get; set; }
    }
}
