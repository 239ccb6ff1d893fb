/*
 * Tunes the dialog for a notifier selection: the properties grid and the test button are shown,
 * the test command follows the notifier's activation state, and removal is enabled. The command
 * set depends on the parent. Under a Host node the create commands are explicitly disabled;
 * elsewhere the all-disabled base set is adjusted. The test button caption and tooltip are set to
 * the notifier texts before availability is pushed.
 */
namespace DRAREREX.System.Configuration.Controllers.Devices.ViewTuner
{
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
    using DRAREREX.Framework.UI.LocalizableResources;

    class NotifierViewTuner : DefaultViewTuner
    {
        internal NotifierViewTuner(IConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedDisplayableObject)
            : base(rootConfigurableObject, view, selectedDisplayableObject)
        {
        }

        public override void ProcessDeviceSelection()
        {
            IConfigurableObject selectedObject = GetSelectedObject(SelectedDisplayableObject);
            // An object missing from the tree leaves the view untouched, including the test button
            // caption.
            if (selectedObject == null)
                return;

            CommandAvailabilityParameterObject commands;
            // Parent is read without a null check, so the selected object is expected to have a
            // parent node.
            if (selectedObject.Parent.Type == DisplayableObjectType.Host)
            {
                commands = getCommandIfHostParent(IsComponentActivate(selectedObject));
            }
            else
            {
                // Outside a host, only the test and remove commands are switched on over the
                // all-disabled set. Test is on only when the business object is an activated
                // component.
                commands = GetAllCommandsDisabledFlag();
                commands.IsTestComponentEnabled = IsComponentActivate(selectedObject);
                commands.IsDeviceRemoveEnabled = true;
            }

            // The captions are set on every selection, before availability is pushed.
            View.NotifierControl.SetCaptionAndTooltipForTestButton(
                StringResources.DeviceConfiguration_TestNotifierButton_Text,
                StringResources.DeviceConfiguration_TestNotifierButton_ToolTip);

            UpdateViewCommandAndControlsAvailability(commands, getControls());
        }

        private static CommandAvailabilityParameterObject getCommandIfHostParent(bool isNotifierActivate)
        {
            // IsStopTestComponentEnabled is not set here, so it keeps the parameter object's
            // default.
            return new CommandAvailabilityParameterObject {
                                                              IsIpDeviceCreateEnabled = false,
                                                              IsEmailNotifierCreateEnabled = false,
                                                              IsSmsNotifierCreateEnabled = false,
                                                              IsAudioNotifierCreateEnabled = false,
                                                              IsDeviceRemoveEnabled = true,
                                                              IsTestComponentEnabled = isNotifierActivate
                                                          };
        }

        private ControlsAvailabilityParameterObject getControls()
        {
            // Unlike the base settings, the test button is visible here; whether it can be pressed
            // depends on IsTestComponentEnabled.
            return new ControlsAvailabilityParameterObject {
                                                               PropertiesGridEnable = true,
                                                               PreviewGroupBoxVisible = false,
                                                               SoundActivityInformationVisible = false,
                                                               TestButtonVisible = true,
                                                               PropertiesGroupBoxVisible = true,
                                                               PropertiesGridSelectedObject = SelectedDisplayableObject.Descriptor,
                                                               SensorInformationGroupBoxVisible = false
                                                           };
        }
    }
}
