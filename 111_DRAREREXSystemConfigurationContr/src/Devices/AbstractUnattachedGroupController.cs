/*
 * Base controller that keeps a group of discovered but unattached devices for one domain, holding
 * both the group node and a parallel list of its device objects. The constructor only validates
 * and stores its dependencies, so a derived class must assign UnattachedGroup before Start,
 * because Start clears it. Start and Stop toggle IsStarted and return early when already in the
 * requested state. Derived classes refill the group and raise ViewReinitializeRequested so the
 * view rebuilds.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using garvito.ngp.BusinessLayer;
using System.ComponentModel;
using garvito.ngp.BusinessLayer.Global;
using DRAREREX.BusinessLayer.Security;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
    public partial class AbstractUnattachedGroupController<T>
    {
        protected readonly IBusinessLayerProvider BusinessLayerProvider;
        protected readonly IDeviceConfigurationDialog View;
        protected readonly ISynchronizeInvoke SyncInvoke;

        protected readonly IList<T> UnattachedDevices;

        IConfigurableObject _root;
        IConfigurableObject _domainConfigurableObject;
        /// <summary>
        /// Resolved from the root tree on first read by looking up Domain, then cached; Guard fails
        /// when the domain has no node in the tree.
        /// </summary>
        protected IConfigurableObject DomainConfigurableObject
        {
            get
            {
                if (_domainConfigurableObject == null)
                {
                    _domainConfigurableObject = _root.TryToGetItemBy(Domain);
                    Guard.ArgumentNotNull(_domainConfigurableObject, "DomainConfigurableObject");
                }
                return _domainConfigurableObject;
            }
        }

        public AbstractUnattachedGroupController(IBusinessLayerProvider provider, IDomain domain, IDeviceConfigurationDialog view,
            ISynchronizeInvoke syncInvoke, IConfigurableObject root)
        {
            BusinessLayerProvider = Guard.ArgumentNotNull(provider, "provider");
            Domain = Guard.ArgumentNotNull(domain, "domain");
            View = Guard.ArgumentNotNull(view, "view");
            SyncInvoke = Guard.ArgumentNotNull(syncInvoke, "syncInvoke");
            _root = Guard.ArgumentNotNull(root, "root");

            UnattachedDevices = new List<T>();
        }

        public IDomain Domain
        {
            get;
            private set;
        }
        public IConfigurableObject UnattachedGroup { get; protected set; }
        public bool IsStarted { get; protected set; }
        public event EventHandler ViewReinitializeRequested;

        public virtual void Start()
        {
            if (IsStarted) { return; }

            IsStarted = true;
            ClearDiscoveredDevices();
        }
        public virtual void Stop()
        {
            if (!IsStarted) { return; }

            IsStarted = false;
        }

        /// <summary>
        /// The delegate is copied into a local so that a handler removed on another thread between
        /// the null check and the call cannot cause a null dereference.
        /// </summary>
        protected void onViewReinitializeRequested()
        {
            var handler = ViewReinitializeRequested;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// The tree group and UnattachedDevices are emptied together, keeping them in step, since
        /// refill code adds each device to both.
        /// </summary>
        protected void ClearDiscoveredDevices()
        {
            UnattachedGroup.RemoveAllChildren();
            UnattachedDevices.Clear();
        }
    }
}
