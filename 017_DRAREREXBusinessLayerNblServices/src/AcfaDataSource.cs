/*
 * Keeps a local cache of ACFA component adapters, keyed by name, in step with the domain
 * collection, node removals and removal notifications, and exposes filtered change streams over
 * that cache. The constructor starts populateSourceCache, whose three subscriptions turn upstream
 * changes into add, update and remove edits on _sourceCache. Connect builds a new predicate each
 * time the filter text emits. The predicate combines the scope walk in checkParent, the type and
 * internal-type criteria, exclusion of the current access point and a text match on
 * DisplayIdWithName. The IBaseComponent overload wraps the typed one so this source fits the
 * common component data-source contract.
 */
using Norvivio.Bl.Events;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace DRAREREX.BusinessLayer.NblServices
{
	public class AcfaDataSource : BaseComponentDataSource, IAcfaDataSource
	{
		/// <summary>
		/// Criteria are fixed at construction. The string arrays are tested with Any(), so an empty
		/// array switches that criterion off.
		/// </summary>
		public class FilterParameters
		{
			public string CurrentAccessPoint { get; set; }
			public string ScopeInternalType { get; set; }
			public string[] CriteriaTypes { get; set; }
			public string[] CriteriaInternalTypes { get; set; }
		}

		/// <summary>
		/// The logger is evaluated on each access, with this instance as its context.
		/// </summary>
		private ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);
		private readonly SourceCache<IAcfaComponentAdapter, string> _sourceCache;
		private readonly FilterParameters _filterParams;

		public AcfaDataSource(IRootContainer root, FilterParameters filterParams, bool stripped = true) : base(root, stripped)
		{
			_filterParams = filterParams;

			_sourceCache = new SourceCache<IAcfaComponentAdapter, string>(x => x.Name);
			// Both the population subscriptions and the cache are registered with the base
			// Cleanup, so they are released together with the data source.
			Cleanup.Add(populateSourceCache());
			Cleanup.Add(_sourceCache);
		}

		public override IObservable<IChangeSet<IBaseComponent, string>>
			Connect(IObservable<string> filterChanged, IObservable<Unit> nextPageRequired = null,
				Func<IBaseComponent, bool> predicate = null, IObservable<Unit> reapplyFilter = null)
		{
			// Delegate contravariance lets the IBaseComponent predicate be passed as an adapter
			// predicate; each resulting item is then cast back to IBaseComponent.
			return Connect(filterChanged, nextPageRequired, (Func<IAcfaComponentAdapter, bool>)predicate, reapplyFilter)
				.Transform(x => (IBaseComponent)x);
		}

		public IObservable<IChangeSet<IAcfaComponentAdapter, string>>
			Connect(IObservable<string> filterChanged, IObservable<Unit> nextPageRequired = null,
				Func<IAcfaComponentAdapter, bool> predicate = null, IObservable<Unit> reapplyFilter = null)
		{
			return Observable.Create<IChangeSet<IAcfaComponentAdapter, string>>(observer =>
			{
				// Each emitted filter text yields a fresh predicate, and Filter re-evaluates the
				// cached items against it.
				var filterDelegate = filterChanged.Select(filterText => new Func<IAcfaComponentAdapter, bool>(x =>
				{
					if (!checkParent(x.Identity.Name, _filterParams.CurrentAccessPoint, _filterParams.ScopeInternalType))
					{
						return false;
					}

					if (_filterParams.CriteriaTypes.Any() && !x.Component.ObjectType.Name.In(_filterParams.CriteriaTypes))
					{
						return false;
					}

					if (_filterParams.CriteriaInternalTypes.Any() && !x.Component.InternalType.Name.In(_filterParams.CriteriaInternalTypes))
					{
						return false;
					}

					if (!_filterParams.CurrentAccessPoint.IsNullOrEmpty() && x.Identity.Name == _filterParams.CurrentAccessPoint)
					{
						return false;
					}

					if (!filterText.IsNullOrEmpty() && !x.Identity.DisplayIdWithName.Contains(filterText))
					{
						return false;
					}

					return predicate == null || predicate(x);
				}));

				var current = new SerialDisposable();

				var filtered = _sourceCache
					.Connect()
					.Filter(filterDelegate, reapplyFilter ?? Observable.Never(Unit.Default))
					.SubscribeSafe(observer);

				return new CompositeDisposable(filtered, current);
			});
		}

		/// <summary>
		/// Finds the nearest ancestor of currentItem whose DeviceType.Name equals parentType, then
		/// tests whether checkedItem has that ancestor. For example, if D1 has parent R1, R1 has
		/// parent F1 of the scope type, and D2 has parent R2 whose parent is F1, then D2 passes.
		/// </summary>
		private bool checkParent(string checkedItem, string currentItem, string parentType)
		{
			if (parentType.IsNullOrEmpty())
			{
				return true;
			}

			var parentName = _sourceCache.Items.FirstOrDefault(x => x.Identity.Name == currentItem)?.ParentName;

			while (true)
			{
				// When the chain ends without a matching ancestor, no scope applies and the item
				// passes. The same happens when the current item is unknown or has no parent.
				if (string.IsNullOrEmpty(parentName))
				{
					return true;
				}

				var parent = _sourceCache.Items.FirstOrDefault(x => x.Identity.Name == parentName);
				if (parent == null)
				{
					Log.Warn("Could not find parent ACFA object with AccessPoint: " + parentName);
					return false;
				}

				if (parent.DeviceType.Name == parentType)
				{
					break;
				}

				parentName = parent.ParentName;
			}

			// Only the checked item's ancestors are compared, never the item itself, so an item
			// without a parent falls outside the scope.
			var checkedParentName = _sourceCache.Items.FirstOrDefault(x => x.Identity.Name == checkedItem)?.ParentName;

			while (true)
			{
				if (string.IsNullOrEmpty(checkedParentName))
				{
					return false;
				}

				if (checkedParentName == parentName)
				{
					return true;
				}

				var checkedParent = _sourceCache.Items.FirstOrDefault(x => x.Identity.Name == checkedParentName);
				if (checkedParent == null)
				{
					Log.Warn("Could not find checked ACFA object with AccessPoint: " + checkedParentName);
					return false;
				}

				checkedParentName = checkedParent.ParentName;
			}
		}

		private IDisposable populateSourceCache()
		{
			var ownUpdating = DomainComponentCollections.AcfaComponents
				.Connect(null, true)
				.Subscribe(changes =>
				{
					// A whole change set is applied in one Edit, so subscribers get one combined
					// change set rather than one per item.
					_sourceCache.Edit(updater =>
					{
						changes.ForEach(change =>
						{
							// Change reasons other than Add, Update and Remove, such as Refresh,
							// are ignored.
							switch (change.Reason)
							{
								case ChangeReason.Add:
								case ChangeReason.Update:
									addOrUpdateDevice(updater, change.Current);
									break;
								case ChangeReason.Remove:
									updater.RemoveKey(change.Key);
									break;
							}
						});
					});
				});

			var acfaNotifs = Root.NotificationService.AcfaComponentChanged.Connect(null, false).Subscribe(changed =>
			{
				if (changed.Action == AcfaComponentChangedEvent.Types.ChangeAction.Remove)
				{
					_sourceCache.RemoveKey(changed.Id);
				}
			});

			var nodesChanges = DomainComponentCollections.Nodes.Connect(null, true)
				.OnItemRemoved(node =>
				{
					// ToList collects the keys before RemoveKeys edits the cache that is being
					// enumerated.
					_sourceCache.RemoveKeys(_sourceCache.Items.Where(item => item.NodeName == node.Name).Select(item => item.Identity.Name).ToList());
				})
				.Subscribe();

			return new CompositeDisposable(ownUpdating, acfaNotifs, nodesChanges);
		}

		/// <summary>
		/// Writes only when the key is missing or the stored adapter is not Equal to the incoming
		/// one, so unchanged devices raise no Update downstream.
		/// </summary>
		private static void addOrUpdateDevice(ISourceUpdater<IAcfaComponentAdapter, string> updater, IAcfaComponentAdapter device)
		{
			var devOpt = updater.Lookup(device.Name);
			if (!devOpt.HasValue || !devOpt.Value.Equals(device))
			{
				updater.AddOrUpdate(device);
			}
		}
	}
}
