/*
 * Keeps a cache of common devices keyed by name and serves filtered, paged views of it. The cache
 * is fed from two directions: the live domain collections and notification service through
 * populateSourceCache, and server searches driven by each new filter text in Connect, whose pages
 * are merged through addOrUpdateCamera. Subscribers see the cache filtered by the current text and
 * an optional predicate. Devices loaded by earlier searches therefore stay visible as long as they
 * still match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using DynamicData;

namespace DRAREREX.BusinessLayer.NblServices
{
	public class CommonDeviceDataSource : BaseComponentDataSource, ICommonDeviceDataSource
	{
		private readonly SourceCache<ICommonDevice, string> _sourceCache;
		private readonly CancellationDisposable _cancellationToken = new CancellationDisposable();
		private readonly CommonDeviceDataSourceFilterParams _filterParams;

		public CommonDeviceDataSource(IRootContainer root, CommonDeviceDataSourceFilterParams filterParams, bool stripped = true) : base(root, stripped)
		{
			_filterParams = filterParams;
			// Devices are keyed by Name; populateSourceCache, called next, writes into this cache,
			// so it must be created first.
			_sourceCache = new SourceCache<ICommonDevice, string>(x => x.Name);
			Cleanup.Add(populateSourceCache());
			Cleanup.Add(_sourceCache);
			Cleanup.Add(_cancellationToken);
		}

		public override IObservable<IChangeSet<IBaseComponent, string>> Connect(IObservable<string> filterChanged, IObservable<Unit> nextPageRequired = null,
			Func<IBaseComponent, bool> predicate = null, IObservable<Unit> reapplyFilter = null)
		{
			// Forwards to the device-typed overload and casts each device to IBaseComponent for
			// callers of the general interface.
			return Connect(filterChanged, nextPageRequired, predicate, reapplyFilter).Transform(camera => (IBaseComponent)camera);
		}

		public IObservable<IChangeSet<ICommonDevice, string>> Connect(IObservable<string> filterChanged,
			IObservable<Unit> nextPageRequired = null,
			Func<ICommonDevice, bool> predicate = null, IObservable<Unit> reapplyFilter = null)
		{
			return Observable.Create((IObserver<IChangeSet<ICommonDevice, string>> observer) =>
			{
				// Matches a device when the text is null or empty or appears in its
				// DisplayIdWithName, and the optional predicate also passes.
				var filterer = filterChanged.Select(filterText => new Func<ICommonDevice, bool>(
					camera => (filterText.IsNullOrEmpty() || camera.Identity.DisplayIdWithName.Contains(filterText))
					          && (predicate == null || predicate(camera))));
				SerialDisposable iteratorCleanup = new SerialDisposable();
				var filterChangedSub = filterChanged.Subscribe(filterText =>
				{
					// Disposes the previous search's iterator and paging subscription before a new
					// search starts, so pages for an old filter text stop arriving.
					iteratorCleanup.Disposable = null;
					var iterator = new Iterator<ICommonDevice>(ProgressTracker,
						DomainComponentCollections.SearchCommonDevicesForHostAsync(_filterParams.NodeName, _cancellationToken.Token, Stripped, filterText,
							_filterParams.PageSize).GetAsyncEnumerator());
					var nextPageSubs = Disposable.Empty;
					if (nextPageRequired != null)
					{
						// StartWith fetches the first page at once; Concat runs one fetch at a
						// time, so each later signal moves the iterator only after the previous
						// page has been merged.
						nextPageSubs = nextPageRequired.StartWith(Unit.Default).Select(a => Observable.FromAsync(async token =>
						{
							if (await iterator.MoveNext(token).ConfigureAwait(false))
							{
								updateSourceCache(iterator.Current);
							}
						})).Concat().Subscribe();
					}
					else
					{
						// Without a paging signal, all pages are read and merged one after
						// another.
						iterator.ForEachAsync(updateSourceCache);
					}

					iteratorCleanup.Disposable = new CompositeDisposable(iterator, nextPageSubs);
				});
				// The optional reapplyFilter reruns the current predicate over the cache; without
				// it, Never keeps the predicate fixed until the text changes.
				var cacheSub = _sourceCache.Connect().Filter(filterer, reapplyFilter ?? Observable.Never<Unit>()).SubscribeSafe(observer);
				return new CompositeDisposable(filterChangedSub, cacheSub, iteratorCleanup);
			});
		}

		/// <summary>
		/// Merges one search page in a single edit, so subscribers get one change set per page.
		/// </summary>
		private void updateSourceCache(IList<ICommonDevice> items)
		{
			_sourceCache.Edit(updater =>
			{
				items.ForEach(item =>
				{
					addOrUpdateCamera(updater, item);
				});
			});
		}

		private IDisposable populateSourceCache()
		{
			var commonDeviceSub = DomainComponentCollections.CommonDevices.Connect().Subscribe(changes =>
			{
				_sourceCache.Edit(updater => changes.ForEach(change =>
				{
					switch (change.Reason)
					{
						case ChangeReason.Add:
						case ChangeReason.Update:
							addOrUpdateCamera(updater, change.Current.CommonDevice);
							break;
						case ChangeReason.Remove:
							updater.RemoveKey(change.Key);
							break;
					}
				}));
			});

			// Only delete notifications are handled here; additions and updates arrive through the
			// domain collection.
			var commonDeviceChangedSub = Root.NotificationService.CommonDeviceChanged.Connect()
				.Subscribe(commonDeviceChangedEvent =>
				{
					if (commonDeviceChangedEvent.Action ==
					    Norvivio.Bl.Events.CommonDeviceChangedEvent.Types.ChangeAction.Delete)
					{
						_sourceCache.RemoveKey(commonDeviceChangedEvent.Id);
					}
				});

			var hostChangedSub = DomainComponentCollections.Nodes
				.Connect()
				.OnItemRemoved(node => { _sourceCache.RemoveKeys(_sourceCache.Items.Where(item => item.NodeName == node.Name).Select(item => item.Identity.Name).ToList()); }, true)
				.Subscribe();
			return new CompositeDisposable(commonDeviceSub, commonDeviceChangedSub, hostChangedSub);
		}

		/// <summary>
		/// Writes only when the name is new or the stored device is not Equal to the incoming one,
		/// so repeated pages or notifications carrying identical devices raise no update.
		/// </summary>
		private static void addOrUpdateCamera(ISourceUpdater<ICommonDevice, string> updater, ICommonDevice camera)
		{
			var old = updater.Lookup(camera.Name);
			if (!old.HasValue || !old.Value.Equals(camera))
			{
				updater.AddOrUpdate(camera);
			}
		}
	}
}
