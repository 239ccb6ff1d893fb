using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Runtime.CompilerServices;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using DynamicData;
using Grpc.Core;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Layout;
using Norvivio.Bl.Maps;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Components;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Iterator;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model
{
    /// <summary>
    /// The camera, layout and map members of the component collections, written from their callers (BusinessLayerProvider,
    /// LayoutManager) and the loaders the constructor wires.
    /// </summary>
    public partial class DomainComponentCollections : IDomainComponentCollections, IDisposable
    {
        private ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);

        public event DataEventHandler<IComponentAdapter> ComponentChanged;

        public event EventHandler NodesVersionChanged;

        public IObservableCache<Slideshow, string> Slideshows => _slideshows;

        public IObservableCache<MapListItem, Guid> Maps => _maps;

        public Task EnsureLayouts()
        {
            return _loadLayoutsTask.Run();
        }

        public Task EnsureMaps()
        {
            return _loadMapsTask.Run();
        }

        public IEnumerable<MapListItem> GetAvailableMaps()
        {
            return _maps.Items.Where(isMapSharedWithCurrentUser);
        }

        public bool BelongsToDomain(string accessPoint)
        {
            return _nodes.Items.Any(node => node.IsComponentOwner(accessPoint));
        }

        public async Task<ICameraAdapter> GetCameraAdapterAsync(string cameraName, CancellationToken token = default)
        {
            return (await GetCameraAdaptersAsync(new[] { cameraName }, token).ConfigureAwait(false)).FirstOrDefault();
        }

        /// <summary>
        /// Cameras already held are returned as they are; the others are queued to the batching loader, and the call
        /// returns once their batch has come back. A name the server does not know is left out.
        /// </summary>
        public async Task<IReadOnlyCollection<ICameraAdapter>> GetCameraAdaptersAsync(IEnumerable<string> cameraNames, CancellationToken token = default)
        {
            var names = cameraNames.Distinct().ToList();
            var tasks = names.Where(name => !_cameraAdapters.Lookup(name).HasValue)
                .Select(name => new ComponentLoadTask<ICameraAdapter>(name)).ToList();
            tasks.ForEach(_camerasLoader.OnNext);
            await Task.WhenAll(tasks.Select(task => task.Task)).ConfigureAwait(false);
            token.ThrowIfCancellationRequested();

            return names.Select(name => _cameraAdapters.Lookup(name)).Where(camera => camera.HasValue).Select(camera => camera.Value).ToList();
        }

        public Task<IReadOnlyCollection<ICameraAdapter>> GetAllCameraAdaptersAsync(CancellationToken token = default)
        {
            return listCameraAdaptersAsync(CameraDiscovery.List(_root, token: token));
        }

        public Task<IReadOnlyCollection<ICameraAdapter>> GetCamerasByComponentsAsync(IEnumerable<string> componentNames, CancellationToken token = default)
        {
            return listCameraAdaptersAsync(CameraDiscovery.GetCamerasByComponents(_root, componentNames, token));
        }

        public async Task<IEnumerable<ICameraAdapter>> SearchCamerasForHostAsync(string hostname, CancellationToken token)
        {
            return await listCameraAdaptersAsync(CameraDiscovery.List(_root, new[] { hostname }, token: token)).ConfigureAwait(false);
        }

        /// <summary>
        /// The cameras of the given groups (all of the domain's when none is given) whose names match the filter.
        /// </summary>
        public async Task<IReadOnlyCollection<ICameraAdapter>> SearchForCameraAdaptersAsync(IEnumerable<string> groups, string filter = "",
            bool activatedOnly = true, bool enabledOnly = true, CancellationToken token = default)
        {
            var groupIds = groups?.ToList();
            var cameras = await listCameraAdaptersAsync(groupIds == null || groupIds.Count == 0
                ? CameraDiscovery.List(_root, filter, token: token)
                : CameraDiscovery.ListGroupCameras(_root, groupIds, filter, token: token)).ConfigureAwait(false);
            return cameras.Where(camera => (!activatedOnly || camera.IsActivated) && (!enabledOnly || camera.Enabled)).ToList();
        }

        /// <summary>
        /// The first page of at most <paramref name="count"/> cameras matching the filter.
        /// </summary>
        public async Task<List<ICameraAdapter>> SearchForCameraAdaptersAsync(int count, string filter, bool activatedOnly = false, bool enabledOnly = true,
            CancellationToken token = default)
        {
            var cameras = await listCameraAdaptersAsync(CameraDiscovery.List(_root, filter, pageSize: count, token: token), firstPageOnly: true).ConfigureAwait(false);
            return cameras.Where(camera => (!activatedOnly || camera.IsActivated) && (!enabledOnly || camera.Enabled)).Take(count).ToList();
        }

        private async Task<IReadOnlyCollection<ICameraAdapter>> listCameraAdaptersAsync(IAsyncEnumerator<IReadOnlyList<Norvivio.Bl.Domain.Camera>> enumerator, bool firstPageOnly = false)
        {
            var cameras = new List<Norvivio.Bl.Domain.Camera>();
            await using (enumerator)
            {
                while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                {
                    cameras.AddRange(enumerator.Current);
                    if (firstPageOnly)
                        break;
                }
            }

            var result = new List<ICameraAdapter>();
            _cameraAdapters.Edit(updater => result.AddRange(cameras.Select(camera => getCameraAdapter(updater, camera))));
            return result;
        }

        public Task<IReadOnlyCollection<ICommonDeviceAdapter>> GetCommonDeviceAdaptersAsync(IEnumerable<string> commonDeviceNames, CancellationToken token = default)
        {
            return batchGetCommonDeviceAdaptersAsync(commonDeviceNames, false, token);
        }

        /// <summary>
        /// The domain's common devices, listed once and then read from the cache until a device change clears it.
        /// </summary>
        public async Task<IEnumerable<ICommonDeviceAdapter>> SearchForCommonDeviceAdaptersAsync(bool activatedOnly = true, bool enabledOnly = true,
            CancellationToken token = default)
        {
            if (!_commonDeviceComponentsCache.TryGetValue(CommonDeviceCacheKey, out var devices))
            {
                devices = await new BusinessLayer.NblServices.Iterators.ListCommonDeviceIterator(_root,
                        new ListCommonDevicesRequest { PageSize = COMPONENT_LIST_PAGE_SIZE, View = Norvivio.Bl.Domain.EViewMode.Full }, token)
                    .Traverse().ToListAsync().ConfigureAwait(false);

                _commonDeviceComponentsCache[CommonDeviceCacheKey] = devices;
            }

            var result = new List<ICommonDeviceAdapter>();
            _commonDevices.Edit(updater => result.AddRange(devices.Select(device => getCommonDeviceAdapter(updater, device))));
            return result.Where(device => (!activatedOnly || device.IsActivated) && (!enabledOnly || device.Enabled)).ToList();
        }

        private async Task<IReadOnlyCollection<ICommonDeviceAdapter>> batchGetCommonDeviceAdaptersAsync(IEnumerable<string> accessPoints, bool enabledOnly,
            CancellationToken token)
        {
            var request = new BatchGetCommonDevicesRequest();
            request.Items.AddRange(accessPoints.Select(accessPoint => new ResourceLocator { AccessPoint = accessPoint }));

            var devices = await new BusinessLayer.NblServices.Iterators.BatchGetCommonDevicesIterator(_root, request, token)
                .Traverse().ToListAsync().ConfigureAwait(false);

            var result = new List<ICommonDeviceAdapter>();
            _commonDevices.Edit(updater => result.AddRange(devices.Select(device => getCommonDeviceAdapter(updater, device))));
            return result.Where(device => !enabledOnly || device.Enabled).ToList();
        }

        public IObservable<ICameraAdapter> WatchCamera(string cameraName)
        {
            return _cameraAdapters.Watch(cameraName)
                .Where(change => change.Reason != ChangeReason.Remove)
                .Select(change => change.Current);
        }

        private async Task<Unit> batchGetCamerasAsync(IList<ComponentLoadTask<ICameraAdapter>> tasks, CancellationToken token)
        {
            if (_cleanup.IsDisposed)
                return Unit.Default;

            try
            {
                var loaded = await batchGetCamerasAsync(tasks.Select(task => task.Name).ToList(), token).ConfigureAwait(false);
                tasks.ForEach(task => task.SetResult(loaded.Any(camera => camera.Name == task.Name)));
            }
            catch (Exception e)
            {
                // One request serves the whole batch, so its failure faults every task in it.
                tasks.ForEach(task => task.OnError(e));
            }

            return Unit.Default;
        }

        /// <summary>
        /// Asks the server for the named cameras and puts their adapters in the cache (a held adapter is renewed only
        /// when its camera changed, or always with <paramref name="forceUpdate"/>).
        /// </summary>
        private async Task<IReadOnlyCollection<ICameraAdapter>> batchGetCamerasAsync(IEnumerable<string> cameraNames, CancellationToken token = default, bool forceUpdate = false)
        {
            var cameras = await CameraDiscovery.BatchGetCameras(_root, cameraNames, token).Traverse().ToListAsync().ConfigureAwait(false);

            var result = new List<ICameraAdapter>();
            _cameraAdapters.Edit(updater => result.AddRange(cameras.Select(camera => getCameraAdapter(updater, camera, forceUpdate))));
            return result;
        }

        public IObservable<IAcfaComponentAdapter> WatchAcfaComponent(string accessPoint)
        {
            return _acfaComponents.Watch(accessPoint)
                .Where(change => change.Reason != ChangeReason.Remove)
                .Select(change => change.Current);
        }

        public async Task<IAcfaComponentAdapter> GetAcfaComponentAsync(string accessPoint, bool enabledOnly = true, CancellationToken token = default)
        {
            return (await GetAcfaComponentsAsync(new[] { accessPoint }, enabledOnly, token).ConfigureAwait(false)).FirstOrDefault();
        }

        public Task<IEnumerable<IAcfaComponentAdapter>> GetAcfaComponentsAsync(IEnumerable<string> accessPoints, bool enabledOnly = true,
            CancellationToken token = default)
        {
            return getAcfaComponentsAsync(accessPoints, enabledOnly, false, token);
        }

        /// <summary>
        /// Asks the server for the named access-control components (with their relations when asked) and puts their
        /// adapters in the cache.
        /// </summary>
        private async Task<IEnumerable<IAcfaComponentAdapter>> getAcfaComponentsAsync(IEnumerable<string> accessPoints, bool enabledOnly,
            bool withRelations = false, CancellationToken token = default)
        {
            var request = new BatchGetAcfaComponentsRequest
            {
                Mode = withRelations ? BatchGetAcfaComponentsRequest.Types.EDisplayMode.VmWithRelations : BatchGetAcfaComponentsRequest.Types.EDisplayMode.VmDefault
            };
            request.Items.AddRange(accessPoints.Select(accessPoint => new ResourceLocator { AccessPoint = accessPoint }));

            var components = await new BusinessLayer.NblServices.Iterators.BatchGetAcfaComponentsIterator(_root, request, token)
                .Traverse().ToListAsync().ConfigureAwait(false);

            return getAcfaComponentAdapters(components, enabledOnly);
        }

        /// <summary>
        /// The domain's access-control components, listed once per display mode and then read from the cache until an
        /// access-control change clears it.
        /// </summary>
        public async Task<IReadOnlyList<IAcfaComponentAdapter>> SearchAcfaComponentsAsync(bool withRelations, bool enabledOnly, CancellationToken token = default)
        {
            var mode = withRelations ? ListAcfaComponentsRequest.Types.EDisplayMode.VmWithRelations : ListAcfaComponentsRequest.Types.EDisplayMode.VmDefault;
            if (!_acfaComponentsCache.TryGetValue(mode, out var components))
            {
                components = new AcfaCache();
                components.AddRange(await new BusinessLayer.NblServices.Iterators.ListAcfaComponentIterator(_root,
                        new ListAcfaComponentsRequest { PageSize = ACFA_LIST_PAGE_SIZE, Mode = mode }, token)
                    .Traverse().ToListAsync().ConfigureAwait(false));

                _acfaComponentsCache[mode] = components;
            }

            return getAcfaComponentAdapters(components, enabledOnly);
        }

        private List<IAcfaComponentAdapter> getAcfaComponentAdapters(IEnumerable<AcfaComponent> components, bool enabledOnly)
        {
            var result = new List<IAcfaComponentAdapter>();
            _acfaComponents.Edit(updater => result.AddRange(components.Select(component => getAcfaComponentAdapter(updater, component))));
            return result.Where(component => !enabledOnly || component.Enabled).ToList();
        }

        /// <summary>
        /// The access-control components of one display mode, as listed.
        /// </summary>
        private sealed class AcfaCache : List<AcfaComponent>
        {
        }

        /// <summary>
        /// True when the domain holds any camera, access-control component or common device.
        /// </summary>
        public bool HasAnyDevices()
        {
            return _cameraAdapters.Count > 0 || _acfaComponents.Count > 0 || _commonDevices.Count > 0;
        }

        /// <summary>
        /// Sends the map-provider settings to the server; the providers list follows through the change notification.
        /// </summary>
        public async Task ConfigureMapProvidersAsync(ConfigureMapProvidersRequest request)
        {
            await _root.Grpc.ExecuteAsync<MapService.MapServiceClient, ConfigureMapProvidersResponse>(client =>
                client.ConfigureMapProvidersAsync(request, null, _root.DeadlineService.Deadline(client), _cancellation.Token)).ConfigureAwait(false);
        }

        /// <summary>
        /// Lists the domain's nodes and takes each status in as a status notification would.
        /// </summary>
        public async Task ListNodesAsync()
        {
            var response = await _root.Grpc.ExecuteAsync<DomainService.DomainServiceClient, ListNodesResponse>(client =>
                client.ListNodesAsync(new ListNodesRequest(), null, _root.DeadlineService.Deadline(client), _cancellation.Token)).ConfigureAwait(false);
            foreach (var hostStatus in response.Nodes)
                await updateNodeAsync(hostStatus, _cancellation.Token).ConfigureAwait(false);
        }

        /// <summary>
        /// The common devices of the node, a page at a time, with names matching the filter (the server's short view when
        /// stripped).
        /// </summary>
        public async IAsyncEnumerable<IList<Contracts.Domain.Component.ICommonDevice>> SearchCommonDevicesForHostAsync(string hostname, [EnumeratorCancellation] CancellationToken token,
            bool stripped = false, string filter = "", int pageSize = 25)
        {
            var request = new ListCommonDevicesRequest { PageSize = pageSize, View = stripped ? Norvivio.Bl.Domain.EViewMode.Sdk : Norvivio.Bl.Domain.EViewMode.Full };
            if (BusinessLayer.Utility.NgpVersion.Is460Branch(_root))
                request.Filter = filter ?? "";
            else if (!filter.IsNullOrEmpty())
                request.Query = new SearchQuery { Query = filter, SearchFields = { SearchQuery.Types.SearchField.Name } };

            var host = _nodes.Lookup(hostname);
            await using (var enumerator = new BusinessLayer.NblServices.Iterators.ListCommonDeviceIterator(_root, request, token))
            {
                while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                    yield return enumerator.Current.Where(device => host.HasValue && host.Value.IsComponentOwner(device.AccessPoint))
                        .Select(device => LegacyComponentsFactory.CreateCommonDevice(device, _root)).ToList();
            }
        }

        /// <summary>
        /// The camera cache's key and entry: nothing in these files fills it yet; a camera change clears it.
        /// </summary>
        private struct CameraCacheKey
        {
        }

        private sealed class CameraCache : List<Norvivio.Bl.Domain.Camera>
        {
        }

        /// <summary>
        /// Loads the cameras of the nodes just added, so their adapters are held.
        /// </summary>
        private async Task loadNodesDevicesAsync(IEnumerable<string> nodeNames, CancellationToken token)
        {
            try
            {
                await listCameraAdaptersAsync(CameraDiscovery.List(_root, nodeNames.ToList(), token: token)).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Log.Error(e, "Node devices load failed.");
            }
        }

        /// <summary>
        /// Fetches the cameras of a batch of group requests and records their groups; a name the server does not know
        /// completes with false.
        /// </summary>
        private async Task loadCameraGroupsAsync(IList<ComponentLoadTask<ComponentGroups>> tasks, CancellationToken token)
        {
            try
            {
                var cameras = await GetCameraAdaptersAsync(tasks.Select(task => task.Name), token).ConfigureAwait(false);
                updateComponentGroups(cameras);
                tasks.ForEach(task => task.SetResult(cameras.Any(camera => camera.Name == task.Name)));
            }
            catch (Exception e)
            {
                tasks.ForEach(task => task.OnError(e));
            }
        }

        /// <summary>
        /// As loadCameraGroupsAsync, for access-control components.
        /// </summary>
        private async Task loadAcfaGroupsAsync(IList<ComponentLoadTask<ComponentGroups>> tasks, CancellationToken token)
        {
            try
            {
                var components = (await getAcfaComponentsAsync(tasks.Select(task => task.Name), false, false, token).ConfigureAwait(false)).ToList();
                updateComponentGroups(components);
                tasks.ForEach(task => task.SetResult(components.Any(component => component.Name == task.Name)));
            }
            catch (Exception e)
            {
                tasks.ForEach(task => task.OnError(e));
            }
        }

        public IHost GetSponsorHost()
        {
            var host = _nodes.Lookup(_root.SponsorHostName);
            return host.HasValue ? host.Value : null;
        }

        public IObservable<ComponentGroups> WatchCameraGroups(string name)
        {
            return watchGroups(name, _cameraGroupsLoader);
        }

        public IObservable<ComponentGroups> WatchAcfaGroups(string name)
        {
            return watchGroups(name, _acfaGroupsLoader);
        }

        public IObservable<ComponentGroups> WatchComponentGroups(string name)
        {
            return watchGroups(name, _componentGroupsLoader);
        }

        /// <summary>
        /// The component's groups as held, and again on each change; a component not held yet is queued to its loader.
        /// </summary>
        private IObservable<ComponentGroups> watchGroups(string name, IObserver<ComponentLoadTask<ComponentGroups>> loader)
        {
            return Observable.Defer(() =>
            {
                if (!_componentGroups.Lookup(name).HasValue)
                    loader.OnNext(new ComponentLoadTask<ComponentGroups>(name));
                return _componentGroups.Watch(name)
                    .Where(change => change.Reason != ChangeReason.Remove)
                    .Select(change => change.Current);
            });
        }

        /// <summary>
        /// Keeps NodesVersion at the lowest server version among the domain's nodes (as 007's NgpVersion takes it) and
        /// tells of each change.
        /// </summary>
        private void watchNodesVersion()
        {
            _cleanup.Add(_nodes.Connect().Subscribe(_ =>
            {
                var version = _nodes.Items.Select(node => node.PlatformInfo?.ServerVersion).Where(v => v != null).DefaultIfEmpty().Min();
                if (version == NodesVersion)
                    return;

                NodesVersion = version;
                CallHelper.Call(NodesVersionChanged, this);
            }));
        }

        /// <summary>
        /// The node's operating system and server version, as the domain service reports them.
        /// </summary>
        private async Task<PlatformInfo> getPlatFormInfoAsync(string nodeName, CancellationToken token)
        {
            var response = await _root.Grpc.ExecuteAsync<DomainService.DomainServiceClient, GetHostPlatformInfoResponse>(client =>
                client.GetHostPlatformInfoAsync(new GetHostPlatformInfoRequest { NodeName = nodeName }, null, _root.DeadlineService.Deadline(client), token))
                .ConfigureAwait(false);

            var platformInfo = new PlatformInfo
            {
                NodeName = nodeName,
                OsSysName = response.OsSysName,
                OsRelease = response.OsRelease,
                OsVersion = response.OsVersion,
                OsMachine = response.OsMachine,
                ComputerName = response.ComputerName,
                HostState = new IntegrityInfo(response.HostSystemIntegrityState,
                    string.Join(Environment.NewLine, response.HostSystemIntegrityInfo.Select(info => $"{info.FilePath} - {info.FileErrorType}")))
            };
            platformInfo.SetServerVersion(response.ServerVersion);
            return platformInfo;
        }

        private void removeCamera(string cameraName)
        {
            _cameraAdapters.RemoveKey(cameraName);
        }

        private void removeAcfaComponent(string accessPoint)
        {
            _acfaComponents.RemoveKey(accessPoint);
        }

        private void removeCommonDevice(string accessPoint)
        {
            _commonDevices.RemoveKey(accessPoint);
        }

        private void clearCameraCache()
        {
            _cameraComponentsCache.Clear();
        }

        private void clearAcfaCache()
        {
            _acfaComponentsCache.Clear();
        }

        private void clearCommonDeviceCache()
        {
            _commonDeviceComponentsCache.Clear();
        }

        private async Task<IReadOnlyCollection<ControlPanel>> listControlPanelsAsync(CancellationToken token)
        {
            return await new BusinessLayer.NblServices.Iterators.ListControlPanelsIterator(_root, new ListControlPanelsRequest(), token)
                .Traverse().ToListAsync().ConfigureAwait(false);
        }

        private void populateControlPanels(IReadOnlyCollection<ControlPanel> panels)
        {
            if (!_cleanup.IsDisposed)
                populateCache(_controlPanels, panels);
        }

        /// <summary>
        /// Reads every page of the domain's map providers; a server without the call gives none.
        /// </summary>
        private async Task<IReadOnlyCollection<MapProvider>> listMapProvidersAsync(CancellationToken token)
        {
            if (_cleanup.IsDisposed)
                return Array.Empty<MapProvider>();

            var providers = new List<MapProvider>();
            try
            {
                var request = new ListMapProvidersRequest { PageSize = COMPONENT_LIST_PAGE_SIZE };
                do
                {
                    var response = await _root.Grpc.ExecuteAsync<MapService.MapServiceClient, ListMapProvidersResponse>(client =>
                        client.ListMapProvidersAsync(request, null, _root.DeadlineService.Deadline(client), token)).ConfigureAwait(false);
                    providers.AddRange(response.MapProviders);
                    request.PageToken = response.NextPageToken;
                } while (!string.IsNullOrEmpty(request.PageToken));

                if (_mapProvidersUpdater == null)
                    subscribeToMapProvidersChange();
            }
            catch (RpcException exception) when (exception.StatusCode == StatusCode.Unimplemented)
            {
            }

            return providers;
        }

        private void populateMapProviders(IReadOnlyCollection<MapProvider> providers)
        {
            if (!_cleanup.IsDisposed)
                populateCache(_mapProviders, providers);
        }

        /// <summary>
        /// Any change to the domain's maps reloads the list once the changes have been quiet for 500 ms, as for layouts.
        /// </summary>
        private void subscribeToMapsChange()
        {
            _mapsUpdater = _root.NotificationService.MapsChanged.Connect()
                .Throttle(TimeSpan.FromMilliseconds(500))
                .Select(_ => Observable.FromAsync(() => _loadMapsTask.ReloadAsync())
                    .Catch((Exception ex) =>
                    {
                        Log.Error(ex, "Maps list reload failed.");
                        return Observable.Empty<Unit>();
                    }))
                .Concat()
                .Subscribe();
            _cleanup.Add(_mapsUpdater);
        }

        /// <summary>
        /// Makes the cache hold exactly the listed items: the ones no longer listed go, the others are added or renewed.
        /// </summary>
        private static void populateCache<TObject, TKey>(SourceCache<TObject, TKey> cache, IEnumerable<TObject> items)
        {
            var list = items.ToList();
            cache.Edit(updater =>
            {
                updater.RemoveKeys(updater.Keys.Except(list.Select(cache.KeySelector)).ToList());
                updater.AddOrUpdate(list);
            });
        }

        public void Dispose()
        {
            _cleanup.Dispose();
        }
    }
}
