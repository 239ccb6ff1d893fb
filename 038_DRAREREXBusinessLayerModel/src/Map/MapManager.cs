/*
 * Keeps the set of maps the current user may see, tracks which one is current, and keeps both in
 * step with the selected layout, edit mode and server notifications. Maps are loaded through a
 * MapConfigurationProvider, filtered by enabled provider and sharing rules, and placed into a
 * MapCollection whose change events drive selection of the current map. Edits are buffered until
 * ApplyChanges or CancelChanges; a save records the server's change records in _lastChanges so
 * that later notifications echoing the same changes are skipped. A save in flight is exposed
 * through _saveTcs, and notification batches wait on it before they are applied. Replacing the
 * domain cancels pending loads and rebuilds the notification subscriptions.
 */
using Norvivio.Bl.Events;
using Norvivio.Bl.Maps;
using Norvivio.Bl.Security;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.Save;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Model.Map
{
	public sealed class MapManager : IMapManager, IMapImageResourceLoader, IDisposable
	{
		#region private members
		private static ILogger Log { get => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<MapManager>(); }
		public const string FAILED_LOAD_MAP_TILE_RESOURCE_NAME = "FailedLoadTile";
		private readonly ILayoutManager _layoutManager;
		private readonly IMapCollection _mapCollection;
		private ResourceCollection _mapScripts;
		private IMapArrangementCollection _mapArrangementCollection;
		private IMap _currentMap;
		private bool _isEditMode;
		/// <summary>
		/// Images added for maps not yet saved, keyed by resource name; OpenResource serves these
		/// before asking the provider, and they are handed to the save command when changes are
		/// applied.
		/// </summary>
		private readonly IDictionary<string, Stream> _imageResourcesForUnsavedMap;
		private EMapAccess? _mapAccess;

		/// <summary>
		/// Filled only by LoadMapsMetaAsync; it stays empty until that call completes.
		/// </summary>
		private IMap[] _mapsMeta = Array.Empty<IMap>();
		private readonly IMapConfigurationProvider _mapConfigurationProvider;
		/// <summary>
		/// Locks _lastChanges, which save continuations write on pool threads and notification
		/// handling reads and removes from on the main scheduler.
		/// </summary>
		private readonly object _guard = new object();
		/// <summary>
		/// Change records returned by this instance's own saves; a matching notification removes
		/// its record and is then ignored, so each record suppresses one echo.
		/// </summary>
		private readonly HashSet<ChangeInfo> _lastChanges = new HashSet<ChangeInfo>();
		private readonly CompositeDisposable _cleanup;
		/// <summary>
		/// Replaced on each domain switch; disposing it cancels its token, which stops loads
		/// started for the previous domain from applying their results.
		/// </summary>
		private CancellationDisposable _cancellationToken;
		/// <summary>
		/// Non-null only while SaveMapCollectionAsync runs; doUpdateAsync awaits it so its echo
		/// records are in place before filtering.
		/// </summary>
		private TaskCompletionSource<bool> _saveTcs;
		#endregion private members
		#region public members

		public MapManager(ILayoutManager layoutManager, IRootContainer root)
		{
			_layoutManager = Guard.ArgumentNotNull(layoutManager, "layoutManger");
			CurrentDomain = root;
			_imageResourcesForUnsavedMap = new Dictionary<string, Stream>();
			_mapCollection = new MapCollection();
			_mapConfigurationProvider = new MapConfigurationProvider(root);
			_cleanup = new CompositeDisposable();
			_cancellationToken = new CancellationDisposable();
			SupportedMapProviders = getSupportedMapProviders();

			_layoutManager.CurrentLayoutChanged += layoutManager_CurrentLayoutChanged;
			_mapCollection.MapRemoved += mapCollection_MapRemoved;
			_mapCollection.CollectionRefreshed += mapCollection_CollectionRefreshed;
		}

		/// <summary>
		/// Detaches the three handlers attached in the constructor, then ends the notification
		/// subscriptions and cancels pending loads.
		/// </summary>
		public void Dispose()
		{
			_layoutManager.CurrentLayoutChanged -= layoutManager_CurrentLayoutChanged;
			_mapCollection.MapRemoved -= mapCollection_MapRemoved;
			_mapCollection.CollectionRefreshed -= mapCollection_CollectionRefreshed;

			_cleanup?.Dispose();
			_cancellationToken?.Dispose();
		}

		public IMapCollection MapCollection { get => _mapCollection; }
		public IMap[] MapsMeta { get => _mapsMeta; }

		public IEnumerable<IMap> GetAvailableMaps()
		{
			return MapCollection.Maps.Where(checkMapSharing);
		}

		public IMap GetMapById(Guid mapId)
		{
			return MapCollection.Maps.Where(map => map.Id == mapId && checkMapSharing(map)).FirstOrDefault();
		}

		/// <summary>
		/// A map is visible when it is public, owned by the current user, or shared by role with at
		/// least one of the user's role Sids; e.g. a ByRole map shared with roles {R1, R2} is
		/// visible to a user holding R2, while any other sharing kind held by someone else is
		/// hidden.
		/// </summary>
		private bool checkMapSharing(IMap map)
		{
			if (map.Sharing.Kind != MapSharingKind.Public
				&& map.Sharing.Owner != CurrentUser.Sid)
			{
				if (map.Sharing.Kind is MapSharingKind.ByRole
					&& map.Sharing.SharedRoles is not null)
				{
					var q = from access in map.Sharing.SharedRoles
							join role in CurrentUser.Roles.Select(r => r.Sid) on access equals role
							select true;

					return q.Any();
				}

				return false;
			}

			return true;
		}

		/// <summary>
		/// The getter creates an empty collection on first use; the setter prunes arrangements
		/// whose layouts the layout manager no longer holds.
		/// </summary>
		public IMapArrangementCollection MapArrangementCollection
		{
			get => _mapArrangementCollection ?? (_mapArrangementCollection = new MapArrangementCollection());
			set
			{
				_mapArrangementCollection = value;
				cleanMapArrangementCollection();
			}
		}

		/// <summary>
		/// Backed by _mapScripts, which each collection update replaces with an empty collection,
		/// so scripts set earlier are dropped then.
		/// </summary>
		public List<Script> Scripts
		{
			get => _mapScripts.GetResources<Script>().ToList();
			set => _mapScripts.SetResources(value);
		}

		public event DataEventHandler<SetMapOptions> CurrentMapChanged;
		public event EventHandler EditModeChanged;
		public event EventHandler ChangesApplied;
		public event EventHandler ChangesReverted;

		public event EventHandler MapCollectionUpdated;
		public event DataEventHandler<IEnumerable<IMap>> MapCollectionRefreshed;
		public event DataEventHandler<Pair<string, DRAREREX.BusinessLayer.Contracts.DetectorEventDetails.GeoPositionInfo>> UpdateMarkerPosition;
		public event EventHandler InitializationCompleted;
		#endregion public members

		public IMap CurrentMap
		{
			get => _currentMap;
			set => setMap(value, new SetMapOptions
			{
				ApplyArrangementFromLayout = true,
				ApplyMapViewModeFromScene = true,
			});
		}

		/// <summary>
		/// Raises CurrentMapChanged when ForceMapReload is set, when exactly one of the old and new
		/// maps is null, or when both are set and not Equals; two nulls raise nothing. The field is
		/// assigned before the event, so handlers read the new CurrentMap.
		/// </summary>
		private void setMap(IMap value, SetMapOptions options)
		{
			var isMapValueDeepEquals = false;
			if (!options.ForceMapReload && ((_currentMap is null) == (value is null)))
			{
				isMapValueDeepEquals = !(_currentMap?.Equals(value) ?? true);
			}
			else
				isMapValueDeepEquals = true;

			_currentMap = value;

			if (isMapValueDeepEquals)
			{
				CurrentMapChanged?.Call(this, options);
			}

		}
		public IUser CurrentUser { get => CurrentDomain.SecurityManager.CurrentUser; }
		public IRootContainer CurrentDomain { get; private set; }

		public bool IsEditMode
		{
			get => _isEditMode;
			private set
			{
				if (_isEditMode == value)
				{
					return;
				}

				_isEditMode = value;
				EditModeChanged.Call(this);
			}
		}
		/// <summary>
		/// The three checks rely on the numeric order of EMapAccess values, so a higher access
		/// level grants each lower permission.
		/// </summary>
		public bool IsMapChangingPermitted { get => MapAccess >= EMapAccess.RW; }
		public bool IsMapMoveScalePermitted { get => MapAccess >= EMapAccess.R_MV_SCALE; }
		public bool IsMapViewOnlyPermitted { get => MapAccess >= EMapAccess.R; }

		private EMapAccess MapAccess
		{
			// Computed on first read and then kept in _mapAccess.
			get => _mapAccess ?? (_mapAccess = getMapAccess()) ?? default;
		}
		public IReadOnlyList<MapProvider> SupportedMapProviders { get; }

		/// <summary>
		/// Each read builds a new cache over the domain's providers, keeping only those with at
		/// least one enabled map type.
		/// </summary>
		public IObservableCache<MapProvider, string> AvailableMapProviders => CurrentDomain.DomainComponentCollections.MapProviders
			.Connect(provider => provider.MapTypes.Values.Any(mt => mt.Enabled), suppressEmptyChangeSets: true)
			.AsObservableCache();

		public bool HasMaps => GetAvailableMaps().Any();

		/// <summary>
		/// Filters by provider, replaces the collection contents, then rebuilds the notification
		/// subscriptions for the current domain.
		/// </summary>
		private void setMapCollection(IEnumerable<IMap> loadedMaps)
		{
			var availableMaps = getSupportedMaps(loadedMaps);
			updateMapCollection(availableMaps);

			subscribeMapUpdates();
		}

		/// <summary>
		/// The fetch resumes off the UI thread, so the result is marshalled back; when the token
		/// was cancelled by a domain switch the stale maps are dropped, but InitializationCompleted
		/// is still raised.
		/// </summary>
		public async Task InitMapsAsync()
		{
			var token = _cancellationToken.Token;
			var maps = await _mapConfigurationProvider
				.GetMapsAsync(token)
				.ConfigureAwait(false);

			Framework.Utility.CallHelper.AsyncMarshalToUiIfRequired(() =>
			{
				if (!token.IsCancellationRequested)
				{
					setMapCollection(maps);
				}

				CallHelper.Call(this, InitializationCompleted);
			});
		}
		public async Task LoadMapsMetaAsync(CancellationToken token)
		{
			_mapsMeta = await _mapConfigurationProvider.GetMapsMetaAsync(token);
		}

		/// <summary>
		/// Cancels work tied to the previous domain before loading maps for the new one, and the
		/// cancellation check skips the result if another switch happened meanwhile.
		/// </summary>
		public async Task SetCurrentDomainAsync(IRootContainer root)
		{
			if (CurrentDomain == root)
			{
				return;
			}

			CurrentDomain = root;
			_cancellationToken.Dispose();
			_cancellationToken = new CancellationDisposable();

			var token = _cancellationToken.Token;

			var maps = await _mapConfigurationProvider.SetCurrentDomainAsync(root, token);

			if (!token.IsCancellationRequested)
			{
				setMapCollection(maps);
			}
		}
		public void AddOrUpdateImageResource(Stream image, string name)
		{
			_imageResourcesForUnsavedMap[name] = image;
		}

		/// <summary>
		/// Buffered images are rewound and copied, so each caller gets its own stream positioned at
		/// zero; otherwise the image is loaded by map id, its metadata and Etag are written back to
		/// the resource, and the bytes are wrapped in a non-writable MemoryStream.
		/// </summary>
		public Stream OpenResource(IMapImageResource resource)
		{
			if (_imageResourcesForUnsavedMap.TryGetValue(resource.Name, out var imageSource))
			{
				imageSource.Position = 0;

				return StreamHelper.CopyToNewStream<MemoryStream>(imageSource, true);
			}

			var image = _mapConfigurationProvider.LoadMapImage(resource.MapId);

			resource.UpdateFromMeta(image.Meta);
			resource.Etag = image.Etag;

			imageSource = new MemoryStream(image.Data.ToByteArray(), false)
			{
				Position = 0
			};

			return imageSource;
		}

		/// <summary>
		/// Leaves edit mode first, closes the buffered image streams, and reverts the collection
		/// while reattaching this instance as the image loader of the restored maps. If the revert
		/// left no current map, the layout's map or else the first available one is chosen.
		/// </summary>
		public void CancelChanges()
		{
			if (!IsEditMode)
			{
				return;
			}

			IsEditMode = false;
			closeBufferedImageResources();

			_mapCollection.Revert(updateImageLoaders);

			if (CurrentMap == null && MapCollection.Maps.Any())
			{
				CurrentMap = getCandidateToCurrentMapForRevertedMapCollection();
			}

			CallHelper.Call(ChangesReverted, this);
		}

		/// <summary>
		/// ChangesApplied is raised while IsEditMode is still true, so its handlers observe edit
		/// mode; EditModeChanged follows.
		/// </summary>
		public void ApplyChanges(ISaveMapAndLayoutCommand saveCommand)
		{
			if (!IsEditMode)
			{
				return;
			}

			if (saveCommand is not null)
			{
				addApplyChangesToSaveQueue(saveCommand);
			}

			_mapCollection.SetAsBaseState();
			CallHelper.Call(ChangesApplied, this);
			IsEditMode = false;
		}

		/// <summary>
		/// Without change permission the call does nothing and no event is raised.
		/// </summary>
		public void SwitchOnEditMode()
		{
			if (IsMapChangingPermitted)
			{
				IsEditMode = true;
			}
		}

		/// <summary>
		/// Only maps containing a marker for the camera qualify; among them the one matching the
		/// most layout cameras wins. The start value of -1 lets a qualifying map with zero matches
		/// be chosen, and ties keep the earlier map, e.g. A with 2 and B with 2 returns A.
		/// </summary>
		public IMap FindSuitableMapIfSelectedCameraAbsentInCurrentMap(string cameraName, ILayout layout)
		{
			var cameraNames = layout.Cells.Where(cell => cell.CameraAdapter.Camera != null).Select(cell => cell.CameraAdapter.Name);

			IMap suitableMap = null;
			var maxMatchedCells = -1;

			foreach (var map in GetAvailableMaps())
			{
				if (!map.Markers.Any(marker => marker.ComponentName == cameraName))
				{
					continue;
				}

				var matchedMarkers = map.GetMatchedMarkerCount(cameraNames);
				if (matchedMarkers > maxMatchedCells)
				{
					maxMatchedCells = matchedMarkers;
					suitableMap = map;
				}
			}

			return suitableMap;
		}

		/// <summary>
		/// A layout tied to the current map in Planned view mode is preferred over one tied to no
		/// map.
		/// </summary>
		public ILayout FindSuitableLayoutIfSelectedCameraAbsentInCurrentLayout(string cameraName)
		{
			return findLayoutWithSelectedCameraAndLinkedToCurrentMap(cameraName) ??
			findLayoutWithSelectedCameraAndNotLinkedToAnyMap(cameraName);
		}

		/// <summary>
		/// Returns false without switching in edit mode, when the current layout already shows the
		/// camera, or when any of its cells has an SMT board. If no existing layout fits, a
		/// one-camera layout is created and its adapters are restored without awaiting.
		/// </summary>
		public bool SwitchToSuitableLayoutIfSelectedCameraAbsentInCurrentLayout(string cameraName)
		{
			if (IsEditMode)
			{
				return false;
			}

			if (_layoutManager.CurrentLayout.ContainedCameras.Any(o => o.Name == cameraName) ||
				_layoutManager.CurrentLayout.Cells.Where(oo => oo.BoardSettings != null)
					.Any(o => o.BoardSettings.BoardParams.BoardType == BoardType.SMT))
			{
				return false;
			}

			var suitableLayout = FindSuitableLayoutIfSelectedCameraAbsentInCurrentLayout(cameraName);
			if (suitableLayout == null)
			{
				suitableLayout = _layoutManager.CreateOneKratorLayoutForCamera(cameraName);
				_layoutManager.RestoreCameraAdaptersForLayoutAsync(suitableLayout);
			}

			_layoutManager.CurrentLayout = suitableLayout;
			return true;
		}

		/// <summary>
		/// Each call renders the resource into a fresh PNG stream rewound to zero; the caller owns
		/// that stream.
		/// </summary>
		public MemoryStream GetFailedLoadImage()
		{
			var failedTileImage =
				ServiceLocator.GetInstance<IResourceManager>().GetResource(FAILED_LOAD_MAP_TILE_RESOURCE_NAME);
			Guard.ArgumentNotNull(failedTileImage, "GetFailedLoadImageStream : can't find failed load image resource.");

			var imageStream = new MemoryStream();
			failedTileImage.Save(imageStream, ImageFormat.Png);
			imageStream.Seek(0, SeekOrigin.Begin);

			return imageStream;
		}

		public IMarker FindMarker(string name)
		{
			return FindMarker(CurrentMap, name);
		}

		/// <summary>
		/// Searches markers across all levels of the map and returns the first whose ComponentName
		/// matches, or null.
		/// </summary>
		public IMarker FindMarker(IMap map, string name)
		{
			if (map == null)
			{
				return null;
			}

			return map.Levels.SelectMany(m => m.Markers).FirstOrDefault(marker => marker.ComponentName == name);
		}
		#region private methods

		private void cleanMapArrangementCollection()
		{
			if (_mapArrangementCollection == null)
			{
				return;
			}

			var availableLayoutIds = _layoutManager.Layouts.Select(layout => layout.LayoutGuid).ToList();
			_mapArrangementCollection.RemoveExceptLayouts(availableLayoutIds);
		}
		/// <summary>
		/// The provider calls resume off the calling thread, and the collection refresh is then
		/// invoked through CallHelper.AsyncInvoke. Both responses add their change records to
		/// _lastChanges under the lock so that the matching notifications are treated as echoes.
		/// </summary>
		public async Task SaveMapCollectionAsync(
			ChangeMapsRequest changeRequest,
			UpdateMarkersRequest updateRequest,
			CancellationToken token = default)
		{
			_saveTcs = new TaskCompletionSource<bool>();

			try
			{
				var changed = new HashSet<string>();
				var needUpdateOrder = false;
				IList<Guid> removed = Array.Empty<Guid>();

				if (changeRequest is not null)
				{
					var response = await _mapConfigurationProvider
						.SaveMapCollectionAsync(changeRequest, token)
						.ConfigureAwait(false);

					lock (_guard)
					{
						response.Info.ForEach(change => _lastChanges.Add(change));
					}

					// Ids of created, updated, re-imaged and re-shared maps are merged into one
					// set, so a map touched in several ways is refreshed once.
					changeRequest
						.Created.Select(cr => cr.Id)
						.Concat(changeRequest.Updated.Select(up => up.MapId))
						.Concat(changeRequest.UpdatedImages.Select(img => img.MapId))
						.Concat(changeRequest.UpdatedSharing.Select(sh => sh.MapId))
						.ForEach(change => changed.Add(change));

					removed = changeRequest.Removed.Select(rem => rem.ToGuid()).ToList();
					needUpdateOrder = changeRequest.UpdatedOrders.Any();
				}

				if (updateRequest is not null)
				{
					var response = await _mapConfigurationProvider
						.UpdateMarkersAsync(updateRequest, token)
						.ConfigureAwait(false);

					lock (_guard)
					{
						response.Info.ForEach(change => _lastChanges.Add(change));
					}

					updateRequest.Changed.Select(ch => ch.MapId).ForEach(change => changed.Add(change));
				}

				await CallHelper
					.AsyncInvoke(() => updateMapCollectionAsync(changed, removed, needUpdateOrder, token), token)
					.ConfigureAwait(false);
			}
			finally
			{
				_saveTcs.TrySetResult(true);
				_saveTcs = null;
			}
		}

		private ILayout findLayoutWithSelectedCameraAndLinkedToCurrentMap(string selectedCameraName)
		{
			var layoutsLinkedToCurrentMap = _layoutManager.SelectLayouts(layout =>
				layout.MapId == CurrentMap.Id && layout.MapViewMode == MapViewMode.Planned);

			return findLayoutWithMaximumMatchedCameras(selectedCameraName, layoutsLinkedToCurrentMap);
		}

		private ILayout findLayoutWithSelectedCameraAndNotLinkedToAnyMap(string selectedCameraName)
		{
			return findLayoutWithMaximumMatchedCameras(
				selectedCameraName,
				_layoutManager.SelectLayouts(layout => layout.MapId == Guid.Empty));
		}

		/// <summary>
		/// Starting at zero means a layout must score at least one to be chosen; ties keep the
		/// first layout found.
		/// </summary>
		private ILayout findLayoutWithMaximumMatchedCameras(string clickedCameraName, IEnumerable<ILayout> layouts)
		{
			var maxMatchedCameras = 0;
			ILayout suitableLayout = null;
			foreach (var layout in layouts)
			{
				var numberOfMatchedCamera = getMatchedCameraCount(layout, clickedCameraName);

				if (numberOfMatchedCamera > maxMatchedCameras)
				{
					maxMatchedCameras = numberOfMatchedCamera;
					suitableLayout = layout;
				}
			}

			return suitableLayout;
		}

		/// <summary>
		/// Zero unless the layout shows the selected camera; otherwise counts the current map's
		/// video camera markers whose camera the layout also shows, e.g. a layout with cameras X
		/// and Y against markers for X, Y and Z scores 2 when X is selected.
		/// </summary>
		private int getMatchedCameraCount(ILayout layout, string selectedInactiveCameraName)
		{
			var matchedCameraCount = 0;
			if (layoutContainsCameraWithName(layout, selectedInactiveCameraName))
			{
				matchedCameraCount +=
					CurrentMap.Markers
						.Where(marker => marker is IVideoCameraMarker)
						.Cast<IVideoCameraMarker>()
						.Count(marker => layoutContainsCameraWithName(layout, marker.ComponentName));
			}

			return matchedCameraCount;
		}

		private static bool layoutContainsCameraWithName(ILayout layout, string cameraName)
		{
			return layout.Cells.Any(cell => cell.CameraAdapter != null && cell.CameraAdapter.Name == cameraName);
		}

		/// <summary>
		/// Resources that are null or default are skipped; the rest get this instance as loader so
		/// OpenResource serves their images.
		/// </summary>
		private void updateImageLoaders(IEnumerable<IMap> maps)
		{
			maps?.Where(map => !map.ImageResource?.IsDefault ?? false)
				.ForEach(map => map.ImageResource.Loader = this);
		}

		private void updateMapCollection(IEnumerable<IMap> maps)
		{
			updateImageLoaders(maps);

			// Loaders are set before this step because the null-conditional above already
			// tolerates null, while SubstituteBy needs a sequence.
			maps = maps ?? Array.Empty<IMap>();

			_mapCollection.SubstituteBy(maps);
			onMapCollectionUpdated();
		}

		/// <summary>
		/// Scripts are reset, the current map is resynced to the layout, and obsolete cached images
		/// are cleaned on the thread pool against the new resource set before listeners are told.
		/// </summary>
		private void onMapCollectionUpdated()
		{
			_mapScripts = new ResourceCollection();
			setCurrentMapWhenCurrentLayoutChanged();
			Task.Run(() => MapImagesStorage.CleanObsoleteImages(_mapCollection.Maps.Select(m => m.ImageResource)));
			CallHelper.Call(MapCollectionUpdated, this);
		}

		/// <summary>
		/// Rebuilds the child tree below the map by comparing each ParentId case-insensitively with
		/// the parent's Guid string, recursing into every child found.
		/// </summary>
		public void AddChildren(IMap map)
		{
			if (map == null)
			{
				return;
			}

			map.ChildMaps.Clear();

			MapCollection.Maps.Where(m => m.ParentId.EqualsIgnoreCase(map.Id.ToString())).ForEach(childMap =>
			{
				map.ChildMaps.Add(childMap);
				AddChildren(childMap);
			});
		}

		/// <summary>
		/// A map is kept when its provider is available and its map type exists and is enabled;
		/// when NgpVersion.Is460Branch returns true for the domain, every map is kept.
		/// </summary>
		private List<IMap> getSupportedMaps(IEnumerable<IMap> maps)
		{
			var list = new List<IMap>();

			foreach (var map in maps)
			{
				var provider = AvailableMapProviders.Lookup(map.ProviderId).ValueOrDefault();
				if ((provider != null && provider.MapTypes.TryGetValue(map.MapTypeId, out var mapType) && mapType.Enabled)
					|| NgpVersion.Is460Branch(CurrentDomain))
				{

					list.Add(map);
				}
			}

			return list;
		}

		/// <summary>
		/// Picks a replacement when the current map is gone, but keeps the current map when the
		/// replacement is one of its descendants. ForceMapReload makes listeners reload even when
		/// the same map stays current.
		/// </summary>
		private void onMapCollectionRefreshed(IEnumerable<IMap> oldMaps)
		{
			var map = FindNewMapIfDeleted(CurrentMap, oldMaps);

			setMap(isUpdatedMapChildOfTheCurrentMap(map)
				? CurrentMap
				: map,
				new SetMapOptions
				{
					ForceMapReload = true,
					ApplyArrangementFromLayout = true,
				});

			MapCollectionRefreshed.Call(this, oldMaps);
		}

		/// <summary>
		/// Walks up the ParentId chain through the visible maps and returns true once a parent
		/// equals the current map; a missing or hidden ancestor ends the walk with false.
		/// </summary>
		private bool isUpdatedMapChildOfTheCurrentMap(IMap map)
		{
			if (map == null || CurrentMap == null)
			{
				return false;
			}

			if (string.IsNullOrEmpty(map.ParentId))
			{
				return false;
			}

			if (map.ParentId.EqualsIgnoreCase(CurrentMap.Id.ToString()))
			{
				return map.ParentId.EqualsIgnoreCase(CurrentMap.Id.ToString());
			}

			return isUpdatedMapChildOfTheCurrentMap(GetMapById(Guid.Parse(map.ParentId)));
		}

		private void mapCollection_CollectionRefreshed(object sender, DataEventArgs<IEnumerable<IMap>> e)
		{
			onMapCollectionRefreshed(e.Data);
		}

		/// <summary>
		/// Each map is told of the removal first, then arrangements for it are dropped and the
		/// current map is reselected using the collection before removal; an unsaved buffered image
		/// of the removed map is disposed.
		/// </summary>
		private void mapCollection_MapRemoved(object sender, KeyValueDataEventArgs<IMap, IEnumerable<IMap>> e)
		{
			MapCollection.Maps.ForEach(map => map.ProcessMapRemoved(e.Key.Id));

			_mapArrangementCollection?.RemoveItemsBy(e.Key.Id);
			onMapCollectionRefreshed(e.Value);

			var resource = e.Key.ImageResource;

			if (resource != null && _imageResourcesForUnsavedMap.TryGetValue(resource.Name, out var image))
			{
				image.Dispose();
				_imageResourcesForUnsavedMap.Remove(resource.Name);
			}
		}

		private void layoutManager_CurrentLayoutChanged(object sender, EventArgs e)
		{
			setCurrentMapWhenCurrentLayoutChanged();
		}

		/// <summary>
		/// Switches to the layout's map when it is visible and differs from the current one;
		/// otherwise fills an empty selection with the first visible map and leaves any current map
		/// in place.
		/// </summary>
		private void setCurrentMapWhenCurrentLayoutChanged()
		{
			if (_layoutManager.CurrentLayout == null)
			{
				return;
			}

			var map = GetMapById(_layoutManager.CurrentLayout.MapId);
			var setMapOptions = new SetMapOptions
			{
				ApplyArrangementFromLayout = true
			};

			if (map != null && CurrentMap != map)
			{
				setMap(map, setMapOptions);

				return;
			}

			if (CurrentMap == null)
			{
				setMap(GetAvailableMaps().FirstOrDefault(), setMapOptions);
			}
		}

		/// <summary>
		/// Returns the old map when it is null or the old collection is empty. Otherwise the
		/// layout's map wins; failing that, the old collection is scanned starting at the old map
		/// and wrapping around, e.g. old [A, B, C, D] with current C checks C, D, A, B and returns
		/// the first still visible, else the first visible map.
		/// </summary>
		public IMap FindNewMapIfDeleted(IMap oldMap, IEnumerable<IMap> oldCollection)
		{
			if (oldMap == null || !oldCollection.Any())
			{
				return oldMap;
			}

			var availableMaps = GetAvailableMaps().ToList();

			var layoutMap = availableMaps.FirstOrDefault(map => map.Id == _layoutManager.CurrentLayout.MapId);

			if (layoutMap != null)
			{
				return layoutMap;
			}

			var newSelectedMap = oldCollection
				.SkipWhile(map => map.Id != oldMap.Id)
				.Concat(oldCollection.TakeWhile(map => map.Id != oldMap.Id))
				.Select(map => availableMaps.FirstOrDefault(newMap => newMap.Id == map.Id))
				.FirstOrDefault(map => map != null);

			return newSelectedMap ?? availableMaps.FirstOrDefault();
		}

		private void closeBufferedImageResources()
		{
			foreach (var imageResource in _imageResourcesForUnsavedMap.Values)
			{
				imageResource.Close();
			}

			_imageResourcesForUnsavedMap.Clear();
		}

		private EMapAccess getMapAccess()
		{
			return SecurityPermissionChecker.GetMapAccess();
		}

		private IMap getCandidateToCurrentMapForRevertedMapCollection()
		{
			var layoutMapId = _layoutManager.CurrentLayout.MapId;

			return GetMapById(layoutMapId) ?? GetAvailableMaps().FirstOrDefault();
		}

		private IReadOnlyList<MapProvider> getSupportedMapProviders()
		{
			try
			{
				return MapProvidersConfigurationParser.Parse();
			}
			catch (Exception e)
			{
				Log.Error(e);
			}

			return Array.Empty<MapProvider>();
		}

		/// <summary>
		/// Only a changed collection is handed to the command, together with the buffered images.
		/// The handler reacts only to completion of this command id, detaches itself, and empties
		/// the buffer.
		/// </summary>
		private void addApplyChangesToSaveQueue(ISaveMapAndLayoutCommand saveCommand)
		{
			var layoutId = saveCommand.CommandId;

			if (_mapCollection.EditingStatus == EditingStatus.Changed)
			{
				saveCommand.SetMapCollectionForSave(_mapCollection, _imageResourcesForUnsavedMap);

				EventHandler<SaveProcessCompletedEventArgs> saveEventHandler = null;

				saveEventHandler = (sender, args) =>
				{
					if (!(sender is ISaveMapAndLayoutCommand command) || command.CommandId != layoutId)
					{
						return;
					}

					command.Completed -= saveEventHandler;
					_imageResourcesForUnsavedMap.Clear();
				};

				saveCommand.Completed += saveEventHandler;
			}
		}

		/// <summary>
		/// Clearing first drops the subscriptions of a previous domain.
		/// </summary>
		private void subscribeMapUpdates()
		{
			_cleanup.Clear();

			// Notifications are gathered in 500 ms windows, empty windows are dropped, and each
			// batch runs on the main scheduler; Concat runs batches one after another so updates
			// never overlap.
			_cleanup.Add(
					CurrentDomain.NotificationService.MapsChanged
						.Connect()
						.Buffer(TimeSpan.FromMilliseconds(500))
						.Where(items => items.Count > 0)
						.ObserveOnMain()
						.Select(updates => Observable.FromAsync(() => doUpdateAsync(updates), CallHelper.MainScheduler))
						.Concat()
						.Subscribe(_ => { }, ex => Log.Error(ex)));

			// Only geo-position detector events reach processDetectorEvent.
			_cleanup.Add(
					CurrentDomain.NotificationService.DetectorEvent
						.Connect()
						.Where(ev => ev.DetectorsGroup.Contains(Norvivio.Bl.Events.EDetectorsGroup.GeoPositionChangedV1))
						.Select(ev => ev.ToDetectorEventArgs())
						.Where(ev => ev.Type == DetectorType.GeoPositionInfo)
						.Subscribe(processDetectorEvent, ex => Log.Error(ex)));
		}

		/// <summary>
		/// Awaiting an in-flight save first ensures its echo records are in _lastChanges before
		/// events are filtered. Failures are logged and swallowed, so one bad batch does not end
		/// the subscription.
		/// </summary>
		private async Task doUpdateAsync(IList<MapsChangedEvent> updates)
		{
			try
			{
				var task = Volatile.Read(ref _saveTcs);
				if (task is not null)
				{
					await task.Task;
				}

				var changed = updates
					.Where(acceptMapChangeEvent)
					.Select(ch => ch.MapId)
					.Distinct();

				// An order change is applied only when the event names the current user's Sid as
				// subject.
				var needUpdateOrder = updates
					.Any(ch => ch.Action == MapsChangedEvent.Types.ChangeAction.Order
						&& ch.SubjectId == CurrentDomain.SecurityManager.CurrentUser.Sid.ToString());

				var removed = updates
					.Where(acceptMapRemoveEvent)
					.Select(change =>
					{
						return change.MapId.ToGuid();
					})
					.Distinct()
					.ToList();

				await updateMapCollectionAsync(changed, removed, needUpdateOrder, _cancellationToken.Token)
					.ConfigureAwait(false);
			}
			catch (Exception e)
			{
				Log.Error(e);
			}
		}

		/// <summary>
		/// Fetched maps pass the provider filter again and receive image loaders before being
		/// applied. Each await is followed by a cancellation check so results for a replaced domain
		/// are dropped. If nothing changed, nothing was removed and no order was fetched, the
		/// collection is left untouched.
		/// </summary>
		private async Task updateMapCollectionAsync(
			IEnumerable<string> mapIds,
			IList<Guid> removed,
			bool needUpdateOrder,
			CancellationToken token)
		{
			var updated = await _mapConfigurationProvider
				.GetMapsAsync(mapIds, token)
				.ConfigureAwait(false);

			if (token.IsCancellationRequested)
			{
				return;
			}

			var changed = getSupportedMaps(updated);

			updateImageLoaders(changed);

			Guid[] order = null;

			if (needUpdateOrder)
			{
				order = await _mapConfigurationProvider.GetMapsOrderAsync(token)
					.ConfigureAwait(false);

				if (token.IsCancellationRequested)
				{
					return;
				}
			}

			if (changed.Any() || removed.Any() || order != null)
			{
				await Framework.Utility.CallHelper.AsyncInvoke(() =>
				{
					if (changed.Any() || removed.Any())
						_mapCollection.Update(changed, removed);

					if (order != null)
						_mapCollection.SetOrder(order, true);

				}, token).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Create, Image and Share events map to a change record; any other action is rejected. An
		/// event equal to a recorded own change consumes that record and is rejected, so a second
		/// identical event would be accepted.
		/// </summary>
		private bool acceptMapChangeEvent(MapsChangedEvent change)
		{
			var mapInfo = change.Action switch
			{
				MapsChangedEvent.Types.ChangeAction.Create => new ChangeInfo
				{
					Entity = ChangeInfo.Types.EEntity.Map,
					Id = change.MapId,
					Etag = change.Etag
				},
				MapsChangedEvent.Types.ChangeAction.Image => new ChangeInfo
				{
					Entity = ChangeInfo.Types.EEntity.MapImage,
					Id = change.MapId,
					Etag = change.Etag
				},
				MapsChangedEvent.Types.ChangeAction.Share => new ChangeInfo
				{
					Entity = ChangeInfo.Types.EEntity.MapSharing,
					Id = change.MapId,
					Etag = change.Etag
				},
				_ => null,
			};

			if (mapInfo is null)
				return false;

			lock (_guard)
			{
				return !_lastChanges.Remove(mapInfo);
			}
		}

		/// <summary>
		/// Same echo filtering as acceptMapChangeEvent, applied only to Remove events.
		/// </summary>
		private bool acceptMapRemoveEvent(MapsChangedEvent change)
		{
			var mapInfo = change.Action switch
			{
				MapsChangedEvent.Types.ChangeAction.Remove => new ChangeInfo
				{
					Entity = ChangeInfo.Types.EEntity.Map,
					Id = change.MapId,
					Etag = change.Etag
				},
				_ => null,
			};

			if (mapInfo is null)
				return false;

			lock (_guard)
			{
				return !_lastChanges.Remove(mapInfo);
			}
		}

		/// <summary>
		/// Only the last detail is inspected; when it is a GeoPositionInfo, the event's Origin and
		/// that position are forwarded to listeners.
		/// </summary>
		private void processDetectorEvent(DetectorEventArgs e)
		{
			if (e.Details?.LastOrDefault() is DRAREREX.BusinessLayer.Contracts.DetectorEventDetails.GeoPositionInfo position)
			{
				UpdateMarkerPosition?.Call(this, new Pair<string, DRAREREX.BusinessLayer.Contracts.DetectorEventDetails.GeoPositionInfo>(e.Origin, position));
			}
		}
		#endregion
	}
}
