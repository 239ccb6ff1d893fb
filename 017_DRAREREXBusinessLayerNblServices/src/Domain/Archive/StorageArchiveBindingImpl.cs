/*
 * Storage-side archive binding that ArchiveImpl creates for live sources. It adds no members, so
 * all its behaviour is ArchiveBindingImpl's.
 */
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using garvito.ngp.BusinessLayer;
namespace DRAREREX.BusinessLayer.NblServices.Domain.Archive;

internal class StorageArchiveBindingImpl : ArchiveBindingImpl, IStorageArchiveBinding, IArchiveBinding
{
	public StorageArchiveBindingImpl(IArchive parent, ArchiveBinding binding, IRootContainer root)
		: base(parent, binding, root)
	{
	}
}
