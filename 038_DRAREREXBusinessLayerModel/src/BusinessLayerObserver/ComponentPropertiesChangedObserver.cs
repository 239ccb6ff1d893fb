/*
 * Watches the business-layer component tree and re-raises three kinds of per-component change as
 * its own events: activation, display name and configuration. Start walks the domains of the
 * provider's root collection and attaches handlers to hosts, their cameras, notifiers, export
 * agents, IP devices and archives, and on down to equipment, detectors and device nodes. Each
 * attachment registers a matching detach action in a cleanup handler, keyed by the component's
 * name and its parent's name. Collection events from a second observer then add, remove or rebuild
 * those subscriptions as components come and go. This subscribe and unsubscribe work is queued on
 * one TaskChain, and Stop queues the cleanup there and waits for it.
 */
namespace DRAREREX.BusinessLayer.Model.BusinessLayerObserver
{
    using global::System;
    using global::System.ComponentModel;
    using global::System.Linq;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.NGP;
    using DRAREREX.BusinessLayer.Utility;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.Utility;
    using garvito.ngp.BusinessLayer;
    using garvito.ngp.BusinessLayer.Archive;
    using garvito.ngp.Common;

    internal partial class ComponentPropertiesChangedObserver : IComponentPropertiesChangedObserver
    {
        /// <summary>
        /// Supplies the root collection walked by Start, and is told to process camera activation
        /// whenever an IP device reports a configuration change.
        /// </summary>
        private readonly IBusinessLayerProvider _blProvider;
        /// <summary>
        /// Source of the per-type collection events; its handlers are attached in Start and
        /// detached by the cleanup registered under this class's type name.
        /// </summary>
        private readonly IComponentCollectionChangedObserver _collectionChangedObserver;
        /// <summary>
        /// Holds the detach actions, keyed by component name plus parent name, so that domain,
        /// host, camera, equipment and node keys form a tree.
        /// </summary>
        private CleanupHandler _cleanupHandler = new CleanupHandler();
        /// <summary>
        /// Guards Start and Stop so that repeated calls do nothing; it is set before the queued
        /// work runs and cleared only after Stop's cleanup has finished.
        /// </summary>
        private bool _isStarted = false;
        /// <summary>
        /// Queue for subscription work, so that attaching, detaching and rebuilding happen inside
        /// queued items rather than directly on the thread that raised the collection event.
        /// </summary>
        private TaskChain _subscriptions = new TaskChain();

        /// <summary>
        /// Only stores the dependencies; no handler is attached until Start is called.
        /// </summary>
        public ComponentPropertiesChangedObserver(
            IBusinessLayerProvider blProvider,
            IComponentCollectionChangedObserver collectionChangedObserver)
        {
            _blProvider = blProvider;
            _collectionChangedObserver = collectionChangedObserver;
        }

        public void Start()
        {
            // A second Start while running returns here, so handlers are not attached twice.
            if (_isStarted) return;
            _isStarted = true;

            // The walk and the attaching of the collection handlers run later, as one queued item,
            // and Start returns without waiting for them.
            _subscriptions.Add(() =>
            {
                // Domains.
                _blProvider.RootCollection.Domains.ForEach(subscribeToDomain);

                // The collection handlers are attached only when Add returns true, and the detach
                // lambda is registered first under the type name with a null parent, so the
                // handlers never stay attached without a matching removal.
                if (_cleanupHandler.Add(GetType().Name, null, () =>
                    {
                        _collectionChangedObserver.DomainCollectionChanged -= collectionChangedObserver_DomainCollectionChanged;

                        _collectionChangedObserver.HostCollectionChanged -= collectionChangedObserver_HostCollectionChanged;
                        _collectionChangedObserver.CameraCollectionChanged -= collectionChangedObserver_CameraCollectionChanged;
                        _collectionChangedObserver.IpDeviceCollectionChanged -= collectionChangedObserver_IpDeviceCollectionChanged;
                        _collectionChangedObserver.MicrophoneCollectionChanged -= collectionChangedObserver_MicrophoneCollectionChanged;
                        _collectionChangedObserver.RelayCollectionChanged -= collectionChangedObserver_RelayCollectionChanged;
                        _collectionChangedObserver.SensorCollectionChanged -= collectionChangedObserver_RayCollectionChanged;
                        _collectionChangedObserver.IoDeviceChannelCollectionChanged -= collectionChangedObserver_IoDeviceChannelCollectionChanged;
                        _collectionChangedObserver.SpeakerCollectionChanged -= collectionChangedObserver_SpeakerCollectionChanged;
                        _collectionChangedObserver.TelemetryCollectionChanged -= collectionChangedObserver_TelemetryCollectionChanged;
                        _collectionChangedObserver.EmbeddedStorageCollectionChanged -= collectionChangedObserver_EmbeddedStorageCollectionChanged;
                        _collectionChangedObserver.DeviceNodeCollectionChanged -= collectionChangedObserver_DeviceNodeCollectionChanged;
                        _collectionChangedObserver.ArchiveCollectionChanged -= collectionChangedObserver_ArchiveCollectionChanged;
                        _collectionChangedObserver.SmsNotifierCollectionChanged -= component_CollectionChanged;
                        _collectionChangedObserver.EmailNotifierCollectionChanged -= component_CollectionChanged;
                        _collectionChangedObserver.HostSpeakerCollectionChanged -= component_CollectionChanged;
                        _collectionChangedObserver.ExportAgentCollectionChanged -= component_CollectionChanged;
                        _collectionChangedObserver.EmbeddedStorageCollectionChanged -= component_CollectionChanged;
                        _collectionChangedObserver.DetectorCollectionChanged -= collectionChangedObserver_DetectorCollectionChanged;
                    }))
                {
                    // These handlers are attached only after the existing domains have been
                    // walked, so components found in that walk are subscribed by the walk rather
                    // than by a collection event.
                    _collectionChangedObserver.DomainCollectionChanged += collectionChangedObserver_DomainCollectionChanged;

                    _collectionChangedObserver.HostCollectionChanged += collectionChangedObserver_HostCollectionChanged;
                    _collectionChangedObserver.CameraCollectionChanged += collectionChangedObserver_CameraCollectionChanged;
                    _collectionChangedObserver.IpDeviceCollectionChanged += collectionChangedObserver_IpDeviceCollectionChanged;
                    _collectionChangedObserver.MicrophoneCollectionChanged += collectionChangedObserver_MicrophoneCollectionChanged;
                    _collectionChangedObserver.RelayCollectionChanged += collectionChangedObserver_RelayCollectionChanged;
                    _collectionChangedObserver.SensorCollectionChanged += collectionChangedObserver_RayCollectionChanged;
                    _collectionChangedObserver.IoDeviceChannelCollectionChanged += collectionChangedObserver_IoDeviceChannelCollectionChanged;
                    _collectionChangedObserver.SpeakerCollectionChanged += collectionChangedObserver_SpeakerCollectionChanged;
                    _collectionChangedObserver.TelemetryCollectionChanged += collectionChangedObserver_TelemetryCollectionChanged;
                    _collectionChangedObserver.EmbeddedStorageCollectionChanged += collectionChangedObserver_EmbeddedStorageCollectionChanged;
                    _collectionChangedObserver.DeviceNodeCollectionChanged += collectionChangedObserver_DeviceNodeCollectionChanged;
                    _collectionChangedObserver.ArchiveCollectionChanged += collectionChangedObserver_ArchiveCollectionChanged;
                    _collectionChangedObserver.SmsNotifierCollectionChanged += component_CollectionChanged;
                    _collectionChangedObserver.EmailNotifierCollectionChanged += component_CollectionChanged;
                    _collectionChangedObserver.HostSpeakerCollectionChanged += component_CollectionChanged;
                    _collectionChangedObserver.ExportAgentCollectionChanged += component_CollectionChanged;
                    _collectionChangedObserver.DetectorCollectionChanged += collectionChangedObserver_DetectorCollectionChanged;
                }
            });
        }

        /// <summary>
        /// Queues a full cleanup on the same chain as the subscription work and blocks until it has
        /// run.
        /// </summary>
        public void Stop()
        {
            if (!_isStarted) return;

            // Cleanup with no arguments is called after any subscription items already queued, and
            // Wait makes Stop return only once it has finished.
            _subscriptions.Add(() => { _cleanupHandler.Cleanup(); }).Wait();
            // Cleared only after the cleanup, so a Start that comes after Stop attaches everything
            // again from scratch.
            _isStarted = false;
        }

        /// <summary>
        /// Raised directly with the changed component as an untyped sender; see
        /// component_ConfigurationChanged.
        /// </summary>
        public event DataEventHandler<object> ConfigurationChanged;
        /// <summary>
        /// Raised on another call path with the sender cast to IActivatedComponent; senders of any
        /// other type are rejected in onOccurringDataEvent.
        /// </summary>
        public event DataEventHandler<IActivatedComponent> IsActivatedChanged;
        public event DataEventHandler<IFriendlyNamedComponent> DisplayNameChanged;

        #region Private Methods

        /// <summary>
        /// Key is the host name and parent is its domain name, which ties the host under the domain
        /// key registered by subscribeToDomain. Children of the host are visited only when Add
        /// returns true, so a host whose registration is refused adds no child subscriptions.
        /// </summary>
        private void subscribeToHostEvents(IHost host)
        {
            // Subscribe host, notifiers, cameras, archives and ip devices events.
            var cleanupKey = host.Name;
            var cleanupParent = host.Domain.Name;
            if (_cleanupHandler.Add(cleanupKey, cleanupParent, () =>
                {
                    host.WebServerEx.ConfigurationChanged -= component_ConfigurationChanged;
                    host.DisplayNameChanged -= component_DisplayNameChanged;
                }))
            {
                // The host's configuration changes come from its WebServerEx object, not from the
                // host itself; display-name changes come from the host.
                host.WebServerEx.ConfigurationChanged += component_ConfigurationChanged;
                host.DisplayNameChanged += component_DisplayNameChanged;

                foreach (var camera in host.Cameras)
                {
                    subscribeToCameraAndEquipmentEvents(camera);
                }

                // Notifiers from the GSM, mail and audio lists are registered with the host name
                // as parent and get all three handlers: activation, display name and
                // configuration.
                foreach (var notifier in host.GsmNotifiers.Concat(host.MailNotifiers).Concat(host.AudioNotifiers).Concat(host.AudioNotifiers))
                {
                    var notifierCleanupKey = notifier.Name;
                    var notifierCleanupParent = host.Name;
                    if (_cleanupHandler.Add(notifierCleanupKey, notifierCleanupParent, () =>
                        {
                            notifier.IsActivatedChanged -= component_IsActivatedChanged;
                            notifier.DisplayNameChanged -= component_DisplayNameChanged;
                            notifier.ConfigurationChanged -= component_ConfigurationChanged;
                        }))
                    {
                        notifier.IsActivatedChanged += component_IsActivatedChanged;
                        notifier.DisplayNameChanged += component_DisplayNameChanged;
                        notifier.ConfigurationChanged += component_ConfigurationChanged;
                    }
                }

                // Export agents are handled like notifiers, with the host name as their parent
                // key.
                foreach (var agent in host.ExportAgents)
                {
                    var agentCleanupKey = agent.Name;
                    var agentCleanupParent = host.Name;
                    if (_cleanupHandler.Add(agentCleanupKey, agentCleanupParent, () =>
                        {
                            agent.IsActivatedChanged -= component_IsActivatedChanged;
                            agent.DisplayNameChanged -= component_DisplayNameChanged;
                            agent.ConfigurationChanged -= component_ConfigurationChanged;
                        }))
                    {
                        agent.IsActivatedChanged += component_IsActivatedChanged;
                        agent.DisplayNameChanged += component_DisplayNameChanged;
                        agent.ConfigurationChanged += component_ConfigurationChanged;
                    }
                }

                // IP devices and archives get their own subscribe methods, which read the parent
                // key from the component's Host property instead of taking it as an argument.
                foreach (var ipDevice in host.IpDevices)
                {
                    subscribeToIpDevice(ipDevice);
                }

                foreach (var archive in host.Archives)
                {
                    subscribeToArchiveEvents(archive);
                }
            }
        }

        /// <summary>
        /// Subscribes every member of a typed container through subscribeEquipmentComponent,
        /// passing the owner's name as the parent key; an empty container adds nothing.
        /// </summary>
        private void subscribeEquipmentComponentCollection<T>(ITypedContainer<T> container, string parent)
            where T : IFriendlyNamedComponent, IActivatedComponent
        {
            foreach (var component in container)
            {
                subscribeEquipmentComponent(component, parent);
            }
        }

        /// <summary>
        /// Devices with no video channels are subscribed in full here: activation plus all their
        /// equipment. For devices that do have video channels, this method attaches only display
        /// name and configuration; their activation and equipment are subscribed through their
        /// cameras in subscribeToCameraAndEquipmentEvents.
        /// </summary>
        private void subscribeToIpDevice(IIpDevice ipDevice)
        {
            // Worked out once and captured by the detach lambda, so the detach matches what was
            // attached even if the channel count changes later.
            bool isIpDeviceWithoutVideoChannel = ipDevice.Equipment.VideoChannels.Count == 0;

            var cleanupKey = ipDevice.Name;
            var cleanupParent = ipDevice.Host.Name;
            if (_cleanupHandler.Add(cleanupKey, cleanupParent, () =>
                {
                    if (isIpDeviceWithoutVideoChannel)
                    {
                        ipDevice.IsActivatedChanged -= component_IsActivatedChanged;
                    }

                    ipDevice.DisplayNameChanged -= component_DisplayNameChanged;
                    ipDevice.ConfigurationChanged -= component_ConfigurationChanged;
                }))
            {
                if (isIpDeviceWithoutVideoChannel)
                {
                    ipDevice.IsActivatedChanged += component_IsActivatedChanged;

                    // Equipment is registered with the device name as parent, so a Remove or
                    // Refresh for that device can reach these entries through its key.
                    subscribeEquipmentComponentCollection(ipDevice.Equipment.Microphones, ipDevice.Name);
                    subscribeEquipmentComponentCollection(ipDevice.Equipment.Relays, ipDevice.Name);
                    subscribeEquipmentComponentCollection(ipDevice.Equipment.Rays, ipDevice.Name);

                    // IO channels go through their own method because each channel also owns rays
                    // and relays, which are keyed under the channel's name.
                    foreach (var component in ipDevice.Equipment.IoDeviceChannels)
                    {
                        subscribeIoDeviceChannelComponent(component, ipDevice.Name);
                    }

                    subscribeEquipmentComponentCollection(ipDevice.Equipment.Speakers, ipDevice.Name);
                    subscribeEquipmentComponentCollection(ipDevice.Equipment.PTZs, ipDevice.Name);
                    subscribeEquipmentComponentCollection(ipDevice.Equipment.EmbeddedStorages, ipDevice.Name);

                    // Device nodes are walked recursively, starting with the device name as
                    // parent.
                    subscribeToDeviceNodeChanges(ipDevice.Equipment.DeviceNodes, ipDevice.Name);
                }

                // Display name and configuration are attached for every IP device, whether or not
                // it has video channels.
                ipDevice.DisplayNameChanged += component_DisplayNameChanged;
                ipDevice.ConfigurationChanged += component_ConfigurationChanged;
            }
        }

        /// <summary>
        /// Registers the channel itself under the owner's name, then its rays and relays under the
        /// channel's name. For example, channel "IO1" on camera "Cam1" gives the key (IO1, Cam1),
        /// and its relay "R1" gives (R1, IO1).
        /// </summary>
        private void subscribeIoDeviceChannelComponent(IIoDeviceChannel component, string parent)
        {
            subscribeEquipmentComponent(component, parent);
            subscribeEquipmentComponentCollection(component.Rays, component.Name);
            subscribeEquipmentComponentCollection(component.Relays, component.Name);
        }

        /// <summary>
        /// Key is the camera name and parent is its host name, the same pair the host walk uses, so
        /// cameras added later by a collection event land in the same place.
        /// </summary>
        private void subscribeToCameraAndEquipmentEvents(ICamera camera)
        {
            // Captured like the IP device flag, so the detach removes the IP device handlers only
            // if they were attached.
            bool isIpServer = camera.IpDevice.IsIpServer();

            var cleanupKey = camera.Name;
            var cleanupParent = camera.Host.Name;
            if (_cleanupHandler.Add(cleanupKey, cleanupParent, () =>
                {
                    camera.IsActivatedChanged -= component_IsActivatedChanged;
                    camera.DisplayNameChanged -= component_DisplayNameChanged;

                    if (isIpServer)
                    {
                        camera.IpDevice.IsActivatedChanged -= component_IsActivatedChanged;
                        camera.IpDevice.DisplayNameChanged -= component_DisplayNameChanged;
                    }
                }))
            {
                camera.IsActivatedChanged += component_IsActivatedChanged;
                camera.DisplayNameChanged += component_DisplayNameChanged;
                if (isIpServer)
                {
                    // Subscribe to camera->IpDevice events.
                    camera.IpDevice.IsActivatedChanged += component_IsActivatedChanged;
                    camera.IpDevice.DisplayNameChanged += component_DisplayNameChanged;
                }

                // Camera equipment is keyed under the camera name.
                subscribeEquipmentComponentCollection(camera.Equipment.Microphones, camera.Name);
                subscribeEquipmentComponentCollection(camera.Equipment.Relays, camera.Name);
                subscribeEquipmentComponentCollection(camera.Equipment.Rays, camera.Name);
                foreach (var component in camera.Equipment.IoDeviceChannels)
                {
                    subscribeIoDeviceChannelComponent(component, camera.Name);
                }
                subscribeEquipmentComponentCollection(camera.Equipment.Speakers, camera.Name);
                subscribeEquipmentComponentCollection(camera.Equipment.PTZs, camera.Name);
                // Embedded storages are taken from the camera's IP device and keyed under the
                // device name, not the camera name; a device without video channels has its
                // storages registered in subscribeToIpDevice instead.
                subscribeEquipmentComponentCollection(camera.IpDevice.Equipment.EmbeddedStorages, camera.IpDevice.Name);

                // Device nodes under the camera go through the same recursive walk as those under
                // an IP device.
                subscribeToDeviceNodeChanges(camera.Equipment.DeviceNodes, camera.Name);

                // An exception while enumerating stops the loop; detectors already subscribed keep
                // their handlers, and the camera's own subscriptions above stay in place.
                try // нет возможности узнать с детекторами ли устройство. Можно узнать только у устройства с ПО opus, если это не так -> на друких устройствах вызывается исключение POST .../RemoteObjectService/RemoteObjectService/xml/EVSDetectors 404 (Not Found)
                {
                    foreach (var detector in camera.Detectors)
                    {
                        subscribeToDetectorEvents(detector);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Only host-level archives come here, keyed by archive name with the host name as parent;
        /// archives owned by cameras are filtered out in the archive collection handler.
        /// </summary>
        private void subscribeToArchiveEvents(IArchive archive)
        {
            var cleanupKey = archive.Name;
            var cleanupParent = archive.Host.Name;
            if (_cleanupHandler.Add(cleanupKey, cleanupParent, () =>
                {
                    archive.DisplayNameChanged -= component_DisplayNameChanged;
                    archive.IsActivatedChanged -= component_IsActivatedChanged;
                }))
            {
                archive.DisplayNameChanged += component_DisplayNameChanged;
                archive.IsActivatedChanged += component_IsActivatedChanged;
            }
        }

        /// <summary>
        /// Detectors are keyed under their camera's name, and nested detectors under the detector's
        /// name, so removing the detector key can reach its children.
        /// </summary>
        private void subscribeToDetectorEvents(IDetector2 detector)
        {
            var cleanupKey = detector.Name;
            var cleanupParent = detector.Camera.Name;
            if (_cleanupHandler.Add(cleanupKey, cleanupParent, () =>
                {
                    detector.DisplayNameChanged -= component_DisplayNameChanged;
                    detector.IsActivatedChanged -= component_IsActivatedChanged;
                }))
            {
                detector.DisplayNameChanged += component_DisplayNameChanged;
                detector.IsActivatedChanged += component_IsActivatedChanged;

                var subDetectors = detector.Detectors;
                // A detector may have no nested collection; null is skipped rather than
                // enumerated.
                if (subDetectors != null)
                {
                    subscribeEquipmentComponentCollection(subDetectors, detector.Name);
                }
            }
        }

        /// <summary>
        /// Walks the node tree depth first. Each node is registered with its parent's name and then
        /// becomes the parent for its own nodes: node "A" under camera "C" with child "B" gives the
        /// keys (A, C) and (B, A). The recursion goes down only when Add returns true for the
        /// current node.
        /// </summary>
        private void subscribeToDeviceNodeChanges(ITypedServiceProvider<IDeviceNode> nodes, string parent)
        {
            foreach (var node in nodes)
            {
                var cleanupKey = node.Name;
                var cleanupParent = parent;
                if (_cleanupHandler.Add(cleanupKey, cleanupParent, () =>
                    {
                        node.IsActivatedChanged -= component_IsActivatedChanged;
                        node.DisplayNameChanged -= component_DisplayNameChanged;
                    }))
                {
                    node.IsActivatedChanged += component_IsActivatedChanged;
                    node.DisplayNameChanged += component_DisplayNameChanged;

                    subscribeToDeviceNodeChanges(node.Nodes, node.Name);
                }
            }
        }

        /// <summary>
        /// Used for components whose subscribe method reads its own parent key (domains, hosts,
        /// cameras, IP devices, archives, detectors). Add subscribes and Remove clears by name
        /// alone; any other action, including Refresh, is ignored.
        /// </summary>
        private void onCollectionChanged<TComponent>(
            CollectionChangeAction change,
            TComponent component,
            Action<TComponent> subscribeAction)
            where TComponent : INamedComponent
        {
            // The component and the action are captured now but acted on only when the queued item
            // runs.
            _subscriptions.Add(() =>
            {
                switch (change)
                {
                    case CollectionChangeAction.Add:
                        {
                            subscribeAction(component);
                            break;
                        }

                    case CollectionChangeAction.Remove:
                        {
                            unsubscribe(component);
                            break;
                        }
                }
            });
        }

        /// <summary>
        /// Used for equipment, where the parent key comes from the event's owner. Refresh clears
        /// the (name, parent) key and then subscribes again, so handlers are rebuilt instead of
        /// stacked; Remove only clears.
        /// </summary>
        private void onCollectionChanged<TComponent>(
            CollectionChangeAction change,
            TComponent component,
            string parent,
            Action<TComponent, string> subscribeAction)
            where TComponent : INamedComponent
        {
            _subscriptions.Add(() =>
            {
                switch (change)
                {
                    case CollectionChangeAction.Add:
                        {
                            subscribeAction(component, parent);
                            break;
                        }

                    case CollectionChangeAction.Remove:
                        {
                            unsubscribe(component, parent);
                            break;
                        }

                    case CollectionChangeAction.Refresh:
                        {
                            unsubscribe(component, parent);
                            subscribeAction(component, parent);

                            break;
                        }
                }
            });


        }

        /// <summary>
        /// The event carries the domain as an untyped element, so it is cast to IDomain before it
        /// is handed on.
        /// </summary>
        private void collectionChangedObserver_DomainCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            onCollectionChanged(e.Action, e.Element as IDomain, subscribeToDomain);
        }

        /// <summary>
        /// A host Refresh is handled per domain: the queued item clears the domain's key and walks
        /// the whole domain again, which rebuilds every host in it, not only the one named in the
        /// event.
        /// </summary>
        private void collectionChangedObserver_HostCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IHost> e)
        {
            if (e.Action == CollectionChangeAction.Refresh)
            {
                _subscriptions.Add(() =>
                {
                    unsubscribe(e.Domain);
                    subscribeToDomain(e.Domain);
                });
            }
            else
            {
                onCollectionChanged(e.Action, e.Component, subscribeToHostEvents);
            }
        }

        private void collectionChangedObserver_CameraCollectionChanged(object sender, ComponentCollectionChangedEventArgs<ICamera> e)
        {
            onCollectionChanged(e.Action, e.Component, subscribeToCameraAndEquipmentEvents);
        }

        /// <summary>
        /// Archives whose owner is a camera are skipped, so only host archives are tracked, which
        /// matches the host-name parent used in subscribeToArchiveEvents.
        /// </summary>
        private void collectionChangedObserver_ArchiveCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IArchive> e)
        {
            if (!(e.Owner is ICamera))
            {
                onCollectionChanged(e.Action, e.Component, subscribeToArchiveEvents);
            }
        }

        private void collectionChangedObserver_IpDeviceCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IIpDevice> e)
        {
            onCollectionChanged(e.Action, e.Component, subscribeToIpDevice);
        }

        /// <summary>
        /// Equipment events are acted on only when the owner has a name, because that name becomes
        /// the parent key. With owner "Cam1" and an Add of microphone "Mic1", the queued item calls
        /// subscribeEquipmentComponent(Mic1, "Cam1"); a Remove clears the key (Mic1, Cam1).
        /// </summary>
        private void collectionChangedObserver_MicrophoneCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IMicrophone> e)
        {
            if (e.Owner is INamedComponent owner)
            {
                onCollectionChanged(e.Action, e.Component, owner.Name, subscribeEquipmentComponent);
            }
        }

        private void collectionChangedObserver_RelayCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IRelay> e)
        {
            if (e.Owner is INamedComponent owner)
            {
                onCollectionChanged(e.Action, e.Component, owner.Name, subscribeEquipmentComponent);
            }
        }

        private void collectionChangedObserver_RayCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IRay> e)
        {
            if (e.Owner is INamedComponent owner)
            {
                onCollectionChanged(e.Action, e.Component, owner.Name, subscribeEquipmentComponent);
            }
        }

        /// <summary>
        /// IO channels use their own subscribe method so that a channel added later also brings its
        /// rays and relays.
        /// </summary>
        private void collectionChangedObserver_IoDeviceChannelCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IIoDeviceChannel> e)
        {
            if (e.Owner is INamedComponent owner)
            {
                onCollectionChanged(e.Action, e.Component, owner.Name, subscribeIoDeviceChannelComponent);
            }
        }

        private void collectionChangedObserver_SpeakerCollectionChanged(object sender, ComponentCollectionChangedEventArgs<ISpeaker> e)
        {
            if (e.Owner is INamedComponent owner)
            {
                onCollectionChanged(e.Action, e.Component, owner.Name, subscribeEquipmentComponent);
            }
        }

        private void collectionChangedObserver_TelemetryCollectionChanged(object sender, ComponentCollectionChangedEventArgs<ITelemetry> e)
        {
            if (e.Owner is INamedComponent owner)
            {
                onCollectionChanged(e.Action, e.Component, owner.Name, subscribeEquipmentComponent);
            }
        }

        private void collectionChangedObserver_EmbeddedStorageCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IEmbeddedStorage> e)
        {
            if (e.Owner is INamedComponent owner)
            {
                onCollectionChanged(e.Action, e.Component, owner.Name, subscribeEquipmentComponent);
            }
        }

        /// <summary>
        /// A device node added later is subscribed as a single equipment component rather than
        /// through the recursive node walk.
        /// </summary>
        private void collectionChangedObserver_DeviceNodeCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IDeviceNode> e)
        {
            if (e.Owner is INamedComponent owner)
            {
                onCollectionChanged(e.Action, e.Component, owner.Name, subscribeEquipmentComponent);
            }
        }

        /// <summary>
        /// Detectors take their parent key from their camera, so the owner is not needed here.
        /// </summary>
        private void collectionChangedObserver_DetectorCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IDetector2> e)
        {
            onCollectionChanged(e.Action, e.Component, subscribeToDetectorEvents);
        }

        /// <summary>
        /// Shared handler for SMS and email notifiers, host speakers and export agents. These
        /// attach and detach directly, with no cleanup registration, so a Remove event is the only
        /// way they are detached here. Each interface the component implements adds its own
        /// handler; a component that is neither friendly-named nor activatable is ignored, and
        /// Refresh does nothing.
        /// </summary>
        private void component_CollectionChanged<T>(object sender, ComponentCollectionChangedEventArgs<T> e)
        {
            var component = e.Component as IFriendlyNamedComponent;
            var activated = e.Component as IActivatedComponent;
            var service = e.Component as IServiceComponent;
            if (component == null && activated == null) return;

            // The event args are captured, so the action is read when the queued item runs.
            _subscriptions.Add(() =>
            {
                switch (e.Action)
                {
                    case CollectionChangeAction.Add:
                        {
                            if (component != null) component.DisplayNameChanged += component_DisplayNameChanged;
                            if (activated != null) activated.IsActivatedChanged += component_IsActivatedChanged;
                            if (service != null) service.ConfigurationChanged += component_ConfigurationChanged;
                        }
                        break;

                    case CollectionChangeAction.Remove:
                        {
                            if (component != null) component.DisplayNameChanged -= component_DisplayNameChanged;
                            if (activated != null) activated.IsActivatedChanged -= component_IsActivatedChanged;
                            if (service != null) service.ConfigurationChanged -= component_ConfigurationChanged;
                        }
                        break;
                }
            });
        }

        /// <summary>
        /// The sender is handed on to another call path; onOccurringDataEvent casts it and raises
        /// IsActivatedChanged.
        /// </summary>
        private void component_IsActivatedChanged(object sender, EventArgs e)
        {
            // The IsActivatedChanged field is read inside the lambda, so the subscribers present
            // when it runs are the ones notified.
            CallHelper.AsyncInvoke(() => onOccurringDataEvent(IsActivatedChanged, sender));
        }

        private void component_DisplayNameChanged(object sender, EventArgs e)
        {
            CallHelper.AsyncInvoke(() => onOccurringDataEvent(DisplayNameChanged, sender));
        }

        /// <summary>
        /// Unlike the other two handlers, this one raises ConfigurationChanged with the raw sender
        /// and calls the provider right away, through CallHelper.Call instead of
        /// CallHelper.AsyncInvoke.
        /// </summary>
        private void component_ConfigurationChanged(object sender, EventArgs e)
        {
            CallHelper.Call(this, ConfigurationChanged, sender);

            // A configuration change on an IP device also makes the provider process camera
            // activation.
            if (sender is IIpDevice)
            {
                _blProvider.ProcessCameraIsActivatedChanged();
            }
        }

        /// <summary>
        /// Casts the sender to the event's component type; a sender of another type is logged
        /// through Guard.LogAndFail and the event is not raised.
        /// </summary>
        private void onOccurringDataEvent<T>(DataEventHandler<T> eventToRaise, object sender) where T : class, IComponent
        {
            T component = sender as T;
            if (component == null)
            {
                Guard.LogAndFail("[BaseNotificationObserver]: invalid type of event sender.");
                return;
            }

            eventToRaise.Call(this, component);
        }

        /// <summary>
        /// The domain key is registered with no parent and no detach action; it exists only as the
        /// root that host keys point to through their parent name. Its hosts are walked only when
        /// Add returns true.
        /// </summary>
        private void subscribeToDomain(IDomain domain)
        {
            if (_cleanupHandler.Add(domain.Name, null, null))
            {
                foreach (var host in domain.Hosts)
                {
                    subscribeToHostEvents(host);
                }
            }
        }

        /// <summary>
        /// Clears by name alone; the domain-refresh path in the host handler relies on this to drop
        /// a domain key before it walks the domain again.
        /// </summary>
        private void unsubscribe(INamedComponent component)
        {
            _cleanupHandler.Cleanup(component.Name);
        }

        /// <summary>
        /// Clears the exact (name, parent) key used when the equipment was subscribed, which is how
        /// Remove and Refresh reach one item under one owner.
        /// </summary>
        private void unsubscribe(INamedComponent component, string parent)
        {
            _cleanupHandler.Cleanup(component.Name, parent);
        }
        #endregion
    }
}
