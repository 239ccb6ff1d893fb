/*
 * Tunes the dialog for an IP server selection. Every create command is turned off and removal is
 * allowed, while the properties grid shows the selected descriptor with the preview, sound
 * activity, sensor and test sections hidden. Unlike the microphone, notifier, sensor and speaker
 * tuners, it does not look the object up in the tree, so it updates the view even for an object
 * the root cannot find.
 */
namespace DRAREREX.System.Configuration.Controllers.Devices.ViewTuner
{
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;

    class IpServerViewTuner : DefaultViewTuner
    {
        internal IpServerViewTuner(IConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedDisplayableObject)
            : base(rootConfigurableObject, view, selectedDisplayableObject)
        {
        }

        public override void ProcessDeviceSelection()
        {
            // Calls this class's own private getControls rather than the base helper of the same
            // name, so the IP server control settings are used.
            UpdateViewCommandAndControlsAvailability(getCommands(), getControls());
        }


        private static CommandAvailabilityParameterObject getCommands()
        {
            // The test and stop-test commands are not set, so they keep the parameter object's
            // defaults; removal is the only command switched on explicitly.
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
                                                               TestButtonVisible = false,
                                                               PropertiesGroupBoxVisible = true,
                                                               PropertiesGridSelectedObject =
                                                                   SelectedDisplayableObject.Descriptor,
                                                               SensorInformationGroupBoxVisible = false
                                                           };
        }
    }
}
