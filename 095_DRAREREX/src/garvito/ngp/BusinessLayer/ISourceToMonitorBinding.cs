using System;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The binding of a media source group to one viewport of a monitor: it takes the port params
    /// for the viewport and the archive to play from; disposing it leaves the group.
    /// </summary>
    public interface ISourceToMonitorBinding : IDisposable
    {
        void SetPortParams(object portParams);

        void SelectArchive(IArchiveDataSource archive);
    }
}
