/*
 * Tunes the dialog for a sensor selection. All commands stay disabled, the sensor information
 * section is shown, and the preview section depends on where the sensor sits in the tree.
 */
namespace DRAREREX.System.Configuration.Controllers.Devices.ViewTuner
{
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;

    class SensorViewTuner : DefaultViewTuner
    {
        internal SensorViewTuner(IConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedDisplayableObject)
            : base(rootConfigurableObject, view, selectedDisplayableObject)
        {
        }

        public override void ProcessDeviceSelection()
        {
            IConfigurableObject selectedObject = RootConfigurableObject.TryToGetItemBy(SelectedDisplayableObject.Guid);

            // If the sensor is not found by Guid, the view keeps its previous state.
            if (selectedObject == null)
                return;

            // Commands come from the all-disabled set, so no create, remove or test action is
            // offered for a sensor.
            UpdateViewCommandAndControlsAvailability(GetAllCommandsDisabledFlag(), getControls(selectedObject));
        }
        
        private ControlsAvailabilityParameterObject getControls(IConfigurableObject selectedObject)
        {
            // The preview is visible only when the sensor has a Recorder ancestor; the sound
            // activity section and the test button stay hidden.
            return new ControlsAvailabilityParameterObject {
                                                               PropertiesGridEnable = true,
                                                               PreviewGroupBoxVisible = ( selectedObject.GetParentOfType(DisplayableObjectType.Recorder) != null ),
                                                               SoundActivityInformationVisible = false,
                                                               TestButtonVisible = false,
                                                               PropertiesGroupBoxVisible = true,
                                                               PropertiesGridSelectedObject = SelectedDisplayableObject.Descriptor,
                                                               SensorInformationGroupBoxVisible = true
                                                           };
        }
    }
}
