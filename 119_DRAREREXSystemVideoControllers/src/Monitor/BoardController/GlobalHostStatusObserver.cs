/*
 * Tracks host and camera status for hosts across the business layer's domains and relays observer
 * events to its own subscribers. Each watched host maps to a HostStatusObserver, or to null while
 * its domain is disconnected; the root collection subscription swaps entries between observer and
 * null as domains leave and return. Observers are created on the first status request for a host
 * found in some domain, and run only while HostStatusChanged has subscribers, staying suspended
 * otherwise. A per-domain node subscription drops a host's entry and raises HostRemoved when its
 * domain removes that host.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using garvito.ngp.BusinessLayer;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Controllers.Monitor.BoardController.DeviceStatusInfo;
using DRAREREX.System.Video.Controls.Monitor.Board.DeviceStatusInfo;
using HostStatusInfo = DRAREREX.System.Video.Contracts.Controls.Monitor.Board.HostStatusInfo;
using DynamicData;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController
{
    public class GlobalHostStatusObserver : IGlobalHostStatusObserver
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<GlobalHostStatusObserver>();

        /// <summary>
        /// Keyed by host container; a null value is a placeholder for a host whose domain
        /// disconnected, kept so the host can be restored when the domain returns.
        /// </summary>
        private readonly ConcurrentDictionary<IStatusHostContainer, HostStatusObserver> _hostObservers;
        /// <summary>
        /// Holds one node subscription per domain name; subscribeToDomain replaces it and
        /// unsubscribeDomain ends it.
        /// </summary>
        private readonly ConcurrentDictionary<string, IDisposable> _domainSubscriptions = new ConcurrentDictionary<string, IDisposable>();

        private readonly IBusinessLayerProvider _businessProvider;
        private readonly IDisposable _rootsSubscription;

        private event DataEventHandler<HostStatusInfo> _hostStatusChanged;

        public event DataEventHandler<HostStatusInfo> HostStatusChanged
        {
            add
            {
                // Only the move from no subscribers to one resumes observers; later subscribers
                // change nothing.
                var requestHostStatus = _hostStatusChanged == null;
                _hostStatusChanged += value;

                if (!requestHostStatus)
                    return;

                _hostObservers.Values.Where(o => o != null).ForEach(o => o.Resume());
            }
            remove
            {
                _hostStatusChanged -= value;

                // Observers are suspended only once the last handler leaves, so they stay paused
                // while nobody listens.
                if (_hostStatusChanged != null)
                    return;

                _hostObservers.Values.Where(o => o != null).ForEach(o => o.Suspend());
            }
        }

        public event DataEventHandler<ICameraStatusInfo> CameraStatusChanged;
        public event DataEventHandler<IStatusHostContainer> HostRemoved;
        public event DataEventHandler<IEnumerable<IStatusHostContainer>> DomainDisconnected;
        public event DataEventHandler<IEnumerable<IStatusHostContainer>> DomainConnected;

        public GlobalHostStatusObserver(IBusinessLayerProvider businessProvider)
        {
            _businessProvider = Guard.ArgumentNotNull(businessProvider, nameof(businessProvider));

            _hostObservers = new ConcurrentDictionary<IStatusHostContainer, HostStatusObserver>();
            _rootsSubscription = _businessProvider.RootCollection.Roots.Connect()
                .OnItemAdded(onDomainConnected)
                .OnItemRemoved(onDomainDisconnected, true)
                .Subscribe();
        }

        private void onDomainConnected(IRootContainer rootContainer)
        {
            var addedHosts = new List<IStatusHostContainer>();

            // Example: host H was watched in domain D, D disconnected and H became null; when D
            // returns and its nodes still list H, H gets a fresh observer and appears in
            // DomainConnected. Hosts D no longer lists stay null.
            _hostObservers.Where(entry => entry.Value == null && isHostExist(rootContainer, entry.Key.Name)).ForEach(entry =>
            {
                // The entry is removed and re-added rather than updated in place; if another
                // thread already removed or re-added the key, the host is skipped and left out of
                // the event.
                if (!_hostObservers.TryRemove(entry.Key, out HostStatusObserver observer)) 
                    return;

                observer = new HostStatusObserver(entry.Key, rootContainer.DomainName);

                if (!_hostObservers.TryAdd(entry.Key, observer)) 
                    return;

                startHostObserver(observer);

                addedHosts.Add(entry.Key);
            });

            if (addedHosts.Count > 0)
                this.Call(DomainConnected, addedHosts);

            // The node subscription is set up on every connect, after the event, even when no
            // hosts were restored.
            subscribeToDomain(rootContainer);
        }

        private bool isHostExist(IRootContainer root, string hostName)
        {
            // A null or empty name never matches, so such a host never gets an observer.
            return !string.IsNullOrEmpty(hostName) && getAllHosts(root).Contains(hostName);
        }

        private IEnumerable<string> getAllHosts(IRootContainer root)
        {
            // A null root yields no hosts after an error is logged, which makes isHostExist false.
            if (root == null)
            {
                Log.Error("Trying to get hosts for nullable domain.");
                return new List<string>();
            }
            return root.DomainComponentCollections.Nodes.Keys;
        }

        private void subscribeToDomain(IRootContainer root)
        {
            // Disposing any earlier subscription for the same domain name first keeps a
            // reconnected domain from being watched twice.
            unsubscribeDomain(root.DomainName);
            _domainSubscriptions.TryAdd(root.DomainName, root.DomainComponentCollections.Nodes.Preview()
                .Subscribe(onHostStatusesCollectionChanges));
        }

        private void unsubscribeDomain(string domain)
        {
            if (_domainSubscriptions.TryRemove(domain, out IDisposable subscription))
                subscription.Dispose();
        }

        private void onDomainDisconnected(IRootContainer rootContainer)
        {
            unsubscribeDomain(rootContainer.DomainName);

            var removedHosts = new List<IStatusHostContainer>();

            // Only live observers of the disconnected domain are affected; existing placeholders
            // stay as they are.
            _hostObservers.Where(entry => entry.Value != null && entry.Value.Domain == rootContainer.DomainName).ForEach(entry =>
            {
                if (!_hostObservers.TryRemove(entry.Key, out HostStatusObserver observer))
                    return;

                stopHostObserver(entry.Value);

                // The key is put back with a null value so onDomainConnected can find it again;
                // the host is reported only if that re-add succeeds.
                if (!_hostObservers.TryAdd(entry.Key, null))
                    return;

                removedHosts.Add(entry.Key);
            });

            if (removedHosts.Any())
                this.Call(DomainDisconnected, removedHosts);
        }

        public void Dispose()
        {
            _domainSubscriptions.ForEach(p => p.Value.Dispose());

            _rootsSubscription?.Dispose();

            // Keys is read while entries are removed; each observer still present is stopped, and
            // placeholders are simply dropped.
            foreach (var hostContainer in _hostObservers.Keys)
            {
                removeHostStatusObserver(hostContainer);
            }
        }

        public bool TryGetCurrentHostStatusInfo(IStatusHostContainer hostContainer, out HostStatusInfo hostStatusInfo)
        {
            if (hostContainer == null)
            {
                hostStatusInfo = default(HostStatusInfo);
                return false;
            }

            // A known host, placeholder included, is answered from the dictionary without
            // searching the domains again.
            if (_hostObservers.TryGetValue(hostContainer, out HostStatusObserver observer))
            {
                hostStatusInfo = getHostStatusFor(hostContainer, observer);
                return true;
            }


            // An unknown host is looked up in every root; the first domain whose nodes list its
            // name becomes the observer's domain. With no match, false is returned and nothing is
            // recorded.
            var root = _businessProvider.RootCollection.Roots.FirstOrDefault(r => isHostExist(r, hostContainer.Name));

            if (root == null)
            {
                hostStatusInfo = default(HostStatusInfo);
                return false;
            }

            hostStatusInfo = addNewHostStatusObserver(hostContainer, root.DomainName);

            return true;
        }

        /// <summary>
        /// A host not watched yet gets its observer (as a status request for it does).
        /// </summary>
        public void ActivateHostsObservers(IEnumerable<IStatusHostContainer> hostContainers)
        {
            foreach (var hostContainer in hostContainers)
                TryGetCurrentHostStatusInfo(hostContainer, out _);
        }

        /// <summary>
        /// The observers poll the server themselves, so the status told is the one they last got.
        /// </summary>
        public void UpdateHostStatus(IStatusHostContainer hostContainer, bool fetchUpdatedData)
        {
            // The status comes from the dictionary or from a newly started observer and is raised
            // straight to HostStatusChanged subscribers.
            if (TryGetCurrentHostStatusInfo(hostContainer, out var hostStatusInfo))
                this.Call(_hostStatusChanged, hostStatusInfo);
        }

        private HostStatusInfo getHostStatusFor(IStatusHostContainer hostContainer, HostStatusObserver observer)
        {
            // A null observer, as for a placeholder, yields a new HostStatusInfo for the container
            // with both flags true.
            return observer?.CurrentHostStatus ?? new HostStatusInfo(hostContainer, true, true);
        }

        public bool TryGetCurrentHostStatusInfo(string hostName, out HostStatusInfo hostStatusInfo)
        {
            if (string.IsNullOrEmpty(hostName))
            {
                Log.Debug("TryGetCurrentHostStatusInfo. Exit, empty host name passed");
                hostStatusInfo = default(HostStatusInfo);
                return false;
            }
            Log.Debug($"TryGetCurrentHostStatusInfo. Host status requested for host name {hostName}");
            // A container built from the name serves as the key, so it finds an existing entry
            // only if such containers compare equal by name.
            var hostContainer = new StatusHostContainer(hostName);
            return TryGetCurrentHostStatusInfo(hostContainer, out hostStatusInfo);
        }

        private HostStatusInfo addNewHostStatusObserver(IStatusHostContainer hostContainer, string domain)
        {
            // A null domain stores a null placeholder and starts nothing.
            var observer = domain == null ? null : new HostStatusObserver(hostContainer, domain);

            // The observer is started only when this call added it; a key already present keeps
            // its current value.
            if (_hostObservers.TryAdd(hostContainer, observer) && observer != null)
                startHostObserver(observer);

            return getHostStatusFor(hostContainer, observer);
        }

        private bool removeHostStatusObserver(IStatusHostContainer hostContainer)
        {
            bool removed = _hostObservers.TryRemove(hostContainer, out HostStatusObserver observer);

            // Returns true even when the removed value was a placeholder, so HostRemoved is raised
            // for those hosts too.
            if (removed && observer != null)
                stopHostObserver(observer);

            return removed;
        }

        private void startHostObserver(HostStatusObserver observer)
        {
            // Handlers are attached before Start, and stopHostObserver detaches them before Stop.
            observer.HostStatusChanged += observer_HostStatusChanged;
            observer.CameraStatusChanged += observer_CameraStatusChanged;

            observer.Start();

            // A new observer is suspended at once when nobody listens to HostStatusChanged; the
            // add accessor resumes it later.
            if (_hostStatusChanged == null)
                observer.Suspend();
        }

        private void stopHostObserver(HostStatusObserver observer)
        {
            observer.HostStatusChanged -= observer_HostStatusChanged;
            observer.CameraStatusChanged -= observer_CameraStatusChanged;

            observer.Stop();
        }

        private void observer_HostStatusChanged(object sender, DataEventArgs<HostStatusInfo> e)
        {
            this.Call(_hostStatusChanged, e.Data);
        }

        private void observer_CameraStatusChanged(object sender, DataEventArgs<ICameraStatusInfo> e)
        {
            this.Call(CameraStatusChanged, e.Data);
        }

        private void onHostStatusesCollectionChanges(IChangeSet<IHost, string> changes)
        {
            foreach (var item in changes)
            {
                // Only removals are acted on; added or updated hosts are handled when their status
                // is requested.
                if (item.Reason != ChangeReason.Remove)
                    continue;

                var hostName = item.Key;

                var removedHost = new StatusHostContainer(hostName);

                // Hosts with an empty key are skipped, and HostRemoved is raised only when an
                // entry was actually removed.
                if (!string.IsNullOrEmpty(hostName) && removeHostStatusObserver(removedHost))
                    this.Call(HostRemoved, removedHost);
            }
        }
    }
}
