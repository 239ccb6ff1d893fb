/*
 * Grid controller for an IP server that also manages the stream-settings check box. The box is
 * shown only when the business object supports blocking configuration. It and the grid are enabled
 * only when editing is allowed and the dialog is in Normal show mode. setStreamSettings runs after
 * Start and again on every SettingsUpdated event, resyncing the box from the blocking flag. The
 * SettingsUpdated handler is attached in the constructor and removed in Dispose, so it stays
 * active between Stop and Dispose.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using ConfigurationDialogShowMode = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.ConfigurationDialogShowMode;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using System;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public class IpServerController : GridSupportedController
    {
        private readonly IpServerConfigurableObject _configurableObject;

        public IpServerController(IRootConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view,
                                  IDisplayableObject selectedObject, IGridControl control)
            : base(rootConfigurableObject, view, selectedObject, control)
        {
            // The cast throws when the selected object is not an IpServerConfigurableObject.
            _configurableObject = (IpServerConfigurableObject)SelectedConfigurableObject;
            _configurableObject.SettingsUpdated += cameraConfigurableObject_SettingsUpdated;
        }

        public override void Start() {
            base.Start();
            var businessObject = _configurableObject.BusinessObject;
            // A null business object hides the check box.
            SetStreamSettingsCheckBoxVisible(businessObject != null && businessObject.BlockingConfigurationSupported);
            setStreamSettings();
        }

        public override void Dispose()
        {
            this._configurableObject.SettingsUpdated -= cameraConfigurableObject_SettingsUpdated;
            base.Dispose();
        }

        protected override void ProcessDeviceSelection()
        {
            View.SetObjectRemoveEnabled(this._configurableObject.IsEditAllowed);
            // Remove and reset share the same edit permission.
            View.SetObjectResetEnabled(this._configurableObject.IsEditAllowed);
        }

        private void cameraConfigurableObject_SettingsUpdated(object sender, EventArgs e)
        {
            setStreamSettings();
        }

        private void setStreamSettings()
        {
            // Only an IDeviceConfigurationDialog exposes GridControl; other views are skipped.
            if (!(View is IDeviceConfigurationDialog view))
                return;

            // The chained assignment gives the grid and the check box the same value, and any show
            // mode other than Normal disables both.
            view.GridControl.GridEnabled = view.GridControl.StreamSettingsCheckBox.Enabled = _configurableObject.IsEditAllowed && view.ShowMode == ConfigurationDialogShowMode.Normal;
            // Detached so the programmatic Checked write below does not change
            // BlockingConfiguration.
            view.GridControl.StreamSettingsCheckBox.CheckedChanged -= StreamSettingsCheckBox_CheckedChanged;
            view.GridControl.StreamSettingsCheckBox.Checked = !IsBlockingConfiguration();
            view.GridControl.StreamSettingsCheckBox.CheckedChanged += StreamSettingsCheckBox_CheckedChanged;
        }
    }
}
