using System;
using System.Collections.Concurrent;
using System.Linq;

using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Framework.Utility.DependencyInjector
{
    /// <summary>
    /// Simple implementation of Service Locator pattern
    /// </summary>
    public static class ServiceLocator
    {
        /// <summary>
        /// Keyed by the generic type argument, so registering the same instance under two types
        /// yields two entries, and registering a second instance under one type replaces the first.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, object> _singletons = new ConcurrentDictionary<Type, object>();
        private static ILogger Log { get { return BaseUtils.Logging.Log.WithContext(typeof(ServiceLocator)); } }

        /// <summary>
        /// Register service instance for type key
        /// </summary>
        public static void RegisterInstance<T>(T service)
        {
            // Indexer assignment overwrites silently; the previous instance is neither disposed
            // nor logged.
            _singletons[typeof(T)] = service;
            Log.Debug($"Service '{typeof(T)}' registered.");
        }

        /// <summary>
        /// Unregister service instance
        /// </summary>
        public static void UnregisterInstance(object service)
        {
            // Matches by reference, so every key holding this instance is removed; ToArray
            // snapshots the keys before removal starts.
            _singletons.Where(pair => pair.Value == service)
                       .Select(pair => pair.Key)
                       .ToArray()
                       .ForEach(unregister);
        }

        /// <summary>
        /// Unregister service instance for type key
        /// </summary>
        public static void UnregisterInstance<T>()
        {
            unregister(typeof(T));
        }

        /// <summary>
        /// Unregister service instance and dispose the service if not null
        /// </summary>
        public static void UnregisterAndDispose(IDisposable service)
        {
            // A null service is ignored: nothing is unregistered or disposed.
            if (service != null)
            {
                // Removed before disposal, so lookups made during Dispose no longer return it.
                UnregisterInstance(service);
                service.Dispose();
            }
        }

        /// <summary>
        /// Unregister service instance for type key and dispose the service if not null
        /// </summary>
        public static void UnregisterAndDispose<T>() where T : IDisposable
        {
            // Absence is not logged here; a missing service reaches the null check above and
            // nothing happens.
            UnregisterAndDispose(getInstanceOrDefault<T>(shouldBeAbsenceLogging: false));
        }

        /// <summary>
        /// Try unregister and dispose all services in concealed collection
        /// </summary>
        public static void TryUnregisterAll()
        {
            // Removes entries while enumerating Values; a failure for one service is logged and
            // the loop goes on to the rest.
            _singletons.Values.ForEach(value =>
            {
                try
                {
                    if (value is IDisposable disposable) UnregisterAndDispose(disposable);
                    else UnregisterInstance(value);
                }
                catch (Exception e)
                {
                    Log.Error(e, $"Service '{value.GetType()}' is not unregistered.");
                }
            });

            // Anything still present here was registered during the loop or failed to be removed.
            if (_singletons.Values.Any())
            {
                Log.Error($"Some service is not unregistered: count={_singletons.Values.Count}'.");
            }
        }

        /// <summary>
        /// Get service instance of type TService, logs an error and returns default if not found
        /// </summary>
        public static TService GetInstance<TService>()
        {
            return getInstanceOrDefault<TService>(shouldBeAbsenceLogging: true);
        }

        /// <summary>
        /// Get service instance of type TService, null if not found
        /// </summary>
        public static TService GetInstanceOrDefault<TService>()
        {
            return getInstanceOrDefault<TService>(shouldBeAbsenceLogging: false);
        }

        /// <summary>
        /// Returns default for a missing key, which is null for reference types and zero for value
        /// types.
        /// </summary>
        private static TService getInstanceOrDefault<TService>(bool shouldBeAbsenceLogging)
        {
            if (_singletons.TryGetValue(typeof(TService), out object service))
                return (TService)service;

            if (shouldBeAbsenceLogging)
            {
                Log.Error($"Service '{typeof(TService)}' is not resolved.");
            }
            return default;
        }

        private static void unregister(Type serviceKey)
        {
            // Removing a key that is absent is a silent no-op.
            if (_singletons.TryRemove(serviceKey, out object instance))
            {
                Log.Debug($"Service '{serviceKey}' unregistered.");
            }
        }
    }
}
