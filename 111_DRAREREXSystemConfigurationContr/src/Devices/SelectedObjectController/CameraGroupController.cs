/*
 * Sets which commands the device dialog offers when a camera group is selected, passing the
 * dialog's own grid control to the base. Adding a group is always enabled and reset never is.
 * Removing, copying and cutting are disabled only for the root group.
 */
namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
	using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
	using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
    using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;

	public class CameraGroupController : GridSupportedController
    {
        public CameraGroupController(IRootConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedObject)
            : base(rootConfigurableObject, view, selectedObject, view.GridControl)
		{
		}

        protected override void ProcessDeviceSelection()
        {
			bool isRoot = isRootGroup(this.SelectedConfigurableObject);

			CommandAvailabilityParameterObject commands = new CommandAvailabilityParameterObject
			{
			    IsDeviceRemoveEnabled = !isRoot,
			    IsDeviceResetEnabled = false,
			    IsAddGroupButtonEnabled = true,
				IsCopyGroupButtonEnabled = !isRoot,
                IsCutGroupButtonEnabled = !isRoot
			};

            View.UpdateCommandAvailability(commands);
        }

		private bool isRootGroup(IConfigurableObject group)
		{
			GroupConfigurableObject castedGroup = group as GroupConfigurableObject;

		    // A selected object that is not a GroupConfigurableObject counts as non-root, so
		    // remove, copy and cut stay enabled for it.
		    return castedGroup != null && castedGroup.BusinessObject.IsRoot;
		}
	}
}
