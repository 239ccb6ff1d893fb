using System;

namespace DRAREREX.BusinessLayer.NblServices.Domain.Archive
{
	internal abstract partial class ArchiveBindingImpl
	{
		/// <summary>The server's binding lists its sources; which sources it records changes on the server.</summary>
		public void AddChannel(string channel) => throw new NotSupportedException();

		public void RemoveChannel(string channel) => throw new NotSupportedException();
	}
}
