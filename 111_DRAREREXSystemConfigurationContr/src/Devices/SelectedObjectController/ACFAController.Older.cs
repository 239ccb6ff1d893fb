/*
 * Drives the device configuration dialog while an ACFA object is selected. It keeps the
 * grid-supported base behaviour and hides the stream settings checkbox once the base has started.
 * Remove and reset are enabled only when the selected object permits editing.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    /// <summary>
    /// Implements logic for selected device when device was created by ACFA.
    /// </summary>
    public class ACFAController : GridSupportedController
    {
        readonly ACFAConfigurableObject _configurableObject;

        public ACFAController(IRootConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedObject, IGridControl control)
			: base(rootConfigurableObject, view, selectedObject, control)
		{
            // The cast assumes the base resolved the selected object to an ACFAConfigurableObject;
            // any other type makes construction throw InvalidCastException.
            _configurableObject = (ACFAConfigurableObject)SelectedConfigurableObject;
		}

        public override void Start()
        {
            base.Start();
            SetStreamSettingsCheckBoxVisible(false);
        }

        protected override void ProcessDeviceSelection()
        {
            // Both commands follow this one flag; every other availability flag keeps its default.
            var isCommandEnabled = _configurableObject.IsEditAllowed;

            CommandAvailabilityParameterObject commands = new CommandAvailabilityParameterObject
			    {
			        IsDeviceRemoveEnabled = isCommandEnabled,
                    IsDeviceResetEnabled = isCommandEnabled
			    };


            View.UpdateCommandAvailability(commands);
        }
    }
}
