/*
 * Disposable source of component identities keyed by string, streamed as DynamicData change sets
 * driven by a filter-text stream; InProgress reports running work.
 */
namespace DRAREREX.System.Map.Contracts
{
	using global::System;
	using global::System.Reactive;
	using BusinessLayer.Contracts.Domain.Component;
	using DynamicData;

	public interface IClusterMarkerComponentDataSource : IDisposable
	{
		IObservable<IChangeSet<IComponentIdentity, string>> Connect(
			IObservable<string> filterChanged,
			IObservable<Unit> reapplyFilter = null);

		IObservable<bool> InProgress { get; }
	}
}
