/*
 * Sets the configuration dialog for a selected sensors group. When a device is selected, every
 * command is disabled and only the properties grid, properties group box and preview group box are
 * shown. The grid is bound to the selected object's descriptor, while sound activity, the test
 * button and sensor information stay hidden.
 */
namespace DRAREREX.System.Configuration.Controllers.Devices.ViewTuner
{
    using Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;

    internal class SensorsGroupViewTuner : DefaultViewTuner
    {
        internal SensorsGroupViewTuner(IConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedDisplayableObject)
            : base(rootConfigurableObject, view, selectedDisplayableObject)
        {
        }

        public override void ProcessDeviceSelection()
        {
            // Commands and controls are updated in one call, with all commands off and the control
            // set built below.
            UpdateViewCommandAndControlsAvailability(GetAllCommandsDisabledFlag(), getControls());
        }

        private ControlsAvailabilityParameterObject getControls()
        {
            return new ControlsAvailabilityParameterObject
                {
                    PropertiesGridEnable = true,
                    PreviewGroupBoxVisible = true,
                    SoundActivityInformationVisible = false,
                    TestButtonVisible = false,
                    PropertiesGroupBoxVisible = true,
                    PropertiesGridSelectedObject = SelectedDisplayableObject.Descriptor,
                    SensorInformationGroupBoxVisible = false
                };
        }
    }
}
