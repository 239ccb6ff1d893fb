/*
 * Time range dialog for replication: SetArchives supplies replica bindings, each paired with its
 * camera, and Replicas returns the bindings as a sequence.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog
{
    public interface IReplicateDialog : ITimeRangeDialog
    {
        IEnumerable<IReplicationArchiveBinding> Replicas { get; }

        void SetArchives(IReadOnlyCollection<(IReplicationArchiveBinding Replica, ICameraAdapter Camera)> replicas);
    }
}
