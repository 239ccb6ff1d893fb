/*
 * Controls the configuration dialog for a selected plugin object. Start hides the stream settings
 * check box. ProcessDeviceSelection ties the remove command and the grid's editability to the
 * plugin's IsEditAllowed flag, regardless of show mode.
 */
namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
    using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;

    public class PluginController : GridSupportedController
    {
        readonly PluginConfigurableObject _configurableObject;

        public PluginController(IRootConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedObject, IGridControl control)
            : base(rootConfigurableObject, view, selectedObject, control)
        {
            // The cast throws if the selection is not a PluginConfigurableObject.
            _configurableObject = (PluginConfigurableObject)SelectedConfigurableObject;
        }

        public override void Start()
        {
            base.Start();

            SetStreamSettingsCheckBoxVisible(false);
        }

        protected IDeviceConfigurationDialog View
        {
            get { return (IDeviceConfigurationDialog)base.View; }
        }

        /// <summary>
        /// Nothing here watches IsEditAllowed, so the state only refreshes when the base calls this
        /// method.
        /// </summary>
        protected override void ProcessDeviceSelection()
        {
            bool isEditAllowed = _configurableObject.IsEditAllowed;
            View.SetObjectRemoveEnabled(isEditAllowed);
            // A read-only plugin also locks the grid, not only the remove command.
            View.GridControl.GridEnabled = isEditAllowed;
        }
    }
}
