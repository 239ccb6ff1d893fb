/*
 * Unnamed container for short-lived services such as blob iterators. Each service is marshaled
 * through remoting without a naming binding, so callers reach it only through the reference handed
 * to them. The container has no path and no naming context of its own. Removal disconnects a
 * service and stops tracking it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using garvito.ngp.Common;

namespace garvito.ngp.Application {
    internal class ContainerTrans : ContainerBase, IContainerTrans {
        private List<BaseCorbaService> _services = new List<BaseCorbaService>();

        public ContainerTrans(omg.org.CosNaming.NamingContextExt nameService)
            : base(null, nameService) {
        }

        #region ICollection<BaseCorbaService> Members

        /// <summary>
        /// Idle services are collected first. List.Add accepts the same instance twice, so this
        /// call does not reject repeats.
        /// </summary>
        public void Add(BaseCorbaService item) {
            DoCollectServices();
            lock (_services) {
                _services.Add(item);
            }
            RemotingServices.Marshal(item);
        }

        public bool Contains(BaseCorbaService item) {
            bool res;
            lock (_services) {
                res = _services.Contains(item);
            }
            return res;
        }

        public void CopyTo(BaseCorbaService[] array, int arrayIndex) {
            lock (_services) {
                _services.CopyTo(array, arrayIndex);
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

        /// <summary>
        /// Returns false without side effects for a service that is not held.
        /// </summary>
        public bool Remove(BaseCorbaService item) {
            bool res;
            lock (_services) {
                res = _services.Remove(item);
            }
            if (res) {
                RemotingServices.Disconnect(item);
                OnServiceRemoved(item);
                return true;
            }
            return false;
        }

        #endregion

        #region IEnumerable<BaseCorbaService> Members

        public IEnumerator<BaseCorbaService> GetEnumerator() {
            List<BaseCorbaService> copy;
            lock (_services) {
                copy = new List<BaseCorbaService>(_services);
            }
            return copy.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            List<BaseCorbaService> copy;
            lock (_services) {
                copy = new List<BaseCorbaService>(_services);
            }
            return ((System.Collections.IEnumerable)copy).GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Takes a snapshot and empties the list, clears the child containers, then disconnects and
        /// stops tracking each service.
        /// </summary>
        public override void Clear() {
            List<BaseCorbaService> svcs;
            lock (_services) {
                svcs = new List<BaseCorbaService>(_services);
                _services.Clear();
            }
            base.Clear();
            foreach (BaseCorbaService s in svcs) {
                RemotingServices.Disconnect(s);
                OnServiceRemoved(s);
            }
        }

        /// <summary>
        /// Called by the idle sweep after tracking has already been dropped, so it only
        /// disconnects. A service that is not held is ignored.
        /// </summary>
        protected override void DoRemoveService(BaseCorbaService svc) {
            bool res;
            lock (_services) {
                res = _services.Remove(svc);
            }
            if (res) {
                RemotingServices.Disconnect(svc);
            }
        }
    }
}
