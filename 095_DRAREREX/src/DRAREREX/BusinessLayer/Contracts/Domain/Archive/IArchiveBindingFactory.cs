using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Archive
{
    /// <summary>
    /// Makes new bindings to one archive, not yet added to it (IArchive.CreateFactory; older business-layer root).
    /// </summary>
    public interface IArchiveBindingFactory
    {
        /// <summary>A binding that records the camera's channels into the archive.</summary>
        IArchiveBinding CreateStorageArchiveBinding(string cameraName, IEnumerable<string> channels, ArchiveWriteMode writeMode);

        /// <summary>A binding that copies the channels of the source storage into the archive.</summary>
        IArchiveBinding CreateReplicationArchiveBinding(string cameraName, string sourceName, IEnumerable<string> channels, ArchiveWriteMode writeMode);
    }
}
