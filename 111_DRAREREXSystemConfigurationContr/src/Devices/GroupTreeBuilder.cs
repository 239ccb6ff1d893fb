/*
 * Keeps a configuration tree of cameras grouped by domain in step with the business layer's root
 * collection. It creates one DomainGroupedCamerasTreeBuilder for each root that passes the devices
 * setup permission check, keyed by the root's domain name. Each builder's InProgress feeds one
 * shared progress tracker, and when a root leaves the set, its builder is disposed and removed
 * from the lookup. Group, drag-and-drop and remove calls go to the builder for the affected
 * domain, while transaction, commit and cancel calls go to every builder. Changing the
 * unallocated-only flag tears everything down and resubscribes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
    public class GroupTreeBuilder : IDisposable
    {
        readonly CompositeDisposable _cleanup;
        /// <summary>
        /// Keyed by root domain name; entries are added in buildDomainGroupTree and removed by the
        /// disposable it returns for that root.
        /// </summary>
        readonly ConcurrentDictionary<string, DomainGroupedCamerasTreeBuilder>                             _builders;
        readonly ProgressTracker                                        _progressTracker;
        readonly IRootConfigurableObject                                _rootConfigurableObject;
        readonly DeviceConfigurableObjectFactory                        _deviceConfigurableObjectFactory;
        readonly IBusinessLayerProvider                                 _businessLayerProvider;
        
        /// <summary>
        /// Handed to each builder when it is created, so a new value only reaches the tree through
        /// rebuildTree.
        /// </summary>
        bool                                                            _showUnallocatedOnly;
        /// <summary>
        /// Kept outside _cleanup because it is replaced each time the tree is rebuilt.
        /// </summary>
        IDisposable                                                     _buildersSubscription;

        #region constructors

        public GroupTreeBuilder
        (
            IRootConfigurableObject rooConfigurableObject,
            IBusinessLayerProvider businessLayerProvider,
            bool showUnallocatedOnly
        )
        {
            _builders                       = new();
            _progressTracker                = new(null);
            _rootConfigurableObject         = rooConfigurableObject;
            _businessLayerProvider          = businessLayerProvider;
            _deviceConfigurableObjectFactory= new();
            _showUnallocatedOnly            = showUnallocatedOnly;

            subscribeToBuilders();
            
            // Holds only the tracker; the roots subscription is disposed on its own in Dispose.
            _cleanup = new CompositeDisposable(_progressTracker);
        }

        void subscribeToBuilders()
        {
            // Disposing the previous subscription runs SubscribeMany's teardown for every root
            // before a new subscription creates fresh builders.
            _buildersSubscription?.Dispose();
            // Only roots whose security manager grants devices setup access get a subtree;
            // SubscribeMany builds one when a root appears and disposes it when the root leaves
            // the filtered set.
            _buildersSubscription = _businessLayerProvider.RootCollection.Roots.Connect(root => SecurityPermissionChecker.CheckFeatureAccess(Norvivio.Bl.Security.EFeatureAccess.FeatureAccessDevicesSetup, root.SecurityManager))
                                                          .SubscribeMany(buildDomainGroupTree)
                                                          .Subscribe();
        }

        public void SetShowUnallocatedOnly(bool showUnallocatedOnly)
        {
            // An unchanged value returns early, so the whole tree is not rebuilt for nothing.
            if (showUnallocatedOnly == _showUnallocatedOnly) return;
            _showUnallocatedOnly = showUnallocatedOnly;
            rebuildTree();
        }

        void rebuildTree()
        {
            foreach (var builder in _builders.Values)
            {
                builder.Dispose();
            }
            _builders.Clear();
            
            // Empties the shared root node, so the builders created by the following
            // resubscription start from an empty tree.
            _rootConfigurableObject.RemoveAllChildren();
            subscribeToBuilders();
        }

        IDisposable buildDomainGroupTree(IRootContainer root)
        {
            var builder     = new DomainGroupedCamerasTreeBuilder(root, _rootConfigurableObject, _deviceConfigurableObjectFactory, _showUnallocatedOnly);
            // Every builder drives Start and Stop on the same tracker, which is exposed as
            // InProgress.
            var progressSub = builder.InProgress.Subscribe(state =>
            {
                if(state) _progressTracker.Start();
                else _progressTracker.Stop();
            });
            var domain = root.DomainName;
            _builders[domain] = builder;

            // Runs when the root leaves the filtered collection or the subscription is disposed.
            var removeBuilderFromLookup = Disposable.Create(() =>
            {
                _builders.TryRemove(domain, out _);
            });

            // CompositeDisposable disposes in the order added: the lookup entry first, then the
            // progress subscription, then the builder.
            return new CompositeDisposable(removeBuilderFromLookup, progressSub, builder);
        }

        #endregion constructors

        public IObservable<bool> InProgress => _progressTracker;

        public void CreateNewGroup(GroupConfigurableObject selectedGroup)
        {
            // A domain with no builder, such as one without setup permission, is silently ignored.
            if (! _builders.TryGetValue(selectedGroup.BusinessObject.Domain, out var builder)) return;
            builder.CreateNewGroup(selectedGroup);
        }

        public void DropDraggedObjects(GroupConfigurableObject hoveringGroup, IEnumerable<IDisplayableObject> draggedObjects)
        {
            if (! _builders.TryGetValue(hoveringGroup.BusinessObject.Domain, out var builder)) return;
            builder.DropDraggedObjects(hoveringGroup, draggedObjects);
        }

        public void RemoveObjects(IEnumerable<IDisplayableObject> removingObjects)
        {
            // Groups are keyed by their own domain, and other configurable objects by the domain
            // of their unit type descriptor. Objects that have neither get a null key.
            var objectsByDomain = removingObjects.GroupBy(o => o.As<GroupConfigurableObject>()?.BusinessObject.Domain
                                                               ?? o.As<IConfigurableObject>()?.BusinessObject.As<IUnitTypeDescriptor>()?.Domain);

            foreach (var objectsForDomain in objectsByDomain)
            {
                // Objects without a resolvable domain are skipped rather than failing the whole
                // removal.
                if (objectsForDomain.Key == null) continue;
                if (! _builders.TryGetValue(objectsForDomain.Key, out var builder)) continue;
                builder.RemoveObjects(objectsForDomain);
            }
        }

        public IDisposable BeginTransaction()
        {
            // Opens one transaction on each builder present now, and disposing the result ends all
            // of them. Builders added later are not covered.
            return new CompositeDisposable(
                _builders.Values.Select(builder => builder.BeginTransaction()));
        }

        public void CommitChanges()
        {
            // Commits each builder in turn, and CancelChanges below does the same for cancelling.
            _builders.Values.ForEach(builder => builder.CommitChanges());
        }

        public void CancelChanges()
        {
            _builders.Values.ForEach(builder => builder.CancelChanges());
        }

        public void Dispose()
        {
            // Ending the roots subscription disposes every per-root composite, and the tracker
            // goes last.
            _buildersSubscription?.Dispose();
            _cleanup.Dispose();
        }
    }
}
