/*
 * Specializes the archive action adapter for replication, and exposes the replication request as
 * its action request.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Video.Contracts.Export
{
    public interface IReplicationProcessAdapter : IArchiveActionProcessAdapter
    {
        IReplicationRequest ActionRequest { get; }
    }
}
