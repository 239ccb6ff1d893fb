/*
 * Extends the older archive volume contract for a volume already in use. It exposes deletion,
 * read-only and failover flags and a status with progress and usage, and it takes requests to
 * remove or format the volume.
 */
using garvito.ngp.BusinessLayer.Archive.VolumeInformation;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    /// <summary>
    /// Представляет абстракцию тома, уже используемого в качестве источника видеоданных.
    /// </summary>
    public interface IUsedArchiveVolume : Older.IArchiveVolume
    {
        bool ShouldBeDeleted { get; }

        bool CanBeDeleted { get; }

        bool ReadOnly { get; set; }

        bool IsFailoverMode { get; }

        VolumeStatus Status { get; }

        double StatusProgress { get; }
        int StatusUsage { get; }
        /// <summary>
        /// Usage is passed in as a double but read back through StatusUsage as an int, so
        /// implementations have to convert it.
        /// </summary>
        void SetStatus(VolumeStatus status, double statusProgress, double usage);

        void RequestToRemoveVolume();

        void RequestToFormatVolume();
    }
}
