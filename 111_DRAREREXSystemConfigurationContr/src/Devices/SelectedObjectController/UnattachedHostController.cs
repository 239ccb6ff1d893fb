/*
 * Handles a host that is not yet attached to a domain and lets the user add it from the device
 * dialog. Start hooks the view's add request and IP address change events, and Stop unhooks them.
 * An add request looks up the selected configurable object. An unattached host is added with its
 * own stored address and name, and anything else is added with the address and port typed in the
 * control, under the parent domain. Both paths disable the add button while they run, recompute it
 * in finally, and report failures in a message box instead of rethrowing.
 */
namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    using DRAREREX.BusinessLayer.Utility;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.Utility;
    using global::System.Threading.Tasks;
	using DRAREREX.BusinessLayer.Contracts;
	using DRAREREX.BusinessLayer.Contracts.Configurator;
	using Norvivio.Bl.Config;
	using DRAREREX.Framework.Utility.DependencyInjector;
	using BusinessLayer.Contracts.Configuration;
	using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;

    public class UnattachedHostController : SelectedObjectController
    {
        public UnattachedHostController(IRootConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedObject):
            base(rootConfigurableObject, view, selectedObject)
        {
        }

        /// <summary>
        /// Narrows the base view so the dialog-specific members are reachable.
        /// </summary>
        protected new IDeviceConfigurationDialog View => (IDeviceConfigurationDialog)base.View;

        public override void Start()
        {
            base.Start();
            View.AddHostToDomainRequest += view_AddHostToDomainRequest;
            View.UnattachedHostControl.IpAddressChanged += view_IpAddressChanged;
        }

        public override void Stop()
        {
            base.Stop();
            View.AddHostToDomainRequest -= view_AddHostToDomainRequest;
            View.UnattachedHostControl.IpAddressChanged -= view_IpAddressChanged;
        }

        private void view_IpAddressChanged(object sender, global::System.EventArgs e)
        {
            updateViewState();
        }

        private void updateViewState()
        {
            View.UnattachedHostControl.IsAddHostToDomainButtonEnabled = isHostToDomainButtonEnabled();
        }

        /// <summary>
        /// The button is enabled only when the user has the add-host feature for the main domain
        /// and an address has been entered; an empty string counts as missing.
        /// </summary>
        private bool isHostToDomainButtonEnabled()
        {
            return SecurityPermissionChecker.CheckFeatureAccessForMainDomain(Norvivio.Bl.Security.EFeatureAccess.AddHostToDomain)
                && !string.IsNullOrEmpty(View.UnattachedHostControl.IpAddress);
        }

        /// <summary>
        /// Both called methods wrap the add call in try/catch, so its failures are shown to the
        /// user rather than escaping this async void handler.
        /// </summary>
        private async void view_AddHostToDomainRequest(object sender, DataEventArgs<object> e)
        {
            var configurableObject = RootConfigurableObject.GetItemByGuid(SelectedObject.Guid);
            // An object no longer found in the tree is ignored without feedback.
            if (configurableObject == null)
            {
                return;
            }

            if (configurableObject is HomelessNodeConfigurableObject unattachedHost && unattachedHost.Type == DisplayableObjectType.UnattachedHost)
            {
                await addFreeNodeToDomain(unattachedHost).ConfigureAwait(false);
            }
            else
            {
                await addNodeToDomainByIpAddress().ConfigureAwait(false);
            }
        }

        private async Task addFreeNodeToDomain(HomelessNodeConfigurableObject unattachedHost)
        {
            // Disabled first to block a second request while this one runs; the finally block
            // restores it from the current permissions and address.
            View.UnattachedHostControl.IsAddHostToDomainButtonEnabled = false;
            Log.Debug($"Trying to add host to domain. The name of the host is {unattachedHost.FullDisplayName}");
            try
            {
                var ipAddress = unattachedHost.BusinessObject.ValueString;
                // No port is passed, so on the domain manager path the stored address is used as
                // is, with the host name as the node name.
                await addNodeToDomain(unattachedHost.GetParentOfType(DisplayableObjectType.Domain).BusinessObject as IUnitTypeDescriptor, ipAddress, unattachedHost.BusinessObject.Name);
            }
            catch (global::System.Exception e)
            {
                Log.Error(e, $"Can't add host {unattachedHost.FullDisplayName} to domain");
                ExtendedMessageBox.ShowError(View.Control.FindForm(), DRAREREX.Framework.UI.LocalizableResources.StringResources.UnallocatedHostController_CantAddHostToDomainFormat(unattachedHost.FullDisplayName));
            }
            finally
            {
                updateViewState();
            }
        }

        private async Task addNodeToDomainByIpAddress()
        {
            View.UnattachedHostControl.IsAddHostToDomainButtonEnabled = false;
            Log.Debug($"Trying to add host to domain. The name of the host is {View.UnattachedHostControl.IpAddress}");
            try
            {
                // When the selected object has no domain parent with a unit descriptor nothing is
                // added, and finally still recomputes the button.
                var domainUnit = SelectedObject.As<IConfigurableObject>().GetParentOfType(DisplayableObjectType.Domain).BusinessObject as IUnitTypeDescriptor;
                if (domainUnit != null)
                {
                    await addNodeToDomain(domainUnit, View.UnattachedHostControl.IpAddress, port: View.UnattachedHostControl.Port);
                }
            }
            catch (global::System.Exception e)
            {
                Log.Error(e, $"Can't add host {View.UnattachedHostControl.IpAddress} to domain");
                ExtendedMessageBox.ShowError(View.Control, DRAREREX.Framework.UI.LocalizableResources.StringResources.UnallocatedHostController_CantAddHostToDomainFormat(View.UnattachedHostControl.IpAddress));
            }
            finally
            {
                updateViewState();
            }
        }

        /// <summary>
        /// Picks one of two business-layer calls by the version check on the domain's root: one
        /// adds a node unit built from properties, the other asks the domain manager to add a node
        /// by name and address.
        /// </summary>
        private static global::System.Threading.Tasks.Task addNodeToDomain(
            IUnitTypeDescriptor domainUnit,
            string address,
            string nodeName = null, 
            int? port = null)
        {
            var rootContainer = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(domainUnit.Domain);

            if (NgpVersion.Is460Branch(rootContainer))
            {
                var node = new Unit
                {
                    Type = UnitType.Node,
                    Properties =
                    {
                        new Norvivio.Bl.Config.Property
                        {
                            Id = PropertyName.IpAddress,
                            Value = address
                        }
                    }
                };

                // The port property is added only when a port is given, so otherwise the node
                // carries just the IP address.
                if (port.HasValue)
                {
                    node.Properties.Add(new Norvivio.Bl.Config.Property { Id = PropertyName.Port, ValueInt32 = port.Value });
                }

                return rootContainer.ConfigurationService.AddUnitAsync(node, domainUnit);
            }
            else
            {
                // With a port the address becomes one string, for example host1 and port 8000 give
                // iiop:1.2@host1:8000; without a port it goes through unchanged, and nodeName may
                // be null.
                string addressForAdd = port != null ? $"iiop:1.2@{address}:{port}" : address;
                return rootContainer.DomainManager.AddNodeAsync(nodeName, addressForAdd);
            }
        }
    }
}
