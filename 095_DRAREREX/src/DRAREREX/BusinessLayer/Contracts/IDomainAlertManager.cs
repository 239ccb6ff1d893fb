/*
 * Adds or updates alerts keyed by Guid and streams DynamicData change sets filtered by a caller's
 * predicate.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.BusinessLayer.Contracts
{
	public interface IDomainAlertManager : IDisposable
	{
		void AddOrUpdateAlert(IAlert alert);
		IObservable<DynamicData.IChangeSet<IAlert, Guid>> Connect(Func<IAlert, bool> predicate);
	}
}
