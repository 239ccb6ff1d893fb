using System;

namespace DRAREREX.BusinessLayer.NblServices.Domain.Archive;

internal partial class ArchiveImpl
{
	/// <summary>The server's archive keeps no changes made in the client: there is nothing to save.</summary>
	public bool IsModified => false;

	public void Save() => throw new NotSupportedException();
}
