/*
 * While started, passes host names requested by the device configuration dialog to the domain
 * manager's AddNodeAsync, and shows a localized message when that fails. Start subscribes to the
 * dialog's request event and Stop unsubscribes, so the handler runs only between the two calls.
 * Calling Start twice without a Stop in between would attach the handler twice.
 */
using System;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.System.Configuration.Contracts.Devices;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public class UnattachedHostGroupSelectedController : SelectedObjectController
    {
        private readonly IBusinessLayerProvider _businessLayerProvider;

        public UnattachedHostGroupSelectedController(
            IViewTuner viewTuner,
            IConfigurableObject rootConfigurableObject,
            IDeviceConfigurationDialog view,
            IDisplayableObject selectedObject,
            IBusinessLayerProvider businessLayerProvider)
            : base((IRootConfigurableObject)rootConfigurableObject, view, selectedObject)
        {
            _businessLayerProvider = businessLayerProvider.ArgumentNotNull("businessLayerProvider");
        }

        #region BaseController section

        public override void Start()
        {
            // The subscription comes after base.Start, and Stop removes it after base.Stop,
            // keeping the pair symmetric.
            base.Start();

            ((IDeviceConfigurationDialog)View).AddUndiscoveryHostToDomainRequest += view_AddUndiscoveryHostToDomainRequest;
        }

        public override void Stop()
        {
            base.Stop();

            ((IDeviceConfigurationDialog)View).AddUndiscoveryHostToDomainRequest -= view_AddUndiscoveryHostToDomainRequest;
        }

        #endregion

        /// <summary>
        /// Because this handler is async void, nothing awaits it; the catch turns a failed
        /// AddNodeAsync into a registered exception and a message box, instead of letting it be
        /// rethrown on the synchronization context.
        /// </summary>
        private async void view_AddUndiscoveryHostToDomainRequest(object sender, DataEventArgs<string> e)
        {
            try
            {
                Log.Debug("[UnattachedHostGroupSelectedController]: Trying to add undiscovery host manually. Proposed name of host is {0}", e.Data);
                // The first argument is the proposed name in upper case and the second is the name
                // as entered, so "cam-host" is passed as "CAM-HOST" and "cam-host".
                await _businessLayerProvider.RootCollection.MainRoot.DomainManager.AddNodeAsync(e.Data.ToUpper(), e.Data);
            }
            catch (Exception exception)
            {
                Guard.RegisterException(exception, String.Format("[UnattachedHostGroupSelectedController]: Can't add host {0} to domain", e.Data));
                LocalizedMessageBox.Show(StringResources.UnallocatedHostGroupController_CantAddHostToDomainFormat(e.Data));
            }
        }
    }
}
