using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    /// <summary>
    /// The storage as the older replica (111's ArchiveReplica) reads a replication source: its name is its access
    /// point, as replication bindings name their source archive. The descriptor holds configuration units, not the
    /// older business layer's components, so it can't give those a binding copies.
    /// </summary>
    public partial class EmbeddedStorageUnitTypeDescriptor
    {
        string IReplicationSource.Name => AccessPoint;

        IEnumerable<garvito.ngp.BusinessLayer.IComponent> IReplicationSource.GetSourceComponentBy(IArchiveBinding binding) =>
            throw new NotSupportedException();
    }
}
