/*
 * Sets up the configuration dialog for a selected IP device template node. Creation commands are
 * off and only removal is on. The properties grid and auto-detect buttons are shown, while
 * preview, sound activity and test controls are hidden.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;

namespace DRAREREX.System.Configuration.Controllers.Devices.ViewTuner
{
	internal class IpDeviceTemplateViewTuner : DefaultViewTuner
	{
		internal IpDeviceTemplateViewTuner(IConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view,
			IDisplayableObject selectedDisplayableObject)
			: base(rootConfigurableObject, view, selectedDisplayableObject)
		{
		}

		public override void ProcessDeviceSelection()
		{
			// If the selected Guid no longer resolves in the tree, the view is left unchanged.
			IConfigurableObject configurableObject = RootConfigurableObject.TryToGetItemBy(SelectedDisplayableObject.Guid);
			if (configurableObject == null)
				return;

			UpdateViewCommandAndControlsAvailability(getCommands(), getControls(View.DiscoveredIpDevisesManager.IsSearchStarted));
		}

		private static CommandAvailabilityParameterObject getCommands()
		{
			return new CommandAvailabilityParameterObject
			{
				IsIpDeviceCreateEnabled = false,
				IsEmailNotifierCreateEnabled = false,
				IsSmsNotifierCreateEnabled = false,
				IsAudioNotifierCreateEnabled = false,
				IsDeviceRemoveEnabled = true
			};
		}

		/// <summary>
		/// The properties grid is read-only while the discovered device search is running and
		/// editable otherwise; it shows the selected object's descriptor.
		/// </summary>
		private ControlsAvailabilityParameterObject getControls(bool isAutoDetectStarted)
		{
			return new ControlsAvailabilityParameterObject
			{
				PropertiesGridEnable = !isAutoDetectStarted,
				PreviewGroupBoxVisible = false,
				SoundActivityInformationVisible = false,
				TestButtonVisible = false,
				PropertiesGroupBoxVisible = true,
				PropertiesGridSelectedObject = SelectedDisplayableObject.Descriptor,
				AutoDetectButtonsVisible = true
			};
		}
	}
}
