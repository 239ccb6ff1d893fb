/*
 * Sets the configuration dialog's grid and group commands for the selected object: read-only mode
 * disables every command, otherwise the root group hides the grid and loses copy and cut, while
 * add and paste stay enabled.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;

// ReSharper disable once CheckNamespace
namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
	public class GroupController : GridSupportedController
	{
		private readonly bool _readOnly;

		public GroupController(IRootConfigurableObject rootConfigurableObject,
			IDeviceConfigurationDialog view, 
			IDisplayableObject selectedObject, 
			bool readOnly = true) 
			: base(rootConfigurableObject, view, selectedObject, view.GridControl)
		{
			_readOnly = readOnly;
		}

		protected override void ProcessDeviceSelection()
		{
			// Returning early here leaves grid visibility as it was, since SetGridVisible runs
			// only in editable mode.
			if (_readOnly)
			{
				View.UpdateCommandAvailability(CommandAvailabilityParameterObject.AllDisabled);
				return;
			}

			// Evaluates to false for null or non-group objects, so those are treated as non-root.
			bool isRoot = SelectedConfigurableObject is GroupConfigurableObject { BusinessObject.IsRoot: true };
			SetGridVisible(!isRoot);

			CommandAvailabilityParameterObject commandsAvailability = new()
			{
				IsAddGroupButtonEnabled = true,
				IsCopyGroupButtonEnabled = !isRoot,
				IsCutGroupButtonEnabled = !isRoot,
				IsPastGroupButtonEnabled = true
			};
			View.UpdateCommandAvailability(commandsAvailability);
		}
	}

}
