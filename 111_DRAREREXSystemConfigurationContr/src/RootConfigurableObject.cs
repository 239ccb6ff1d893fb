/*
 * Keeps a registry of the configurable objects under a root, indexed by Guid and by
 * case-insensitive unit uid. It also streams changes of the visible tree to subscribers.
 * AddToCache walks an object and its children into both indexes, RemoveFromCache takes out a
 * single object, and the lookups read those indexes. Connect subscribes to ChildrenChanged
 * recursively at each level and tags every sorted change set with the Guid of its parent.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DynamicData;
using DynamicData.Binding;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel;

namespace DRAREREX.System.Configuration.Controllers
{
    public class RootConfigurableObject : BaseConfigurableObject<object>, IRootConfigurableObject
    {
        /// <summary>
        /// Primary index. The root registers itself here in the constructor, so GetItemByGuid
        /// returns this instance for the root's own Guid.
        /// </summary>
        private ConcurrentDictionary<Guid, IConfigurableObject> _objectsByGuid { get; }

        /// <summary>
        /// Maps a unit uid to the objects that share it, keyed by Guid inside. Case is ignored, so
        /// "Cam1" and "CAM1" land in one bucket.
        /// </summary>
        private ConcurrentDictionary<string, ConcurrentDictionary<Guid, IConfigurableObject>> _objectsByUid { get; }

        public RootConfigurableObject(object businessObject, string displayId, string displayName, DisplayableObjectType displayableObjectType)
            : base(businessObject, displayId, displayName, displayableObjectType)
        {
            _objectsByGuid = new ConcurrentDictionary<Guid, IConfigurableObject>();
            _objectsByUid = new ConcurrentDictionary<string, ConcurrentDictionary<Guid, IConfigurableObject>>(StringComparer.OrdinalIgnoreCase);

            _objectsByGuid.TryAdd(Guid, this);
        }

        public IObservable<IDisplayableObjectChangeSet> Connect()
        {
            // The async factory builds the whole subscription tree on a pool thread, and the
            // IDisposable it returns is disposed on unsubscribe. Guid.Empty marks the root's own
            // children as top-level.
            return Observable.Create<IDisplayableObjectChangeSet>(async o => await Task.Run(() => subscribeChildrenChanged(o, Guid.Empty, ChildrenChanged)).ConfigureAwait(false));
        }

        private IDisposable subscribeChildrenChanged(IObserver<IDisplayableObjectChangeSet> observer, Guid parentId, IObservable<IChangeSet<IConfigurableObject, Guid>> childrenChanged)
        {
            bool predicate(IConfigurableObject t) => t.CurrentState != ConfigurableObjectState.Removing && t.IsVisible;

            // AutoRefresh re-runs the filter when CurrentState or IsVisible changes, so an object
            // that becomes hidden or starts removing is withdrawn from the stream.
            var filteredChildren =
                childrenChanged
                    .AutoRefresh(t => t.CurrentState)
                    .AutoRefresh(t => t.IsVisible)
                    .Filter(predicate, suppressEmptyChangeSets: true);

            var disposable = filteredChildren
                .Transform(obj => (IDisplayableObject)obj)
                .Sort(new DisplayableObjectComparer())
                .Select(changes => new DisplayableObjectChangeSet(changes, parentId))
                .SubscribeSafe(observer);

            // SubscribeMany opens a nested subscription for each child that passes the filter and
            // disposes it when that child drops out, so descendants of a hidden or removing object
            // stop being reported. All levels push into the same observer.
            var innerDisposable = filteredChildren
                .SubscribeMany(x => subscribeChildrenChanged(observer, x.Guid, x.ChildrenChanged))
                .Subscribe();

            return new CompositeDisposable(disposable, innerDisposable);
        }

        public bool AddToCache(IConfigurableObject configurableObject)
        {
            // A Guid that is already cached returns false at once, and its children are not
            // visited again.
            if (!_objectsByGuid.TryAdd(configurableObject.Guid, configurableObject))
            {
                return false;
            }

            // Children are registered recursively whatever each call returns. An object without a
            // unit uid is still cached by Guid.
            configurableObject.Children.ForEach(child => { AddToCache(child); });

            string key = configurableObject.GetUnitUid();
            if (key.IsNullOrEmpty())
            {
                return true;
            }

            // The first object for a uid creates a one-entry bucket. Later objects are added to
            // it, replacing any entry with the same Guid.
            _objectsByUid.AddOrUpdate(key,
                objects => new ConcurrentDictionary<Guid, IConfigurableObject>(new[] { new KeyValuePair<Guid, IConfigurableObject>(configurableObject.Guid, configurableObject) }),
                (objects, configurableObjects) =>
                {
                    configurableObjects[configurableObject.Guid] = configurableObject;
                    return configurableObjects;
                });

            return true;
        }

        public void RemoveFromCache(IConfigurableObject configurableObject)
        {
            // Only the given object is removed, and its children stay in both indexes. The uid is
            // read from the cached instance.
            if (!_objectsByGuid.TryRemove(configurableObject.Guid, out var removedObject))
            {
                return;
            }

            string key = removedObject.GetUnitUid();
            if (key.IsNullOrEmpty())
            {
                return;
            }

            if (!_objectsByUid.TryGetValue(key, out var objectsByUid))
            {
                return;
            }

            objectsByUid.TryRemove(configurableObject.Guid, out _);

            // Empty buckets are dropped so the uid index keeps no keys without objects.
            if (objectsByUid.Count == 0)
            {
                _objectsByUid.TryRemove(key, out _);
            }
        }

        public override IConfigurableObject GetItemByGuid(Guid guid)
        {
            if (!_objectsByGuid.TryGetValue(guid, out var item))
            {
                return null;
            }

            return item;
        }

        public override IConfigurableObject GetItemByUid(string unitUid)
        {
            var itemCollectionByUid = GetItemCollectionByUid(unitUid);
            if (itemCollectionByUid == null)
            {
                return null;
            }

            // When several objects share the uid, which one comes first depends on the
            // dictionary's enumeration order.
            return itemCollectionByUid.FirstOrDefault();
        }

        public IConfigurableObject GetItemByUid(IConfigurableObject parent, string unitUid)
        {
            return GetItemCollectionByUid(parent, unitUid)?
                .FirstOrDefault();
        }

        public override IEnumerable<IConfigurableObject> GetItemCollectionBy(DisplayableObjectType displayableType)
        {
            return _objectsByGuid.Values
                .Where(c => c.Type == displayableType);
        }

        /// <summary>
        /// Narrows the uid matches to the parent itself or to items whose IsAncestor(parent) is
        /// true.
        /// </summary>
        public IEnumerable<IConfigurableObject> GetItemCollectionByUid(IConfigurableObject parent, string unitUid)
        {
            return GetItemCollectionByUid(unitUid)?
                .Where(item => (ReferenceEquals(item, parent)) || item.IsAncestor(parent));
        }

        public override IEnumerable<IConfigurableObject> GetItemCollectionByUid(string unitUid)
        {
            // A null or empty uid returns null, while an unknown uid returns an empty array.
            // GetItemByUid turns both into null.
            if (unitUid.IsNullOrEmpty())
            {
                return null;
            }

            if (!_objectsByUid.TryGetValue(unitUid, out var items))
            {
                return Array.Empty<IConfigurableObject>();
            }

            return items.Values;
        }

        public override IEnumerable<IConfigurableObject> GetAllItemCollection()
        {
            return _objectsByGuid.Values;
        }
    }
}
