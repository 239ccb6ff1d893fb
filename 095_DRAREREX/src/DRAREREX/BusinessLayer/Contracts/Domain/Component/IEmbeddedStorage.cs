using DRAREREX.BusinessLayer.Contracts.Domain.Archive;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Component
{
    /// <summary>
    /// The storage built into a device (e.g. a camera's memory card), read like an archive.
    /// </summary>
    public interface IEmbeddedStorage : IArchiveDataSource
    {
    }
}
