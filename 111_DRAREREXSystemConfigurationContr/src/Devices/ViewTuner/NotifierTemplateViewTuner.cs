/*
 * Decides which dialog commands and panel controls are available when a notifier device is
 * selected in the device configuration dialog. ProcessDeviceSelection resolves the selected
 * configurable object, chooses a command set by the type of that object's parent, and hands it
 * with a fixed control layout to the base class's UpdateViewCommandAndControlsAvailability.
 */
using System.Diagnostics.CodeAnalysis;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;

namespace DRAREREX.System.Configuration.Controllers.Devices.ViewTuner
{
    /// <summary>
    /// Control availability tuner for basic notifiers.
    /// </summary>
    internal class NotifierTemplateViewTuner : DefaultViewTuner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotifierTemplateViewTuner"/> class.
        /// </summary>
        /// <param name="rootConfigurableObject">The root configurable object.</param> 
        /// <param name="view">The view.</param>
        /// <param name="selectedDisplayableObject">The selected displayable object.</param>
        internal NotifierTemplateViewTuner(
            IConfigurableObject rootConfigurableObject, 
            IDeviceConfigurationDialog view,
            IDisplayableObject selectedDisplayableObject)
            : base(rootConfigurableObject, view, selectedDisplayableObject)
        { 
        }

        /// <summary>
        /// Processes the device selection.
        /// </summary>
        public override void ProcessDeviceSelection()
        {
            IConfigurableObject selectedObject = GetSelectedObject(SelectedDisplayableObject);
            // With no configurable object behind the selection, the method returns and the view is
            // not updated.
            if (selectedObject == null)
            {
                return;
            }

            CommandAvailabilityParameterObject enabledCommands;
            // A notifier under a host gets a different command set from one placed elsewhere, but
            // both allow removing the device.
            if (selectedObject.Parent.Type == DisplayableObjectType.Host)
            {
                enabledCommands = getCommandsIfHostParent();
            }
            else
            {
                // Starts from the set GetAllCommandsDisabledFlag returns and turns on only device
                // removal.
                enabledCommands = GetAllCommandsDisabledFlag();
                enabledCommands.IsDeviceRemoveEnabled = true;
            }

            UpdateViewCommandAndControlsAvailability(enabledCommands, getControls());
        }

        /// <summary>
        /// Builds the host-parent command set: removal is the only flag set to true, so no creation
        /// or test command is offered.
        /// </summary>
        private static CommandAvailabilityParameterObject getCommandsIfHostParent()
        {
            return new CommandAvailabilityParameterObject
                       {
                           IsIpDeviceCreateEnabled = false,
                           IsEmailNotifierCreateEnabled = false,
                           IsSmsNotifierCreateEnabled = false,
                           IsAudioNotifierCreateEnabled = false,
                           IsDeviceRemoveEnabled = true,
                           IsTestComponentEnabled = false
                       };
        }
        
        /// <summary>
        /// Builds the control layout: the properties grid is shown, enabled and bound to the
        /// selected item's descriptor, while the preview, sound activity and sensor information
        /// areas and the test button stay hidden.
        /// </summary>
        private ControlsAvailabilityParameterObject getControls()
        { 
            return new ControlsAvailabilityParameterObject
                       {
                           PropertiesGridEnable = true,
            
                           PreviewGroupBoxVisible = false,
                           SoundActivityInformationVisible = false,
                           TestButtonVisible = false,
                           SensorInformationGroupBoxVisible = false,
                           PropertiesGroupBoxVisible = true,
            PropertiesGridSelectedObject = SelectedDisplayableObject.Descriptor
                       };
        }
    }
}
