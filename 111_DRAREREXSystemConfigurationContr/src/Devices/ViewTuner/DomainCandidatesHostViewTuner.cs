/*
 * Sets up the device dialog for a host that is a candidate for the domain. It works only when the
 * selected object resolves to a host configurable object. Creating and removing devices is
 * blocked, and only cancelling the host's addition to the domain is allowed. The host's descriptor
 * appears in a disabled property grid, and other panels are hidden.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;
namespace DRAREREX.System.Configuration.Controllers.Devices.ViewTuner
{
	internal class DomainCandidatesHostViewTuner : DefaultViewTuner
	{
		internal DomainCandidatesHostViewTuner(IConfigurableObject rootConfigurableObject, 
			IDeviceConfigurationDialog view, 
			IDisplayableObject selectedDisplayableObject)
			: base(rootConfigurableObject, view, selectedDisplayableObject)
		{
			// Reassigns the selection after the base constructor, rejecting null with an
			// exception.
			SelectedDisplayableObject = Guard.ArgumentNotNull(selectedDisplayableObject, "selectedDisplayableObject");
		}

		public override void ProcessDeviceSelection()
		{
			var hostObject = GetSelectedObject(SelectedDisplayableObject) as IBaseHostConfigurableObject;
			// Leaves the view unchanged when the selection is not a host.
			if (hostObject == null)
			{
				return;
			}
			UpdateViewCommandAndControlsAvailability(getCommands(), getControls());
		}

		private static CommandAvailabilityParameterObject getCommands()
		{
			// Every command is disabled except cancelling the pending addition to the domain.
			return new CommandAvailabilityParameterObject
			{
				IsIpDeviceCreateEnabled = false,
				IsEmailNotifierCreateEnabled = false,
				IsSmsNotifierCreateEnabled = false,
				IsAudioNotifierCreateEnabled = false,
				IsDeviceRemoveEnabled = false,
				IsHostDeletableFromDomain = false,
				IsCancelAddingHostToDomainEnabled = true
			};
		}

		private ControlsAvailabilityParameterObject getControls()
		{
			// The grid shows the host's descriptor read-only.
			return new ControlsAvailabilityParameterObject
			{
				PropertiesGridEnable = false,
				PropertiesGridSelectedObject = SelectedDisplayableObject.Descriptor,
				PreviewGroupBoxVisible = false,
				SoundActivityInformationVisible = false,
				TestButtonVisible = false,
				PropertiesGroupBoxVisible = true,
				NotificationGroupBoxVisible = false
			};
		}
	}
}
