/*
 * Sets up the device dialog when a discovered IP device is selected. The property grid is shown
 * and enabled with the selected object's descriptor, while preview, sound activity and test
 * controls are hidden. Device removal is the only command enabled, and only when the item found
 * for the selection has a selected host. ProcessDeviceSelection builds both parameter objects and
 * passes them to the base class update.
 */
using System;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects;

namespace DRAREREX.System.Configuration.Controllers.Devices.ViewTuner
{
	internal class DiscoveredIpDeviceViewTuner : DefaultViewTuner
	{
		internal DiscoveredIpDeviceViewTuner(IConfigurableObject rootConfigurableObject,
											 IDeviceConfigurationDialog view,
											 IDisplayableObject selectedDisplayableObject)
			: base(rootConfigurableObject, view, selectedDisplayableObject)
		{}

		public override void ProcessDeviceSelection()
		{
			UpdateViewCommandAndControlsAvailability(getCommand(), getControls());
		}

		private CommandAvailabilityParameterObject getCommand()
		{
			DiscoveredIpDeviceConfigurableObject deviceObject = getDiscoveredObject();

			// A missing item or one with no selected host gives
			// CommandAvailabilityParameterObject.AllDisabled.
			return deviceObject != null && deviceObject.SelectedHost != null
					   ? new CommandAvailabilityParameterObject { IsDeviceRemoveEnabled = true }
					   : CommandAvailabilityParameterObject.AllDisabled;
		}

		private DiscoveredIpDeviceConfigurableObject getDiscoveredObject()
		{
			// The direct cast throws InvalidCastException if the item with this Guid is another
			// configurable type; a null result passes through to the check in getCommand.
			return (DiscoveredIpDeviceConfigurableObject)RootConfigurableObject.TryToGetItemBy(SelectedDisplayableObject.Guid);
		}

		private ControlsAvailabilityParameterObject getControls()
		{
			return new ControlsAvailabilityParameterObject
			       	{
			       		PropertiesGridEnable = true,
			       		PreviewGroupBoxVisible = false,
			       		SoundActivityInformationVisible = false,
			       		TestButtonVisible = false,
			       		PropertiesGroupBoxVisible = true,
			       		PropertiesGridSelectedObject = SelectedDisplayableObject.Descriptor 
			       	};
		}
	}
}
