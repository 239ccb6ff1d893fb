/*
 * Base class for proxies that keep one mutable component per access point in a DynamicData
 * SourceCache and expose a selected value from it as an observable. Derived classes supply the key
 * selector and a default component. WatchComponent inserts that default when the key is missing,
 * then emits the current value followed by distinct changes from Add, Update and Refresh
 * notifications. AddOrUpdateComponent is called with an edit updater: it changes an existing
 * component in place and refreshes it, or adds a newly created one.
 */
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace DRAREREX.BusinessLayer.NblServices
{
    public abstract class CachedObservableServiceProxyBase<TComponent, TValue> : IDisposable where TComponent : class
    {
        /// <summary>
        /// Builds a new context logger on each access.
        /// </summary>
        protected ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);
        
        protected SourceCache<TComponent, string> Cache { get; }
        protected readonly CompositeDisposable _cleanup = new CompositeDisposable();

        protected CachedObservableServiceProxyBase(Func<TComponent, string> keySelector)
        {
            Cache = new SourceCache<TComponent, string>(keySelector);
            // Registered so that Dispose also disposes the cache.
            _cleanup.Add(Cache);
        }

        /// <summary>
        /// The StartWith argument is evaluated when this method runs, not at subscription, so the
        /// first value is the state at call time. Remove notifications are filtered out.
        /// </summary>
        protected IObservable<TValue> WatchComponent(string accessPoint, Func<TComponent, TValue> valueSelector)
        {
            // Must run first so that Lookup(accessPoint).Value below has a value to read.
            EnsureComponentExists(accessPoint);

            // Since SourceCache sends Initial change with the current state,
            // we explicitly return current state value first and then,
            // subscribe it to updates with distinct filtering.
            return Cache.Watch(accessPoint)
                .Where(change => change.Reason == ChangeReason.Add || 
                               change.Reason == ChangeReason.Refresh || 
                               change.Reason == ChangeReason.Update)
                .Select(change => valueSelector(change.Current))
                .DistinctUntilChanged()
                .StartWith(valueSelector(Cache.Lookup(accessPoint).Value));
        }

        /// <summary>
        /// Distinctness compares only the projected key, so a value that differs only outside that
        /// key is not emitted again.
        /// </summary>
        protected IObservable<TValue> WatchComponent<TKey>(
            string accessPoint,
            Func<TComponent, TValue> valueSelector,
            Func<TValue, TKey> keySelector)
        {
            EnsureComponentExists(accessPoint);

            return Cache.Watch(accessPoint)
                .Where(change => change.Reason == ChangeReason.Add || 
                               change.Reason == ChangeReason.Refresh || 
                               change.Reason == ChangeReason.Update)
                .Select(change => valueSelector(change.Current))
                .DistinctUntilChanged(keySelector)
                .StartWith(valueSelector(Cache.Lookup(accessPoint).Value));
        }

        private void EnsureComponentExists(string accessPoint)
        {
            // Lookup returns an Optional; HasValue is false when no component is cached under this
            // key.
            if (!Cache.Lookup(accessPoint).HasValue)
            {
                Cache.AddOrUpdate(CreateDefaultComponent(accessPoint));
            }
        }

        protected void AddOrUpdateComponent(
            ISourceUpdater<TComponent, string> updater,
            string accessPoint,
            Func<TComponent, bool> shouldUpdate,
            Action<TComponent> updateAction,
            Func<TComponent> createComponent,
            string logMessage = null)
        {
            // The updater belongs to an ongoing edit, so the lookup sees changes made earlier in
            // the same edit.
            updater.Lookup(accessPoint)
                .IfHasValue(component =>
                {
                    // When shouldUpdate rejects the change, nothing is logged or refreshed and
                    // watchers see nothing.
                    if (!shouldUpdate(component)) return;

                    LogStateChange(accessPoint, "update", logMessage);
                    updateAction(component);
                    // The component is changed in place and its reference stays the same, so
                    // Refresh is what makes Watch subscribers see the change.
                    updater.Refresh(component);
                })
                .Else(() =>
                {
                    LogStateChange(accessPoint, "init", logMessage);
                    // A missing component is built by createComponent and is not passed through
                    // updateAction.
                    updater.AddOrUpdate(createComponent());
                });
        }

        private void LogStateChange(string accessPoint, string changeType, string message = null)
        {
            // A custom message is a format string with {0} filled by "update" or "init", for
            // example "Arm {0}" gives "Arm update".
            Log.Trace(message != null ? string.Format(message, changeType) : $"{changeType} state for {accessPoint}");
        }

        protected abstract TComponent CreateDefaultComponent(string accessPoint);

        public virtual void Dispose()
        {
            _cleanup.Dispose();
        }
    }
}
