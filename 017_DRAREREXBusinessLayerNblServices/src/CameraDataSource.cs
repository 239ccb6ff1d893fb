/*
 * Keeps a local cache of cameras keyed by name and hands out filtered live views of it. The cache
 * is fed by three subscriptions made in the constructor. Domain camera collection changes add,
 * update or remove entries. Camera-removed notifications drop entries. Removing a node drops every
 * camera whose node name matches it. Each Connect call subscribes to that shared cache and filters
 * it by the latest filter text, the constructor's filter parameters and an optional caller
 * predicate. The subscriptions live as long as the base class's Cleanup, which also owns the
 * cache.
 */
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.Framework.Utility;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class CameraDataSource : BaseComponentDataSource, ICameraDataSource
    {
        /// <summary>
        /// Keyed by ICamera.Name, so an add or update for a name already present replaces that
        /// entry.
        /// </summary>
        private readonly SourceCache<ICamera, string> _sourceCache;
        private readonly CameraDataSourceFilterParams _filterParams;

        public CameraDataSource(IRootContainer root, CameraDataSourceFilterParams filterParams, bool stripped = true)
            : base(root, stripped)
        {
            _filterParams = filterParams;
            _sourceCache = new SourceCache<ICamera, string>(x => x.Name);
            // The feed subscriptions go into Cleanup together with the cache, so disposing the
            // data source stops updates and releases the cache.
            Cleanup.Add(populateSourceCache());
            Cleanup.Add(_sourceCache);
        }

        public override IObservable<IChangeSet<IBaseComponent, string>> Connect(IObservable<string> filterChanged, IObservable<Unit> nextPageRequired = null, Func<IBaseComponent, bool> predicate = null, IObservable<Unit> reapplyFilter = null)
        {
            // The cast relies on Func being contravariant in its argument, and a null predicate
            // stays null. Each camera is passed on unchanged, typed as IBaseComponent.
            return Connect(filterChanged, nextPageRequired, (Func<ICamera, bool>)predicate, reapplyFilter)
                .Transform<IBaseComponent, ICamera, string>(camera => camera);
        }

        public IObservable<IChangeSet<ICamera, string>> Connect(IObservable<string> filterChanged, IObservable<Unit> nextPageRequired = null, Func<ICamera, bool> predicate = null, IObservable<Unit> reapplyFilter = null)
        {
            var situation = Observable
                .Create<IChangeSet<ICamera, string>>(
                    observer =>
                    {
                        // Every new filter text yields a new predicate, and the cache is
                        // re-filtered with it. The checks run in order and the first failing one
                        // rejects the camera.
                        var filter = filterChanged
                            .Select<string, Func<ICamera, bool>>(filterText => camera =>
                            {
                                if (!_filterParams.ExcludeCamera.IsNullOrEmpty()
                                    && camera.Identity.Name == _filterParams.ExcludeCamera)
                                    return false;
                                // The text match is a case-sensitive Contains, so "ent" does not
                                // match a DisplayIdWithName of "2.Entrance". Empty or null text
                                // lets every camera through this check.
                                if (!filterText.IsNullOrEmpty() && !camera.Identity.DisplayIdWithName.Contains(filterText))
                                    return false;
                                // With WithVmdaOnly set, a camera must have a VMDA source of type
                                // MDSDK to be kept.
                                if (_filterParams.WithVmdaOnly
                                    && !camera.HasVmdaSourcesOfTypes(new[] {VmdaSourceType.MDSDK}))
                                    return false;
                                return predicate == null || predicate(camera);
                            });

                        // Each subscriber gets its own filtered view of the shared cache. Without
                        // reapplyFilter, the filter only runs again on cache changes or new filter
                        // text.
                        var cacheObservable = _sourceCache.Connect()
                            .Filter(
                                filter,
                                reapplyFilter ?? Observable.Never<Unit>());

                        return new CompositeDisposable(
                        cacheObservable.SubscribeSafe(observer),
                        new SerialDisposable());
                    });

            return situation;
        }

        private IDisposable populateSourceCache()
        {
            // The three subscriptions are bundled so a single disposal ends all of them.
            return new CompositeDisposable(
                DomainComponentCollections.Cameras
                    .Connect()
                    .Subscribe(changes =>
                    {
                        // Each incoming change set is applied in one Edit, so subscribers see one
                        // combined change set rather than one per camera.
                        _sourceCache
                            .Edit(updater =>
                            {
                                changes.ForEach(
                                    change =>
                                    {
                                        // Change reasons other than Add, Update and Remove are
                                        // ignored here.
                                        switch (change.Reason)
                                        {
                                            case ChangeReason.Add:
                                            case ChangeReason.Update:
                                                addOrUpdateCamera(updater, change.Current.Camera);
                                                break;
                                            case ChangeReason.Remove:
                                                updater.RemoveKey(change.Key);
                                                break;
                                        }
                                    });
                            });
                    }),

                Root
                    .NotificationService
                    .CameraChanged
                    .Connect()
                    .Subscribe(
                    cameraChangedEvent =>
                    {
                        // Only Removed actions are handled; the event Id is used directly as the
                        // cache key.
                        if(cameraChangedEvent.Action == Norvivio.Bl.Events.CameraChangedEvent.Types.ChangeAction.Removed)
                            _sourceCache.RemoveKey(cameraChangedEvent.Id);
                    }),

                DomainComponentCollections.Nodes
                    .Connect()
                    .OnItemRemoved(node =>
                    {
                            // The keys are collected with ToList first, so the cache is not read
                            // while it is being changed.
                            _sourceCache.RemoveKeys(
                                _sourceCache.Items
                                    .Where(item => item.NodeName == node.Name)
                                    .Select(item => item.Identity.Name)
                                    .ToList());

                    })
                    .Subscribe());
        }

        private static void addOrUpdateCamera(ISourceUpdater<ICamera, string> updater, ICamera camera)
        {
            // The Equals check drops updates that carry a camera equal to the stored one, so no
            // update notification reaches the filtered views. Equality is whatever ICamera's
            // Equals defines.
            var alreadyContained = updater.Lookup(camera.Name);

            if (alreadyContained.HasValue && alreadyContained.Value.Equals(camera))
                return;

            updater.AddOrUpdate(camera);
        }
    }
}
