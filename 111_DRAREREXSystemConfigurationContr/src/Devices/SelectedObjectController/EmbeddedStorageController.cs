/*
 * Shows a selected embedded storage device in the dialog's grid through the grid base controller.
 * On device selection it disables every command.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;


namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public class EmbeddedStorageController : GridSupportedController
    {
        public EmbeddedStorageController(IRootConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view,
                                         IDisplayableObject selectedObject)
            : base(rootConfigurableObject, view, selectedObject, view.GridControl)
        {
        }


        /// <summary>
        /// Does not call the base method, so the grid base never enables removal here.
        /// </summary>
        protected override void ProcessDeviceSelection()
        {
            View.UpdateCommandAvailability(CommandAvailabilityParameterObject.AllDisabled);
        }
    }
}
