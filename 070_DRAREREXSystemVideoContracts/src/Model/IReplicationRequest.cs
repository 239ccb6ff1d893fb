/*
 * Describes a replication job as an archive action request: the archive binding and the time
 * range.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model
{
    public interface IReplicationRequest : IArchiveActionRequest
    {
        IReplicationArchiveBinding Archive { get; }
        TimeRange TimeRange { get; }
    }
}
