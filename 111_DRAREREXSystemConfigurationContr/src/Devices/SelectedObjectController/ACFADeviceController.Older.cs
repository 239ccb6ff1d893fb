/*
 * Drives the device configuration dialog for a device selected under ACFA. It keeps the
 * grid-supported base behaviour and hides the stream settings checkbox after the base starts.
 * Removing and resetting the device are always disabled.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public class ACFADeviceController : GridSupportedController
    {
        public ACFADeviceController(IRootConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedObject, IGridControl control) : base(rootConfigurableObject, view, selectedObject, control)
        {
        }

        public override void Start()
        {
            base.Start();
            SetStreamSettingsCheckBoxVisible(false);
        }

        protected override void ProcessDeviceSelection()
        {
            // Unlike ACFAController, no edit permission is consulted here. Both commands are fixed
            // to false, and the other flags keep their defaults.
            CommandAvailabilityParameterObject commands = new CommandAvailabilityParameterObject
                                                              {
                                                                  IsDeviceRemoveEnabled = false,
                                                                  IsDeviceResetEnabled = false
                                                              };


            View.UpdateCommandAvailability(commands);
        }
    }
}
