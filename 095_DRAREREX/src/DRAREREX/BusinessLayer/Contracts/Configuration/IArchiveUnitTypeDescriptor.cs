/*
 * Describes an archive unit. Its node, color and file system type are read-only, while its
 * readiness, failover state and byte counts are settable.
 */
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System.Drawing;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IArchiveUnitTypeDescriptor: IUnitTypeDescriptor
    {
        INodeUnitTypeDescriptor Node { get; }
        Color Color { get; }
        EArchiveFileSystemType FileSystemType { get; }

        bool IsReady { get; set; }
        bool IsFailoverMode { get; set; }
        ulong CapacityBytes { get; set; }
        ulong UsedBytes { get; set; }
        ulong UsedBytesProtected { get; set; }
        bool EraseVolumeData { get; set; }

        /// <summary>
        /// Two separate tests against a camera: whether the archive is bound to it, or whether it
        /// is that camera's replica.
        /// </summary>
        bool IsBoundTo(IVideoSourceUnitTypeDescriptor camera);
        bool IsReplicaFor(IVideoSourceUnitTypeDescriptor camera);
    }
}
