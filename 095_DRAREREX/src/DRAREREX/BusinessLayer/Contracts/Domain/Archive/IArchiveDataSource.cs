using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain;
using Norvivio.Bl.Domain;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Archive
{
    /// <summary>
    /// An archive as a place to read recordings from: an archive of the domain or the storage
    /// built into a device.
    /// </summary>
    public interface IArchiveDataSource : IFriendlyNamedComponent, IActivatedComponent
    {
        /// <summary>The archive with the sources bound to it, as the server describes it.</summary>
        ArchiveBinding Binding { get; }

        bool IsEmbedded { get; }

        EStorageType StorageType { get; }

        /// <summary>The media sources recorded into the archive, one entry a source.</summary>
        IEnumerable<string> GetAllChannels();
    }
}
