/*
 * A container keyed by string that implements dictionary operations over a locked Dictionary of
 * services. When it has a naming context, each service is bound under its key in the naming
 * service; otherwise it is only marshaled through remoting. Removing a service takes it out of the
 * map, stops its idle tracking and disconnects it. Keys, Values and the enumerators work on copies
 * taken under the lock.
 */
using System;
using System.Collections.Generic;
using omg.org.CosNaming;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;
using garvito.ngp.Common;

namespace garvito.ngp.Application {
    internal class ContainerNamed : ContainerBase, IContainerNamed {
        private Dictionary<string, BaseCorbaService> _services = new Dictionary<string, BaseCorbaService>();

        public ContainerNamed(string pathName, NamingContextExt nameService, NamingContextExt parentNameContext, string name)
            : base(pathName, nameService, parentNameContext, name) {
        }

        /// <summary>
        /// The third argument reaches the base as the current context, not as a parent. Services
        /// therefore bind straight into it, and Dispose unbinds nothing.
        /// </summary>
        public ContainerNamed(string pathName, NamingContextExt nameService, NamingContextExt parentNameContext)
            : base(pathName, nameService, parentNameContext) {
        }

        /// <summary>
        /// Returns the full path, such as "apps/x", or null.
        /// </summary>
        public string Name {
            get {
                return pathName;
            }
        }

        #region IDictionary<string,BaseCorbaService> Members

        /// <summary>
        /// Idle services are collected before the new one is added. A duplicate key throws inside
        /// Dictionary.Add before anything is bound. Any existing binding for the key is unbound
        /// first, with errors ignored, so bind does not fail.
        /// </summary>
        public void Add(string key, BaseCorbaService value) {
            DoCollectServices();
            lock (_services) {
                _services.Add(key, value);
            }
            if (currentNameContext != null) {
                NameComponent[] svcnc = CorbaUtils.ConvertName(key);
                try {
                    currentNameContext.unbind(svcnc);
                }
                catch {
                }
                currentNameContext.bind(svcnc, value);
            }
            else {
                // Without a naming context the service still gets a remoting identity, but no name
                // is published.
                RemotingServices.Marshal(value);
            }
        }

        public bool ContainsKey(string key) {
            bool res;
            lock (_services) {
                res = _services.ContainsKey(key);
            }
            return res;
        }

        public ICollection<string> Keys {
            get {
                ICollection<string> res;
                lock (_services) {
                    res = new List<string>(_services.Keys);
                }
                return res;
            }
        }

        /// <summary>
        /// collected is true when the idle sweep calls this method. The sweep has already stopped
        /// tracking the service, so OnServiceRemoved is skipped. An unknown key returns false and
        /// changes nothing.
        /// </summary>
        public bool DoRemove(string key, bool collected) {
            BaseCorbaService svc;
            bool res;
            lock (_services) {
                res = _services.TryGetValue(key, out svc);
                if (res) {
                    _services.Remove(key);
                }
            }
            if (res) {
                if (!collected) {
                    OnServiceRemoved(svc);
                }
                RemotingServices.Disconnect(svc);
                return true;
            }
            return false;
        }

        public bool Remove(string key) {
            return DoRemove(key, false);
        }

        public bool TryGetValue(string key, out BaseCorbaService value) {
            bool res;
            lock (_services) {
                res = _services.TryGetValue(key, out value);
            }
            return res;
        }

        public ICollection<BaseCorbaService> Values {
            get {
                ICollection<BaseCorbaService> res;
                lock (_services) {
                    res = new List<BaseCorbaService>(_services.Values);
                }
                return res;
            }
        }

        public BaseCorbaService this[string key] {
            get {
                BaseCorbaService res;
                lock (_services) {
                    res = _services[key];
                }
                return res;
            }
            // Assigning the same instance does nothing. A different instance removes and
            // disconnects the old one, then adds the new one. Monitor locks are reentrant, so the
            // inner Remove and Add can lock _services again.
            set {
                lock (_services) {
                    if (_services.ContainsKey(key)) {
                        if (_services[key] == value) {
                            return;
                        }
                        Remove(key);
                    }
                    Add(key, value);
                }
            }
        }

        #endregion

        #region ICollection<KeyValuePair<string,BaseCorbaService>> Members

        public void Add(KeyValuePair<string, BaseCorbaService> item) {
            Add(item.Key, item.Value);
        }

        public bool Contains(KeyValuePair<string, BaseCorbaService> item) {
            bool res;
            lock (_services) {
                // Matches on both the key and the service reference.
                res = ((ICollection<KeyValuePair<string, BaseCorbaService>>)_services).Contains(item);
            }
            return res;
        }

        public void CopyTo(KeyValuePair<string, BaseCorbaService>[] array, int arrayIndex) {
            lock (_services) {
                ((ICollection<KeyValuePair<string, BaseCorbaService>>)_services).CopyTo(array, arrayIndex);
            }
        }

        public int Count {
            get {
                int res;
                lock (_services) {
                    res = _services.Count;
                }
                return res;
            }
        }

        public bool IsReadOnly {
            get { return false; }
        }

        public bool Remove(KeyValuePair<string, BaseCorbaService> item) {
            return DoRemove(item.Key, false);
        }

        #endregion

        #region IEnumerable<KeyValuePair<string,BaseCorbaService>> Members

        public IEnumerator<KeyValuePair<string, BaseCorbaService>> GetEnumerator() {
            Dictionary<string, BaseCorbaService> copy;
            lock (_services) {
                copy = new Dictionary<string, BaseCorbaService>(_services);
            }
            return copy.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            Dictionary<string, BaseCorbaService> copy;
            lock (_services) {
                copy = new Dictionary<string, BaseCorbaService>(_services);
            }
            return ((System.Collections.IEnumerable)copy).GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Takes a snapshot and empties the map, clears the child containers, then stops tracking
        /// and disconnects each former service.
        /// </summary>
        public override void Clear() {
            Dictionary<string, BaseCorbaService> svcs;
            lock (_services) {
                svcs = new Dictionary<string, BaseCorbaService>(_services);
                _services.Clear();
            }
            base.Clear();
            foreach (BaseCorbaService s in svcs.Values) {
                OnServiceRemoved(s);
            }
            foreach (BaseCorbaService s in svcs.Values) {
                RemotingServices.Disconnect(s);
            }
        }

        /// <summary>
        /// Finds the key by reference under the lock, then removes it as a collected service.
        /// </summary>
        protected override void DoRemoveService(BaseCorbaService svc) {
            string name = null;
            lock (_services) {
                foreach (KeyValuePair<string, BaseCorbaService> s in _services) {
                    if (s.Value == svc) {
                        name = s.Key;
                        break;
                    }
                }
            }
            DoRemove(name, true);
        }
    }
}
