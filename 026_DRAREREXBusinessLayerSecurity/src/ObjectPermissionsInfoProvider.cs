/*
 * Maintains a live cache of permissions for each security role over secured entities (units,
 * videowalls, folder groups and macros) and streams it to subscribers as DynamicData change sets.
 * One shared entity set, keyed by access point, is filled from configuration, the folder tree and
 * the macro list. A single subscription forwards additions and removals from that set to every
 * role's EntityPermissionsCache. Each role cache batches incoming entities and queues paged gRPC
 * permission loads on a merged stream that runs at most five loads at once. It then overlays
 * initial template permissions, or default permissions, before upserting. InProgress reports true
 * while any load runs, and ApplyChanges and ApplyInitialPermissions adjust cached results from
 * pushed updates.
 */
using Norvivio.Bl.Logic;

namespace DRAREREX.BusinessLayer.Security
{
	using Norvivio.Bl.Events;
	using DRAREREX.BusinessLayer.Contracts;
	using DRAREREX.BusinessLayer.Contracts.Configuration;
	using DRAREREX.BusinessLayer.Contracts.Configurator;
	using DRAREREX.BusinessLayer.Contracts.Domain;
	using DRAREREX.BusinessLayer.Contracts.Domain.Component;
	using garvito.ngp.BusinessLayer;
	using DRAREREX.BusinessLayer.Contracts.Folder;
	using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
	using DRAREREX.BusinessLayer.Contracts.Security;
	using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
	using DRAREREX.BusinessLayer.NblServices.Iterators;
	using DRAREREX.Framework.BaseUtils;
	using DRAREREX.Framework.Utility;
	using DRAREREX.Framework.Utility.Iterator;
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reactive;
	using System.Reactive.Concurrency;
	using System.Reactive.Disposables;
	using System.Reactive.Linq;
	using System.Reactive.Subjects;
	using System.Reactive.Threading.Tasks;
	using Norvivio.Bl.Security;
	using DynamicData;
	using DynamicData.Kernel;
	using Google.Protobuf;
	using Google.Protobuf.Collections;
	using System.Threading;
	using System.Threading.Tasks;

	public class ObjectPermissionsInfoProvider : BaseEntityPermissionsProvider, IEntityPermissionsProvider, IDisposable
	{
		/// <summary>
		/// Upper bound on queued permission-load observables that the merged stream built in the
		/// constructor runs at once; further loads wait for a free slot.
		/// </summary>
		private const int MAX_CONCURRENT_GRPC = 5;
		/// <summary>
		/// Window passed to BufferAsync when collecting entity lists for one role before their
		/// permissions are loaded together.
		/// </summary>
		private const int BUFFER_ASYNC_MS = 500;
		/// <summary>
		/// Quiet period after item status notifications before macros are reloaded, so a burst of
		/// notifications inside this gap leads to one reload.
		/// </summary>
		private const int MACRO_THROTTLE_MS = 250;
		private const int MACRO_PAGE_SIZE = 100;
		/// <summary>
		/// Page size used by all three permission list requests.
		/// </summary>
		private const int PERMISSIONS_PAGE_SIZE = 1000;
		/// <summary>
		/// Fixed delay returned to RetryWithBackOff after a buffered permission load fails.
		/// </summary>
		private const int RETRY_DELAY_MS = 1000;

		readonly IRootContainer _root;
		private readonly CompositeDisposable _cleanup = new CompositeDisposable();
		/// <summary>
		/// Entity set shared by all roles and keyed by AccessPoint; written by the unit, group and
		/// macro populators and by populateEntities.
		/// </summary>
		private readonly SourceCache<ISecuredEntity, string> _entities;
		/// <summary>
		/// One permission cache per role uid, created on first use through GetOrAdd and removed
		/// from here when that cache is disposed.
		/// </summary>
		private readonly ConcurrentDictionary<string, EntityPermissionsCache> _entityPermissions = new ConcurrentDictionary<string, EntityPermissionsCache>();
		private readonly Subject<bool> _inProgress = new Subject<bool>();
		/// <summary>
		/// Each queued permission load is a cold observable; the merged subscription made in the
		/// constructor is what actually starts it.
		/// </summary>
		private readonly Subject<IObservable<Unit>> _loadSubject = new Subject<IObservable<Unit>>();
		/// <summary>
		/// Maps a role uid to template permissions by access point, ignoring case. These override
		/// server results until ApplyChanges drops the role's entry.
		/// </summary>
		private readonly ConcurrentDictionary<string, IReadOnlyDictionary<string, IEntityPermission>> _initialPermission = new ConcurrentDictionary<string, IReadOnlyDictionary<string, IEntityPermission>>();
		/// <summary>
		/// Count of running load groups, changed only through Interlocked in startProgress and
		/// stopProgress.
		/// </summary>
		private int _inProgressCounter;
		/// <summary>
		/// Shared handle over the three entity populators, so concurrent Connect calls reuse one
		/// population run.
		/// </summary>
		private RefCountDisposable _populateEntitiesCache;
		/// <summary>
		/// Created at most once, under _singleSubscriptionLock, by
		/// ensureSingleEntitiesSubscription.
		/// </summary>
		private IDisposable _singleEntitiesSubscription;
		private readonly object _singleSubscriptionLock = new object();

		public ObjectPermissionsInfoProvider(IRootContainer root)
		{
			_root = root;

			// This key selector must match the access point keys that RemoveKeys and the updater
			// calls use elsewhere.
			_entities = new SourceCache<ISecuredEntity, string>(o => o.AccessPoint);

			_cleanup.Add(_inProgress);

			// Merge with a limit subscribes to at most MAX_CONCURRENT_GRPC queued loads at a time
			// and starts the next as one completes; the subscription lives until Dispose.
			_cleanup.Add(_loadSubject.Merge(MAX_CONCURRENT_GRPC).Subscribe());
		}

		/// <inheritdoc />
		public IObservable<bool> InProgress => _inProgress;

		/// <inheritdoc />
		public IObservable<IChangeSet<IEntityPermission, ISecuredEntity>> Connect(
			IRole role,
			Func<ISecuredEntity, bool> predicate = null)
		{
			// Deferred: nothing is populated or loaded until someone subscribes. Population starts
			// first, so the role cache, when created, seeds from entities already present and
			// receives later ones through the shared entity subscription.
			return Observable.Create<IChangeSet<IEntityPermission, ISecuredEntity>>(observer =>
			{
				var populateSubscription = populateEntitiesCache();

				var permissionsSubscription = createEntitiesPermissionsObservable(role.Uid, predicate);


				// Disposing releases this subscriber's hold on both entity population and the role
				// cache.
				return new CompositeDisposable(populateSubscription, permissionsSubscription.Subscribe(observer));
			});
		}

		/// <inheritdoc />
		public IObservable<bool> HasCurrentUserAccessToVideoWallDesktop()
		{
			// Only an exact FullAccess value counts, because the test below uses equality; any
			// other combination of flags does not match.
			const VideowallAccess accessMask = VideowallAccess.FullAccess;

			// Unrestricted roles grant access without loading any permission.
			if (CurrentUser.Roles.Any(r => r.IsUnrestricted))
			{
				return Observable.Return(true);
			}

			return Observable.Create<bool>(observer =>
			{
				var subscription = new CompositeDisposable();

				// Adds one videowall entity per node from the node collection to the shared entity
				// set. Both createVideowallEntity overloads build the key from DisplayId with the
				// same helper, so equal DisplayIds share one entry.
				subscription.Add(_root.DomainComponentCollections.Nodes
					.Connect(null, true)
					.Transform(createVideowallEntity)
					.ObserveOn(Scheduler.Default)
					.Subscribe(populateEntities));

				// Holds the latest result for each role; the value emitted is the OR over all
				// roles seen so far. Example: role A reports false and role B true, so true is
				// emitted; if B later turns false, false is emitted.
				var roleHasAccess = new ConcurrentDictionary<string, bool>();

				foreach (var role in CurrentUser.Roles)
				{
					// Effective access is the inherited value when present, otherwise the entity's
					// own access.
					subscription.Add(createEntitiesPermissionsObservable(role.Uid, entity => entity.Type == DeviceType.Videowall)
						.QueryWhenChanged(query => query.Items.Select(item => (VideowallAccess)(item.InheritedAccess ?? item.Access).AccessValue)
							.Any(access => access == accessMask))
						.DistinctUntilChanged()
						.Subscribe(value =>
						{
							roleHasAccess[role.Uid] = value;
							observer.OnNext(roleHasAccess.Values.Any(v => v));
						}));
				}

				return subscription;
			}).DistinctUntilChanged();
		}

		/// <summary>
		/// Mirrors a change set onto the shared entity set inside one Edit, so subscribers see a
		/// single combined change set; reasons other than the four handled are ignored.
		/// </summary>
		private void populateEntities(IChangeSet<ISecuredEntity, string> changes)
		{
			_entities.Edit(updater =>
			{
				foreach (var change in changes)
				{
					switch (change.Reason)
					{
						case ChangeReason.Add:
						case ChangeReason.Update:
							updater.AddOrUpdate(change.Current, change.Current.AccessPoint);
							break;
						case ChangeReason.Remove:
							updater.Remove(change.Current.AccessPoint);
							break;
						case ChangeReason.Refresh:
							updater.Refresh(change.Current.AccessPoint);
							break;
					}
				}
			});
		}

		/// <summary>
		/// Replaces the role's template map rather than merging into it. Permissions are grouped by
		/// access point ignoring case, and the first of each group is kept.
		/// </summary>
		public override void ApplyInitialPermissions(IRole role, IReadOnlyCollection<IEntityPermission> permissions)
		{
			if (role is null || permissions is null || permissions.Count == 0)
			{
				return;
			}

			var byEntity = permissions
				.GroupBy(p => p.Entity.AccessPoint, StringComparer.OrdinalIgnoreCase)
				.ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);

			_initialPermission[role.Uid] = byEntity;
		}

		/// <summary>
		/// Works in two passes. Roles with explicit lists lose their templates and have the list
		/// upserted straight into their cache. Roles named only in globalPermissions lose their
		/// templates and get a full reload. A role with no cache yet only loses its templates.
		/// </summary>
		public void ApplyChanges(ConcurrentDictionary<string, IReadOnlyCollection<IEntityPermission>> permissions, MapField<string, GlobalPermissions> globalPermissions)
		{
			foreach (var rolePermission in permissions)
			{
				_initialPermission.TryRemove(rolePermission.Key, out _);
				if (_entityPermissions.TryGetValue(rolePermission.Key, out var cache))
				{
					cache.ProcessPermissionUpdates(rolePermission.Value);
				}
			}

			// Example: permissions holds role A while globalPermissions holds A and B, so only B
			// reaches this loop and gets a full reload.
			foreach (var key in globalPermissions.Keys.Except(permissions.Keys).ToList())
			{
				_initialPermission.TryRemove(key, out _);
				if (_entityPermissions.TryGetValue(key, out var cache))
				{
					cache.ProcessPermissionUpdates();
				}
			}
		}
		#region Security

		#region Entities cache

		/// <summary>
		/// Permission store for one role: it receives entity lists, loads their permissions into
		/// _cache, and serves filtered change sets. Run must be called before OnEntitiesChanged or
		/// ProcessPermissionUpdates, because Run creates the subjects that they push into.
		/// </summary>
		class EntityPermissionsCache : IDisposable
		{
			CompositeDisposable _cleanup;
			public EntityPermissionsCache(string role, ObjectPermissionsInfoProvider provider)
			{
				_role = role;
				_provider = provider;
				// Keyed by the entity object itself, so ISecuredEntity equality decides which
				// permission a new one replaces.
				_cache = new SourceCache<IEntityPermission, ISecuredEntity>(p => p.Entity);
			}
			SourceCache<IEntityPermission, ISecuredEntity> _cache;
			readonly ObjectPermissionsInfoProvider _provider;
			private readonly string _role;
			private RefCountDisposable _refCount;

			/// <summary>
			/// Order matters. The subjects exist before the shared entity subscription can call
			/// OnEntitiesChanged, and the loader subscribes before existing entities are pushed,
			/// since a Subject drops values sent before anyone subscribes.
			/// </summary>
			public EntityPermissionsCache Run()
			{
				var notifier = new CancellationDisposable();
				_addedOrUpdated = new Subject<IList<ISecuredEntity>>();
				_removed = new Subject<IList<ISecuredEntity>>();

				_provider.ensureSingleEntitiesSubscription();

				// Loader that drains _addedOrUpdated for this role into _cache.
				var refreshSubscription = _provider.addOrUpdateEntitiesPermissions(_role, _addedOrUpdated, _cache);

				var removeSubscription = _removed.Subscribe(items =>
				{
					_cache.RemoveKeys(items);
				});

				// Reload requests from ProcessPermissionUpdates enter the same _addedOrUpdated
				// path through this subscription.
				var changeSetSubscription = _provider.subscribeChangeSetSubject(_changeSetSubject, _addedOrUpdated);

				// On dispose the role's entry is dropped, so a later Connect for the role builds a
				// new cache through GetOrAdd.
				var removeActionSubscription = Disposable.Create(() =>
				{
					_provider._entityPermissions.TryRemove(_role, out _);
				});

				_cleanup = new CompositeDisposable(notifier, refreshSubscription, removeSubscription, changeSetSubscription, _changeSetSubject, _addedOrUpdated, _removed, removeActionSubscription);

				// Snapshot of entities present now; later changes arrive through
				// OnEntitiesChanged.
				var existingEntities = _provider._entities.Items.ToList();
				if (existingEntities.Any())
				{
					_addedOrUpdated.OnNext(existingEntities);
				}

				return this;
			}

			/// <summary>
			/// Called from the shared entity subscription. Removals go first, so an entity both
			/// removed and added in one dispatch loses its permission at once and has it loaded
			/// again later.
			/// </summary>
			public void OnEntitiesChanged(IList<ISecuredEntity> addedOrUpdated, IList<ISecuredEntity> removed)
			{
				try
				{
					if (removed.Count > 0)
					{
						_removed.OnNext(removed);
					}

					if (addedOrUpdated.Count > 0)
					{
						_addedOrUpdated.OnNext(addedOrUpdated);
					}
				}
				catch (Exception ex)
				{
					// Logging instead of throwing keeps one role's failure from stopping dispatch
					// to the remaining roles in the caller's loop.
					_provider.Log.Error(ex, $"Failed to dispatch entity changes for role={_role}");
				}
			}

			public IObservable<IChangeSet<IEntityPermission, ISecuredEntity>> Connect(
				Func<ISecuredEntity, bool> predicate)
			{
				// The predicate tests the permission's entity; without one, every cached
				// permission is sent. Each subscriber also takes a dependent handle from a single
				// RefCountDisposable over this cache, created on the first Connect.
				return Observable.Create<IChangeSet<IEntityPermission, ISecuredEntity>>(observer =>
				{
					var filterSubscription = predicate is not null
						? _cache
							.Connect(permission => predicate(permission.Entity), true)
							.Subscribe(observer)
						: _cache
							.Connect(null, true)
							.Subscribe(observer);

					var refCountDisposable = _refCount != null ? _refCount.GetDisposable() : (_refCount = new RefCountDisposable(this)).GetDisposable();

					return new CompositeDisposable(filterSubscription, refCountDisposable);
				});
			}

			/// <summary>
			/// Given a list, it upserts the permissions directly with no server call. Given none,
			/// it re-sends every shared entity as an Add change on the default scheduler, which
			/// subscribeChangeSetSubject turns into a full reload through the buffered loader.
			/// </summary>
			public void ProcessPermissionUpdates(IReadOnlyCollection<IEntityPermission> entityPermissions = null)
			{
				if (entityPermissions is not null)
				{
					_cache.AddOrUpdate(entityPermissions);
					return;
				}

				var changeSetItems = _provider._entities
					.Items
					.ToList()
					.Select(item => new Change<ISecuredEntity, string>(ChangeReason.Add, item.AccessPoint, item))
					.ToList();

				var changeSet = new ChangeSet<ISecuredEntity, string>(changeSetItems);

				Scheduler.Schedule(Scheduler.Default, () =>
				{
					_changeSetSubject.OnNext(changeSet);
				});
			}

			public void Dispose()
			{
				_cleanup?.Dispose();
			}


			private Subject<IList<ISecuredEntity>> _addedOrUpdated;
			private Subject<IList<ISecuredEntity>> _removed;
			/// <summary>
			/// Created together with the instance, unlike the two subjects above, which Run
			/// creates.
			/// </summary>
			private readonly Subject<IChangeSet<ISecuredEntity, string>> _changeSetSubject = new Subject<IChangeSet<ISecuredEntity, string>>();
		}

		#endregion

		#region entities

		/// <summary>
		/// Lists macros in name view in pages of MACRO_PAGE_SIZE and upserts them all in one Edit.
		/// It returns the list so callers can diff it against previous contents; macros missing
		/// from the result are not removed here.
		/// </summary>
		private async Task<List<IMacro>> addOrUpdateMacrosAsync(SourceCache<IMacro, string> cache, CancellationToken token)
		{
		    var macros =
				    await new ListMacroIterator(
							    _root,
							    new ListMacrosRequest()
							    {
								    View = ListMacrosRequest.Types.EViewMode.Name,
								    PageSize = MACRO_PAGE_SIZE
							    }, token)
						    .Traverse()
						    .ToListAsync(token)
						    .ConfigureAwait(false);

		    cache.Edit(updater => macros.ForEach(updater.AddOrUpdate));
		    
			return macros;
		}

		/// <summary>
		/// The first caller, or the first after a run was fully released, gets the
		/// RefCountDisposable itself; later callers get dependent handles. The populators stop once
		/// the first handle and all dependents are disposed, and the next call starts a new run.
		/// </summary>
		private IDisposable populateEntitiesCache()
		{
			if (_populateEntitiesCache is null || _populateEntitiesCache.IsDisposed)
			{
				var subscription = new CompositeDisposable(
					populateUnitEntities(),
					populateGroupEntities(),
					populateMacroEntities());

				_populateEntitiesCache = new RefCountDisposable(subscription);
				return _populateEntitiesCache;
			}

			return _populateEntitiesCache.GetDisposable();
		}

		/// <summary>
		/// Each RootGroup emission rebuilds all folder entities. Folders reached by traversing each
		/// child of the root become GroupEntity items, Folder-typed entities not in the new set are
		/// removed, and the rest are upserted. A root with no children therefore removes all folder
		/// entities.
		/// </summary>
		private IDisposable populateGroupEntities()
		{
			return _root.DomainComponentCollections.RootGroup.ObserveOn(Scheduler.Default).Subscribe(folder =>
			{
				_entities.Edit(updater =>
				{
					var newGroupEntities = folder.HasChildren
						? folder.Folders.SelectMany(child => child.Traverse())
							.Select(f => (ISecuredEntity)new GroupEntity(f)).ToList()
						: new List<ISecuredEntity>();

					var newGroupKeys = new HashSet<string>(newGroupEntities.Select(g => g.AccessPoint));

					var staleGroups = updater.Items
						.Where(item => item.Type == DeviceType.Folder && !newGroupKeys.Contains(item.AccessPoint))
						.ToList();

					if (staleGroups.Any())
					{
						updater.Remove(staleGroups);
					}

					if (newGroupEntities.Any())
					{
						updater.AddOrUpdate(newGroupEntities);
					}
				});
			});
		}

		private IDisposable populateMacroEntities()
		{
			// Macro cache keyed by Guid and kept apart from _entities; its changes reach _entities
			// through the Transform and PopulateInto pipeline below.
			var macroCache = new SourceCache<IMacro, string>(u => u.Guid);
			
			var initialLoad = Observable.FromAsync(token => addOrUpdateMacrosAsync(macroCache, token)).Select(_ => Unit.Default);

			// Any status notification for the fixed key triggers a reload after the throttle.
			// Concat runs reloads one after another, so two reloads never edit macroCache at once.
			var refreshSubscription = _root.NotificationService.ItemStatus
				.Connect([ "LANRINIXIP/NvrLogic.0" ])
				.Throttle(TimeSpan.FromMilliseconds(MACRO_THROTTLE_MS))
				.Select(_ => Unit.Default)
				.Select(_ => Observable.FromAsync(async token =>
				{
					var prevMacros = macroCache.Items.ToList();

					var currentMacros = (await addOrUpdateMacrosAsync(macroCache, token).ConfigureAwait(false))
						.ToDictionary(m => m.Guid);

					// Deferred query over the snapshot, evaluated by RemoveKeys. Example: previous
					// A, B, C and current A, C removes B, which PopulateInto then removes from
					// _entities.
					var removedMacros = prevMacros
						.Where(prev => !currentMacros.ContainsKey(prev.Guid))
						.Select(p => p.Guid);
								
					macroCache.RemoveKeys(removedMacros);
				}))
				.Concat();
			
			// Concat subscribes to notifications only after the initial load completes, so
			// notifications raised during that load are not seen.
			return new CompositeDisposable(
				initialLoad.Concat(refreshSubscription).Subscribe(),
				macroCache
					.Connect()
					.Transform(createMacroEntity)
					.ObserveOn(Scheduler.Default)
					.PopulateInto(_entities));
		}

		/// <summary>
		/// Routes each configuration change set by its parent's type. Changes under a Domain are
		/// handled as nodes, changes under a Node as top-level units, under an IP device as video
		/// channels, and under a video channel as microphones and telemetry. Each level passes the
		/// node name used later to group permission requests.
		/// </summary>
		private IDisposable populateUnitEntities()
		{
			return _root.ConfigurationService.Connect()
				.ObserveOn(Scheduler.Default)
				.Subscribe(changes =>
				{
					var parent = changes.Parent;

					var added = changes.Where(ch => ch.Reason is ChangeReason.Add or ChangeReason.Update)
						.ToList();

					var removed = changes.Where(change => change.Reason == ChangeReason.Remove)
						.ToList();

					if (added.Any())
					{
						if (parent.Type == UnitType.Domain)
						{
							processNodes(added);
						}
						else if (parent.Type == UnitType.Node)
						{
							processNodeChildrenChanges(added, parent.DisplayId);
						}
						else if (parent.Type == UnitType.DeviceIpint)
						{
							// The node name comes from walking up to the Node ancestor.
							var nodeName = ((IIpDeviceUnitTypeDescriptor)parent).GetParentOfType(UnitType.Node).DisplayId;
							processIpDeviceChildrenChanges(added, nodeName);
						}
						else if (parent.Type == UnitType.VideoChannel)
						{
							var nodeName = parent.GetParentOfType(UnitType.Node).DisplayId;
							processVideoChannelChildrenChanges(added, nodeName);
						}
					}

					var removedEntitiesAccessPoints = new List<string>();
					foreach (var change in removed)
					{
						var unitTypeDescriptor = change.Current;
						// Removing a unit of these three types removes no entity here. Removing a
						// node, below, drops entities under that node by NodeName.
						if (unitTypeDescriptor.Type == UnitType.Microphone || unitTypeDescriptor.Type == UnitType.Telemetry
						    || unitTypeDescriptor.Type == UnitType.VideoChannel)
						{
							continue;
						}

						removedEntitiesAccessPoints.Add(GetAccessPoint(unitTypeDescriptor));
						if (unitTypeDescriptor.Type == UnitType.Node)
						{
							// Removing a node also drops its videowall entity and every UnitEntity
							// that carries its name, including channels, microphones and telemetry
							// whose own removals were skipped above.
							removedEntitiesAccessPoints.Add(GlobalConsts.GetVideoWallAccessPoint(unitTypeDescriptor.DisplayId));
							var nodeName = unitTypeDescriptor.DisplayId;
							_entities.Items
								.OfType<UnitEntity>()
								.Where(e => e.NodeName == nodeName)
								.Select(e => e.AccessPoint)
								.ToList()
								.ForEach(removedEntitiesAccessPoints.Add);
						}
					}

					if (removedEntitiesAccessPoints.Any())
					{
						_entities.RemoveKeys(removedEntitiesAccessPoints);
					}
				});
		}

		/// <summary>
		/// ShouldLoadChildren is set before each node is added. Each node yields a unit entity,
		/// with its DisplayId as node name, plus a videowall entity.
		/// </summary>
		private void processNodes(IEnumerable<Change<IUnitTypeDescriptor, string>> changes)
		{
			_entities.Edit(updater =>
			{
				foreach (var change in changes)
				{
					var unitTypeDescriptor = change.Current;
					unitTypeDescriptor.ShouldLoadChildren = true;
					updater.AddOrUpdate(createUnitEntity(unitTypeDescriptor, unitTypeDescriptor.DisplayId));
					updater.AddOrUpdate(createVideowallEntity(unitTypeDescriptor));
				}
			});
		}

		private void processNodeChildrenChanges(IEnumerable<Change<IUnitTypeDescriptor, string>> added, string nodeName)
		{
			// Keeps only these four types; an IP device must also pass the simple-camera test
			// below.
			var onlyUnitsOfSelectedTypes = added.Where(change => change.Current.Type.In(
					UnitType.Acfa,
					UnitType.Archive,
					UnitType.DeviceIpint,
					UnitType.Plugin))
				.ToList();

			if (!onlyUnitsOfSelectedTypes.Any())
			{
				return;
			}

			_entities.Edit(updater =>
			{
				foreach (var change in onlyUnitsOfSelectedTypes)
				{
					var unitTypeDescriptor = change.Current;

					// Because && binds tighter than ||, this reads as (DeviceIpint with a
					// simple-camera descriptor) or one of Acfa, Archive, Plugin, so IP devices
					// that are not simple cameras are skipped.
					if (unitTypeDescriptor.Type == UnitType.DeviceIpint &&
						unitTypeDescriptor is IIpDeviceUnitTypeDescriptor { IsSimpleCamera: true } ||
					    unitTypeDescriptor.Type.In(UnitType.Acfa, UnitType.Archive, UnitType.Plugin))
					{
						addOrUpdateUnit(updater, unitTypeDescriptor, nodeName);
					}
				}
			});
		}

		private void processIpDeviceChildrenChanges(IEnumerable<Change<IUnitTypeDescriptor, string>> added, string nodeName)
		{
			var onlyUnitsOfAcceptedTypes = added.Where(change => change.Current.Type == UnitType.VideoChannel)
				.ToList();

			if (!onlyUnitsOfAcceptedTypes.Any())
			{
				return;
			}

			_entities.Edit(updater =>
			{
				foreach (var change in onlyUnitsOfAcceptedTypes)
				{
					var unitTypeDescriptor = change.Current;
					addOrUpdateUnit(updater, unitTypeDescriptor, nodeName);

					// On first add the channel's children are requested. They arrive later as
					// changes with this channel as parent and are handled by
					// processVideoChannelChildrenChanges.
					if (unitTypeDescriptor.Type == UnitType.VideoChannel && change.Reason == ChangeReason.Add)
					{
						unitTypeDescriptor.EnsureChildrenLoaded();
					}
				}
			});
		}

		private void processVideoChannelChildrenChanges(IEnumerable<Change<IUnitTypeDescriptor, string>> added, string nodeName)
		{
			var onlyUnitsOfAcceptedTypes = added.Where(change => change.Current.Type == UnitType.Microphone || change.Current.Type == UnitType.Telemetry)
				.ToList();

			if (!onlyUnitsOfAcceptedTypes.Any())
			{
				return;
			}

			_entities.Edit(updater =>
			{
				foreach (var change in onlyUnitsOfAcceptedTypes)
				{
					addOrUpdateUnit(updater, change.Current, nodeName);
				}
			});
		}

		#endregion

		private void addOrUpdateUnit(
			ISourceUpdater<ISecuredEntity, string> updater,
			IUnitTypeDescriptor childUnit,
			string nodeName)
		{
			ISecuredEntity unitEntity = createUnitEntity(childUnit, nodeName);
			updater.AddOrUpdate(unitEntity);
		}

		/// <summary>
		/// Parent and NodeName set here drive request grouping in getUnitPermissionsAsync.
		/// </summary>
		private ISecuredEntity createUnitEntity(IUnitTypeDescriptor unit, string nodeName)
		{
			return new UnitEntity(GetAccessPoint(unit), GetDeviceType(unit.Type), unit)
			{
				Parent = getParentUnit(unit),
				NodeName = nodeName
			};
		}

		private ISecuredEntity createVideowallEntity(IUnitTypeDescriptor node)
		{
			return new UnitEntity(GlobalConsts.GetVideoWallAccessPoint(node.DisplayId), DeviceType.Videowall, node)
			{
				Parent = node.AccessPoint,
				NodeName = node.DisplayId
			};
		}

		private ISecuredEntity createVideowallEntity(IHost node)
		{
			// Same access point as the descriptor overload for an equal DisplayId, but Parent is
			// built from the host name.
			return new UnitEntity(GlobalConsts.GetVideoWallAccessPoint(node.DisplayId), DeviceType.Videowall, node.DisplayId, node.DisplayName, node.DisplayIdWithName)
			{
				Parent = "hosts/" + node.Name,
				NodeName = node.DisplayId
			};
		}

		private ISecuredEntity createMacroEntity(IMacro macro)
		{
			return new MacroEntity(macro);
		}

		/// <summary>
		/// Video channels and IP devices are parented straight to their Node ancestor, whatever
		/// sits between. Other units use their direct parent if present, otherwise string.Empty.
		/// </summary>
		private string getParentUnit(IUnitTypeDescriptor unit)
		{
			if (unit.Type.In(UnitType.VideoChannel, UnitType.DeviceIpint))
			{
				return unit.GetParentOfType(UnitType.Node).AccessPoint;
			}

			if (unit.Parent.ValueOrDefault() is { } parent)
			{
				return GetAccessPoint(parent);
			}

			return string.Empty;
		}

		private IObservable<IChangeSet<IEntityPermission, ISecuredEntity>> createEntitiesPermissionsObservable(
			string roleId,
			Func<ISecuredEntity, bool> predicate)
		{
			return _entityPermissions
				.GetOrAdd(roleId, addEntityPermissionsCache)
				.Connect(predicate);
		}

		/// <summary>
		/// Run seeds the new cache from the current entity set and starts its loader.
		/// </summary>
		private EntityPermissionsCache addEntityPermissionsCache(string roleId)
		{
			return new EntityPermissionsCache(roleId, this).Run();
		}

		/// <summary>
		/// One subscription over the shared entity set serves every role. Change sets made only of
		/// Update changes are dropped, and only Add and Remove items are forwarded from the rest,
		/// so updating an existing entity never triggers a reload. The check outside the lock
		/// avoids locking once created; the check inside stops a second subscription from being
		/// made.
		/// </summary>
		private void ensureSingleEntitiesSubscription()
		{
			if (_singleEntitiesSubscription != null)
			{
				return;
			}

			lock (_singleSubscriptionLock)
			{
				if (_singleEntitiesSubscription != null)
				{
					return;
				}

				_singleEntitiesSubscription = _entities
					.Connect()
					.Where(cs => cs.Any(c => c.Reason != ChangeReason.Update))
					.ObserveOn(Scheduler.Default)
					.Subscribe(changes =>
					{
						try
						{
							var removed = changes.Where(change => change.Reason is ChangeReason.Remove)
								.Select(ch => ch.Current)
								.ToList();
							var addedOrUpdated = changes.Where(change => change.Reason == ChangeReason.Add)
								.Select(ch => ch.Current)
								.ToList();

							// ToList snapshots the role caches, so roles added or removed during
							// dispatch do not affect this pass.
							foreach (var role in _entityPermissions.Values.ToList())
							{
								role.OnEntitiesChanged(addedOrUpdated, removed);
							}
						}
						catch (Exception ex)
						{
							Log.Error(ex, $"Failed to dispatch entity changes to permission caches");
						}
					});

				_cleanup.Add(_singleEntitiesSubscription);
			}
		}

		/// <summary>
		/// subscribes single subject to entity permissions refresh, so it can used from any number of parallel roles
		/// </summary>
		private IDisposable subscribeChangeSetSubject(
			IObservable<IChangeSet<ISecuredEntity, string>> changeSetSubject,
			IObserver<IList<ISecuredEntity>> onAddedOrUpdated)
		{
			// Only Add changes are forwarded, and an empty result is not sent, so the loader is
			// not woken without work.
			return changeSetSubject.ObserveOn(Scheduler.Default)
				.Subscribe(changes =>
				{
					try
					{
						var addedOrUpdated = changes.Where(change => change.Reason == ChangeReason.Add)
							.Select(ch => ch.Current)
							.ToList();
						if (addedOrUpdated.Any())
						{
							onAddedOrUpdated.OnNext(addedOrUpdated);
						}
					}
					catch (Exception ex)
					{
						Log.Error(ex, $"Failed to process refresh subject changes");
					}
				});
		}


		/// <summary>
		/// Collects the lists pushed for a role during each BUFFER_ASYNC_MS window and loads them
		/// as one set. Lists are flattened and reversed before the HashSet, so when two emitted
		/// entities compare equal, the later one is kept. The retry selector logs and returns a
		/// fixed RETRY_DELAY_MS delay.
		/// </summary>
		private IDisposable addOrUpdateEntitiesPermissions(
			string roleId,
			IObservable<IList<ISecuredEntity>> entities,
			SourceCache<IEntityPermission, ISecuredEntity> cache)
		{
			return entities
				.BufferAsync(async (items, token) =>
				{
					var buffer = new HashSet<ISecuredEntity>();

					items.SelectMany(item => item).Reverse().ForEach(item => buffer.Add(item));

					await addOrUpdateEntitiesPermissionsAsync(roleId, cache, buffer, token);
				}, TimeSpan.FromMilliseconds(BUFFER_ASYNC_MS))
				.RetryWithBackOff<Unit, Exception>(
					(ex, _) =>
					{
						Log.Error(ex, "Failed to buffer and update entity permissions, retrying");
						return TimeSpan.FromMilliseconds(RETRY_DELAY_MS);
					})
				.Subscribe();
		}

		/// <summary>
		/// Loads nothing itself. It splits entities by concrete type, wraps the three loads in a
		/// cold observable and queues it on _loadSubject, then returns at once so the buffer is not
		/// held while the load waits for a slot. Entities of any other type are dropped.
		/// </summary>
		private Task addOrUpdateEntitiesPermissionsAsync(
			string roleId,
			SourceCache<IEntityPermission, ISecuredEntity> cache,
			IReadOnlyCollection<ISecuredEntity> items,
			CancellationToken token)
		{
			if (items.Count == 0)
			{
				return Task.CompletedTask;
			}

			var unitEntities = items.OfType<UnitEntity>().ToList();
			var groupEntities = items.OfType<GroupEntity>().ToList();
			var macroEntities = items.OfType<MacroEntity>().ToList();

			if (unitEntities.Count == 0 && groupEntities.Count == 0 && macroEntities.Count == 0)
			{
				return Task.CompletedTask;
			}

			var capturedToken = token;
			if (capturedToken.IsCancellationRequested)
			{
				return Task.CompletedTask;
			}

			// Unit, group and macro loads of one batch run in parallel and write into the same
			// cache.
			var observable = Observable.FromAsync(async _ =>
				{
					await Task.WhenAll(
							processAndUpdateCacheTaskAsync(unitEntities, e => getUnitPermissionsAsync(roleId, e, capturedToken), cache, roleId, "units", capturedToken),
							processAndUpdateCacheTaskAsync(groupEntities, e => getGroupPermissionsAsync(roleId, e, capturedToken), cache, roleId, "groups", capturedToken),
							processAndUpdateCacheTaskAsync(macroEntities, e => getMacroPermissionsAsync(roleId, e, capturedToken), cache, roleId, "macros", capturedToken)
						)
						.ConfigureAwait(false);
				})
				.Catch<Unit, Exception>(ex =>
				{
					Log.Error(ex, $"Failed to load permissions batch for role={roleId}");
					return Observable.Return(Unit.Default);
				});

			_loadSubject.OnNext(observable);

			return Task.CompletedTask;
		}

		/// <summary>
		/// Looks up a role's template for one entity by access point; returns false when the entity
		/// is null or the role has no templates.
		/// </summary>
		private bool tryGetInitialPermission(string roleId, ISecuredEntity entity, out IEntityPermission template)
		{
			template = null;
			if (entity is null || !_initialPermission.TryGetValue(roleId, out var perms))
			{
				return false;
			}

			return perms.TryGetValue(entity.AccessPoint, out template);
		}

		/// <summary>
		/// Loads permissions for one typed group and upserts them in one Edit, raising InProgress
		/// for the duration. A template from _initialPermission takes the place of the fetched
		/// value, and entities the server returned nothing for get a default from
		/// createEntityPermission. Cancellation exits silently; other errors are logged, not
		/// rethrown.
		/// </summary>
		private async Task processAndUpdateCacheTaskAsync<TEntity>(
			IReadOnlyCollection<TEntity> entities,
			Func<IReadOnlyCollection<TEntity>, Task<IEnumerable<IEntityPermission>>> getPermissionsAsync,
			SourceCache<IEntityPermission, ISecuredEntity> cache,
			string roleId,
			string entityType,
			CancellationToken token)
			where TEntity : ISecuredEntity
		{
			if (entities.Count == 0 || token.IsCancellationRequested)
			{
				return;
			}

			var traceId = Log.GetNextTraceId();
			Log.Trace($"{traceId} Begin processing {entityType} permissions for role={roleId}, entities={entities.Count}");
			startProgress();
			try
			{
				Dictionary<ISecuredEntity, IEntityPermission> permissions;
				try
				{
					if (token.IsCancellationRequested)
					{
						return;
					}

					// ToDictionary throws if the fetch returns two permissions for one entity; the
					// general catch below then logs it, and nothing from this group is cached.
					permissions = (await getPermissionsAsync(entities).ConfigureAwait(false))
						.ToDictionary(item => item.Entity);

					if (token.IsCancellationRequested)
					{
						return;
					}

					// This is safe to read concurrently. Apply the initial permission if applicable
					_initialPermission.TryGetValue(roleId, out var initial);

					foreach (var entity in entities)
					{
						if (initial != null && initial.TryGetValue(entity.AccessPoint, out var template))
						{
							// The template wins over the server result even when one was fetched.
							permissions[entity] = template.Clone();
						}
						else if (!permissions.ContainsKey(entity))
						{
							permissions.Add(entity, createEntityPermission(entity));
						}
					}

					var allValues = permissions.Values.ToList();
					cache.Edit(updater => updater.AddOrUpdate(allValues));

					Log.Trace($"{traceId} Complete processing {entityType} permissions for role={roleId}, permissions={permissions.Keys.Count}");
				}
				catch (TaskCanceledException)
				{
				}
				catch (OperationCanceledException)
				{
				}
				catch (Exception ex)
				{
					Log.Error(ex, $"{traceId} Error processing {entityType} permissions for role={roleId}");
				}
			}
			finally
			{
				stopProgress();
				Log.Trace($"{traceId} End processing {entityType} permissions for role={roleId}");
			}
		}

		/// <summary>
		/// Groups units by (parent access point, node name) and runs one paged request per group in
		/// parallel. Example: units a and b with parent P on node N plus unit c with parent Q on N
		/// give two requests, (P, N) matching a and b and (Q, N) matching c.
		/// </summary>
		private async Task<IEnumerable<IEntityPermission>> getUnitPermissionsAsync(
			string roleId,
			IReadOnlyCollection<UnitEntity> entities,
			CancellationToken token)
		{
			if (entities.Count == 0)
			{
				return Array.Empty<IEntityPermission>();
			}

			var result = await Task.WhenAll(
				entities
					.GroupBy(entity => (getUnitEntityParentAccessPoint(entity), entity.NodeName))
					.ToList()
					.Select(entitiesChunk =>
					{
						var parent = entitiesChunk.Key.Item1;
						var node = entitiesChunk.Key.Item2;
						var iterator = getObjectPermissionsInfoIterator(roleId, node, parent, token);
						return getEntitiesPermissionsAsync(iterator, entitiesChunk, info => info.AccessPoint, token);
					})).ConfigureAwait(false);

			return result.SelectMany(item => item);
		}

		/// <summary>
		/// Groups entities by Parent and runs one paged request per parent in parallel, matching
		/// results by Id.
		/// </summary>
		private async Task<IEnumerable<IEntityPermission>> getGroupPermissionsAsync(
			string roleId,
			IReadOnlyCollection<ISecuredEntity> entities,
			CancellationToken token)
		{
			if (entities.Count == 0 || token.IsCancellationRequested)
			{
				return Array.Empty<IEntityPermission>();
			}

			var result = await Task.WhenAll(
				entities
					.GroupBy(entity => entity.Parent)
					.Select(entitiesChunk =>
					{
						var parent = entitiesChunk.Key;
						var iterator = getGroupPermissionsInfoIterator(roleId, parent, token);
						return getEntitiesPermissionsAsync(iterator, entitiesChunk, info => info.Id, token);
					})).ConfigureAwait(false);

			return result.SelectMany(item => item);
		}

		/// <summary>
		/// Makes a single paged request listing the role's macro permissions, matched to entities
		/// by Id.
		/// </summary>
		private async Task<IEnumerable<IEntityPermission>> getMacroPermissionsAsync(string roleId, IReadOnlyCollection<ISecuredEntity> entities, CancellationToken token)
		{
			if (entities.Count == 0)
			{
				return Array.Empty<IEntityPermission>();
			}

			var iterator = getMacroPermissionsInfoIterator(roleId, token);
			return await getEntitiesPermissionsAsync(iterator, entities, info => info.Id, token);
		}

		/// <summary>
		/// Walks a paged server iterator and keeps only items whose key matches a requested access
		/// point, ignoring case. Each match leaves the lookup, and the walk stops once all are
		/// matched, so the rest of the iterator is not read. Access points in the chunk that differ
		/// only in case make ToDictionary throw. Errors are logged and rethrown.
		/// </summary>
		private async Task<IEnumerable<IEntityPermission>> getEntitiesPermissionsAsync<TInfo>(IAsyncEnumerable<TInfo> iterator, IEnumerable<ISecuredEntity> entitiesChunk, Func<TInfo, string> keySelector, CancellationToken token)
		{
			var entities = entitiesChunk.ToDictionary(entity => entity.AccessPoint, StringComparer.OrdinalIgnoreCase);

			var result = new List<IEntityPermission>();

			try
			{
				await using var enumerator = iterator.GetAsyncEnumerator(token);
				while (await enumerator.MoveNextAsync(token).ConfigureAwait(false))
				{
					var current = enumerator.Current;
					var key = keySelector(current);
					if (entities.TryGetValue(key, out var entity))
					{
						var permission = createEntityPermissionFromInfo(entity, current);
						// A null permission leaves the entity in the lookup, so a later item with
						// the same key can still match.
						if (permission is not null)
						{
							result.Add(permission);
							entities.Remove(key);
							if (entities.Count == 0)
							{
								break;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Failed to fetch entity permissions from gRPC iterator");
				throw;
			}

			return result;
		}

		/// <summary>
		/// Dispatches on the info's runtime type to the matching factory overload; any other type
		/// throws NotSupportedException.
		/// </summary>
		private static IEntityPermission createEntityPermissionFromInfo<T>(ISecuredEntity entity, T info)
		{
			return info switch
			{
				ObjectPermissionsInfo info_ => PermissionFactory.Instance.CreateEntityPermissionFromInfo(entity, info_),
				GroupPermissionsInfo info_ => PermissionFactory.Instance.CreateEntityPermissionFromInfo(entity, info_),
				MacrosAccessData info_ => PermissionFactory.Instance.CreateEntityPermissionFromInfo(entity, info_),
				_ => throw new NotSupportedException()
			};
		}

		private string getUnitEntityParentAccessPoint(
			UnitEntity unitEntity)
		{
			// because we cache only Nodes, the Access Point of Domain children is the same as Node Access point.
			return unitEntity.Parent != GetNodeAccessPoint(unitEntity.NodeName)
				? unitEntity.Parent
				: string.Empty;
		}

		/// <summary>
		/// The request is scoped by role, node name and parent access point; the returned sequence
		/// yields ObjectPermissionsInfo items read in pages of PERMISSIONS_PAGE_SIZE.
		/// </summary>
		private IAsyncEnumerable<ObjectPermissionsInfo> getObjectPermissionsInfoIterator(
			string roleId,
			string nodeName,
			string parentAccessPoint,
			CancellationToken token)
		{
			var request = new ListObjectsPermissionsInfoRequest
			{
				RoleId = roleId,
				NodeName = nodeName,
				ParentAccessPoint = parentAccessPoint,
				PageSize = PERMISSIONS_PAGE_SIZE
			};

			return new ListObjectPermissionsInfoIterator(_root, request, token).Traverse();
		}

		private IAsyncEnumerable<GroupPermissionsInfo> getGroupPermissionsInfoIterator(
			string roleId,
			string parent,
			CancellationToken token)
		{
			var request = new ListGroupsPermissionsInfoRequest
			{
				RoleId = roleId,
				Parent = parent,
				PageSize = PERMISSIONS_PAGE_SIZE
			};
			return new ListGroupPermissionsInfoIterator(_root, request, token).Traverse();
		}

		private IAsyncEnumerable<MacrosAccessData> getMacroPermissionsInfoIterator(string roleId, CancellationToken token)
		{
			var request = new ListMacrosPermissionsPagedRequest()
			{
				RoleId = roleId,
				PageSize = PERMISSIONS_PAGE_SIZE
			};

			return new ListMacroPermissionsInfoIterator(_root, request, token).Traverse();
		}

		/// <summary>
		/// Fallback for an entity with neither a server result nor a template. Host gets
		/// ResetAccess with all bits set, and Folder gets a placeholder. The other listed types get
		/// their access enum's default value, marked inherited. Any other type yields null.
		/// </summary>
		private IEntityPermission createEntityPermission(ISecuredEntity entity)
		{
			var permissionFactory = PermissionFactory.Instance;

			IEntityPermission result = null;
			switch (entity.Type)
			{
				case DeviceType.Host:
					// An unchecked cast of -1 sets every bit of the enum's underlying value.
					const ResetAccess allowedResetAccess = unchecked((ResetAccess)(-1));
					result = permissionFactory.CreateEntityPermission(entity, allowedResetAccess);
					break;
				case DeviceType.Videowall:
					result = permissionFactory.CreateEntityPermission(entity, default(VideowallAccess), inherited: true);
					break;
				case DeviceType.Camera:
					result = permissionFactory.CreateEntityPermission(entity, default(CameraAccess), inherited: true);
					break;
				case DeviceType.Acfa:
					result = permissionFactory.CreateEntityPermission(entity, default(AcfaAccess), inherited: true);
					break;
				case DeviceType.Telemetry:
					result = permissionFactory.CreateEntityPermission(entity, default(TelemetryPriority), inherited: true);
					break;
				case DeviceType.Microphone:
					result = permissionFactory.CreateEntityPermission(entity, default(MicrophoneAccess), inherited: true);
					break;
				case DeviceType.Archive:
					result = permissionFactory.CreateEntityPermission(entity, default(ArchiveAccess), inherited: true);
					break;
				case DeviceType.Folder:
					result = permissionFactory.CreateFolderEntityPermissionPlaceholder(entity);
					break;
				case DeviceType.Macro:
					result = permissionFactory.CreateEntityPermission(entity, default(MacroAccess), inherited: true);
					break;
				case DeviceType.Plugin:
					result = permissionFactory.CreateEntityPermission(entity, default(PluginAccess), inherited: true);
					break;
			}

			return result;
		}

		#endregion

		/// <summary>
		/// Disposes the progress subject, the merged load subscription and, if created, the shared
		/// entity subscription.
		/// </summary>
		public void Dispose()
		{
			_cleanup.Dispose();
		}

		/// <summary>
		/// Only the 0-to-1 transition emits true and only 1-to-0 emits false, so overlapping loads
		/// produce one pair. Example: X starts (true), Y starts (nothing), X ends (nothing), Y ends
		/// (false).
		/// </summary>
		private void startProgress()
		{
			if (Interlocked.Increment(ref _inProgressCounter) == 1)
			{
				_inProgress.OnNext(true);
			}
		}

		private void stopProgress()
		{
			if (Interlocked.Decrement(ref _inProgressCounter) == 0)
			{
				_inProgress.OnNext(false);
			}
		}
	}
}
