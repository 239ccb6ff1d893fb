/*
 * Configures the dialog for a selected unattached-hosts group node, where adding an undiscovered
 * host to the domain is the only command turned on and every panel is hidden.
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
    class UnattachedHostGroupViewTuner : DefaultViewTuner
    {
        internal UnattachedHostGroupViewTuner(
            IConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedDisplayableObject)
            : base(rootConfigurableObject, view, selectedDisplayableObject)
        {
        }

        public override void ProcessDeviceSelection()
        {
            // Only this flag is set. All other command flags keep the
            // CommandAvailabilityParameterObject defaults, rather than coming from
            // GetAllCommandsDisabledFlag as in the other tuners.
            var availabilityFlags = new CommandAvailabilityParameterObject()
            {
                IsAddUndiscoveredHostToDomainEnabled = true
            };

            UpdateViewCommandAndControlsAvailability(availabilityFlags, getControls());
        }

        private static ControlsAvailabilityParameterObject getControls()
        {
            // No PropertiesGridSelectedObject is assigned, and the grid is disabled while the
            // properties, preview, sound, test and sensor parts are all hidden.
            return new ControlsAvailabilityParameterObject()
            {
                PropertiesGridEnable = false,
                PropertiesGroupBoxVisible = false,
                SoundActivityInformationVisible = false,
                TestButtonVisible = false,
                PreviewGroupBoxVisible = false,
                SensorInformationGroupBoxVisible = false
            };
        }
    }
}
