/*
 * Keeps this domain's node, camera and access-control (acfa) collections in step with notification
 * streams. Each subscribe method connects one stream, batches its events and runs one async
 * handler per batch; Concat keeps the handlers strictly one after another, and each subscription
 * is added to _cleanup. Host status updates are not batched, and a newer status for a node cancels
 * the token handed to the previous update for that node. Camera and acfa handlers split events
 * into updated and removed id sets, clear a cache, drop removed components, then reload updated
 * ones and refresh their group membership in _componentGroups.
 */
using Norvivio.Bl.Events;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using ObjectName = garvito.ngp.Common.ObjectName;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Components;

namespace DRAREREX.BusinessLayer.Model
{
    public partial class DomainComponentCollections : IDomainComponentCollections, IDisposable
    {
        /// <summary>
        /// Resolves a batch of pending load tasks with a single fetch: each task gets true if a
        /// component with its Name came back and false if not, and a failure passes the same
        /// exception to every task. After disposal it returns without resolving the tasks.
        /// </summary>
        private async Task<Unit> batchGetAcfaComponentsAsync(IList<ComponentLoadTask<IAcfaComponentAdapter>> tasks, CancellationToken token)
        {
            if (_cleanup.IsDisposed)
                return Unit.Default;
            var names = tasks.Select(t => t.Name).ToList();

            IEnumerable<IAcfaComponentAdapter> acfaComponents;
            try
            {
                acfaComponents = await getAcfaComponentsAsync(
                        names,
                        false,
                        true,
                        token)
                    .ConfigureAwait(false);
                // The result is materialized once so the per-task lookup below does not enumerate
                // the fetch again.
                var loaded = acfaComponents.ToList();
                // Example: tasks for A and B, fetch returns only A, so A is set to true and B to
                // false.
                tasks.ForEach(task => task.SetResult(loaded.Any(component => component.Name == task.Name)));
            }
            catch (Exception e)
            {
                tasks.ForEach(task => task.OnError(e));
            }

            return Unit.Default;
        }

        void subscribeToHostStatusChange()
        {
            try
            {
                _cleanup.Add(_root.NotificationService.HostStatus.Connect()
                    .Select(hostStatus =>
                    {
                        // Select runs as each status arrives, but Concat starts the updates one at
                        // a time. So a second status for the same node disposes the first
                        // CancellationDisposable, which cancels the token of that node's queued or
                        // running update before a fresh one is stored.
                        var cancellation = _platformInfoCancellations.AddOrUpdate(hostStatus.NodeName,
                            _ => new CancellationDisposable(), (_, current) =>
                            {
                                current.Dispose();
                                return new CancellationDisposable();
                            });
                        return Observable.FromAsync(() => updateNodeAsync(hostStatus, cancellation.Token));
                    }).Concat()
                    .Subscribe());
            }
            catch (Exception e)
            {
                // This catch only covers building the subscription; errors inside updateNodeAsync
                // are logged there.
                Log.Error(e, "Component status error.");
            }
        }

        private async Task updateNodeAsync(HostStatus hostStatus, CancellationToken token)
        {
            Log.Debug(
                $"HostStatus changed, nodeName={hostStatus.NodeName}, hostStatus={hostStatus.Status}, domain={hostStatus.Domain}");
            PlatformInfo platformInfo;
            try
            {
                var nodeName = hostStatus.NodeName;
                var nblHost = _nodes.Items.FirstOrDefault(n => n.Name == nodeName);
                // The status is captured before it is overwritten, so the check further down can
                // tell whether the node has just turned On.
                var previousStatus = nblHost?.HostStatus;
                if (nblHost != null)
                    nblHost.HostStatus = hostStatus;

                // Only a known node that goes Off or reports no domain is removed. An unknown node
                // in that state falls through, is created below and is added with no platform info
                // fetched.
                if (nblHost != null && (hostStatus.Status == HostStatus.Types.EHostState.Off ||
                                        hostStatus.Domain.IsNullOrEmpty()))
                {
                    Log.Trace($"Remove node nodeName={nblHost.Name}");
                    removeNode(nblHost);
                    return;
                }

                // A new host is not added to _nodes here; it is added by the AddOrUpdate at the
                // end.
                if (nblHost == null) nblHost = new HostImpl(hostStatus, _root);

                if (hostStatus.Status == HostStatus.Types.EHostState.On)
                {
                    // A null result keeps any PlatformInfo the host already had.
                    platformInfo = await getPlatFormInfoAsync(nodeName, token).ConfigureAwait(false);
                    if (platformInfo != null)
                        nblHost.PlatformInfo = platformInfo;

                    // Devices are reloaded only when a known node moves to On from another state
                    // and its domain equals Domain. A brand-new host has a null previous status,
                    // so no reload happens for it here.
                    if (previousStatus!=null && previousStatus.Status!= HostStatus.Types.EHostState.On
                        && hostStatus.Domain == Domain)
                        await loadNodesDevicesAsync(new[] { nodeName }, token).ConfigureAwait(false);
                }

                Log.Trace($"AddOrUpdate node nodeName={nblHost.Name}");
                _nodes.AddOrUpdate(nblHost);
            }
            catch (Exception e)
            {
                Log.Error(e, "UpdateNodeAsync failed");
            }
        }

        void removeNode(IHost nblHost)
        {
            // Cameras whose NodeName matches the host are removed before the node itself, and the
            // host is disposed only after it has left _nodes.
            removeCameras(_cameraAdapters.Items.Where(item=>item.NodeName==nblHost.Name).Select(item => item.Name));
            _nodes.Remove(nblHost);
            nblHost.Dispose();
        }

        void subscribeToCameraChanged()
        {
            // Buffer emits every 500 ms or as soon as 100 events gather, whichever comes first;
            // the Count check drops empty windows.
            _cleanup.Add(_root.NotificationService.CameraChanged.Connect()
                .Buffer(TimeSpan.FromMilliseconds(500), 100)
                .Where(items => items.Count > 0)
                .Select(cameraChangedEvents => Observable.FromAsync(() => processCameraChangedAsync(cameraChangedEvents)))
                .Concat()
                .Subscribe());
        }

        void subscribeToComponentChanged()
        {
            // Only removals are taken. Ids are parsed with ObjectName.Parse, and detector types
            // are dropped because subscribeToDetectorChanged handles them from ConfigChanged.
            // Since that filtering happens after buffering, the Count check comes after it.
            _cleanup.Add(_root.NotificationService.ComponentChanged.Connect()
                .Where(item => item.Action == ComponentChangedEvent.Types.ChangeAction.Removed)
                .Buffer(TimeSpan.FromMilliseconds(500), 100)
                .Select(buffer => buffer.Where(evt => !((UnitType)ObjectName.Parse(evt.Id).ObjectType).In(UnitType.Detectors)).ToList())
                .Where(items => items.Count > 0)
                .Select(events => Observable.FromAsync(() => processComponentChangedAsync(events)))
                .Concat()
                .Subscribe());
        }

        void subscribeToDetectorChanged()
        {
            // Detector removals come from ConfigChanged and are chosen by the event's Type rather
            // than by parsing the id.
            _cleanup.Add(_root.NotificationService.ConfigChanged.Connect()
                .Where(item => item.Action == ConfigChangedEvent.Types.ChangeAction.Removed &&
                               ((UnitType)item.Type).In(UnitType.Detectors))
                .Buffer(TimeSpan.FromMilliseconds(500), 100)
                .Where(items => items.Count > 0)
                .Select(events => Observable.FromAsync(() => processDetectorChangedAsync(events)))
                .Concat()
                .Subscribe());
        }

        void subscribeToAcfaDeviceChanged()
        {
            _cleanup.Add(_root.NotificationService.AcfaComponentChanged.Connect(domainWide: true)
                .Buffer(TimeSpan.FromMilliseconds(500), 100)
                .Where(items => items.Count > 0)
                .Select(changedEvents => Observable.FromAsync(() => processAcfaChangedAsync(changedEvents)))
                .Concat()
                .Subscribe());
        }
        
        void subscribeToCommonDeviceChanged()
        {
            _cleanup.Add(_root.NotificationService.CommonDeviceChanged.Connect()
                .Buffer(TimeSpan.FromMilliseconds(500), 100)
                .Where(items => items.Count > 0)
                .Select(events => Observable.FromAsync(() => processCommonDeviceChangedAsync(events)))
                .Concat()
                .Subscribe());
        }

        void updateComponentGroups(IEnumerable<IComponentAdapter> components)
        {
            foreach (var component in components)
            {
                // Every component ends up listed in the root group. Examples: null GroupIds
                // becomes [root]; ["g1"] becomes ["g1", root]; a list that already holds root is
                // left as is.
                var groupIds = component.GroupIds?.ToList() ?? new List<string>();
                if (groupIds.IsNullOrEmpty() || !groupIds.Contains(RootGroup.Value.Id))
                    groupIds.Add(RootGroup.Value.Id);
                // Each component gets its own Edit call, replacing any earlier group entry under
                // the same identity name.
                _componentGroups.Edit(updater =>
                {
                    updater.AddOrUpdate(new ComponentGroups { Name = component.Identity.Name, GroupIds = groupIds.ToArray() });
                });
            }
        }

        private async Task processAcfaChangedAsync(IList<AcfaComponentChangedEvent> acfaChangedEvents)
        {
            try
            {
                // The cache is cleared before any removal or reload in this batch.
                clearAcfaCache();
                HashSet<string> updatedIds = new HashSet<string>();
                var removedIds = new HashSet<string>();
                // An id that is both removed and added in one batch lands in both sets, so it is
                // removed first and then loaded again.
                foreach (var evt in acfaChangedEvents)
                    switch (evt.Action)
                    {
                        case AcfaComponentChangedEvent.Types.ChangeAction.Added:
                        case AcfaComponentChangedEvent.Types.ChangeAction.Updated:
                            updatedIds.Add(evt.Id);
                            break;
                        case AcfaComponentChangedEvent.Types.ChangeAction.Removed:
                            removedIds.Add(evt.Id);
                            break;
                    }
                if (removedIds.Any())
                {
                    // ForEach with an async lambda starts each Filter call without awaiting it, so
                    // removeAcfaComponents runs before they finish. A failed call is only logged
                    // inside the lambda.
                    removedIds.ToList().ForEach(async id =>
                    {
                        try
                        {
                            await _root.NotificationService.Filter(new[] { id }).ConfigureAwait(false);
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "Filter of removed acfa component failed.");
                        }
                    });
                    removeAcfaComponents(removedIds);
                }
                if (updatedIds.Any())
                {
                    // Only updated ids are fetched; the loaded components then have their group
                    // entries refreshed.
                    var acfaComponents = await getAcfaComponentsAsync(updatedIds.ToArray(), false).ConfigureAwait(false);
                    updateComponentGroups(acfaComponents);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "onAcfaChanged failed.");
            }
        }

        void removeAcfaComponents(HashSet<string> removedIds)
        {
            removedIds.ForEach(removeAcfaComponent);
        }

        private async Task processCameraChangedAsync(IList<CameraChangedEvent> cameraChangedEvents)
        {
            try
            {
                // As with acfa events, the cache is cleared before this batch's removals and
                // reloads.
                clearCameraCache();

                HashSet<string> updatedIds = new HashSet<string>();
                HashSet<string> removedIds = new HashSet<string>();
                foreach (var evt in cameraChangedEvents)
                    switch (evt.Action)
                    {
                        case CameraChangedEvent.Types.ChangeAction.Added:
                        case CameraChangedEvent.Types.ChangeAction.Updated:
                            updatedIds.Add(evt.Id);
                            break;
                        case CameraChangedEvent.Types.ChangeAction.Removed:
                            removedIds.Add(evt.Id);
                            break;
                    }

                // It is called even when the set is empty; removals are applied before updated
                // cameras are fetched.
                removeCameras(removedIds);
                if (updatedIds.Any())
                {
                    // Updated cameras are loaded in one batch, then their group membership is
                    // refreshed.
                    var cameras = await batchGetCamerasAsync(updatedIds).ConfigureAwait(false);
                    updateComponentGroups(cameras);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "onCameraChanged failed.");
            }
        }
    }
}
