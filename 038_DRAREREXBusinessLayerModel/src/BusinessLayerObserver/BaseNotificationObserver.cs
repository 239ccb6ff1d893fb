/*
 * Base for observers that react when hosts are added to, removed from or reloaded in a shared host
 * collection cache. The constructor subscribes to the cache's add, remove and refresh events, and
 * the private handlers forward them to virtual hooks that subclasses override. Add and remove
 * reach the hooks only between Start and Stop, while refresh is forwarded at all times. Stop
 * clears the started flag and detaches the handlers. Two static helpers build typed event args
 * from untyped collection and sender events; when the input has the wrong type, they log through
 * Guard and return false.
 */
namespace DRAREREX.BusinessLayer.Model.BusinessLayerObserver
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using Contracts;
    using Framework.Utility;
    using garvito.ngp.BusinessLayer;
    using IComponent = garvito.ngp.BusinessLayer.IComponent;

    internal abstract class BaseNotificationObserver : IBaseNotificationObserver
    {
        /// <summary>
        /// Shared with subclasses; the constructor subscribes to its events and Stop unsubscribes
        /// from them.
        /// </summary>
        protected readonly ControllableCollection<IHost> HostCollectionCache;
        protected IDomain Domain;

        protected BaseNotificationObserver(IDomain domain, ControllableCollection<IHost> hostCollectionCache)
        {
            Domain = Guard.ArgumentNotNull(domain, "domain");
            HostCollectionCache = Guard.ArgumentNotNull(hostCollectionCache, "hostCollectionCache");

            HostCollectionCache.ItemAdded += hostCollectionCache_ItemAdded;
            HostCollectionCache.ItemRemoved += hostCollectionCache_ItemRemoved;
            HostCollectionCache.ItemsRefreshed += hostCollectionCache_ItemsRefreshed;
        }

        protected bool IsStarted { get; private set; }

        protected ISynchronizeInvoke SyncInvoke
        {
            // Resolved from the service locator on every access rather than cached, so each read
            // goes through the container.
            get { return DependencyInjector.ServiceLocator.GetInstance<ISynchronizeInvoke>(); }
        }

        public virtual void Start()
        {
            IsStarted = true;
        }

        public virtual void Stop()
        {
            // Returns early when not started, so a second Stop does not try to detach the handlers
            // again.
            if (IsStarted == false)
            {
                return;
            }

            IsStarted = false;
            HostCollectionCache.ItemAdded -= hostCollectionCache_ItemAdded;
            HostCollectionCache.ItemRemoved -= hostCollectionCache_ItemRemoved;
            HostCollectionCache.ItemsRefreshed -= hostCollectionCache_ItemsRefreshed;
        }

        protected virtual void OnHostRemoved(IHost removedHost)
        {}

        protected virtual void OnHostAdded(IHost addedHost)
        {}

        /// <summary>
        /// Receives whatever collection the refresh event carries in its Data, passed through
        /// unchanged.
        /// </summary>
        protected virtual void OnHostCollectionRefreshed(IEnumerable<IHost> oldHostCollection)
        {}

        protected static bool TryCreateComponentCollectionChangedEventArgs<T>(
            object containerObject,
            CollectionChangeEventArgs e,
            Func<IEnumerable<T>, IComponent> ownerSearcher,
            out ComponentCollectionChangedEventArgs<T> args)
            where T : class, IComponent
        {
            args = null;

            var container = containerObject as IEnumerable<T>;
            if (container == null)
            {
                Guard.LogAndFail("[BaseNotificationObserver]: TryCreateComponentCollectionChangedEventArgs, " +
                    "the containerObject of CollectionChanged event is not a IEnumerable.");
                return false;
            }

            var component = e.Element as T;
            // A Refresh action carries no single element, so only other actions must supply an
            // element of type T; for Refresh the args are built with a null component.
            if ((component == null) && (e.Action != CollectionChangeAction.Refresh))
            {
                Guard.LogAndFail("[BaseNotificationObserver]: TryCreateComponentCollectionChangedEventArgs, " +
                    "invalid type of the component in event args.");
                return false;
            }

            // A missing owner is a quiet miss: false is returned without logging, unlike the type
            // checks above.
            var owner = ownerSearcher(container);
            if (owner == null)
            {
                return false;
            }

            args = new ComponentCollectionChangedEventArgs<T>(e.Action, component, owner);
            return true;
        }

        protected static bool TryCreateDataEventArgs<T>(object sender, out DataEventArgs<T> args)
            where T : class, IComponent
        {
            args = null;

            var data = sender as T;
            if (data == null)
            {
                Guard.LogAndFail("[BaseNotificationObserver]: invalid type of event sender.");
                return false;
            }

            args = new DataEventArgs<T>(data);
            return true;
        }

        private void hostCollectionCache_ItemsRefreshed(object sender, DataEventArgs<IEnumerable<IHost>> e)
        {
            // There is no IsStarted check here, unlike the add and remove handlers.
            OnHostCollectionRefreshed(e.Data);
        }

        private void hostCollectionCache_ItemRemoved(object sender, DataEventArgs<IHost> e)
        {
            if (IsStarted)
            {
                OnHostRemoved(e.Data);
            }
        }

        private void hostCollectionCache_ItemAdded(object sender, DataEventArgs<IHost> e)
        {
            if (IsStarted)
            {
                OnHostAdded(e.Data);
            }
        }
    }
}
