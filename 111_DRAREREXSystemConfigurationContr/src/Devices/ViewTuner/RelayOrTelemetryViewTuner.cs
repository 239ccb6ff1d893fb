/*
 * Sets up the device dialog for a selected relay or telemetry object. It relabels the test button,
 * starts from all commands disabled and enables the test command only when the component is
 * active. It then shows an editable property grid with the selection's descriptor.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
namespace DRAREREX.System.Configuration.Controllers.Devices.ViewTuner
{
	internal class RelayOrTelemetryViewTuner : DefaultViewTuner
	{
		internal RelayOrTelemetryViewTuner(IConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedDisplayableObject) : base(rootConfigurableObject, view, selectedDisplayableObject)
		{
		}

		public override void ProcessDeviceSelection()
		{
			var notifierObject = GetSelectedObject(SelectedDisplayableObject);
			// Leaves the view unchanged when the selected object cannot be resolved.
			if (notifierObject == null)
			{
				return;
			}
			View.TestButtonControl.SetCaptionAndTooltipForTestButton(StringResources.DeviceConfiguration_TestRelayOrTelemetryButton_Text, StringResources.DeviceConfiguration_TestRelayOrTelemetryButton_ToolTip);
			// Testing is the only command that can be enabled here.
			var commands = GetAllCommandsDisabledFlag();
			commands.IsTestComponentEnabled = IsComponentActivate(notifierObject);
			UpdateViewCommandAndControlsAvailability(commands, getControls(notifierObject));
		}

		private ControlsAvailabilityParameterObject getControls(IConfigurableObject selectedObject)
		{
			return new ControlsAvailabilityParameterObject
			{
				PropertiesGridEnable = true,
				PreviewGroupBoxVisible = selectedObject.GetParentOfType(DisplayableObjectType.Host) != null,
				SoundActivityInformationVisible = false,
				TestButtonVisible = true,
				PropertiesGroupBoxVisible = true,
				PropertiesGridSelectedObject = SelectedDisplayableObject.Descriptor,
				SensorInformationGroupBoxVisible = false
			};
		}
	}
}
