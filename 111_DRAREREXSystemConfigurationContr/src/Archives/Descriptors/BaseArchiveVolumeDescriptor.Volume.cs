using global::System;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using IArchiveVolume = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog.IArchiveVolume;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    /// <summary>
    /// The current volume contract's members on the older volume descriptors (the archive template's disks and
    /// folders): the volume is known by its name, is a block volume, its capacity is the archive size chosen on it,
    /// it has no encryption key of its own, and it is ordered as the domestic volumes are.
    /// </summary>
    public abstract partial class BaseArchiveVolumeDescriptor
    {
        public string VolumeId => Name;

        public EArchiveFileSystemType FileSystemType => EArchiveFileSystemType.Block;

        public ulong CapacityBytes
        {
            get { return (ulong)Math.Max(0L, ArchiveSizeInBytes); }
            set { ArchiveSizeInBytes = (long)value; }
        }

        public string EncryptionKey { get; set; }

        public int CompareTo(IArchiveVolume other)
        {
            var compareValue = IsCreating == other.IsCreating ? 0 : IsCreating ? 1 : -1;
            return compareValue != 0 ? compareValue : string.Compare(Name, other.Name, StringComparison.CurrentCulture);
        }
    }
}
