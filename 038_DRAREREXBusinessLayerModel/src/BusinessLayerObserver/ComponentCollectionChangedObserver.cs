/*
 * Tracks add, remove and refresh changes across a tree of collections (domains, hosts, cameras and
 * IP devices, their equipment, device nodes and detectors) and republishes each change as a typed
 * event plus the catch-all AnyCollectionChanged. Before Start, host changes are queued by a
 * temporary per-domain subscription made in the constructor. Start drops that subscription,
 * replays the queue, then subscribes the whole tree and domain connect/disconnect. Each group of
 * subscriptions is a ComponentCollectionChangeEvents kept in _componentEvents under _lock and is
 * found by Owner or Parent, so removing a component also releases the groups below it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.BusinessLayer.Model.BusinessLayerObserver
{
	/// <summary>
	/// Handlers that change subscriptions may run on the raising thread or, for cameras, inside
	/// CallHelper.AsyncInvoke, which is why every access to _componentEvents is locked.
	/// </summary>
	internal class ComponentCollectionChangedObserver : IComponentCollectionChangedObserver, IBaseNotificationObserver
	{
        private readonly IBusinessLayerProvider _blProvider;
        /// <summary>
        /// Set by Start; Start returns early once it is true and Stop returns early while it is
        /// false.
        /// </summary>
        private bool _isStarted = false;

		/// <summary>
		/// Every live subscription group; all reads and writes go through _lock, and entries are
		/// looked up by Owner (by reference or by type and name) and by Parent.
		/// </summary>
		private List<ComponentCollectionChangeEvents> _componentEvents = new List<ComponentCollectionChangeEvents>();
        /// <summary>
        /// Temporary host subscriptions made by the constructor, one per domain present at that
        /// moment; Start unsubscribes and clears them.
        /// </summary>
        private List<ComponentCollectionChangeEvents> _missedEventsSubscription = new List<ComponentCollectionChangeEvents>();
        /// <summary>
        /// Host events that arrived before Start. Start sets this to null, which is how
        /// hosts_ComponentCollectionChanged tells that queuing is over; a concurrent queue is used
        /// because events may arrive on other threads.
        /// </summary>
        private ConcurrentQueue<ComponentCollectionChangedEventArgs<IHost>> _missedEvents = new ConcurrentQueue<ComponentCollectionChangedEventArgs<IHost>>();
	    
        private object _lock = new object();
    
		/// <summary>
		/// Subscribes at once so host changes that happen between construction and Start are queued
		/// rather than lost.
		/// </summary>
		public ComponentCollectionChangedObserver(IBusinessLayerProvider blProvider)
		{
			_blProvider = blProvider;

            subscribeToMissedEvents();
		}

        #region subscribe/unsubscribe to/from missed events
        /// <summary>
        /// Covers only the domains in RootCollection now; domains connected later are picked up
        /// through DomainConnected after Start.
        /// </summary>
        private void subscribeToMissedEvents()
        {
            foreach (var domain in _blProvider.RootCollection.Domains)
            {
                var domainSubscription = new ComponentCollectionChangeEvents(domain);
                domainSubscription.Subscribe(domain.Hosts, hosts_ComponentCollectionChanged);
                _missedEventsSubscription.Add(domainSubscription);
            }
        }

        /// <summary>
        /// Events are dropped entirely while the host connection is broken or the domain is not
        /// alive, so they are neither queued nor handled.
        /// </summary>
        private void hosts_ComponentCollectionChanged(ComponentCollectionChangedEventArgs<IHost> e)
        {
            if (_blProvider.IsConnectionToHostBroken || !_blProvider.IsDomainAlive)
                return;

            // Reads the field once so that Start setting it to null between the check and Enqueue
            // cannot cause a null dereference.
            var missedEvents = _missedEvents;
            if (missedEvents != null)
            {
                missedEvents.Enqueue(e);
                if (e.Component != null)
                    Log.Warn("[ComponentCollectionChangedObserver] HostCollectionChanged event is postponed for host {0}.", e.Component.Name);
            }
            else
                onDomainHostCollectionChanged(e);
        }
        #endregion

        #region IComponentCollectionChangedObserver
        #region Start
		/// <summary>
		/// Order matters: the temporary subscriptions go first so nothing new is queued, the queue
		/// is replayed, and only then is the full tree subscribed.
		/// </summary>
		public void Start()
		{
            if (_isStarted)
                return;

            // unsubscribe from domain events that we need 
            // because this code must be synchronous but this can be asynchronous
            lock (_lock)
            {
                _missedEventsSubscription.ForEach(subscription => subscription.Unsubscribe());
                _missedEventsSubscription.Clear();
            }

            // handle domain events for which we can't handle because of possible asynchronous code
            _missedEvents.ForEach(e => onDomainHostCollectionChanged(e));
            // From here on hosts_ComponentCollectionChanged handles events directly instead of
            // queuing them.
            _missedEvents = null;

            _isStarted = true;

			// Domains connected afterwards are subscribed by rootCollection_DomainConnected.
			foreach (var domain in _blProvider.RootCollection.Domains)
				subscribeToDomainEvents(domain);

			_blProvider.RootCollection.DomainConnected += rootCollection_DomainConnected;
			_blProvider.RootCollection.DomainDisconnected += rootCollection_DomainDisconnected;
		}

        /// <summary>
        /// Detaches domain connect/disconnect first so no new group is created while the existing
        /// ones are torn down.
        /// </summary>
        public void Stop()
        {
            if (!_isStarted)
                return;

            _blProvider.RootCollection.DomainConnected -= rootCollection_DomainConnected;
            _blProvider.RootCollection.DomainDisconnected -= rootCollection_DomainDisconnected;

            lock (_lock)
            {
                // Iterates a copy because removing from the List while enumerating it would throw
                // InvalidOperationException.
                foreach (ComponentCollectionChangeEvents componentEvents in _componentEvents.ToList())
                {
                    _componentEvents.Remove(componentEvents);
                    componentEvents.Unsubscribe();
                }
            }
        }


        #endregion
        #region Events
		/// <summary>
		/// Raised synchronously by the domain handlers, unlike the component events, which go
		/// through CallHelper.AsyncInvoke.
		/// </summary>
		public event CollectionChangeEventHandler DomainCollectionChanged;  

		public event ComponentCollectionChangedEventHandler<IHost> HostCollectionChanged;
        
		public event ComponentCollectionChangedEventHandler<ICamera> CameraCollectionChanged;
            
        public event ComponentCollectionChangedEventHandler<IIpDevice> IpDeviceCollectionChanged;
        
		public event ComponentCollectionChangedEventHandler<IArchive> ArchiveCollectionChanged;
            
		public event ComponentCollectionChangedEventHandler<INotifier> EmailNotifierCollectionChanged;
            
		public event ComponentCollectionChangedEventHandler<IMMExportAgent> ExportAgentCollectionChanged;
            
		public event ComponentCollectionChangedEventHandler<INotifier> SmsNotifierCollectionChanged;
            
		public event ComponentCollectionChangedEventHandler<IMicrophone> MicrophoneCollectionChanged;
            
		public event ComponentCollectionChangedEventHandler<IIoDeviceChannel> IoDeviceChannelCollectionChanged;
            
		public event ComponentCollectionChangedEventHandler<IRelay> RelayCollectionChanged;
            
		public event ComponentCollectionChangedEventHandler<IRay> SensorCollectionChanged;
            
		public event ComponentCollectionChangedEventHandler<IDeviceNode> DeviceNodeCollectionChanged;
            
		public event ComponentCollectionChangedEventHandler<ITelemetry> TelemetryCollectionChanged;
            
		public event ComponentCollectionChangedEventHandler<IEmbeddedStorage> EmbeddedStorageCollectionChanged;
            
		public event ComponentCollectionChangedEventHandler<IHostSpeaker> HostSpeakerCollectionChanged;
            
		public event ComponentCollectionChangedEventHandler<ISpeaker> SpeakerCollectionChanged;
            
        public event ComponentCollectionChangedEventHandler<IDetector2> DetectorCollectionChanged;

        /// <summary>
        /// Raised after each typed component event with the same data rewrapped as IComponent;
        /// domain changes do not reach it.
        /// </summary>
        public event ComponentCollectionChangedEventHandler<IComponent> AnyCollectionChanged;

        #endregion
        #endregion

        #region Private Members

        #region Event handlers

        /// <summary>
        /// Releases the domain's group by type and name; unsubscribeFromComponentEvents then also
        /// releases groups whose Parent matches the domain.
        /// </summary>
        private void rootCollection_DomainDisconnected(object sender, DataEventArgs<IDomain> e)
        {
            if (_blProvider.IsConnectionToHostBroken || !_blProvider.IsDomainAlive)
                return;

            unsubscribeFromComponent(e.Data);
            var args = new CollectionChangeEventArgs(CollectionChangeAction.Remove, e.Data);
            // The provider is updated before listeners are notified, so handlers of
            // DomainCollectionChanged see the new state.
            _blProvider.ProcessDomainCollectionChanged(args);
            var tmpEvent = DomainCollectionChanged;
            if (tmpEvent != null)
                tmpEvent(this, args);
        }

        private void rootCollection_DomainConnected(object sender, DataEventArgs<IDomain> e)
        {
            if (_blProvider.IsConnectionToHostBroken || !_blProvider.IsDomainAlive)
                return;

            // Subscribes the new domain's hosts and their subtrees before anyone is told the
            // domain was added.
            subscribeToDomainEvents(e.Data);
            var args = new CollectionChangeEventArgs(CollectionChangeAction.Add, e.Data);
            _blProvider.ProcessDomainCollectionChanged(args);
            var tmpEvent = DomainCollectionChanged;
            if (tmpEvent != null)
                tmpEvent(this, args);
        }

        #endregion


        #region subscribe/unsubscribe

        #region Domain
        /// <summary>
        /// Creates one group for the domain's Hosts collection, then a group per existing host.
        /// </summary>
        private void subscribeToDomainEvents(IDomain domain)
        {
            var domainSubscription = new ComponentCollectionChangeEvents(domain);
            domainSubscription.Subscribe(domain.Hosts, onDomainHostCollectionChanged);
            lock (_lock)
            {
                _componentEvents.Add(domainSubscription);
            }

            foreach (var host in domain.Hosts)
                subscribeToHostEvents(host);
            
        }
        #endregion


        #region Host

        /// <summary>
        /// Any group with the same type and name as this host is released first, together with the
        /// groups below it, so re-adding or refreshing a host never leaves duplicate handlers.
        /// </summary>
        private void subscribeToHostEvents(IHost host)
        {
            // Remove events if it's already exist
            unsubscribeFromComponent(host);

            // The host's collections share one group, so a single Unsubscribe releases all seven
            // collection subscriptions.
            var hostSubscription = new ComponentCollectionChangeEvents(host, host.Domain);
            hostSubscription.Subscribe(host.Cameras, onCamerasCollectionChanged);
            hostSubscription.Subscribe(host.IpDevices, onIpDeviceCollectionChanged);
            hostSubscription.Subscribe(host.Archives, onArchiveCollectionChanged);
            hostSubscription.Subscribe(host.GsmNotifiers, onSmsNotifierCollectionChanged);
            hostSubscription.Subscribe(host.MailNotifiers, onEmailNotifierCollectionChanged);
            hostSubscription.Subscribe(host.AudioNotifiers, onHostSpeakerCollectionChanged);
            hostSubscription.Subscribe(host.ExportAgents, onExportAgentCollectionChanged);

            lock (_lock)
            {
                _componentEvents.Add(hostSubscription);
            }

            // Only IP devices without a camera get their own equipment group; devices behind a
            // camera have their equipment subscribed through the camera's group.
            foreach (var ipDevice in host.IpDevices.Where(d => d.IsIpDeviceWithoutCamera()))
                subscribeToIpDeviceEquipmentChanges(ipDevice);

            // Equipment
            // Also camera can have equipment
            foreach (var camera in host.Cameras)
                subscribeToCameraEquipmentChanges(camera);
        }
        #endregion

        #region IpDevice
        /// <summary>
        /// One group holds every equipment collection of the device, including relays and rays of
        /// the I/O channels present when this runs.
        /// </summary>
        private void subscribeToIpDeviceEquipmentChanges(IIpDevice ipDevice)
        {
            var collection = new ComponentCollectionChangeEvents(ipDevice, ipDevice.Host, ipDevice.Host.Domain);
            collection.Subscribe(ipDevice.Equipment.Microphones, onMicrophoneCollectionChanged);
            collection.Subscribe(ipDevice.Equipment.Relays, onRelayCollectionChanged);
            collection.Subscribe(ipDevice.Equipment.Rays, onSensorCollectionChanged);
            collection.Subscribe(ipDevice.Equipment.IoDeviceChannels, onIoDeviceChannelCollectionChanged);
            foreach (var ioDeviceChannel in ipDevice.Equipment.IoDeviceChannels)
            {
                collection.Subscribe(ioDeviceChannel.Relays, onRelayCollectionChanged);
                collection.Subscribe(ioDeviceChannel.Rays, onSensorCollectionChanged);
            }
            collection.Subscribe(ipDevice.Equipment.Speakers, onSpeakerCollectionChanged);
            collection.Subscribe(ipDevice.Equipment.PTZs, onTelemetryCollectionChanged);
            collection.Subscribe(ipDevice.Equipment.EmbeddedStorages, onEmbeddedStorageCollectionChanged);

            // Device node subtrees go into the same group, so releasing the device releases every
            // node subscription with it.
            subscribeToDeviceNodeChanges(collection, ipDevice.Equipment.DeviceNodes);
            
            lock (_lock)
            {
                _componentEvents.Add(collection);
            }
        }

        /// <summary>
        /// Recursive: subscribes this level's nodes, then each node's child Nodes, into the same
        /// group. For a node with two children, each with none, this subscribes three collections.
        /// </summary>
        private void subscribeToDeviceNodeChanges(ComponentCollectionChangeEvents collection, ITypedServiceProvider<IDeviceNode> nodes)
        {
            collection.Subscribe(nodes, onDeviceNodeCollectionChanged);
            foreach (var deviceNode in nodes)
                subscribeToDeviceNodeChanges(collection, deviceNode.Nodes);
        }
        #endregion

        #region Camera
        /// <summary>
        /// Any existing group for this camera is found by reference equality rather than by type
        /// and name, then released together with the groups below it before a new one is built.
        /// </summary>
        private void subscribeToCameraEquipmentChanges(ICamera camera)
        {
            ComponentCollectionChangeEvents collection;
            lock (_lock)
            {
                collection = _componentEvents.FirstOrDefault(ev => ev.Owner == camera);
            }
            if (collection != null)
            {
                unsubscribeFromComponentEvents(collection);
            }

            var cameraCollection = new ComponentCollectionChangeEvents(camera, camera.Host, camera.Host.Domain);
            cameraCollection.Subscribe(camera.Equipment.Microphones, onMicrophoneCollectionChanged);
            cameraCollection.Subscribe(camera.Equipment.IoDeviceChannels, onIoDeviceChannelCollectionChanged);
            
            foreach (var ioDeviceChannel in camera.Equipment.IoDeviceChannels)
            {
                cameraCollection.Subscribe(ioDeviceChannel.Relays, onRelayCollectionChanged);
                cameraCollection.Subscribe(ioDeviceChannel.Rays, onSensorCollectionChanged);
            }
            
            cameraCollection.Subscribe(camera.Equipment.Relays, onRelayCollectionChanged);
            cameraCollection.Subscribe(camera.Equipment.Rays, onSensorCollectionChanged);
            cameraCollection.Subscribe(camera.Equipment.Speakers, onSpeakerCollectionChanged);
            cameraCollection.Subscribe(camera.Equipment.PTZs, onTelemetryCollectionChanged);
            // Embedded storages are taken from the camera's IpDevice equipment, not from the
            // camera's own equipment.
            cameraCollection.Subscribe(camera.IpDevice.Equipment.EmbeddedStorages, onEmbeddedStorageCollectionChanged);
            // Changes to the camera's detector list go to onCameraDetectorsCollectionChanged,
            // which also manages the per-detector groups.
            cameraCollection.Subscribe(camera.Detectors, onCameraDetectorsCollectionChanged);

            // The camera itself is passed as the source of archive changes.
            cameraCollection.Subscribe(camera, onArchiveCollectionChanged);

            lock (_lock)
            {
                _componentEvents.Add(cameraCollection);
            }
            
            // Each existing detector gets its own group, built after the camera's group is stored.
            foreach (var detector in camera.Detectors)
            {
                subscribeToCameraDetectorEvents(detector, camera);
            }
        }
        #endregion

        /// <summary>
        /// Detectors whose Detectors collection is null get no group.
        /// </summary>
        private void subscribeToCameraDetectorEvents(IDetector2 detector, ICamera camera)
        {
            if (detector.Detectors == null)
                return;

            var collection = new ComponentCollectionChangeEvents(detector, camera, camera.Host.Domain);
            collection.Subscribe(detector.Detectors, onDetectorCollectionChanged);
            
            lock (_lock)
            {
                _componentEvents.Add(collection);
            }
        }

        /// <summary>
        /// Two components match when their runtime type and Name are equal; references are not
        /// compared.
        /// </summary>
        private bool isSameComponent(INamedComponent c1, INamedComponent c2)
        {
            return c1.GetType() == c2.GetType() && c1.Name == c2.Name;
        }

        #region unsubscribe from
        #region unsubscribeFromComponent
        /// <summary>
        /// Finds the first group owned by a component of the same type and name; if none exists the
        /// null is passed on and ignored. Failures are logged, never thrown.
        /// </summary>
        private void unsubscribeFromComponent(INamedComponent component)
        {
            try
            {
                ComponentCollectionChangeEvents collection;
                lock (_lock)
                {
                    collection = _componentEvents.FirstOrDefault(ev => isSameComponent(ev.Owner, component));
                }
                unsubscribeFromComponentEvents(collection);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "[ComponentCollectionChangedObserver]: unsubscribeFromHostEvents can't unsubscribe from host.");
            }
        }

        /// <summary>
        /// Recursive teardown: removes and unsubscribes the group, collects groups whose Parent
        /// matches its Owner, and releases each of those the same way. Releasing a host group thus
        /// also releases camera groups under it, and those release their detector groups.
        /// </summary>
        private void unsubscribeFromComponentEvents(ComponentCollectionChangeEvents componentEvents)
        {
            try
            {
                if (componentEvents == null) return;

                List<ComponentCollectionChangeEvents> eventsForRemove;
                lock (_lock)
                {
                    _componentEvents.Remove(componentEvents);
                    componentEvents.Unsubscribe();

                    eventsForRemove = _componentEvents.Where(events => events.Parent != null && isSameComponent(events.Parent, componentEvents.Owner)).ToList();
                }
                // The recursion runs outside this lock; each call takes it again, which is allowed
                // because Monitor locks are re-entrant on the same thread.
                eventsForRemove.ForEach(unsubscribeFromComponentEvents);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "[ComponentCollectionChangedObserver]: unsubscribeFromHostEvents can't unsubscribe from host.");
            }
        }
        #endregion

        private void unsubscribeFromCameraEquipmentChanges(ICamera camera)
        {
            unsubscribeFromComponent(camera);
        }

        #endregion

        #endregion

        #region Events handler/raiser
        /// <summary>
        /// Add subscribes the host only if its domain is a known domain that still lists it;
        /// otherwise the method returns with no provider call and no event. Remove releases the
        /// host subtree and Refresh rebuilds every host group of e.Domain.
        /// </summary>
        private void onDomainHostCollectionChanged(ComponentCollectionChangedEventArgs<IHost> e)
        {
            if (_blProvider.IsConnectionToHostBroken || !_blProvider.IsDomainAlive)
                return;

            switch (e.Action)
            {
                case CollectionChangeAction.Add:
                    {
                        if (e.Component.Domain == null)
                        {
                            Log.Warn("[ComponentCollectionChangedObserver] HostCollectionChanged, host's domain null !!!, Host = {0}", e.Component?.Name);
                            return;
                        }
                        var domain = _blProvider.RootCollection.Domains.FirstOrDefault(d => d == e.Component.Domain);
                        if (domain == null || !domain.Hosts.Contains(e.Component))
                        {
                            Log.Warn("[ComponentCollectionChangedObserver] HostCollectionChanged: host's domain not found or host is absent in Hosts collection, Host = {0}", e.Component?.Name);
                            return;
                        }

                        subscribeToHostEvents(e.Component);
                        break;
                    }
                case CollectionChangeAction.Remove:
                    unsubscribeFromComponent(e.Component);
                    break;
                case CollectionChangeAction.Refresh:
                    refreshSubscriptionToHosts(e.Domain);
                    break;
            }

            // The provider sees the change before listeners, as with domain changes.
            _blProvider.ProcessHostCollectionChanged(e);
            Log.Info("[ComponentCollectionChangedObserver] call HostCollectionChanged event, Action={0}, Host = {1}", e.Action, e.Component?.Name);
            // Trapped events still update the provider but are not forwarded to
            // HostCollectionChanged or AnyCollectionChanged.
            if (!e.Trapped)
                onCollectionChanged(HostCollectionChanged, e);
        }

        /// <summary>
        /// Holds the lock for the whole rebuild so no other thread sees the domain's host groups
        /// half removed; the nested locks inside are taken on the same thread.
        /// </summary>
        private void refreshSubscriptionToHosts(IDomain domain)
        {
            lock (_lock)
            {
                // Selects by Domain and by an IHost owner, so groups of other domains and non-host
                // groups are left alone.
                var eventsForRemove = _componentEvents.Where(events => events.Domain == domain && events.Owner is IHost).ToList();
                foreach (var componentCollectionChangeEvents in eventsForRemove)
                {
                    unsubscribeFromComponentEvents(componentCollectionChangeEvents);
                }

                foreach (var host in domain.Hosts)
                {
                    subscribeToHostEvents(host);
                }
            }
        }
        
        /// <summary>
        /// Runs on CallHelper.AsyncInvoke; exceptions go to Guard.RegisterException instead of
        /// reaching the raiser. The event itself is then raised by a second async call from
        /// onCollectionChanged.
        /// </summary>
        private void onCamerasCollectionChanged(ComponentCollectionChangedEventArgs<ICamera> e)
        {
            CallHelper.AsyncInvoke(() =>
            {
                try
                {
                    Log.Debug("[ComponentCollectionChangedObserver]: camerasCollectionChanged for '{0}'", e.Component != null ? e.Component.Name : string.Empty);
                    switch (e.Action)
                    {
                        case CollectionChangeAction.Add:
                            subscribeToCameraEquipmentChanges(e.Component);
                            break;
                        case CollectionChangeAction.Remove:
                            unsubscribeFromCameraEquipmentChanges(e.Component);
                            break;
                    }

                    _blProvider.ProcessCameraCollectionChanged(e);
                    onCollectionChanged(CameraCollectionChanged, e);
                }
                catch (Exception ex)
                {
                    Guard.RegisterException(ex, "camerasCollectionChanged error");
                }
            });
        }
        
        private void onIpDeviceCollectionChanged(ComponentCollectionChangedEventArgs<IIpDevice> e)
        {
            onCollectionChanged(IpDeviceCollectionChanged, e);
        }
        
        private void onArchiveCollectionChanged(ComponentCollectionChangedEventArgs<IArchive> e)
        {
            onCollectionChanged(ArchiveCollectionChanged, e);
        }
        
        private void onSmsNotifierCollectionChanged(ComponentCollectionChangedEventArgs<INotifier> e)
        {
            onCollectionChanged(SmsNotifierCollectionChanged, e);
        }
        
        private void onEmailNotifierCollectionChanged(ComponentCollectionChangedEventArgs<INotifier> e)
        {
            onCollectionChanged(EmailNotifierCollectionChanged, e);
        }
        
        private void onHostSpeakerCollectionChanged(ComponentCollectionChangedEventArgs<IHostSpeaker> e)
        {
            onCollectionChanged(HostSpeakerCollectionChanged, e);
        }
        
        private void onExportAgentCollectionChanged(ComponentCollectionChangedEventArgs<IMMExportAgent> e)
        {
            onCollectionChanged(ExportAgentCollectionChanged, e);
        }
        
        private void onMicrophoneCollectionChanged(ComponentCollectionChangedEventArgs<IMicrophone> e)
        {
            onCollectionChanged(MicrophoneCollectionChanged, e);
        }
        
        private void onIoDeviceChannelCollectionChanged(ComponentCollectionChangedEventArgs<IIoDeviceChannel> e)
        {
            onCollectionChanged(IoDeviceChannelCollectionChanged, e);
        }
        
        private void onRelayCollectionChanged(ComponentCollectionChangedEventArgs<IRelay> e)
        {
            onCollectionChanged(RelayCollectionChanged, e);
        }
        
        private void onSensorCollectionChanged(ComponentCollectionChangedEventArgs<IRay> e)
        {
            onCollectionChanged(SensorCollectionChanged, e);
        }
        
        /// <summary>
        /// The event is raised first. On Add the new node's child Nodes join the group whose Owner
        /// is e.Owner by reference, so nodes nested under later additions are also tracked. With no
        /// such group, or a null component, only the event is raised.
        /// </summary>
        private void onDeviceNodeCollectionChanged(ComponentCollectionChangedEventArgs<IDeviceNode> e)
        {
            onCollectionChanged(DeviceNodeCollectionChanged, e);
            if (e.Action == CollectionChangeAction.Add)
            {
                ComponentCollectionChangeEvents collection;
                lock (_lock)
                {
                    collection = _componentEvents.FirstOrDefault(ev => ev.Owner == e.Owner);
                }
                if (collection == null || e.Component == null) return;

                subscribeToDeviceNodeChanges(collection, e.Component.Nodes);
            }

        }
        
        private void onSpeakerCollectionChanged(ComponentCollectionChangedEventArgs<ISpeaker> e)
        {
            onCollectionChanged(SpeakerCollectionChanged, e);
        }
        
        private void onTelemetryCollectionChanged(ComponentCollectionChangedEventArgs<ITelemetry> e)
        {
            onCollectionChanged(TelemetryCollectionChanged, e);
        }
        
        private void onEmbeddedStorageCollectionChanged(ComponentCollectionChangedEventArgs<IEmbeddedStorage> e)
        {
            onCollectionChanged(EmbeddedStorageCollectionChanged, e);
        }

        private void onDetectorCollectionChanged(ComponentCollectionChangedEventArgs<IDetector2> e)
        {
            onCollectionChanged(DetectorCollectionChanged, e);
        }

	    /// <summary>
	    /// Add builds a group for the new detector's own Detectors, with e.Owner taken as the
	    /// camera; Remove releases it by type and name.
	    /// </summary>
	    private void onCameraDetectorsCollectionChanged(ComponentCollectionChangedEventArgs<IDetector2> e)
	    {
	        Log.Debug("[ComponentCollectionChangedObserver]: cameraDetectorsCollectionChanged has happened for '{0}'", e.Component != null ? e.Component.Name : string.Empty);
            switch (e.Action)
            {
                case CollectionChangeAction.Add:
	                subscribeToCameraDetectorEvents(e.Component, e.Owner as ICamera);
                    break;
                case CollectionChangeAction.Remove:
	                unsubscribeFromComponent(e.Component);
                    break;
            }

            onCollectionChanged(DetectorCollectionChanged, e);
        }

        /// <summary>
        /// The typed event is passed in as its delegate value at call time, so handlers added
        /// before the async body runs are not called, while AnyCollectionChanged is read inside the
        /// async body.
        /// </summary>
        private void onCollectionChanged<T>(ComponentCollectionChangedEventHandler<T> eventToRaise, ComponentCollectionChangedEventArgs<T> e) where T : class, IComponent
        {
            CallHelper.AsyncInvoke(() =>
            {
                if (eventToRaise != null)
                    eventToRaise(this, e);

                var anyEvent = AnyCollectionChanged;
                if (anyEvent != null)
                    anyEvent(this, new ComponentCollectionChangedEventArgs<IComponent>(e.Action, e.Component, e.Owner, e.Domain));
            });
        }
        #endregion
        #endregion
    }
}
