/*
 * Tunes the dialog for a speaker selection and shows test and stop-test buttons whose commands
 * both follow the speaker's activation state. The controls are built first because, for a speaker
 * outside a Host node, the code may switch on the preview section when a Recorder is an ancestor.
 * Under a Host node the create commands are disabled and removal is enabled; elsewhere the
 * all-disabled set is used. The captions for both buttons are set on each selection before
 * availability is pushed to the view.
 */
namespace DRAREREX.System.Configuration.Controllers.Devices.ViewTuner
{
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
    using DRAREREX.Framework.UI.LocalizableResources;

    class SpeakerViewTuner : DefaultViewTuner
    {
        internal SpeakerViewTuner(IConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedDisplayableObject)
            : base(rootConfigurableObject, view, selectedDisplayableObject)
        {
        }

        public override void ProcessDeviceSelection()
        {
            IConfigurableObject selectedObject = GetSelectedObject(SelectedDisplayableObject);
            // A speaker missing from the tree leaves the view and the captions unchanged.
            if (selectedObject == null)
                return;

            ControlsAvailabilityParameterObject controls = getControls();

            CommandAvailabilityParameterObject commands;
            // Parent must be non-null. A speaker directly under a Host never shows the preview
            // section.
            if (selectedObject.Parent.Type == DisplayableObjectType.Host)
            {
                commands = getCommandsIfHostParent();
            }
            else
            {
                commands = GetAllCommandsDisabledFlag();
                // A speaker whose ancestor chain includes a Recorder shows the preview; a speaker
                // with no Recorder ancestor keeps it hidden.
                controls.PreviewGroupBoxVisible = (selectedObject.GetParentOfType(DisplayableObjectType.Recorder) != null);
            }

            // This applies to both branches. An activated component enables test and stop-test
            // together, and anything else disables both, including a business object that is not
            // an IActivatedComponent.
            commands.IsTestComponentEnabled = IsComponentActivate(selectedObject);
            commands.IsStopTestComponentEnabled = commands.IsTestComponentEnabled;

            View.SpeakerControl.SetCaptionAndTooltipForTestButton(
                StringResources.DeviceConfiguration_TestRelayOrTelemetryButton_Text,
                StringResources.DeviceConfiguration_TestRelayOrTelemetryButton_ToolTip);

            View.SpeakerControl.SetCaptionAndTooltipForStopTestButton(
                StringResources.DeviceConfiguration_StopTestSpeakerButton_Text,
                StringResources.DeviceConfiguration_StopTestSpeakerButton_ToolTip);

            UpdateViewCommandAndControlsAvailability(commands, controls);
        }

        private static CommandAvailabilityParameterObject getCommandsIfHostParent()
        {
            return new CommandAvailabilityParameterObject {
                                                              IsIpDeviceCreateEnabled = false,
                                                              IsEmailNotifierCreateEnabled = false,
                                                              IsSmsNotifierCreateEnabled = false,
                                                              IsAudioNotifierCreateEnabled = false,
                                                              IsDeviceRemoveEnabled = true
                                                          };
        }

        private ControlsAvailabilityParameterObject getControls()
        {
            return new ControlsAvailabilityParameterObject {
                                                               PropertiesGridEnable = true,
                                                               PreviewGroupBoxVisible = false,
                                                               SoundActivityInformationVisible = false,
                                                               TestButtonVisible = true,
                                                               StopTestButtonVisible = true,
                                                               PropertiesGroupBoxVisible = true,
                                                               PropertiesGridSelectedObject = SelectedDisplayableObject.Descriptor,
                                                               SensorInformationGroupBoxVisible = false
                                                           };
        }
    }
}
