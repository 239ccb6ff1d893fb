/*
 * Binds a selected device object to the dialog's property grid and its stream-settings check box.
 * Start redraws the grid on each non-null descriptor update and sets the check box from the
 * blocking-configuration flag, read from the nearest IP-server parent's business object or the
 * object's own. It also ties grid editing to a camera ancestor's IsEditAllowed, or failing that to
 * an IP-server ancestor's. When the user toggles the check box, the inverse is written back as
 * BlockingConfiguration. Each programmatic write to Checked runs with the CheckedChanged handler
 * detached so it does not feed back into the business object. Stop removes the check box and
 * editing-status handlers that Start attached.
 */
using System;
using System.Reactive.Linq;
using DynamicData.Binding;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public class GridSupportedController : SelectedObjectController
    {
        /// <summary>
        /// Subclasses reach this control only through the protected visibility helpers.
        /// </summary>
        private readonly IGridControl _gridControl;

        public GridSupportedController(IRootConfigurableObject rootConfigurableObject, ICommonConfigurationDialog view,
                                       IDisplayableObject selectedObject, IGridControl control)
            : base(rootConfigurableObject, view, selectedObject)
        {
            _gridControl = DRAREREX.Framework.BaseUtils.Guard.ArgumentNotNull(control, "control");
        }

        #region SelectedObjectController Members

        public override void Start()
        {
            // Guards against a second Start adding duplicate subscriptions and handlers.
            if (IsStarted)
            {
                return;
            }

            base.Start();

            // Null descriptors are dropped, and updates are moved to the main thread before the
            // grid is redrawn. The subscription is kept in Cleanup.
            Cleanup.Add(SelectedObject.DescriptorUpdated.Where(d => d != null).ObserveOnMain().Subscribe(OnDescriptorUpdated));

            // Detaching first means the assignment below does not call setBlockingConfiguration.
            // It also stops the handler from being attached twice.
            _gridControl.StreamSettingsCheckBox.CheckedChanged -= StreamSettingsCheckBox_CheckedChanged;
            // Checked means "not blocking". For example, BlockingConfiguration true leaves the box
            // unchecked.
            _gridControl.StreamSettingsCheckBox.Checked = !IsBlockingConfiguration();

            _gridControl.StreamSettingsCheckBox.CheckedChanged += StreamSettingsCheckBox_CheckedChanged;


            // Matches the selected object itself or an ancestor of camera type.
            var parentConfigurableObject = RootConfigurableObject.GetItemOrParentOfType(SelectedObject.Guid, DisplayableObjectType.CameraObject);
            if (parentConfigurableObject != null)
            {
                //disable editing grid for already connected camera
                var camera = parentConfigurableObject as ICameraConfigurableObject;
                if (camera != null)
                {
                    // A camera's edit permission is followed live. The IP-server branch below
                    // reads it only once.
                    Cleanup.Add(camera.WhenPropertyChanged(c => c.IsEditAllowed).ObserveOnMain().Subscribe(isEditAllowed => { _gridControl.GridEnabled = isEditAllowed.Value; }));
                }
            }
            else //disable editing grid for already connected IP-server
            {
                // This lookup is tried only when no camera was found.
                parentConfigurableObject = RootConfigurableObject.GetItemOrParentOfType(SelectedObject.Guid,
                                                                                        DisplayableObjectType.IpServerObject);
                var configurableObject = parentConfigurableObject as IpServerConfigurableObject; {
                    if (configurableObject != null) {
                        _gridControl.GridEnabled = configurableObject.IsEditAllowed;
                    }
                }
            }
            // This handler is not in Cleanup; Stop removes it explicitly.
            SelectedConfigurableObject.EditingStatusChanged += configurableObject_EditingStatusChanged;
        }

        public override void Stop()
        {
            base.Stop();

            _gridControl.StreamSettingsCheckBox.CheckedChanged -= StreamSettingsCheckBox_CheckedChanged;
            SelectedConfigurableObject.EditingStatusChanged -= configurableObject_EditingStatusChanged;
        }

        public override void Update()
        {
            base.Update();
            // Passes false, whereas ResetView redraws with true.
            _gridControl.UpdateGrid(SelectedObject.Descriptor, false);
        }

        #endregion

        protected virtual void OnDescriptorUpdated(IBaseObjectDescriptor descriptor)
        {
            _gridControl.UpdateGrid(descriptor, false);
        }


        protected void StreamSettingsCheckBox_CheckedChanged(object o, EventArgs e)
        {
            // Inverts again, so an unchecked box stores BlockingConfiguration = true.
            setBlockingConfiguration(!_gridControl.StreamSettingsCheckBox.Checked);
        }

        private void configurableObject_EditingStatusChanged(object o, EventArgs e)
        {
            // Only a return to Unchanged triggers a resync. Any other status leaves the check box
            // as the user set it.
            if (SelectedConfigurableObject.EditingStatus == EditingStatus.Unchanged)
            {
                // The status event may arrive on a non-UI thread, so the check box update is
                // marshalled when needed.
                DRAREREX.Framework.Utility.CallHelper.AsyncMarshalToUiIfRequired(() => {
                                _gridControl.StreamSettingsCheckBox.CheckedChanged -= StreamSettingsCheckBox_CheckedChanged;
                                _gridControl.StreamSettingsCheckBox.Checked = !IsBlockingConfiguration();
                                _gridControl.StreamSettingsCheckBox.CheckedChanged += StreamSettingsCheckBox_CheckedChanged;
                });
            }
        }

        protected void SetStreamSettingsCheckBoxVisible(bool visible)
        {
            _gridControl.StreamSettingsCheckBox.Visible = visible;
        }

        protected void SetGridVisible(bool visible)
        {
            _gridControl.GridVisible = visible;
        }

        private void setBlockingConfiguration(bool value)
        {
            // Prefers the IP-server ancestor's business object and falls back to the selected
            // object's own. If it does not implement IBlockingConfiguration, nothing is written.
            IBlockingConfiguration configurationObject =
                (SelectedConfigurableObject.GetParentOfType(DisplayableObjectType.IpServerObject, false) ??
                 SelectedConfigurableObject).BusinessObject as IBlockingConfiguration;

            if (configurationObject != null)
            {
                configurationObject.BlockingConfiguration = value;
            }
        }

        protected bool IsBlockingConfiguration()
        {
            // Uses null-conditional access, so a missing object or business object yields false
            // rather than throwing.
            IBlockingConfiguration configurationObject =
                (SelectedConfigurableObject?.GetParentOfType(DisplayableObjectType.IpServerObject, false) ??
                 SelectedConfigurableObject)?.BusinessObject as
                    IBlockingConfiguration;

            return configurationObject != null && configurationObject.BlockingConfiguration;
        }

        protected override void ProcessDeviceSelection() {
            base.ProcessDeviceSelection();
            // Removal is enabled after the base selection handling has run.
            View.SetObjectRemoveEnabled(true);
        }

        protected override void ResetView()
        {
            // Calls the base Update rather than this.Update, so subclass Update overrides are
            // skipped. It then redraws the grid passing true.
            base.Update();
            _gridControl.UpdateGrid(SelectedObject.Descriptor, true);
        }
    }
}
