using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
    /// <summary>
    /// What the older group controllers (UnattachedIpDevicesGroupController) take of their base: a group over the whole
    /// tree with no domain of its own, the tree's root, the view hooks and the discovery request.
    /// </summary>
    public partial class AbstractUnattachedGroupController<T>
    {
        protected AbstractUnattachedGroupController(IBusinessLayerProvider provider, IDeviceConfigurationDialog view,
            ISynchronizeInvoke syncInvoke, IConfigurableObject root)
        {
            BusinessLayerProvider = Guard.ArgumentNotNull(provider, "provider");
            View = Guard.ArgumentNotNull(view, "view");
            SyncInvoke = Guard.ArgumentNotNull(syncInvoke, "syncInvoke");
            _root = Guard.ArgumentNotNull(root, "root");

            UnattachedDevices = new global::System.Collections.Generic.List<T>();
        }

        protected IConfigurableObject Root
        {
            get { return _root; }
        }

        protected virtual void SubscribeToView()
        {
        }

        protected virtual void UnsubscribeFromView()
        {
        }

        protected virtual void ProcessDiscoverySearchStartRequestedEvent()
        {
        }
    }
}
