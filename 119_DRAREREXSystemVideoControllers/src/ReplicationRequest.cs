/*
 * Holds a replication archive binding and a time range as a replication request. The constructor
 * stores both values unchecked, including nulls.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers
{
    public class ReplicationRequest : IReplicationRequest
    {
        public IReplicationArchiveBinding Archive { get; }
        public TimeRange TimeRange { get; }
        
        public ReplicationRequest(IReplicationArchiveBinding archive, TimeRange timeRange)
        {
            Archive = archive;
            TimeRange = timeRange;
        }
    }
}
