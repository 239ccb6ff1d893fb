/*
 * Configures the dialog for a selected unattached IP devices group node: every command is disabled
 * through GetAllCommandsDisabledFlag, and all group boxes are hidden.
 */
using System.Windows.Forms;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Attributes;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.BusinessLayer.Utility;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices.ViewTuner
{
    class UnattachedIpDevicesGroupViewTuner : DefaultViewTuner
    {
        internal UnattachedIpDevicesGroupViewTuner(
            IConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedDisplayableObject)
            : base(rootConfigurableObject, view, selectedDisplayableObject)
        {
        }

        public override void ProcessDeviceSelection()
        {
            UpdateViewCommandAndControlsAvailability(GetAllCommandsDisabledFlag(), getControls());
        }

        private static ControlsAvailabilityParameterObject getControls()
        {
            // Unlike the unattached host group, the property grid is left enabled here, although
            // its group box is hidden and no selected object is assigned.
            return new ControlsAvailabilityParameterObject()
            {
                PropertiesGridEnable = true,
                PropertiesGroupBoxVisible = false,
                SoundActivityInformationVisible = false,
                TestButtonVisible = false,
                PreviewGroupBoxVisible = false,
                SensorInformationGroupBoxVisible = false
            };
        }
    }
}
