/*
 * Archive data source reported as EmbeddedStorage. Unlike ArchiveImpl, which passes the federal
 * application name parsed from the access point, it hands the archive's full access point to the
 * base.
 */
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
namespace DRAREREX.BusinessLayer.NblServices.Domain.Archive;

internal class EmbeddedStorageImpl : ArchiveDataSourceImpl, IEmbeddedStorage, IArchiveDataSource, IBaseComponent, IActivatedComponent, IFriendlyNamedComponent, INamedComponent
{
	public override ComponentType Type => ComponentType.EmbeddedStorage;

	public EmbeddedStorageImpl(ArchiveBinding binding, IRootContainer root)
		: base(binding.Archive.AccessPoint, binding, root)
	{
	}
}
