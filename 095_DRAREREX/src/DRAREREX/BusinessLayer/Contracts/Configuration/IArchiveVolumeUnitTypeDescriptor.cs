using Norvivio.Bl.Archive;
using Norvivio.Bl.Config;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Archive volume with its capacity, state and backing file; UsedBytes is read-only here,
    /// unlike on the archive.
    /// </summary>
    public interface IArchiveVolumeUnitTypeDescriptor: IUnitTypeDescriptor
    {
        ArchiveVolumeSchema Schema { get; }
        string VolumeId { get; }
        ulong CapacityBytes { get; set; }
        ulong UsedBytes { get; }
        ulong UsedBytesProtected { get; set; }
        FileInfo File { get; }
        VolumeState State { get; set; }
        bool IsReady { get; }

        /// <summary>
        /// Refreshes File asynchronously.
        /// </summary>
        Task UpdateVolumeFileAsync();

        /// <summary>
        /// Emits IsRemoving's new value each time it changes (the volume descriptors of 111 pass it on).
        /// </summary>
        global::System.IObservable<bool> Removing { get; }
    }
}
