/*
 * Keeps the unattached host group filled with the domain's free hosts while started. Start
 * subscribes to host collection changes from the business layer and to the domain's host status
 * collection, then builds the list once. Every later change rebuilds it in full and asks the view
 * to reinitialize. Stop removes both subscriptions.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using garvito.ngp.BusinessLayer;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Security;
using System.Collections.Specialized;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
    public class UnattachedHostGroupController : AbstractUnattachedGroupController<InactiveHostConfigurableObject>
    {
        public UnattachedHostGroupController(IBusinessLayerProvider provider, IDomain domain, IDeviceConfigurationDialog view,
            ISynchronizeInvoke syncInvoke, IConfigurableObject root)
            : base(provider, domain, view, syncInvoke, root)
        {
            // The group node is created once here, before any Start, because base Start clears it;
            // a placeholder object backs it, with a localized title and the UnattachedHostGroup
            // type.
            UnattachedGroup = new BaseConfigurableObject<object>(new object(), string.Empty, StringResources.DeviceConfiguration_UnattachedHostGroup_Title,
                DisplayableObjectType.UnattachedHostGroup);
        }

        public override void Start()
        {
            if (IsStarted) { return; }            

            // Base Start sets IsStarted and empties the group and list before the subscriptions
            // are made.
            base.Start();

            subscribeToDomain();
            refillUnattachedHosts();            

            IsStarted = true;
        }
        public override void Stop()
        {
            if (!IsStarted) { return; }

            base.Stop();

            unsubscribeFromDomain();            

            IsStarted = false;
        }

        void unsubscribeFromDomain()
        {
            // Newly created delegates still remove the earlier handlers, since delegates compare
            // equal by target and method.
            BusinessLayerProvider.ComponentCollectionChangedObserver.HostCollectionChanged -= new ComponentCollectionChangedEventHandler<IHost>(collectionChangedObserver_HostCollectionChanged);            
            Domain.HostStatuses.CollectionChanged -= new NotifyCollectionChangedEventHandler(hostStatuses_CollectionChanged);
        }
        void subscribeToDomain()
        {                        
            BusinessLayerProvider.ComponentCollectionChangedObserver.HostCollectionChanged += new ComponentCollectionChangedEventHandler<IHost>(collectionChangedObserver_HostCollectionChanged);            
            Domain.HostStatuses.CollectionChanged += hostStatuses_CollectionChanged;
        }

        void hostStatuses_CollectionChanged(object sender, EventArgs e)
        {
            // The rebuild is marshalled to the UI thread when required, using the
            // ISynchronizeInvoke found by the service locator rather than the SyncInvoke field.
            ServiceLocator.GetInstanceOrDefault<ISynchronizeInvoke>().AsyncMarshalToUIThreadIfRequired(refillUnattachedHosts);
        }

        void collectionChangedObserver_HostCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IHost> e)
        {
            // A removal is ignored when there is no sponsor host for the main domain or the
            // removed host is that sponsor; other actions always rebuild.
            if(e.Action == CollectionChangeAction.Remove)
            {
                var sponsorHostInDomain = BusinessLayerProvider.RootCollection.SponsorHostForMainDomain;
                if(sponsorHostInDomain == null || sponsorHostInDomain == e.Component) { return; }
            }

            refillUnattachedHosts();
        }

        void refillUnattachedHosts()
        {            
            // Without a sponsor host, or with the host connection broken, the current list is kept
            // as it is and no reinitialize request is raised.
            if (BusinessLayerProvider.RootCollection.SponsorHostForMainDomain == null || BusinessLayerProvider.IsConnectionToHostBroken) { return; }

            ClearDiscoveredDevices();
            Framework.BaseUtils.Logging.Log.Debug("[UnattachedHostGroupController]: Begin iterate through FreeHosts");
            foreach (var freeHost in Domain.GetFreeHosts())
            {
                Framework.BaseUtils.Logging.Log.Debug("[UnattachedHostGroupController]: Add free host {0}", freeHost);
                // Each free host becomes one inactive host node, added to both the tree group and
                // UnattachedDevices so the two stay in step.
                var inactiveHost = new InactiveHostConfigurableObject(freeHost, DisplayableObjectType.InactiveHost);
                UnattachedGroup.AddChild(inactiveHost);
                UnattachedDevices.Add(inactiveHost);
            }
            Framework.BaseUtils.Logging.Log.Debug("[UnattachedHostGroupController]: End iterate through FreeHosts");

            onViewReinitializeRequested();
        }
    }
}
