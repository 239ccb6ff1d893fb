/*
 * Keeps the cached component adapters, layouts and maps in step with server notifications. Batches
 * of component, detector and common-device change events become de-duplicated lists of names or
 * ids that are fetched again, and removed devices are dropped. The adapter helpers look up the
 * existing entry by access point, reuse it when nothing changed, update it in place when it did,
 * or create a new adapter whose ComponentChanged handler is detached through _cleanup. Layouts and
 * maps are listed over gRPC, and the first successful listing subscribes to later changes. The
 * listing and populate steps return early once _cleanup is disposed.
 */
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.System.Video.Contracts;
using Grpc.Core;
using Norvivio.Bl.Events;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Layout;
using System.Threading;
using Norvivio.Bl.Maps;
using LayoutsChangedEvent = Norvivio.Bl.Events.LayoutsChangedEvent;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Components;

namespace DRAREREX.BusinessLayer.Model
{
    /// <summary>
    /// Coordinates component loading, subcribes to server notifications to update loaded components (notification loss, enabling / disabling etc).
    /// </summary>
    public partial class DomainComponentCollections : IDomainComponentCollections, IDisposable
    {
        /// <summary>
        /// Only Modified actions count, de-duplicated, so [Modified A, Modified A, Added B] yields
        /// [A]. Exceptions are logged and not rethrown.
        /// </summary>
        private async Task processComponentChangedAsync(IList<ComponentChangedEvent> events)
        {
            try
            {
                var changedComponentIds = events
                    .Where(changedEvent => changedEvent.Action == ComponentChangedEvent.Types.ChangeAction.Modified)
                    .Select(changedEvent => changedEvent.Id)
                    .Distinct()
                    .ToList();


                if (!changedComponentIds.Any())
                    return;

                // A camera is picked when any changed id resolves to a specified component type on
                // it, meaning the id belongs to that camera; the matching common-device check
                // follows.
                var cameraToUpdate = _cameraAdapters.Items
                    .Where(adapter => changedComponentIds.Any(componentId => adapter.Camera.GetComponentType(componentId) != Norvivio.Bl.Domain.EComponentType.CtUnspecified))
                    .Select(adapter => adapter.Name)
                    .ToList();

                var changedCommonDevice = _commonDevices.Items
                    .Where(adapter => changedComponentIds.Any(componentId => adapter.CommonDevice.GetComponentType(componentId) != Contracts.Domain.Component.ComponentType.NotSpecified))
                    .Select(adapter => adapter.CommonDevice.Name)
                    .ToList();

                // Cameras are refetched with true as the third argument; common devices below are
                // refetched with false.
                if (cameraToUpdate.Any())
                    await batchGetCamerasAsync(cameraToUpdate, CancellationToken.None, true).ConfigureAwait(false);

                if (changedCommonDevice.Any())
                    await batchGetCommonDeviceAdaptersAsync(changedCommonDevice, false, CancellationToken.None).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "onComponentChanged failed.");
            }
        }

        /// <summary>
        /// Has no try/catch, so a failing camera refetch surfaces to the caller.
        /// </summary>
        private async Task processDetectorChangedAsync(IList<ConfigChangedEvent> events)
        {
            var changedDetectors = events
                .Select(changedEvent => changedEvent.Name)
                .Distinct()
                .ToList();

            if (!changedDetectors.Any())
                return;

            // Matching is substring containment: a camera is refetched when any of its detector
            // access points contains a changed detector name.
            var cameraToUpdate = _cameraAdapters.Items
                .Where(adapter => changedDetectors.Any(detectorName => adapter.Camera.NblDetectors.Any(d => d.AccessPoint.Contains(detectorName))))
                .Select(adapter => adapter.Name)
                .ToList();

            if (cameraToUpdate.Any())
                await batchGetCamerasAsync(cameraToUpdate, CancellationToken.None, true).ConfigureAwait(false);
        }

        /// <summary>
        /// Order matters: the cache is cleared first, then surviving devices are refetched, and
        /// only then are removed ids dropped from the collection.
        /// </summary>
        private async Task processCommonDeviceChangedAsync(IList<CommonDeviceChangedEvent> commonDeviceChangedEvents)
        {
            try
            {
                clearCommonDeviceCache();

                // This is a deferred query, so it is enumerated once by Any and again by the batch
                // fetch.
                var deviceIds = commonDeviceChangedEvents
                    .Where(x => x.Action != CommonDeviceChangedEvent.Types.ChangeAction.Removed)
                    .Select(x => x.Id);

                if (deviceIds.Any())
                    await batchGetCommonDeviceAdaptersAsync(deviceIds, false, CancellationToken.None).ConfigureAwait(false);

                commonDeviceChangedEvents
                    .Where(x => x.Action == CommonDeviceChangedEvent.Types.ChangeAction.Removed)
                    .Select(x => x.Id)
                    .ForEach(removeCommonDevice);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "onCommonDeviceChanged failed.");
            }
        }

        /// <summary>
        /// Returns early when there is nothing to remove.
        /// </summary>
        private void removeCameras(IEnumerable<string> removedIds)
        {
            if (!removedIds.Any())
                return;

            removedIds.ForEach(removeCamera);
        }

        /// <summary>
        /// Adapters are keyed by the camera access point. The cached adapter is reused only when
        /// forceUpdate is false and its camera supports equality and equals the incoming one; in
        /// that case only the PTZ trackers are refreshed.
        /// </summary>
        private ICameraAdapter getCameraAdapter(ISourceUpdater<ICameraAdapter, string> updater, Norvivio.Bl.Domain.Camera nblCamera, bool forceUpdate = false)
        {
            var current = _cameraAdapters.Lookup(nblCamera.AccessPoint);
            if (current.HasValue && !forceUpdate && current.Value.Camera is IEquatable<Norvivio.Bl.Domain.Camera> known && known.Equals(nblCamera))
            {
                current.Value.Camera.Equipment.PTZs.ForEach(t => t.UpdateTrackers());
                return current.Value;
            }

            // A changed camera goes through the factory, and an existing adapter gets the new
            // camera and is pushed back through the updater so that subscribers see the update.
            var camera = LegacyComponentsFactory.CreateCamera(nblCamera, _root);
            if (current.HasValue)
            {
                current.Value.SetCamera(camera);
                updater.AddOrUpdate(current.Value);
                return current.Value;
            }

            // Only brand-new adapters reach this path, so each adapter gets its ComponentChanged
            // handler once.
            return addOrUpdateComponentAdapter(updater, new CameraAdapter(camera, _root));
        }

        /// <summary>
        /// Same reuse, in-place update or create sequence as for cameras, with plain Equals on the
        /// stored component and no forced update.
        /// </summary>
        private IAcfaComponentAdapter getAcfaComponentAdapter(ISourceUpdater<IAcfaComponentAdapter, string> updater, AcfaComponent component)
        {
            var current = _acfaComponents.Lookup(component.AccessPoint);
            if (current.HasValue && current.Value.Component.Equals(component))
            {
                return current.Value;
            }

            if (current.HasValue)
            {
                current.Value.SetComponent(component);
                updater.AddOrUpdate(current.Value);
                return current.Value;
            }

            return addOrUpdateComponentAdapter(updater, new AcfaComponentAdapter(component, _root));
        }

        /// <summary>
        /// Compares against the component wrapped by the cached common device before deciding
        /// whether to reuse, update or create.
        /// </summary>
        private ICommonDeviceAdapter getCommonDeviceAdapter(ISourceUpdater<ICommonDeviceAdapter, string> updater, Norvivio.Bl.Domain.CommonDevice component)
        {
            var current = _commonDevices.Lookup(component.AccessPoint);
            if (current.HasValue && current.Value.CommonDevice.Component.Equals(component))
            {
                return current.Value;
            }

            if (current.HasValue)
            {
                current.Value.SetComponent(component);
                updater.AddOrUpdate(current.Value);
                return current.Value;
            }

            return addOrUpdateComponentAdapter(updater, new CommonDeviceAdapter(component, _root));
        }

        /// <summary>
        /// Attaches the change handler before publishing the adapter and registers the matching
        /// detach in _cleanup, so disposing the collections unhooks every adapter created here.
        /// </summary>
        private T addOrUpdateComponentAdapter<T>(ISourceUpdater<T, string> updater, T component)
            where T : class, IComponentAdapter
        {
            component.ComponentChanged += componentAdapter_ComponentChanged;
            updater.AddOrUpdate(component);

            _cleanup.Add(Disposable.Create(() =>
            {
                component.ComponentChanged -= componentAdapter_ComponentChanged;
            }));

            return component;
        }

        /// <summary>
        /// Forwards adapter changes as this collection's ComponentChanged with the adapter as the
        /// argument; senders that are not adapters are ignored.
        /// </summary>
        private void componentAdapter_ComponentChanged(object sender, EventArgs e)
        {
            if (sender is IComponentAdapter component)
                CallHelper.Call(ComponentChanged, this, component);
        }

        private void subscribeToMapProvidersChange()
        {
            try
            {
                // Notifications are gathered in 500 ms buffers and empty buffers are dropped, so a
                // burst inside one window starts a single map provider reload.
                _mapProvidersUpdater = _root.NotificationService.MapProviderChanged.Connect().Buffer(TimeSpan.FromMilliseconds(500))
                    .Where(items => items.Count > 0)
                    .Select(_ => _loadMapProvidersTask.ReloadAsync())
                    .Subscribe(_ => { }, (Exception exception) => { Log.Error(exception, ""); });

                _cleanup.Add(_mapProvidersUpdater);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Component status error.");
            }
        }

        private async Task<IReadOnlyCollection<ListLayoutsResponse>> listLayoutsAsync(CancellationToken token)
        {
            // After disposal the server is not contacted and an empty result is returned.
            if (_cleanup.IsDisposed)
                return Array.Empty<ListLayoutsResponse>();

            try
            {
                // Requests the flat view of layouts with the per-client deadline and the caller's
                // token.
                var response = await _root.Grpc.ExecuteAsync<Norvivio.Bl.Layout.LayoutManager.LayoutManagerClient, ListLayoutsResponse>(client =>
                    client.ListLayoutsAsync(new ListLayoutsRequest
                    {
                        View = Norvivio.Bl.Layout.EViewMode.Flat,
                    }, null, _root.DeadlineService.Deadline(client), token))
                    .ConfigureAwait(false);

                // The change subscription is created lazily after the first successful listing,
                // and only once.
                if (_layoutsUpdater == null)
                    subscribeToLayoutsChange();

                // Wraps the single response so that the populate step can treat no response as an
                // empty collection.
                return new[] { response };
            }
            catch (RpcException exception) when (exception.StatusCode == StatusCode.Unimplemented)
            {
                return Array.Empty<ListLayoutsResponse>();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "List layouts failed for domain = " + _root.SponsorHostName);
                return Array.Empty<ListLayoutsResponse>();
            }
        }

        private void populateLayoutsAndSlideshows(IReadOnlyCollection<ListLayoutsResponse> responses)
        {
            if (_cleanup.IsDisposed)
                return;

            // Only the first response is used; an empty collection leaves the caches untouched.
            var response = responses.FirstOrDefault();
            if (response == null)
                return;

            var layouts = new List<ILayoutStrippedInfo>();

            foreach (var layout in response.Items)
            {
                // A layout that cannot be read is logged and skipped, so one bad entry does not
                // stop the rest from loading.
                try
                {
                    layouts.Add(new LayoutStrippedInfo(layout));
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "Cannot read layout info, layoutId=" + layout.Meta?.LayoutId);
                }
            }
            populateCache(_layouts, layouts);

            // Slideshows are cached straight from the response without conversion.
            populateCache(_slideshows, response.Slideshows);
        }

        private async Task<IReadOnlyCollection<MapMeta>> listMapsAsync(CancellationToken token)
        {
            if (_cleanup.IsDisposed)
                return Array.Empty<MapMeta>();

            try
            {
                var response = await _root.Grpc.ExecuteAsync<MapService.MapServiceClient, ListMapsResponse>(client =>
                    client.ListMapsAsync(new Norvivio.Bl.Maps.ListMapsRequest
                    {
                        View = Norvivio.Bl.Maps.EViewMode.Flat,
                    }, null, _root.DeadlineService.Deadline(client), token))
                    .ConfigureAwait(false);

                if (_mapsUpdater == null)
                    subscribeToMapsChange();

                // Entries without metadata are dropped.
                return response.Items.Select(item => item.Meta).Where(meta => meta != null).ToList();
            }
            catch (RpcException exception) when (exception.StatusCode == StatusCode.Unimplemented)
            {
                return Array.Empty<MapMeta>();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "List maps failed for domain = " + _root.SponsorHostName);
                return Array.Empty<MapMeta>();
            }
        }

        private void populateMaps(IReadOnlyCollection<MapMeta> items)
        {
            if (_cleanup.IsDisposed)
                return;

            var maps = items.Select(toMapListItem).ToList();
            populateCache(_maps, maps);
        }

        private static MapListItem toMapListItem(MapMeta meta)
        {
            // A missing sharing block is treated as SharedKindNone; otherwise the kind is cast
            // numerically and the owner and role ids are converted to Guids.
            var sharing = meta.Sharing != null
                ? new MapSharing
                {
                    Kind = (MapSharingKind)meta.Sharing.Kind,
                    Owner = meta.Sharing.Owner.ToGuid(),
                    SharedRoles = meta.Sharing.SharedRoles.Select(roleId => roleId.ToGuid()).ToArray(),
                }
                : new MapSharing
                {
                    Kind = MapSharingKind.SharedKindNone,
                };
            return new MapListItem(meta.Id.ToGuid(), meta.Name, sharing);
        }

        private bool isMapSharedWithCurrentUser(MapListItem map)
        {
            // With no signed-in user, only maps that are not shared are visible.
            var currentUser = _root.SecurityManager?.CurrentUser;
            if (currentUser == null)
            {
                return map.Sharing.Kind == MapSharingKind.SharedKindNone;
            }

            // Unshared maps and maps owned by the current user are always visible.
            if (map.Sharing.Kind == MapSharingKind.SharedKindNone
                || (map.Sharing.Owner == currentUser.Sid))
            {
                return true;
            }

            var sharing = map.Sharing;
            // Role sharing grants access when any shared role matches a role of the user: shared
            // {R1, R2} and user roles {R2} give true. All other kinds give false.
            if (sharing.Kind == MapSharingKind.SharedKindRoles
                && sharing.SharedRoles != null)
            {
                return sharing.SharedRoles.Intersect(currentUser.Roles.Select(role => role.Sid)).Any();
            }

            return false;
        }

        private void subscribeToLayoutsChange()
        {
            try
            {
                // Removal and reset-all actions are filtered out before the layouts are reloaded.
                _layoutsUpdater = _root.NotificationService.LayoutsChanged.Connect()
                    .Where(changeEvent => !changeEvent.Action.In(
                        LayoutsChangedEvent.Types.ChangeAction.LayoutRemoved,
                        LayoutsChangedEvent.Types.ChangeAction.Resetall))
                    .Throttle(TimeSpan.FromMilliseconds(500))
                    .Select(_ => Observable
                        .FromAsync(() => _loadLayoutsTask.ReloadAsync())
                        .Catch((Exception ex) =>
                        {
                            Log.Error(ex, "Layouts list reload failed.");
                            return Observable.Empty<Unit>();
                        })
                    )
                    .Concat()
                    .Subscribe();

                _cleanup.Add(_layoutsUpdater);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Cannot subscribe to layouts changes.");
            }
        }
    }
}
