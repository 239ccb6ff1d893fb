/*
 * Contract that pairs disk information with creating a remote file for archive storage.
 */
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IArchiveStoragePartCreator
    {
        IDiskInformation DiskInformation { get; }
        RemoteFile Create();
    }
}
