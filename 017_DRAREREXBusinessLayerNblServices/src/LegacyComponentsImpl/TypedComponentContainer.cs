/*
 * Keeps named components of type T in a dictionary keyed by name and guarded by one lock, and
 * reports adds, replacements and removals through CollectionChanged. Each mutation updates the
 * dictionary under the lock and raises the event afterwards, outside it. Enumeration works on a
 * copy taken under the lock. Disposal empties the container and disposes each component that
 * implements IDisposable, and TypedServiceProvider builds provider members on top of it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using garvito.ngp.BusinessLayer;
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Services;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    internal class TypedContainer<T> : ITypedContainer<T> where T : class, INamedComponent
    {
        private bool _disposed;

        #region Events
        public event CollectionChangeEventHandler CollectionChanged;

        private void onCollectionChanged(CollectionChangeAction act, object item)
        {
            // Copying the delegate first keeps a subscriber that unsubscribes on another thread
            // from leaving a null handler between the check and the call.
            var handler = CollectionChanged;
            if (null != handler)
            {
                // log
                if (item is IHost)
                {
                    Log.Info("Sending event host: {0}, action: {1}", ((IHost)item).Name, act.ToString());
                }

                // An exception from a subscriber is logged instead of propagating, so Add,
                // Replace, Remove or Clear still complete for their caller.
                try
                {
                    handler(this, new CollectionChangeEventArgs(act, item));
                }
                catch (global::System.Exception exc)
                {
                    Log.Error(exc);
                }
            }
        }

        internal void SendRefreshEvent(Object item)
        {
            onCollectionChanged(CollectionChangeAction.Refresh, item);
        }
        #endregion

        #region IComponentContainer Members

        private readonly object _lock = new object();
        private readonly Dictionary<string, T> _storage = new Dictionary<string, T>();

        public bool Exists(string name)
        {
            lock (_lock)
            {
                return _storage.ContainsKey(name);
            }
        }

        public T Lookup(string name)
        {
            lock (_lock)
            {
                T t = null;
                // A missing name leaves t null, so Lookup returns null instead of throwing.
                _storage.TryGetValue(name, out t);

                return t;
            }
        }

        /// <summary>
        /// A duplicate name becomes an ArgumentException here, while a component of the wrong type
        /// still throws the plain Exception from TryAdd.
        /// </summary>
        public virtual void Add(INamedComponent component, string name)
        {
            if (!this.TryAdd(component, name))
            {
                throw new ArgumentException("An element with the same key already exists!");
            }
        }

        public virtual bool TryAdd(INamedComponent component, string name)
        {
            Log.Debug("TryAdd to TypedContainer<{0}>: {1}", typeof(T).Name, name);
            // The type check comes before the duplicate check, so a wrong type throws even when
            // the name is already taken. A false return means only that the name already exists.
            if (component is T)
            {
                lock (_lock)
                {
                    if (_storage.ContainsKey(name))
                        return false;

                    _storage.Add(name, component as T);
                    Log.Debug("Element: {0} added", name);
                }
                // Raised after the lock is released, so handlers run without holding _lock.
                onCollectionChanged(CollectionChangeAction.Add, component);
                return true;
            }
            else
                throw new Exception("Type mismatch");
        }

        public bool TryAdd(INamedComponent component)
        {
            return TryAdd(component, component.Name);
        }

        public void Add(INamedComponent component)
        {
            Add(component, component.Name);
        }

        public IEnumerator<T> GetEnumerator()
        {
            Dictionary<string, T> storage;

            lock (_lock)
            {
                // Enumerating a copy means later additions or removals cannot invalidate the
                // enumerator. Callers see the contents as they were at this moment.
                storage = new Dictionary<string, T>(_storage);
            }

            return storage.Values.GetEnumerator();
        }

        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
        {
            Dictionary<string, T> storage;

            lock (_lock)
            {
                storage = new Dictionary<string, T>(_storage);
            }

            return storage.Values.GetEnumerator();
        }

        public int Count
        {
            get
            {
                lock (_lock)
                {
                    return _storage.Count;
                }
            }
        }

        public bool Replace(INamedComponent component)
        {
            Log.Debug("Replace in TypedContainer<{0}>: {1}", typeof(T).Name, component.Name);
            if (component is T)
            {
                lock (_lock)
                {
                    // Only an existing name can be replaced, and the event raised is Refresh, not
                    // Add.
                    if (!_storage.ContainsKey(component.Name))
                        return false;

                    _storage[component.Name] = component as T;
                    Log.Debug("Element: {0} added", component.Name);
                }
                onCollectionChanged(CollectionChangeAction.Refresh, component);
                return true;
            }
            else
                throw new Exception("Type mismatch");
        }

        public void Remove(INamedComponent component)
        {
            Remove(component.Name);
        }

        public bool TryRemove(INamedComponent component)
        {
            return TryRemove(component.Name);
        }

        public virtual void Remove(string name)
        {
            // A missing name is ignored silently, unlike Add, which throws on a duplicate.
            TryRemove(name);
        }

        public virtual bool TryRemove(string name)
        {
            Log.Debug("TryRemove from TypedContainer<{0}>: {1}", typeof(T).Name, name);
            T t = null;
            bool result = false;

            lock (_lock)
            {
                // The value is fetched before removal so that the Remove event can carry the
                // removed component.
                _storage.TryGetValue(name, out t);
                result = _storage.Remove(name);
                Log.Debug("Element: {0} is removed: {1}", name, result);
            }

            if (result)
            {
                onCollectionChanged(CollectionChangeAction.Remove, t);
            }

            return result;
        }

        public virtual void Clear()
        {
            lock (_lock)
            {
                _storage.Clear();
            }

            // Clear always reports a single Refresh with a null item, even when the container was
            // already empty.
            onCollectionChanged(CollectionChangeAction.Refresh, null);
        }

        #endregion

        #region IComponentRequestToUpdate members

        public void SendRequestToUpdate()
        {
            // Passes UpdateRequest and this container to EventCallHelper.Call. Unlike
            // CollectionChanged, it is not routed through onCollectionChanged.
            EventCallHelper.Call(UpdateRequest, this);
        }

        public event EventHandler UpdateRequest;

        #endregion

        #region Dispose pattern

        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    Dictionary<string, T> storage = null;

                    lock (_lock)
                    {
                        // Disposed objects will be removed from their containers
                        // from their Disposed events handlers
                        // Because of that we'l create copy of _storage and enumerate it,
                        // but do not remove anything from it
                        storage = new Dictionary<string, T>(_storage);
                        // Clearing the live dictionary under the lock means Exists and Lookup
                        // already report nothing while the copied components are being disposed.
                        _storage.Clear();
                    }

                    foreach (T component in storage.Values)
                    {
                        if (component is IDisposable)
                            ((IDisposable)component).Dispose();
                    }
                }

                _disposed = true;
            }
        }

        ~TypedContainer()
        {
            // From the finalizer only _disposed is set, because disposing is false and the
            // components are left untouched.
            Dispose(false);
        }

        #endregion
    }

    internal class TypedServiceProvider<T> : TypedContainer<T>, ITypedServiceProvider<T> where T : class, INamedComponent
    {
        #region IComponent

        public IHost ParentHost
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        public TypedServiceProvider() : base() { }

        public virtual IConfigurableFactoryMethod CreateFactoryMethod()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void Create(string name, params object[] createParams)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Delete(string name)
        {
            // Lookup returns null for an unknown name, so Delete(T) then receives null.
            Delete(this.Lookup(name));
        }

        public virtual void Delete(T t)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual IDiscoveryProvider<T> DiscoveryProvider
        {
            // Returns null, so no discovery provider is offered.
            get { return null; }
        }
    }
}
