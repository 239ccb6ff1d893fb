namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    using System.Collections.Generic;
    using DRAREREX.BusinessLayer.Contracts.Domain.Archive;

    /// <summary>
    /// What the older archive replica (111's ArchiveReplica) reads of its source: the name the replication bindings
    /// give as their source archive, and the components a binding copies from the source.
    /// </summary>
    public partial interface IReplicationSource
    {
        string Name { get; }

        IEnumerable<garvito.ngp.BusinessLayer.IComponent> GetSourceComponentBy(IArchiveBinding binding);
    }
}
