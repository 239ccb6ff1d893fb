namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    using global::System;
    using global::System.Collections.Generic;

    using DRAREREX.BusinessLayer.Contracts.Configuration;
    using DRAREREX.BusinessLayer.Contracts.Domain.Archive;

    /// <summary>
    /// The archive as the older replica (ArchiveReplica) reads a replication source: its name is its access point, as
    /// replication bindings name their source archive. The descriptor holds configuration units, not the older business
    /// layer's components, so it can't give those a binding copies.
    /// </summary>
    public sealed partial class ArchiveTypeDescriptor
    {
        string IReplicationSource.Name => this.AccessPoint;

        IEnumerable<garvito.ngp.BusinessLayer.IComponent> IReplicationSource.GetSourceComponentBy(IArchiveBinding binding) =>
            throw new NotSupportedException();
    }
}
