/*
 * Keeps a tree branch listing the IP devices that domain hosts have discovered but that are not
 * yet attached to any host, and sorts them under full-support, manual-adjustment and unsupported
 * category nodes. Start subscribes to the root node, to each host node and its discovery provider,
 * and to the business layer's IP device collection observer. Most of these events lead to
 * refillUnattachedIpDevices, which runs on the UI thread, adds entries for new factory methods,
 * recomputes the available hosts of each unselected entry and asks the view to reinitialize. A
 * search, started on the first expansion of the group node or on request, clears the categories,
 * shows a progress node and forces discovery on every host; the providers' finish events remove
 * the progress node and re-enable the view's controls. Until a search has begun, a filler node
 * with an empty title takes the place of the three categories.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using garvito.ngp.BusinessLayer;

#endregion

namespace DRAREREX.System.Configuration.Controllers.Devices
{
    public class UnattachedIpDevicesGroupController : AbstractUnattachedGroupController<DiscoveredIpDeviceConfigurableObject>
    {
        #region Type Fields: private

        /// <summary>
        /// Category node for entries whose factory method reports full device support; the three
        /// category nodes are built in the constructor but attached to the group only by
        /// addUnattachedCategories.
        /// </summary>
        private readonly BaseConfigurableObject<object> _fullsupportUnattachedGroup;

        private readonly BaseConfigurableObject<object> _manualAdjustmentUnattachedGroup;

        private readonly BaseConfigurableObject<object> _unsupportedUnattachedGroup;

        /// <summary>
        /// Has an empty title and the same displayable type as the group itself; it is added only
        /// while no search has been started, so the group has a child before the first search.
        /// </summary>
        private readonly BaseConfigurableObject<object> _fillerUnattachedGroup;

        /// <summary>
        /// Set only by ProcessDiscoverySearchStartRequestedEvent and never reset here; it makes
        /// addUnattachedCategories add the categories instead of the filler, and it stops later
        /// node expansions from starting another search.
        /// </summary>
        private bool _searchUnattachedIpDevicesBeenStarted;

        #endregion

        public UnattachedIpDevicesGroupController(IBusinessLayerProvider businessLayerProvider, IDeviceConfigurationDialog view, ISynchronizeInvoke syncInvoke, IConfigurableObject root)
            : base(businessLayerProvider, view, syncInvoke, root)
        {
            // Each node wraps a fresh object with an empty second argument, so its business object
            // matches nothing else in the tree.
            UnattachedGroup = new BaseConfigurableObject<object>(new object(),string.Empty, StringResources.DeviceConfiguration_UnattachedIpDevicesGroup_Title, DisplayableObjectType.UnattachedIpDevicesGroup);
            _fullsupportUnattachedGroup = new BaseConfigurableObject<object>(new object(),string.Empty, StringResources.DeviceConfiguration_UnattachedIpDevicesGroup_FullSupport_Title, DisplayableObjectType.FullsupportUnattachedGroup);
            _manualAdjustmentUnattachedGroup = new BaseConfigurableObject<object>(new object(),string.Empty, StringResources.DeviceConfiguration_UnattachedIpDevicesGroup_ManualAdjustment_Title, DisplayableObjectType.ManualAdjustmentUnattachedGroup);
            _unsupportedUnattachedGroup = new BaseConfigurableObject<object>(new object(), string.Empty, StringResources.DeviceConfiguration_UnattachedIpDevicesGroup_Unsupported_Title, DisplayableObjectType.UnsupportedUnattachedGroup);
            _fillerUnattachedGroup = new BaseConfigurableObject<object>(new object(), string.Empty, string.Empty, DisplayableObjectType.UnattachedIpDevicesGroup);

        }

        #region IController Members

        /// <summary>
        /// The IsStarted guard keeps a repeated Start from attaching every handler twice; the final
        /// refill fills the group from the current domain state.
        /// </summary>
        public override void Start()
        {
            if(IsStarted)
            {
                return;
            }

            base.Start();

            subscribeToRoot();
            subscribeToAllHostObject();
            suscribeToCollectionObserver();
            refillUnattachedIpDevices();
        }

        

        /// <summary>
        /// Undoes the subscriptions made in Start; the guard makes a Stop without a matching Start
        /// do nothing.
        /// </summary>
        public override void Stop()
        {
            if ( !IsStarted )
            {
                return;
            }

            base.Stop();

            unsibscribeFromCollectionObserver();
            unsubscribeFromRoot();
            unsubscribeFromAllHostObject();
        }

        #endregion

        #region Methods: view logic

        protected override void SubscribeToView()
        {
            base.SubscribeToView();

            // The first expansion of the group node starts a discovery search; see
            // viewUnattachedIpDevicesGroupNodeExpanding.
            View.UnattachedIpDevicesGroupNodeExpanding += viewUnattachedIpDevicesGroupNodeExpanding;
        }

        protected override void UnsubscribeFromView()
        {
            base.UnsubscribeFromView();

            View.UnattachedIpDevicesGroupNodeExpanding -= viewUnattachedIpDevicesGroupNodeExpanding;
        }

        #endregion

        #region Abstract methods implementation: AbstractDevicesConfigurationController<DiscoveredIpDeviceConfigurableObject>

        /// <summary>
        /// The flag is set first so that the next addUnattachedCategories call adds the three
        /// categories. RemoveAllChildren then drops the categories, the filler and any old progress
        /// node, so createDiscoveryProgressObject adds a fresh one. The view is reinitialized
        /// before the search starts so that the progress node is visible while hosts search.
        /// </summary>
        protected override void ProcessDiscoverySearchStartRequestedEvent()
        {
            _searchUnattachedIpDevicesBeenStarted = true;

            View.DisableControlsForDiscoverySearch();

            removeAllDiscoveredIpDevices();

            UnattachedGroup.RemoveAllChildren();

            createDiscoveryProgressObject();
            onViewReinitializeRequested();

            startDiscoverySearch();
        }

        #endregion

        #region Methods: logic

        /// <summary>
        /// Reverses hostAdded; the availability handler is removed before the IHost check, so it is
        /// detached even when the node's business object is not a host.
        /// </summary>
        private void hostRemoved(IConfigurableObject hostObject)
        {
            hostObject.ChildCreationAvailabilityChanged -= host_ChildCreationAvailabilityChanged;

            var host = hostObject.BusinessObject as IHost;
            if ( host == null )
            {
                return;
            }

            var discoveryProvider = host.IpDevices.DiscoveryProvider;
            unsubscribeFromDiscoveryProviderEvents(discoveryProvider);
        }

        /// <summary>
        /// Called for existing host nodes from Start and for new ones from root_ChildAdded;
        /// availability changes and provider events of this host will all refresh the group.
        /// </summary>
        private void hostAdded(IConfigurableObject hostObject)
        {
            hostObject.ChildCreationAvailabilityChanged += host_ChildCreationAvailabilityChanged;

            var host = hostObject.BusinessObject as IHost;
            if ( host == null )
            {
                return;
            }

            var discoveryProvider = host.IpDevices.DiscoveryProvider;
            subscribeToDiscoveryProviderEvents(discoveryProvider);
        }

        /// <summary>
        /// When called off the UI thread, it re-queues itself through SyncInvoke and returns. The
        /// group is updated before the host pass, so entries created in this call and having no
        /// SelectedHost get their host lists recomputed from Root right away.
        /// </summary>
        private void refillUnattachedIpDevices()
        {
            if ( SyncInvoke.InvokeRequired )
            {
                SyncInvoke.SyncMarshalToUIThreadIfRequired(refillUnattachedIpDevices);
                return;
            }

            updateUnattachedDeviceGroup();
            updateAvailableHostsForUnattachedDevices();

            onViewReinitializeRequested();
        }

        /// <summary>
        /// Detaches each tracked entry from its category node, empties the three categories and
        /// then clears the tracking list; the filler and progress nodes are left in place.
        /// </summary>
        private void removeAllDiscoveredIpDevices()
        {
            var iterator = CollectionHelper.CreateBufferedIterator<DiscoveredIpDeviceConfigurableObject>(UnattachedDevices);

            foreach ( var device in iterator )
            {
                device.RemoveFromParent();
            }

            _fullsupportUnattachedGroup.RemoveAllChildren();
            _manualAdjustmentUnattachedGroup.RemoveAllChildren();
            _unsupportedUnattachedGroup.RemoveAllChildren();

            UnattachedDevices.Clear();
        }

        /// <summary>
        /// The Contains checks make repeated calls harmless, so every refill can call this without
        /// duplicating nodes. Once a search has started, the filler is not removed here; it was
        /// already dropped by RemoveAllChildren in ProcessDiscoverySearchStartRequestedEvent.
        /// </summary>
        private void addUnattachedCategories()
        {
            if ( _searchUnattachedIpDevicesBeenStarted )
            {
                if ( !UnattachedGroup.Children.Contains(_fullsupportUnattachedGroup) )
                {
                    UnattachedGroup.AddChild(_fullsupportUnattachedGroup);
                }

                if ( !UnattachedGroup.Children.Contains(_manualAdjustmentUnattachedGroup) )
                {
                    UnattachedGroup.AddChild(_manualAdjustmentUnattachedGroup);
                }

                if ( !UnattachedGroup.Children.Contains(_unsupportedUnattachedGroup) )
                {
                    UnattachedGroup.AddChild(_unsupportedUnattachedGroup);
                }
            }
            else if ( !UnattachedGroup.Children.Contains(_fillerUnattachedGroup) )
            {
                UnattachedGroup.AddChild(_fillerUnattachedGroup);
            }
        }

        /// <summary>
        /// A null domain leaves the group unchanged, without even adding the categories. Otherwise
        /// each host's new factory methods are passed to
        /// tryCreateOrUpdateDeviceDataForUnattachedIpDevice.
        /// </summary>
        private void updateUnattachedDeviceGroup()
        {
            var domain = BusinessLayerProvider.Domain;
            if ( domain == null )
            {
                return;
            }

            addUnattachedCategories();

            foreach ( var host in domain.Hosts )
            {
                var unattachedFactoryMethods = getIpDeviceFactoryMethod(host);

                foreach ( var method in unattachedFactoryMethods )
                {
                    tryCreateOrUpdateDeviceDataForUnattachedIpDevice(method, host);
                }
            }
        }

        /// <summary>
        /// Keeps the host's factory methods that none of the three category nodes holds; the Where
        /// filter is lazy and is evaluated while the caller enumerates.
        /// </summary>
        private IEnumerable<IConfigurableFactoryMethod<IIpDevice>> getIpDeviceFactoryMethodInUnattachedGroups(IHost host)
        {
            return host.IpDevices.DiscoveryProvider.FactoryMethods
                .Where(delegate(IConfigurableFactoryMethod<IIpDevice> method)
                {
                    return _fullsupportUnattachedGroup.TryToGetItemBy(method) == null
                           && _manualAdjustmentUnattachedGroup.TryToGetItemBy(method) == null
                           && _unsupportedUnattachedGroup.TryToGetItemBy(method) == null;
                });
        }

        /// <summary>
        /// Also drops methods for which Root.TryToGetItemBy returns an item, leaving only methods
        /// not yet represented anywhere in the tree.
        /// </summary>
        private IEnumerable<IConfigurableFactoryMethod<IIpDevice>> getIpDeviceFactoryMethod(IHost host)
        {
            return getIpDeviceFactoryMethodInUnattachedGroups(host)
                .Where(delegate(IConfigurableFactoryMethod<IIpDevice> method)
                {
                    return Root.TryToGetItemBy(method) == null;
                });
        }

        /// <summary>
        /// The lookup is done before the attachment check, so that an entry whose device has since
        /// been attached to a host can be removed from the tracking list. If an entry for the
        /// method already exists, the host is added to its choices; if none exists, a new entry is
        /// created.
        /// </summary>
        private void tryCreateOrUpdateDeviceDataForUnattachedIpDevice(IConfigurableFactoryMethod<IIpDevice> ipDeviceFactoryMethod, IHost host)
        {
            var ipDevice = UnattachedDevices
                .Where(delegate(DiscoveredIpDeviceConfigurableObject device)
                {
                    return device.BusinessObject.Equals(ipDeviceFactoryMethod);
                })
                .FirstOrDefault();

            if ( isDeviceAlreadyAttached(ipDeviceFactoryMethod) )
            {
                if ( ipDevice != null )
                {
                    UnattachedDevices.Remove(ipDevice);
                }
                return;
            }

            if ( ipDevice != null )
            {
                ipDevice.AddAvailableHost(host);
                return;
            }

            createDiscoveredIpDeviceConfigurableObject(ipDeviceFactoryMethod, host);
        }

        /// <summary>
        /// A new entry starts with this host as its only available host and always joins the
        /// tracking list. The checks run in the order unsupported, manual, full, so a method that
        /// is both unsupported and in need of adjustment goes under unsupported. A method that
        /// passes none of the checks is tracked but shown under no category.
        /// </summary>
        private void createDiscoveredIpDeviceConfigurableObject(IConfigurableFactoryMethod<IIpDevice> ipDeviceFactoryMethod, IHost host)
        {
            var availableHosts = new List<IHost> { host };
            var ipDeviceObject = new DiscoveredIpDeviceConfigurableObject(ipDeviceFactoryMethod, availableHosts);
            UnattachedDevices.Add(ipDeviceObject);

            if ( ipDeviceFactoryMethod.IsUnsupported() )
            {
                _unsupportedUnattachedGroup.AddChild(ipDeviceObject);
            }
            else if ( ipDeviceFactoryMethod.NeedManualAdjustment() )
            {
                _manualAdjustmentUnattachedGroup.AddChild(ipDeviceObject);
            }
            else if ( ipDeviceFactoryMethod.IsDeviceFullSupported() )
            {
                _fullsupportUnattachedGroup.AddChild(ipDeviceObject);
            }
        }

        /// <summary>
        /// Adds a progress node only when the group has none, so repeated search requests show a
        /// single progress node.
        /// </summary>
        private void createDiscoveryProgressObject()
        {
            var discoveryProgress = UnattachedGroup.TryToGetItemCollectionBy(DisplayableObjectType.DiscoveryProgress)
                .FirstOrDefault();

            if ( discoveryProgress == null )
            {
                var progressDisplayedObject = new BaseConfigurableObject<object>(new object(),string.Empty, StringResources.DeviceConfigurationDialog_DiscoveryProgressNodeText, DisplayableObjectType.DiscoveryProgress);
                UnattachedGroup.AddChild(progressDisplayedObject);
            }
        }

        /// <summary>
        /// The node is left in place while the view is applying changes. Each host's provider
        /// raises its own finish event, so the first finish handled outside that state removes the
        /// node.
        /// </summary>
        private void removeDiscoveryProgressObject()
        {
            var discoveryProgress = UnattachedGroup.TryToGetItemCollectionBy(DisplayableObjectType.DiscoveryProgress)
                .FirstOrDefault();

            if ( discoveryProgress != null && !View.IsApplyingChangesInProgress )
            {
                UnattachedGroup.RemoveChild(discoveryProgress);

                onViewReinitializeRequested();
            }
        }

        /// <summary>
        /// Scans only Root's direct children. For example, with three host nodes, one of which
        /// disallows IP device creation and one whose provider does not list the method, the result
        /// holds just the third host.
        /// </summary>
        private IList<IHost> getAvailableHostsFor(IConfigurableFactoryMethod<IIpDevice> factoryMethod)
        {
            IList<IHost> availableHosts = new List<IHost>();

            foreach ( var hostObject in Root.Children )
            {
                var hostObjectDisplayed = hostObject.DisplayableObject;

                if ( hostObjectDisplayed.Type == DisplayableObjectType.Host
                     && hostObjectDisplayed.IsChildCreationAvailable(DisplayableObjectType.IpDevice) )
                {
                    var host = hostObject.BusinessObject as IHost;

                    if ( host != null )
                    {
                        var hostDiscoveryProvider = host.IpDevices.DiscoveryProvider;

                        if ( hostDiscoveryProvider.FactoryMethods.Contains(factoryMethod) )
                        {
                            availableHosts.Add(host);
                        }
                    }
                }
            }

            return availableHosts;
        }

        /// <summary>
        /// Entries that already have a SelectedHost keep their host list unchanged.
        /// </summary>
        private void updateAvailableHostsForUnattachedDevices()
        {
            foreach ( var unattachedDevice in UnattachedDevices )
            {
                if ( unattachedDevice.SelectedHost == null )
                {
                    var availableHosts = getAvailableHostsFor(unattachedDevice.BusinessObject);
                    unattachedDevice.UpdateAvailableHosts(availableHosts);
                }
            }
        }

        /// <summary>
        /// Compares every IP device of every domain host with the factory method using Equals. It
        /// reads Domain without a null check and relies on updateUnattachedDeviceGroup having
        /// returned early on a null domain.
        /// </summary>
        private bool isDeviceAlreadyAttached(IConfigurableFactoryMethod<IIpDevice> factoryMethodOfIpDevice)
        {
            var domain = BusinessLayerProvider.Domain;

            return domain.Hosts
                .SelectMany(delegate(IHost host)
                {
                    return host.IpDevices;
                })
                .Any(delegate(IIpDevice ipDevice)
                {
                    return ipDevice.Equals(factoryMethodOfIpDevice);
                });
        }

        /// <summary>
        /// The try block wraps the whole loop, so an exception from one host's StartForceSearch is
        /// registered through Guard and the hosts after it are not started.
        /// </summary>
        private void startDiscoverySearch()
        {
            try
            {
                var domain = BusinessLayerProvider.Domain;

                Log.Debug("[UnattachedIpDevicesGroupController]: Starting discovery for domain '{0}'; number of hosts - {1}.", domain.Name, domain.Hosts.Count());

                foreach ( var host in domain.Hosts )
                {
                    Log.Debug("[UnattachedIpDevicesGroupController]: Starting discovery for host '{0}'.", host.Name);

                    host.IpDevices.DiscoveryProvider.StartForceSearch();
                }
            }
            catch ( Exception ex )
            {
                Guard.RegisterException(ex, "[UnattachedIpDevicesGroupController]: Exception occurred while performing discovery search.");
            }
        }

        #endregion

        #region Methods: event subscription/unsubscription

        /// <summary>
        /// Both handlers marshal to the UI thread themselves, since the events may come from
        /// provider threads.
        /// </summary>
        private void subscribeToDiscoveryProviderEvents(IDiscoveryProvider<IIpDevice> discoveryProvider)
        {
            discoveryProvider.ForceSearchFinished += discoveryProvider_ForceSearchFinished;
            discoveryProvider.FactoryMethodsChanged += discoveryProvider_FactoryMethodsChanged;
        }

        private void unsubscribeFromDiscoveryProviderEvents(IDiscoveryProvider<IIpDevice> discoveryProvider)
        {
            discoveryProvider.ForceSearchFinished -= discoveryProvider_ForceSearchFinished;
            discoveryProvider.FactoryMethodsChanged -= discoveryProvider_FactoryMethodsChanged;
        }

        /// <summary>
        /// Any change to the IP device collection refreshes the group, for example when a device is
        /// attached or removed.
        /// </summary>
        private void suscribeToCollectionObserver()
        {
            var observer = BusinessLayerProvider.ComponentCollectionChangedObserver;
            observer.IpDeviceCollectionChanged += collectionChangedEvents_IpDeviceCollectionChanged;
          
        }

        private void unsibscribeFromCollectionObserver()
        {
            var observer = BusinessLayerProvider.ComponentCollectionChangedObserver;
            observer.IpDeviceCollectionChanged -= collectionChangedEvents_IpDeviceCollectionChanged;
            
        }

        /// <summary>
        /// Covers host nodes already under Root at Start; hosts added later arrive through
        /// root_ChildAdded.
        /// </summary>
        private void subscribeToAllHostObject()
        {
            var allHosts = Root.TryToGetItemCollectionBy(DisplayableObjectType.Host);
            foreach ( var host in allHosts )
            {
                hostAdded(host);
            }
        }

        private void unsubscribeFromAllHostObject()
        {
            var allHosts = Root.TryToGetItemCollectionBy(DisplayableObjectType.Host);
            foreach ( var host in allHosts )
            {
                hostRemoved(host);
            }
        }

        private void subscribeToRoot()
        {
            Root.ChildRemoved += root_ChildRemoved;
            Root.ChildAdded += root_ChildAdded;
        }

        private void unsubscribeFromRoot()
        {
            Root.ChildRemoved -= root_ChildRemoved;
            Root.ChildAdded -= root_ChildAdded;
        }

        #endregion

        #region Methods: event handlers (HostObject/UnattachedIpDevicesGroup/DiscoveryProvider/OVChipCollection)

        /// <summary>
        /// Whether a host allows IP device creation affects getAvailableHostsFor, so the entries'
        /// host lists are rebuilt.
        /// </summary>
        private void host_ChildCreationAvailabilityChanged(object sender, EventArgs e)
        {
            refillUnattachedIpDevices();
        }

        private void collectionChangedEvents_IpDeviceCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IIpDevice> e)
        {
            Log.Debug("[UnattachedIpDevicesGroupController]: Handling the IpDeviceCollectionChanged event for object '{0}'. Event data: {1}.", sender, e);
            refillUnattachedIpDevices();
        }

        private void discoveryProvider_ForceSearchFinished(object sender, EventArgs e)
        {
            // A true result means the call was re-queued on the UI thread, so this invocation must
            // stop here.
            if ( SyncInvoke.SyncMarshalToUIThreadIfRequired(discoveryProvider_ForceSearchFinished, sender, e) )
            {
                return;
            }

            Log.Debug("[UnattachedIpDevicesGroupController]: Handling the ForceSearchFinished event.");

            removeDiscoveryProgressObject();
            View.EnableControlsForDiscoverySearch();

            refillUnattachedIpDevices();
        }

        /// <summary>
        /// A changed method list can make existing entries stale, so all entries are dropped before
        /// the refill rebuilds them from the providers' current methods.
        /// </summary>
        private void discoveryProvider_FactoryMethodsChanged(object sender, EventArgs e)
        {
            if ( SyncInvoke.SyncMarshalToUIThreadIfRequired(discoveryProvider_FactoryMethodsChanged, sender, e) )
            {
                return;
            }

            Log.Debug("[UnattachedIpDevicesGroupController]: Handling the FactoryMethodsChanged event.");

            removeAllDiscoveredIpDevices();
            refillUnattachedIpDevices();

            View.EnableControlsForDiscoverySearch();
        }

        /// <summary>
        /// Host nodes are hooked before the refill. Storage archive nodes do not trigger a refill,
        /// but every other node type, hosts included, does.
        /// </summary>
        private void root_ChildAdded(object sender, DataEventArgs<IConfigurableObject> e)
        {
            if ( e.Data.DisplayableObject.Type == DisplayableObjectType.Host )
            {
                hostAdded(e.Data);
            }

            if ( e.Data.DisplayableObject.Type == DisplayableObjectType.StorageArchive )
            {
                return;
            }

            refillUnattachedIpDevices();
        }

        /// <summary>
        /// Mirrors root_ChildAdded: a removed host is unhooked first, and all but storage archive
        /// nodes trigger a refill.
        /// </summary>
        private void root_ChildRemoved(object sender, DataEventArgs<IConfigurableObject> e)
        {
            if ( e.Data.DisplayableObject.Type == DisplayableObjectType.Host )
            {
                hostRemoved(e.Data);
            }

            if ( e.Data.DisplayableObject.Type == DisplayableObjectType.StorageArchive )
            {
                return;
            }

            refillUnattachedIpDevices();
        }

        /// <summary>
        /// Because the flag is never cleared, only the first expansion starts a search; later
        /// searches come through ProcessDiscoverySearchStartRequestedEvent.
        /// </summary>
        private void viewUnattachedIpDevicesGroupNodeExpanding(object sender, EventArgs e)
        {
            if ( !_searchUnattachedIpDevicesBeenStarted )
            {
                ProcessDiscoverySearchStartRequestedEvent();
            }
        }

        #endregion
    }
}
