/*
 * Supplies per-role permissions for secured entities such as nodes, video walls, devices, archives
 * and folders as DynamicData change sets, and reports whether the current user can reach a video
 * wall. A lazily built entity cache follows configuration and folder changes, and Connect turns
 * its change sets into permissions loaded for one role, overlaid by initial permissions and filled
 * with defaults. Object permission lookups become ListObjectPermissionsTask items on a queue that
 * batches them for 150 ms, sends one gRPC request per role, caches the combined answer per role
 * and hands each task only the ids it asked for. Dispose stops the queue processing and the cache
 * feeds.
 */
#nullable enable

using System;

using System.Collections.Concurrent;

using System.Collections.Generic;

using System.Linq;

using System.Reactive;

using System.Reactive.Disposables;

using System.Reactive.Linq;

using System.Reactive.Subjects;

using System.Threading;

using System.Threading.Tasks;



using Norvivio.Bl.Security;



using DynamicData;

using DynamicData.Kernel;



using Google.Protobuf.Collections;



using DRAREREX.BusinessLayer.Contracts;

using DRAREREX.BusinessLayer.Contracts.Configuration;

using DRAREREX.BusinessLayer.Contracts.Configurator;

using DRAREREX.BusinessLayer.Contracts.DeadlineService;

using DRAREREX.BusinessLayer.Contracts.Security;

using DRAREREX.BusinessLayer.Contracts.Security.Permissions;

using DRAREREX.Framework.BaseUtils;

using DRAREREX.Framework.Utility;
using ETelemetryPriority = Norvivio.Bl.Security.ETelemetryPriority;







#pragma warning disable IDE0039 // Use local function



namespace DRAREREX.BusinessLayer.Security;



/// <summary>
/// Permission provider for device, video wall, archive and folder entities; one instance owns the
/// request queue, the per-role response cache and the entity cache, all released by Dispose.
/// </summary>
public class ObjectsPermissionsProvider : BaseEntityPermissionsProvider, IEntityPermissionsProvider, IDisposable

{

	/// <summary>
	/// Initial permission overrides: the outer key is a role Uid, the inner map goes from access
	/// point (compared case-insensitively) to the permission to use in place of a loaded one.
	/// </summary>
	private readonly ConcurrentDictionary<string, IReadOnlyDictionary<string, IEntityPermission>>

		_initialPermission = new();



	/// <summary>
	/// Per-role accumulated object permissions, keyed by role id; each response is folded into the
	/// previous entry by addOrUpdate.
	/// </summary>
	private readonly IntermediateCache<ObjectsPermissions, string> _objectsPermissions = new();



	/// <summary>
	/// Built on first use by createEntitiesCache, which also registers its feed subscriptions in
	/// _cleanup.
	/// </summary>
	private readonly Lazy<IObservableCache<ISecuredEntity, string>> _entities;



	private readonly IRootContainer _root;



	/// <summary>
	/// Merged video wall permissions of all current user roles; it starts as null and stays so
	/// until the first request completes.
	/// </summary>
	private readonly BehaviorSubject<ObjectsPermissions?> _currentUserObjectsPermissions = new(null);



	/// <summary>
	/// Pending object permission requests, consumed only by the subscription made in
	/// processObjectPermissionsRequestQueue.
	/// </summary>
	private readonly Subject<ListObjectPermissionsTask> _objectPermissionsRequestQueue = new();



	private readonly CompositeDisposable _cleanup;


	public ObjectsPermissionsProvider(IRootContainer root)

	{

		_root = root;

		// The queue is subscribed at construction so that any task pushed later has a consumer; a
		// Subject keeps no items for late subscribers.
		_cleanup = new CompositeDisposable

		{

			processObjectPermissionsRequestQueue()

		};

		_entities = new Lazy<IObservableCache<ISecuredEntity, string>>(createEntitiesCache);

	}



	public IObservable<bool> InProgress => Observable.Return(false);



	public IObservable<bool> HasCurrentUserAccessToVideoWallDesktop()

	{

		// The role check runs at each subscription, so a role change affects only later
		// subscribers.
		return Observable.Create<bool>(observer =>

		{

			// An unrestricted role gets true at once; no requests are queued and the sequence
			// stays open.
			if (CurrentUser.Roles.Any(r => r.IsUnrestricted))

			{

				observer.OnNext(true);

				return Disposable.Empty;

			}



			// This starts requests for every node's video wall per role; their merged results
			// arrive through _currentUserObjectsPermissions below.
			var videoWallPermissions = subscribeVideoWallPermissions();



			var permissionsChanges = _currentUserObjectsPermissions.Subscribe(changes =>

			{

				// Skips the BehaviorSubject's initial null and any value before the first video
				// wall map exists.
				if (changes?.VideowallAccess is null)

				{

					return;

				}



				// True when at least one current node's wall id maps to Full access; missing ids
				// and any other access value count as no access.
				var hasAccess = _root.DomainComponentCollections.Nodes.Items

					.Select(node => GlobalConsts.GetVideoWallAccessPoint(node.Name))

					.Any(wallId => changes.VideowallAccess.TryGetValue(wallId, out var access) && access == EVideowallAccess.Full);



				observer.OnNext(hasAccess);

			});



			return new CompositeDisposable(videoWallPermissions, permissionsChanges);

		})

		.DistinctUntilChanged();

	}



	/// <summary>
	/// Each subscription builds its own permission cache for the role; entities come from the
	/// shared entity cache, filtered by the optional predicate.
	/// </summary>
	public IObservable<IChangeSet<IEntityPermission, ISecuredEntity>> Connect(IRole role, Func<ISecuredEntity, bool>? predicate = null)



	{

		return Observable.Create<IChangeSet<IEntityPermission, ISecuredEntity>>(observer =>

		{

			// The true argument makes DynamicData suppress empty change sets.
			var entityChanges = _entities.Value.Connect(predicate, true);



			var entityPermissions = new SourceCache<IEntityPermission, ISecuredEntity>(p => p.Entity);



			// Every entity change set becomes one async load; Concat runs them one after another,
			// so edits reach the cache in change-set order even when loads finish at different
			// times.
			var relevantChanges = entityChanges.Select(changes => Observable.FromAsync(async token =>

			{

				try

				{

					// Removed entities are dropped by key; adds and updates alike are reloaded.
					var removed = changes

						.Where(change => change.Reason == ChangeReason.Remove)

						.Select(ch => ch.Current).ToList();



					var added = changes

						.Where(change => change.Reason.In(ChangeReason.Add, ChangeReason.Update))

						.Select(ch => ch.Current).ToList();



					IReadOnlyCollection<IEntityPermission> permissions = [];

					if (added.Any())

					{

						// The token is cancelled when the subscription is disposed, which cancels
						// the pending queued task.
						permissions = await getEntityPermissionsAsync(role, added, token);

					}



					// Skips the edit when nothing changed, so subscribers get no empty change set.
					if (permissions.Any() || removed.Any())

					{

						entityPermissions.Edit(updater =>

						{

							updater.RemoveKeys(removed);

							updater.AddOrUpdate(permissions);

						});

					}

				}

				catch (Exception ex)

				{

					// A failed load is logged and its change set is dropped; later change sets are
					// still processed.
					Log.Error(ex);

				}

			}))

			.Concat();



			// Disposing the subscription ends both the loading pipeline and the forwarding to the
			// observer.
			var cleanup = new CompositeDisposable

			{

				relevantChanges.Subscribe(),

				entityPermissions.Connect().Subscribe(observer)

			};



			return cleanup;

		});

	}



	public void ApplyChanges(

		ConcurrentDictionary<string, IReadOnlyCollection<IEntityPermission>> permissions,

		MapField<string, GlobalPermissions> globalPermissions)

	{

		// Each key of permissions is removed from _initialPermission, whose keys are role Uids;
		// after that, getEntityPermissionsAsync for that role uses loaded or default permissions
		// only.
		foreach (var accessPoint in permissions.Keys)

		{

			_initialPermission.TryRemove(accessPoint, out _);

		}

	}



	public override void ApplyInitialPermissions(

		IRole role,

		IReadOnlyCollection<IEntityPermission> permissions)

	{

		// Null or empty input returns early and leaves any earlier overrides for the role in
		// place.
		if (role is null || permissions is null || permissions.Count == 0)

		{

			return;

		}



		// Grouping ignores case, so "Cam1" and "cam1" share one slot and the first permission in
		// input order wins; the whole map for the role is replaced.
		_initialPermission[role.Uid] = permissions

			.GroupBy(p => p.Entity.AccessPoint, StringComparer.OrdinalIgnoreCase)

			.ToDictionary(

				g => g.Key,

				g => g.First(),

				StringComparer.OrdinalIgnoreCase);

	}



	public void Dispose()


	{

		_cleanup.Dispose();

	}



	/// <summary>
	/// Resolves one permission per entity in three steps: an initial override if present (cloned,
	/// so the stored one is never handed out), else the loaded permission, else a default built
	/// from the role's unrestricted flag.
	/// </summary>
	private async Task<IReadOnlyCollection<IEntityPermission>> getEntityPermissionsAsync(

		IRole role,

		IReadOnlyCollection<ISecuredEntity> entities,

		CancellationToken token)

	{

		var entityPermissions = await loadEntityPermissionsAsync(role.Uid, entities, token);



		// Loaded permissions must not repeat an entity, because ToDictionary throws on a duplicate
		// key and Connect then logs and drops the whole change set.
		var permissionsDictionary = entityPermissions.ToDictionary(p => p.Entity);

		_initialPermission.TryGetValue(role.Uid, out var initialMap);



		entities.ForEach(entity =>

		{

			if (initialMap is not null && initialMap.TryGetValue(entity.AccessPoint, out var initialPermission))

			{

				permissionsDictionary[entity] = initialPermission.Clone();

				return;

			}



			if (permissionsDictionary.TryGetValue(entity, out var permission))

			{

				return;

			}



			permissionsDictionary[entity] = createEntityPermission(entity, role.IsUnrestricted);

		});



		return permissionsDictionary.Values;

	}



	/// <summary>
	/// Object permissions come from the batched queue and folder permissions from a direct gRPC
	/// call; the two are awaited one after the other and concatenated.
	/// </summary>
	private async Task<IReadOnlyCollection<IEntityPermission>> loadEntityPermissionsAsync(

		string roleId,

		IReadOnlyCollection<ISecuredEntity> entities,

		CancellationToken token)

	{

		var entityPermissions = new List<IEntityPermission>();



		var objectPermissions = await getObjectPermissionsAsync(roleId, entities, token).ConfigureAwait(false);



		entityPermissions.AddRange(PermissionFactory.Instance.CreateEntityPermissions(entities, objectPermissions));



		var groupPermissions = await getGroupPermissionsAsync(roleId, entities, token).ConfigureAwait(false);



		entityPermissions.AddRange(PermissionFactory.Instance.CreateEntityPermissions(groupPermissions));



		return entityPermissions;

	}



	/// <summary>
	/// The task is queued before its Task is returned; the result arrives only after the next 150
	/// ms buffer window is processed.
	/// </summary>
	private Task<ObjectsPermissions> getObjectPermissionsAsync(

		string roleId,

		IReadOnlyCollection<ISecuredEntity> units,

		CancellationToken token)

	{

		var task = new ListObjectPermissionsTask(createObjectPermissionsRequest(roleId, units));



		_objectPermissionsRequestQueue.OnNext(task);



		return task.Run(token);

	}



	private async Task<IDictionary<ISecuredEntity, GroupPermissions>?> getGroupPermissionsAsync(

		string roleId,

		IReadOnlyCollection<ISecuredEntity> entities,

		CancellationToken token)

	{

		// Only folder entities are sent, by access point, for this single role.
		var request = new ListGroupsPermissionsRequest

		{

			RoleIds = { roleId },

			GroupIds = { entities.Where(e => e.Type == DeviceType.Folder).Select(f => f.AccessPoint) }

		};



		// With no folders the gRPC call is skipped and null is returned.
		if (request.GroupIds.Count == 0)

		{

			return null;

		}



		var response = await _root.Grpc.ExecuteAsync(

			(SecurityService.SecurityServiceClient client) => client.ListGroupsPermissionsAsync(request, deadline: _root.DeadlineService.Deadline(client), cancellationToken: token)).ConfigureAwait(false);



		// Only the first entry of the response is read, since the request carries exactly one role
		// id.
		var permissions = response.Permissions.FirstOrDefault();



		if (permissions is null)

		{

			return null;

		}



		var groupPermissions = new Dictionary<ISecuredEntity, GroupPermissions>();



		entities.ForEach(entity =>

		{

			// Folders the response does not mention get no entry here and fall back to defaults in
			// getEntityPermissionsAsync.
			if (permissions.GroupsPermissions.TryGetValue(entity.AccessPoint, out var groupPermissionsQuery))

			{

				groupPermissions[entity] = groupPermissionsQuery;

			}

		});



		return groupPermissions;

	}



	/// <summary>
	/// Builds the default permission for an entity that has neither an override nor a loaded
	/// permission; for an unrestricted role most types get their full access value, otherwise
	/// Unspecified.
	/// </summary>
	private IEntityPermission? createEntityPermission(ISecuredEntity entity, bool roleIsUnrestricted)

	{

		var factory = PermissionFactory.Instance;

		IEntityPermission? permission = null;



		switch (entity.Type)

		{

			case DeviceType.Host:

				const ResetAccess reset = unchecked((ResetAccess)(-1));

				permission = factory.CreateEntityPermission(entity, reset, false);

				break;



			case DeviceType.Videowall:

				var wallAccess = roleIsUnrestricted

					? VideowallAccess.FullAccess

					: VideowallAccess.Unspecified;

				permission = factory.CreateEntityPermission(entity, wallAccess, false);

				break;



			case DeviceType.Camera:

				var cameraAccess = roleIsUnrestricted

					? CameraAccess.FullAccess

					: CameraAccess.Unspecified;

				permission = factory.CreateEntityPermission(entity, cameraAccess, false);

				break;



			case DeviceType.Acfa:

				var acfaAccess = roleIsUnrestricted

					? AcfaAccess.ViewManageConfigure

					: AcfaAccess.Unspecified;

				permission = factory.CreateEntityPermission(entity, acfaAccess, false);

				break;



			case DeviceType.Telemetry:

				var telemetryAccess = roleIsUnrestricted

					? TelemetryPriority.High

					: TelemetryPriority.Unspecified;

				permission = factory.CreateEntityPermission(entity, telemetryAccess, false);

				break;



			case DeviceType.Microphone:

				var microphoneAccess = roleIsUnrestricted

					? MicrophoneAccess.FullAccess

					: MicrophoneAccess.Unspecified;

				permission = factory.CreateEntityPermission(entity, microphoneAccess, false);

				break;



			case DeviceType.Archive:

				var archiveAccess = roleIsUnrestricted

					? ArchiveAccess.FullAccess

					: ArchiveAccess.Unspecified;

				permission = factory.CreateEntityPermission(entity, archiveAccess, false);

				break;



			case DeviceType.Folder:

				var groupAccess = roleIsUnrestricted

					? GroupAccess.FullAccess

					: GroupAccess.Unspecified;

				permission = factory.CreateFolderEntityPermission(entity, groupAccess);

				break;

		}



		return permission;

	}



	/// <summary>
	/// Entities are keyed by access point, so a node and its video wall entity must differ in
	/// access point or one would replace the other.
	/// </summary>
	private IObservableCache<ISecuredEntity, string> createEntitiesCache()

	{

		var cache = new SourceCache<ISecuredEntity, string>(u => u.AccessPoint);



		// Both feeds are owned by _cleanup, so Dispose also ends the cache updates.
		_cleanup.Add(populateUnitEntities(cache));

		_cleanup.Add(populateGroupEntities(cache));



		return cache;

	}



	/// <summary>
	/// Every RootGroup emission replaces all folder entities with the folders reached by traversing
	/// each child of the root; the root folder itself is not added.
	/// </summary>
	private IDisposable populateGroupEntities(SourceCache<ISecuredEntity, string> cache)

	{

		return _root.DomainComponentCollections.RootGroup.Subscribe(folder =>

		{

			// Removing and re-adding in one Edit gives subscribers a single change set instead of
			// a remove followed by an add.
			cache.Edit(updater =>

			{

				updater.Remove(updater.Items.Where(item => item.Type == DeviceType.Folder).ToList());

				if (folder.HasChildren)

				{

					updater.AddOrUpdate(

						folder.Folders

							.SelectMany(child => child.Traverse())

							.Select(f => new GroupEntity(f)));

				}

			});

		});

	}



	private IDisposable populateUnitEntities(SourceCache<ISecuredEntity, string> cache)

	{

		// Adds are routed by the change set's parent: under a domain they are nodes, under a node
		// they may be IP devices or archives; changes under other parents add nothing.
		return _root.ConfigurationService.Connect().Subscribe(changes =>

		{

			var added = changes

				.Where(ch => ch.Reason.In(ChangeReason.Add, ChangeReason.Update))

				.ToList();



			if (added.Any())

			{

				var parent = changes.Parent;



				if (parent.Type == UnitType.Domain)

				{

					processNodes(added, cache);

				}

				else if (parent.Type == UnitType.Node)

				{

					var ipDevices = added.Where(unit => unit.Current.Type == UnitType.DeviceIpint).ToList();

					if (ipDevices.Any())

					{

						processIpDevices(ipDevices, cache);

					}



					var archives = added.Where(unit => unit.Current.Type == UnitType.Archive).ToList();

					if (archives.Any())

					{

						processArchives(archives, cache);

					}

				}

			}



			// Removal of any unit drops its access point; removal of a node also drops the video
			// wall entity made from its DisplayId.
			var removedAccessPoints = new List<string>();

			foreach (var removal in changes.Where(change => change.Reason == ChangeReason.Remove))

			{

				var unit = removal.Current;

				removedAccessPoints.Add(unit.AccessPoint);

				if (unit.Type == UnitType.Node)

				{

					removedAccessPoints.Add(GlobalConsts.GetVideoWallAccessPoint((string)unit.DisplayId));

				}

			}



			if (removedAccessPoints.Any())

			{

				// RemoveKeys skips keys that are not in the cache.
				cache.RemoveKeys(removedAccessPoints);

			}

		});

	}



	private void processNodes(IEnumerable<Change<IUnitTypeDescriptor, string>> changes, SourceCache<ISecuredEntity, string> cache)

	{

		// Select is deferred, so ShouldLoadChildren is set during the loop inside Edit, not here.
		var nodes = changes.Select(ch =>

		{

			var unit = ch.Current;

			unit.ShouldLoadChildren = true;



			return unit;

		});



		cache.Edit(updater =>

		{

			foreach (var node in nodes)

			{

				// Each node yields two entries: the node itself and its video wall, whose Parent
				// is the node's access point.
				updater.AddOrUpdate(createUnitEntity(node));

				updater.AddOrUpdate(createVideowallEntity(node));

			}

		});

	}



	private ISecuredEntity createUnitEntity(IUnitTypeDescriptor unit)

	{

		// The access point and device type come from base class helpers; Parent is resolved by
		// getParentUnit.
		return new UnitEntity(GetAccessPoint(unit), GetDeviceType(unit.Type), unit)

		{

			Parent = getParentUnit(unit)

		};

	}



	private ISecuredEntity createVideowallEntity(IUnitTypeDescriptor unit)

	{

		return new UnitEntity(GlobalConsts.GetVideoWallAccessPoint((string)unit.DisplayId), DeviceType.Videowall, unit)

		{

			Parent = unit.AccessPoint

		};

	}



	/// <summary>
	/// A simple camera becomes an entity itself; microphones and telemetry children are always
	/// added, and video channels only when the device is an IP server. Changes whose unit is not an
	/// IIpDeviceUnitTypeDescriptor are skipped by OfType.
	/// </summary>
	private void processIpDevices(IEnumerable<Change<IUnitTypeDescriptor, string>> changes, SourceCache<ISecuredEntity, string> cache)

	{

		cache.Edit(updater =>

		{

			changes.Select(ch => ch.Current).OfType<IIpDeviceUnitTypeDescriptor>().ForEach(ipDeviceUnit =>

			{

				if (ipDeviceUnit.IsSimpleCamera)

				{

					updater.AddOrUpdate(createUnitEntity(ipDeviceUnit));

				}



				IEnumerable<IUnitTypeDescriptor> units = ipDeviceUnit.GetUnitsOfType(UnitType.Microphone, UnitType.Telemetry);

				if (ipDeviceUnit.IsIpServer)

				{

					units = units.Concat(ipDeviceUnit.GetUnitsOfType(UnitType.VideoChannel));

				}



				updater.AddOrUpdate(units.Select(createUnitEntity));

			});

		});

	}



	private void processArchives(IEnumerable<Change<IUnitTypeDescriptor, string>> changes, SourceCache<ISecuredEntity, string> cache)

	{

		cache.AddOrUpdate(changes.Select(ch => createUnitEntity(ch.Current)));

	}



	/// <summary>
	/// Sorts access points into the id list matching each type; types without a case here, folders
	/// among them, add nothing to the request.
	/// </summary>
	private ListObjectPermissionsRequest createObjectPermissionsRequest(string roleId, IReadOnlyCollection<ISecuredEntity> units)

	{

		var result = new ListObjectPermissionsRequest

		{

			RoleId = roleId

		};



		foreach (var unit in units)

		{

			var deviceType = unit.Type;

			var accessPoint = unit.AccessPoint;



			switch (deviceType)

			{

				case DeviceType.Camera:

					result.CameraIds.Add(accessPoint);

					break;



				case DeviceType.Archive:

					result.ArchiveIds.Add(accessPoint);

					break;



				case DeviceType.Microphone:

					result.MicrophoneIds.Add(accessPoint);

					break;



				case DeviceType.Telemetry:

					result.TelemetryIds.Add(accessPoint);

					break;



				case DeviceType.Videowall:

					result.VideowallIds.Add(accessPoint);

					break;

			}

		}



		return result;

	}



	/// <summary>
	/// Video channels and IP devices report their owning node; any other unit reports its direct
	/// parent, or an empty string when it has none.
	/// </summary>
	private string getParentUnit(IUnitTypeDescriptor unit)

	{

		if (unit.Type.In(UnitType.VideoChannel, UnitType.DeviceIpint))

		{

			return unit.GetParentOfType(UnitType.Node).AccessPoint;

		}



		return unit.Parent.ValueOrDefault()?.AccessPoint ?? string.Empty;

	}



	private IDisposable processObjectPermissionsRequestQueue()

	{

		// Buffer emits every 150 ms even when idle, and the Where drops those empty batches.
		// Within a batch, roles are requested in parallel; Concat makes each batch wait for the
		// previous one.
		return _objectPermissionsRequestQueue

			.Buffer(TimeSpan.FromMilliseconds(150d))

			.Where(items => items.Count > 0)

			.Select(items => Observable.FromAsync(async token =>

			{

				try

				{

					await Task.WhenAll(items.GroupBy(item => item.Request.RoleId)

						.Select(requestGroup => listObjectPermissionsAsync(requestGroup.Key, requestGroup.AsList(), token))).ConfigureAwait(false);

				}

				catch (Exception ex)

				{

					Log.Error(ex);

				}

			}))

			.Concat()

			.Subscribe();

	}



	/// <summary>
	/// Merges all tasks of one role into one request; for example, tasks asking for cameras {a, b}
	/// and {b, c} produce one request for {a, b, c}, and each task later gets only its own cameras
	/// back.
	/// </summary>
	private async Task listObjectPermissionsAsync(

		string roleId,

		IReadOnlyList<ListObjectPermissionsTask> tasks,

		CancellationToken token)

	{

		try

		{

			var request = new ListObjectPermissionsRequest

			{

				RoleId = roleId

			};



			// HashSets drop ids requested by more than one task.
			var cameras = new HashSet<string>();

			var mics = new HashSet<string>();

			var telemetry = new HashSet<string>();

			var archives = new HashSet<string>();

			var videowalls = new HashSet<string>();

			foreach (var requestItem in tasks.Select(t => t.Request))

			{

				foreach (var cameraId in requestItem.CameraIds)

				{

					_ = cameras.Add(cameraId);

				}



				foreach (var archieveId in requestItem.ArchiveIds)

				{

					_ = archives.Add(archieveId);

				}



				foreach (var micId in requestItem.MicrophoneIds)

				{

					_ = mics.Add(micId);

				}



				foreach (var telemetryId in requestItem.TelemetryIds)

				{

					_ = telemetry.Add(telemetryId);

				}



				foreach (var videowallId in requestItem.VideowallIds)

				{

					_ = videowalls.Add(videowallId);

				}

			}



			request.CameraIds.AddRange(cameras);

			request.ArchiveIds.AddRange(archives);

			request.MicrophoneIds.AddRange(mics);

			request.TelemetryIds.AddRange(telemetry);

			request.VideowallIds.AddRange(videowalls);



			var response = await _root.Grpc.ExecuteAsync(

				(SecurityService.SecurityServiceClient client) => client.ListObjectPermissionsAsync(request, deadline: _root.DeadlineService.Deadline(client), cancellationToken: token)).ConfigureAwait(false);



			// Folding the response into the cached entry keeps ids from earlier requests that this
			// response did not cover.
			var previous = _objectsPermissions.Lookup(roleId);

			var permissions = addOrUpdate(previous, response.Permissions ?? new ObjectsPermissions());



			_objectsPermissions.AddOrUpdate(permissions, roleId);



			tasks.ForEach(task =>

			{

				var result = getRequestedPermissions(task.Request, permissions);



				task.SetResult(result);

			});

		}

		catch (Exception ex)

		{

			// Any failure, including the gRPC call, fails every task of the batch, so no awaiting
			// caller is left waiting.
			Log.Error(ex);

			tasks.ForEach(task => task.SetException(ex));

		}

	}



	/// <summary>
	/// Copies the previous entry and lets the new response win per id; for example, previous {a: 1,
	/// b: 2} and current {b: 3} give {a: 1, b: 3}.
	/// </summary>
	private ObjectsPermissions addOrUpdate(

		Optional<ObjectsPermissions> previous,

		ObjectsPermissions current)

	{

		if (!previous.HasValue)

		{

			return current;

		}



		var result = new ObjectsPermissions(previous.Value);

		current.CameraAccess.ForEach(access => result.CameraAccess[access.Key] = access.Value);

		current.ArchiveAccess.ForEach(access => result.ArchiveAccess[access.Key] = access.Value);

		current.MicrophoneAccess.ForEach(access => result.MicrophoneAccess[access.Key] = access.Value);

		current.TelemetryPriority.ForEach(access => result.TelemetryPriority[access.Key] = access.Value);

		current.VideowallAccess.ForEach(access => result.VideowallAccess[access.Key] = access.Value);



		return result;

	}



	/// <summary>
	/// Combines answers from several roles by keeping the higher numeric value per id; for example,
	/// previous {a: 1} and current {a: 3, b: 2} give {a: 3, b: 2}. It writes into previous itself
	/// and returns that same object.
	/// </summary>
	private ObjectsPermissions merge(

		ObjectsPermissions previous,

		ObjectsPermissions current)

	{

		var result = previous;



		current.CameraAccess.ForEach(access =>

		{

			if (!result.CameraAccess.TryGetValue(access.Key, out var previous))

			{

				result.CameraAccess[access.Key] = access.Value;

				return;

			}



			result.CameraAccess[access.Key] = (ECameraAccess)Math.Max((int)access.Value, (int)previous);

		});



		current.ArchiveAccess.ForEach(access =>

		{

			if (!result.ArchiveAccess.TryGetValue(access.Key, out var previous))

			{

				result.ArchiveAccess[access.Key] = access.Value;

				return;

			}



			result.ArchiveAccess[access.Key] = (EArchiveAccess)Math.Max((int)access.Value, (int)previous);

		});



		current.MicrophoneAccess.ForEach(access =>

		{

			if (!result.MicrophoneAccess.TryGetValue(access.Key, out var previous))

			{

				result.MicrophoneAccess[access.Key] = access.Value;

				return;

			}



			result.MicrophoneAccess[access.Key] = (EMicrophoneAccess)Math.Max((int)access.Value, (int)previous);

		});



		current.TelemetryPriority.ForEach(access =>

		{

			if (!result.TelemetryPriority.TryGetValue(access.Key, out var previous))

			{

				result.TelemetryPriority[access.Key] = access.Value;

				return;

			}



			result.TelemetryPriority[access.Key] = (ETelemetryPriority)Math.Max((int)access.Value, (int)previous);

		});



		current.VideowallAccess.ForEach(access =>

		{

			if (!result.VideowallAccess.TryGetValue(access.Key, out var previous))

			{

				result.VideowallAccess[access.Key] = access.Value;

				return;

			}



			result.VideowallAccess[access.Key] = (EVideowallAccess)Math.Max((int)access.Value, (int)previous);

		});



		return result;

	}



	/// <summary>
	/// Returns only the requested ids that the cached permissions contain, so ids the server did
	/// not answer are absent from the result.
	/// </summary>
	private ObjectsPermissions getRequestedPermissions(ListObjectPermissionsRequest request, ObjectsPermissions permissions)

	{

		var result = new ObjectsPermissions();



		request.CameraIds.ForEach(id =>

		{

			if (permissions.CameraAccess.TryGetValue(id, out var access))

			{

				result.CameraAccess[id] = access;

			}

		});



		request.ArchiveIds.ForEach(id =>

		{

			if (permissions.ArchiveAccess.TryGetValue(id, out var access))

			{

				result.ArchiveAccess[id] = access;

			}

		});



		request.MicrophoneIds.ForEach(id =>

		{

			if (permissions.MicrophoneAccess.TryGetValue(id, out var access))

			{

				result.MicrophoneAccess[id] = access;

			}

		});



		request.TelemetryIds.ForEach(id =>

		{

			if (permissions.TelemetryPriority.TryGetValue(id, out var access))

			{

				result.TelemetryPriority[id] = access;

			}

		});



		request.VideowallIds.ForEach(id =>

		{

			if (permissions.VideowallAccess.TryGetValue(id, out var access))

			{

				result.VideowallAccess[id] = access;

			}

		});



		return result;

	}



	private IDisposable subscribeVideoWallPermissions()

	{



		return _root.DomainComponentCollections.Nodes.Connect().Subscribe(changes =>

		{

			// Wall ids of removed nodes are taken out of the current map in place, without
			// emitting a new value.
			var removed = changes.Where(ch => ch.Reason == ChangeReason.Remove).Select(ch => ch.Current.Name).ToList();

			if (removed.Any())

			{

				removed.Select(GlobalConsts.GetVideoWallAccessPoint).ForEach(id =>

				{

					_currentUserObjectsPermissions.Value?.VideowallAccess.Remove(id);

				});

			}



			var nodes = _root.DomainComponentCollections.Nodes.Items;

			var wallIds = nodes.Select(node => GlobalConsts.GetVideoWallAccessPoint(node.Name)).ToList();



			// Each current user role gets its own request for all current walls, keyed by the
			// role's Sid as a string.
			CurrentUser.Roles.ForEach(role =>

			{

				var task = new ListObjectPermissionsTask(new ListObjectPermissionsRequest

				{

					RoleId = role.Sid.ToString(),

					VideowallIds = { wallIds }

				});



				var result = task.Run(CancellationToken.None);

				_objectPermissionsRequestQueue.OnNext(task);

				// Only successful results are merged; the lock keeps two role results from reading
				// the same current value and losing one merge.
				_ = result.ContinueWith(t =>
				{
					lock (_currentUserObjectsPermissions)
					{
						var current = _currentUserObjectsPermissions.Value;

						_currentUserObjectsPermissions.OnNext(current is null ? t.Result : merge(current, t.Result));
					}
				}, TaskContinuationOptions.OnlyOnRanToCompletion);

			});

		});

	}



	/// <summary>
	/// Pairs a request with a TaskCompletionSource that the queue processor completes; every
	/// completion uses TrySet, so the first outcome (result, exception or cancellation) wins and
	/// later ones are ignored.
	/// </summary>
	private class ListObjectPermissionsTask

	{

		private TaskCompletionSource<ObjectsPermissions> _tcs = new();



		public ListObjectPermissionsTask(ListObjectPermissionsRequest request)

		{

			Request = request;

		}



		public ListObjectPermissionsRequest Request { get; }



		/// <summary>
		/// Can be called before or after the task is queued; it only hooks the token to
		/// cancellation and returns the same Task each time.
		/// </summary>
		public Task<ObjectsPermissions> Run(CancellationToken token)

		{

			token.Register(() =>

			{

				_ = _tcs.TrySetCanceled();

			});



			return _tcs.Task;

		}



		public void SetResult(ObjectsPermissions permissions)

		{

			_ = _tcs.TrySetResult(permissions);

		}



		public void SetException(Exception exception)

		{

			_ = _tcs.TrySetException(exception);

		}

	}

}
