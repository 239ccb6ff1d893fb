using System;
using DynamicData;

namespace DRAREREX.BusinessLayer.NblServices.Domain.Archive
{
	internal abstract partial class ArchiveBindingImpl
	{
		/// <summary>
		/// Keeps the state the server reports for one storage source in the state cache, for as long as the binding lives.
		/// </summary>
		private void AssignStatePropertyProvider(string accessPoint)
		{
			_cleanup.Add(Root.StateControlStateChangedService.Watch(accessPoint).Subscribe(state => _componentState.AddOrUpdate(state)));
		}
	}
}
