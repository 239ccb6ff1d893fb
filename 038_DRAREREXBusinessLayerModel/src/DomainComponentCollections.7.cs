using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using DynamicData;
using Norvivio.Bl.Layout;
using Norvivio.Bl.Maps;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Model
{
    /// <summary>
    /// The camera, layout and map members of the component collections, written from their callers (BusinessLayerProvider,
    /// LayoutManager) and the loaders the constructor wires.
    /// </summary>
    public partial class DomainComponentCollections : IDomainComponentCollections, IDisposable
    {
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
            // An access point starts with its node's ("hosts/Node/..."); the node must be one of this domain's.
            return accessPoint != null && _nodes.Items.Any(node => accessPoint.StartsWith(node.AccessPoint + "/", StringComparison.Ordinal));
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

        public async Task<IReadOnlyCollection<ICameraAdapter>> GetAllCameraAdaptersAsync(CancellationToken token = default)
        {
            var cameras = new List<Norvivio.Bl.Domain.Camera>();
            await using (var enumerator = CameraDiscovery.List(_root, token: token))
            {
                while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                    cameras.AddRange(enumerator.Current);
            }

            var result = new List<ICameraAdapter>();
            _cameraAdapters.Edit(updater => result.AddRange(cameras.Select(camera => getCameraAdapter(updater, camera))));
            return result;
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
            var cameras = new List<Norvivio.Bl.Domain.Camera>();
            await using (var enumerator = CameraDiscovery.BatchGetCameras(_root, cameraNames, token))
            {
                while (await enumerator.MoveNextAsync().ConfigureAwait(false))
                    cameras.AddRange(enumerator.Current);
            }

            var result = new List<ICameraAdapter>();
            _cameraAdapters.Edit(updater => result.AddRange(cameras.Select(camera => getCameraAdapter(updater, camera, forceUpdate))));
            return result;
        }

        public void Dispose()
        {
            _cleanup.Dispose();
        }
    }
}
