using DRAREREX.BusinessLayer.Contracts.Domain.Archive;

namespace garvito.ngp.BusinessLayer
{
    public partial interface IArchive
    {
        /// <summary>Creates the factory of new bindings to the archive (older business-layer root).</summary>
        IArchiveBindingFactory CreateFactory();

        /// <summary>Adds a binding the factory created; replication tells a replica of another storage.</summary>
        void AddBinding(IArchiveBinding binding, bool replication);
    }
}
