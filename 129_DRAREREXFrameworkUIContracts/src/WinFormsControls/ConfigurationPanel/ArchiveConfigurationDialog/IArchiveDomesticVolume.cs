using System.Collections.Generic;

using System.Threading.Tasks;
using System.Threading;

using DRAREREX.Framework.Utility;

using DRAREREX.BusinessLayer.Contracts.Services;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    /// <summary>
    /// Kind of storage behind a domestic volume; None means no backing has been chosen yet.
    /// </summary>
    public enum ArchiveFileType
    {
        None,
        Partition,  // Disk partition - file system on device
        File,       // File from file system
        Disk = Partition, // The archive tab's name for a partition (111 AttentionMessageBuilder)
        SoftwareFile = File, // and for a file volume, and none (111 ArchiveFileValidator, ArchiveFileTypeConverter)
        Unknown = None,
        RawFile = 3, // older contract's name, for its callers (053 UnusedArchiveDomesticVolumeEditor)
        ParameterFile = 4, // older contract's name, for its callers (053 UnusedArchiveDomesticVolumeEditor)
        RootFolder = 5, // older contract's name, for its callers (111 UsedArchiveDomesticVolumeDescriptor): a volume that is a whole disk storage
        // older contract's names, for their callers (111 ArchiveVolumeTypeDescriptor, ArchiveTemplateConfigurableObject: a
        // template's volume left to choose, a plain file, a raw device)
        Auto = None,
        PlainDir = None,
        Plain = File,
        Device = Partition,
        Drive = Partition, // and for a whole drive (053 ArchiveVolumeEditor)
    }
    /// <summary>
    /// Archive volume on local or node storage, with its space figures reported in bytes as
    /// unsigned 64-bit values.
    /// </summary>
    public interface IArchiveDomesticVolume : IArchiveVolume
    {
        Norvivio.Bl.Config.FileInfo RootFolder { get; }

        Norvivio.Bl.Config.SpaceInfo DiskSpaceInfo { get; }

        ulong FreeSpace { get; }

        ulong UsedSpace { get; }

        ulong TotalSpace { get; }

        ArchiveFileType FileType { get; set; }

        Norvivio.Bl.Config.FileInfo File { get; set; }

        INodeRemoteFileSystem FileSystem { get; }

        bool IsSmbShare { get; }

        bool IsVolumeSizeEditorEnabled { get; }

        /// <summary>
        /// Pairs of messages for the editor; an empty sequence means nothing to report.
        /// </summary>
        IEnumerable<Pair<string, string>> ValidationSummary { get; }

        /// <summary>
        /// Refreshes the space figures; the token lets a closing dialog abandon the query.
        /// </summary>
        Task UpdateVolumeSpaceInfoAsync(CancellationToken token);
    }
}
