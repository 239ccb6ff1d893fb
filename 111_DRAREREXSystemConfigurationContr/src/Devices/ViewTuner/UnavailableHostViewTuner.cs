/*
 * Sets up the device dialog for a host that cannot be reached. It shows an informational notice in
 * black on the host control and blocks creating and removing devices. Removing the host from the
 * domain stays allowed. The host's descriptor is shown in a disabled property grid.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;
namespace DRAREREX.System.Configuration.Controllers.Devices.ViewTuner
{
	internal class UnavailableHostViewTuner : DefaultViewTuner
	{
		internal UnavailableHostViewTuner(IConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedDisplayableObject)
			: base(rootConfigurableObject, view, selectedDisplayableObject)
		{
			// Reassigns the selection after the base constructor, rejecting null with an
			// exception.
			SelectedDisplayableObject = Guard.ArgumentNotNull(selectedDisplayableObject, "selectedDisplayableObject");
		}

		public override void ProcessDeviceSelection()
		{
			// The notice is set before each selection is processed, with no check on the selected
			// object.
			View.HostControl.SetNotification(StringResources.Global_InformationCaption, StringResources.UnavailableHostViewTuner_InformationMessage, Color.Black);
			UpdateViewCommandAndControlsAvailability(getCommands(), getControls());
		}

		private static CommandAvailabilityParameterObject getCommands()
		{
			// Unlike the domain-candidate tuner, the host can be deleted from the domain here, and
			// the cancel-adding flag is left at its default.
			return new CommandAvailabilityParameterObject
			{
				IsIpDeviceCreateEnabled = false,
				IsEmailNotifierCreateEnabled = false,
				IsSmsNotifierCreateEnabled = false,
				IsAudioNotifierCreateEnabled = false,
				IsDeviceRemoveEnabled = false,
				IsHostDeletableFromDomain = true
			};
		}

		private ControlsAvailabilityParameterObject getControls()
		{
			// The descriptor stays visible for reading, but the grid cannot be edited.
			return new ControlsAvailabilityParameterObject
			{
				PropertiesGridEnable = false,
				PreviewGroupBoxVisible = false,
				PropertiesGridSelectedObject = SelectedDisplayableObject.Descriptor,
				SoundActivityInformationVisible = false,
				TestButtonVisible = false,
				PropertiesGroupBoxVisible = true,
				NotificationGroupBoxVisible = false
			};
		}
	}
}
