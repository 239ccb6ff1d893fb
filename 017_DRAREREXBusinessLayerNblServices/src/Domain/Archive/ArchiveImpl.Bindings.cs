using System;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;

namespace DRAREREX.BusinessLayer.NblServices.Domain.Archive;

internal partial class ArchiveImpl
{
	/// <summary>The server binds cameras to archives through its configuration, not through the archive.</summary>
	public IArchiveBindingFactory CreateFactory() => throw new NotSupportedException();

	public void AddBinding(IArchiveBinding binding, bool replication) => throw new NotSupportedException();
}
