using System.Drawing;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog.Older
{
    /// <summary>
    /// The older archive volume (the archive template's disks and folders, ICommonArchiveTypeDescriptor's volumes and
    /// their editors): a file or a folder of the host, the kind of storage chosen on it, the archive size taken on it and
    /// its space figures in bytes; it is a volume of the current contract too.
    /// </summary>
    public interface IArchiveVolume : ArchiveConfigurationDialog.IArchiveVolume
    {
        Color ArchiveColor { get; }

        EArchiveType ArchiveType { get; }

        RemoteFile File { get; set; }

        ArchiveFileType FileType { get; set; }

        long ArchiveSizeInBytes { get; set; }

        long FreeSpace { get; }

        long UsedSpace { get; }

        long TotalSpace { get; }
    }
}
