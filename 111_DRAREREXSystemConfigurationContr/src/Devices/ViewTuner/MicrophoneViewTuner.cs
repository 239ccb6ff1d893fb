/*
 * Tunes the dialog for a microphone selection. It shows the sound activity section, keeps all
 * commands disabled, and clears the microphone's sound indicator after the view is updated.
 */
namespace DRAREREX.System.Configuration.Controllers.Devices.ViewTuner
{
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;

    class MicrophoneViewTuner : DefaultViewTuner
    {
        internal MicrophoneViewTuner(IConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedDisplayableObject)
            : base(rootConfigurableObject, view, selectedDisplayableObject)
        {
        }

        public override void ProcessDeviceSelection()
        {
            IConfigurableObject selectedObject = RootConfigurableObject.TryToGetItemBy(SelectedDisplayableObject.Guid);

            // If the object is not in the tree, the view is left as it was and the indicator is
            // not reset.
            if (selectedObject == null)
                return;

            UpdateViewCommandAndControlsAvailability(GetAllCommandsDisabledFlag(), getControls(selectedObject));
            // Runs after the availability update, so the indicator is cleared once the new
            // settings are applied.
            View.MicrophoneControl.ResetSoundIndicator();
        }
        
        private ControlsAvailabilityParameterObject getControls(IConfigurableObject selectedObject)
        {
            // The preview appears only for a microphone with a Recorder ancestor, and any other
            // microphone shows no preview. The sensor section is not set here and keeps the
            // parameter object's default.
            return new ControlsAvailabilityParameterObject {
                                                               PropertiesGridEnable = true,
                                                               PreviewGroupBoxVisible = ( selectedObject.GetParentOfType(DisplayableObjectType.Recorder) != null ),
                                                               SoundActivityInformationVisible = true,
                                                               TestButtonVisible = false,
                                                               PropertiesGroupBoxVisible = true,
                                                               PropertiesGridSelectedObject = SelectedDisplayableObject.Descriptor
                                                           };
        }
    }
}
