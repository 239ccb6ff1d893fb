/*
 * Abstract base for archive-backed components. It keeps the ArchiveBinding and reads enabled
 * state, storage type and the embedded flag through it on each access, so a replaced
 * Binding.Archive shows up at once. The base component gets the binding-derived identity, and the
 * archive's activation flag only at construction.
 */
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
namespace DRAREREX.BusinessLayer.NblServices.Domain.Archive;

internal abstract class ArchiveDataSourceImpl : BaseComponent, IArchiveDataSource, Contracts.IBaseComponent, Contracts.Domain.IActivatedComponent, Contracts.Domain.IFriendlyNamedComponent, Contracts.Domain.INamedComponent
{
	public event global::System.EventHandler DisplayNameChanged;

	private readonly ArchiveBinding _binding;

	public ArchiveBinding Binding => _binding;

	public override bool Enabled => _binding.Archive.Enabled;

	public bool IsEmbedded => _binding.Archive.StorageType == EStorageType.StEmbedded;

	public EStorageType StorageType => _binding.Archive.StorageType;

	protected ArchiveDataSourceImpl(string accessPoint, ArchiveBinding binding, IRootContainer root)
		: base(accessPoint, root, binding.Archive.IsActivated, new ComponentIdentity(binding))
	{
		_binding = binding;
	}

	public IEnumerable<string> GetAllChannels()
	{
		// Lazily projects each storage source to its MediaSource; duplicates are kept and nothing
		// is cached.
		return _binding.Sources.Select((StorageSource s) => s.MediaSource);
	}
}
