/*
 * Shared base for containers of remoted services and nested containers. It can bind its own naming
 * context in the CORBA naming service. Sub-containers are kept as transient and named children,
 * together with resources to dispose, all guarded by _lock. Dispose clears the children, unbinds
 * the container's name from its parent and disposes the resources. Separately, _touchInfo records
 * the last use and lock count of each tracked service. DoCollectServices removes services that are
 * unlocked and idle past their limit, delegating the actual removal to the subclass through
 * DoRemoveService.
 */
using omg.org.CosNaming;
using System;
using System.Collections.Generic;
using garvito.ngp.Common;

namespace garvito.ngp.Application {
    internal abstract class ContainerBase : IContainer {
        protected readonly NamingContextExt nameService;
        protected readonly NamingContextExt parentNameContext;
        protected readonly NamingContextExt currentNameContext;
        private readonly NameComponent[] nc;
        protected readonly string pathName;

        /// <summary>
        /// No naming context is set here, so the container is not advertised.
        /// </summary>
        internal ContainerBase(string pathName_, NamingContextExt nameService) {
            this.nameService = nameService;
            this.pathName = pathName_;
        }

        internal ContainerBase(string pathName_, NamingContextExt nameService, NamingContextExt currentNameContext) {
            this.nameService = nameService;
            this.currentNameContext = currentNameContext;
            this.pathName = pathName_;
        }

        /// <summary>
        /// Any old binding under the name is unbound first, with errors ignored, so
        /// bind_new_context does not fail on a name that is already taken. With a null parent, no
        /// context is created and the container stays unadvertised.
        /// </summary>
        internal ContainerBase(string pathName_, NamingContextExt nameService, NamingContextExt parentNameContext, string name) {
            this.pathName = pathName_;
            this.nameService = nameService;
            this.parentNameContext = parentNameContext;
            if (parentNameContext != null) {
                nc = CorbaUtils.ConvertName(name);
                try {
                    parentNameContext.unbind(nc);
                }
                catch {
                }
                currentNameContext = (NamingContextExt)parentNameContext.bind_new_context(nc);
            }
        }

        /// <summary>
        /// Guarded by its own lock, separate from _lock.
        /// </summary>
        private Dictionary<BaseCorbaService, TouchInfo> _touchInfo = new Dictionary<BaseCorbaService, TouchInfo>();

        private class TouchInfo {
            public TimeSpan maxIdle;
            public int locksCount;
            public DateTime lastTouch;
        }

        /// <summary>
        /// Handler for Touched on tracked services. Every call refreshes lastTouch, and Lock and
        /// Unlock also move locksCount up or down. Services without an entry are ignored.
        /// </summary>
        private void obj_Touched(BaseCorbaService obj, int lockIncrement) {
            TouchInfo ti;
            lock (_touchInfo) {
                if (_touchInfo.TryGetValue(obj, out ti)) {
                    ti.lastTouch = DateTime.UtcNow;
                    ti.locksCount += lockIncrement;
                }
            }
        }

        protected void DoCollectServices() {
            List<BaseCorbaService> remServices = new List<BaseCorbaService>();
            lock (_touchInfo) {
                DateTime now = DateTime.UtcNow;
                foreach (KeyValuePair<BaseCorbaService, TouchInfo> svc in _touchInfo) {
                    // Example: maxIdle 5 minutes, lastTouch 10:00 and now 10:06. With locksCount 0
                    // the service is collected; with locksCount 1 it is kept.
                    if (svc.Value.locksCount <= 0 &&
                        svc.Value.lastTouch + svc.Value.maxIdle < now) {
                        remServices.Add(svc.Key);
                        svc.Key.Touched -= obj_Touched;
                        Utils.Log("DoCollectServices(): remove {0}, maxIdle={1}, lastTouch={2}", svc.Key.ToString(), svc.Value.maxIdle, svc.Value.lastTouch);
                    }
                }
                // Entries are removed after the enumeration finishes, because a Dictionary cannot
                // be changed while it is being enumerated.
                foreach (BaseCorbaService svc in remServices) {
                    _touchInfo.Remove(svc);
                }
            }
            // DoRemoveService runs after the _touchInfo lock is released; the subclass
            // implementations take their own _services lock.
            foreach (BaseCorbaService svc in remServices) {
                DoRemoveService(svc);
            }
        }

        /// <summary>
        /// Used for explicit removals. It stops tracking the service and unsubscribes from it, and
        /// does nothing if the service is not tracked.
        /// </summary>
        protected void OnServiceRemoved(BaseCorbaService svc) {
            lock (_touchInfo) {
                if (_touchInfo.Remove(svc)) {
                    svc.Touched -= obj_Touched;
                    Utils.Log("OnServiceRemoved(): remove {0}", svc.GetType());
                }
            }
        }

        protected abstract void DoRemoveService(BaseCorbaService svc);
                
        #region IContainer Members

        private List<IContainerTrans> _transContainers = new List<IContainerTrans>();

        private Dictionary<string, IContainerNamed> _namedContainers = new Dictionary<string, IContainerNamed>();

        private List<IDisposable> _resources = new List<IDisposable>();

        /// <summary>
        /// A transient child that is absent is ignored, but a named child is looked up by reference
        /// and throws KeyNotFoundException if missing. The child is disposed outside _lock.
        /// </summary>
        public void Remove(IContainer subcontainer) {
            lock (_lock) {
                if (subcontainer is IContainerTrans)
                {
                    if (_transContainers != null) {
                        _transContainers.Remove((IContainerTrans)subcontainer);
                    }
                    else {
                        throw new KeyNotFoundException();
                    }
                }
                else {
                    if (_namedContainers != null) {
                        bool found = false;
                        foreach (KeyValuePair<string, IContainerNamed> subc in _namedContainers) {
                            if (subc.Value == subcontainer) {
                                _namedContainers.Remove(subc.Key);
                                found = true;
                                break;
                            }
                        }
                        if (!found) {
                            throw new KeyNotFoundException();
                        }
                    }
                }
            }
            subcontainer.Dispose();
        }

        /// <summary>
        /// An advertised child needs an advertised parent. Paths join with "/", so "apps" and "x"
        /// give "apps/x", and a null path stays null. A name already in use makes Dictionary.Add
        /// throw.
        /// </summary>
        public IContainerNamed CreateContainer(string name, bool isAdvertise) {
            if (currentNameContext == null) {
                if (isAdvertise) {
                    throw new ArgumentException("Can't create the advirtised subcontainer in the no-advertised containter");
                }
            }
            IContainerNamed subcont = new ContainerNamed(pathName == null ? null : pathName + "/" + name, nameService, isAdvertise ? currentNameContext : null, name);
            lock (_lock) {
                _namedContainers.Add(name, subcont);
            }
            return subcont;
        }

        public IContainerTrans CreateContainer() {
            IContainerTrans subcont = new ContainerTrans(nameService);
            lock (_lock) {
                _transContainers.Add(subcont);
            }
            return subcont;
        }

        /// <summary>
        /// A null name returns the root naming context itself.
        /// </summary>
        public System.MarshalByRefObject FindExternalObject(string name) {
            if (name != null) {
                return nameService.resolve_str(name);
            }
            return (System.MarshalByRefObject)nameService;
        }

        public NamingContextExt RootNamingContext {
            get { return nameService; }
        }

        /// <summary>
        /// Fresh collections are swapped in under the lock, and the old children are disposed
        /// outside it. Resources added with AddResourceToDispose are left untouched.
        /// </summary>
        public virtual void Clear() {
            List<IContainerTrans> transs1;
            Dictionary<string, IContainerNamed> namedses1;
            lock (_lock) {
                transs1 = _transContainers;
                _transContainers = new List<IContainerTrans>();
                namedses1 = _namedContainers;
                _namedContainers = new Dictionary<string, IContainerNamed>();
            }
            foreach (IContainer c in transs1) {
                c.Dispose();
            }
            foreach (IContainer c in namedses1.Values) {
                c.Dispose();
            }
        }

        /// <summary>
        /// Once Dispose has run, _resources is null and this call throws ObjectDisposedException.
        /// </summary>
        public void AddResourceToDispose(IDisposable resource) {
            lock (_lock) {
                if (_resources == null) {
                    throw new ObjectDisposedException("ContainerBase");
                }
                _resources.Add(resource);
            }
        }

        #endregion

        object _lock = new object();

        /// <summary>
        /// Taking the list and nulling it under the lock means the resources are disposed only
        /// once. A failure in one resource does not stop the rest.
        /// </summary>
        private void DoDisposeResources() {
            List<IDisposable> resources;
            lock (_lock) {
                resources = _resources;
                _resources = null;
            }
            if (resources == null) {
                return;
            }
            foreach (IDisposable res in resources) {
                try {
                    res.Dispose();
                }
                catch {
                }
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Children are cleared first, then the container's own name is unbound, then resources are
        /// disposed. Only the constructor taking a parent and a name sets parentNameContext and nc.
        /// </summary>
        public void Dispose() {
            Clear();
            if (parentNameContext != null) {
                try {
                    parentNameContext.unbind(nc);
                }
                catch {
                }
            }
            DoDisposeResources();
        }

        #endregion
    }
}
