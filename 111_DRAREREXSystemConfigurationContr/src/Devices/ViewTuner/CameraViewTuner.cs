/*
 * Sets which commands and panels the device configuration dialog offers when a camera is selected.
 * ProcessDeviceSelection resolves the selected node and checks that it wraps an ICamera. It then
 * picks flag sets by the dialog's show mode and, in the device view, by whether the camera sits
 * under an IP server or a host. The helpers build the command and control parameter objects that
 * are passed to UpdateViewCommandAndControlsAvailability.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility.Attributes;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.BusinessLayer.Utility;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices.ViewTuner
{
    class CameraViewTuner : DefaultViewTuner
    {
        internal CameraViewTuner(
            IConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedDisplayableObject)
            : base(rootConfigurableObject, view, selectedDisplayableObject)
        {
        }

        public override void ProcessDeviceSelection()
        {
            var selectedObject = GetSelectedObject(SelectedDisplayableObject);
            // With no resolved object, the dialog state is left unchanged.
            if (selectedObject == null)
            {
                return;
            }

            var camera = selectedObject.BusinessObject as ICamera;
            if (camera == null)
            {
                // A selection that is not a camera is logged as a failure and leaves the dialog
                // unchanged.
                Guard.LogAndFail("[CameraViewTuner]: selected object is not ICamera.");
                return;
            }

            // Show modes other than Devices and Folders leave the switch without any update.
            switch (View.ShowMode)
            {
                case DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.ConfigurationDialogShowMode.Devices:
                    {
                        // Cameras under an IP server get every command disabled but an editable
                        // property grid.
                        if (camera.BelongsToIpServer())
                        {
                            UpdateViewCommandAndControlsAvailability(GetAllCommandsDisabledFlag(), getControlsIfIpServerParent());
                        }
                        else
                        {
                            // Under a host, removal is enabled only when the camera has an
                            // IpDevice, and the four create commands are turned off.
                            UpdateViewCommandAndControlsAvailability(getCommandsIfHostParent(camera.IpDevice != null), getControlsIfHostParent());
                        }
                        break;
                    }
                case DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.ConfigurationDialogShowMode.Folders:
                    {
                        var availabilityInfo = GetAllCommandsDisabledFlag();
                        // Removal is enabled unless the camera's Parent is the root group node
                        // itself, compared by reference. For example, a camera placed directly in
                        // the root group gets removal disabled, while one in a subfolder gets it
                        // enabled.
                        availabilityInfo.IsDeviceRemoveEnabled = getRootGroup() != selectedObject.Parent;
                        UpdateViewCommandAndControlsAvailability(availabilityInfo, getControlsIfFoldersView());
                        break;
                    }
            };
        }


        /// <summary>
        /// Only the four create flags and removal are set here; every other flag keeps the
        /// CommandAvailabilityParameterObject default.
        /// </summary>
        private static CommandAvailabilityParameterObject getCommandsIfHostParent(bool isDeviceRemoveEnabled)
        {
            return new CommandAvailabilityParameterObject()
            {
                IsIpDeviceCreateEnabled = false,
                IsEmailNotifierCreateEnabled = false,
                IsSmsNotifierCreateEnabled = false,
                IsAudioNotifierCreateEnabled = false,
                IsDeviceRemoveEnabled = isDeviceRemoveEnabled
            };
        }

        /// <summary>
        /// Returns the same settings as getControlsIfHostParent: an editable grid showing the
        /// selected descriptor, the preview and properties boxes visible, and the sound, test and
        /// sensor parts hidden.
        /// </summary>
        private ControlsAvailabilityParameterObject getControlsIfIpServerParent()
        {
            return new ControlsAvailabilityParameterObject()
            {
                PropertiesGridEnable = true,
                PreviewGroupBoxVisible = true,
                SoundActivityInformationVisible = false,
                TestButtonVisible = false,
                PropertiesGroupBoxVisible = true,
                PropertiesGridSelectedObject = SelectedDisplayableObject.Descriptor,
                SensorInformationGroupBoxVisible = false
            };
        }

        /// <summary>
        /// Differs from the device-view settings only in disabling the property grid, so the folder
        /// view shows the camera's properties read-only.
        /// </summary>
        private ControlsAvailabilityParameterObject getControlsIfFoldersView()
        {
            return new ControlsAvailabilityParameterObject()
            {
                PropertiesGridEnable = false,
                PreviewGroupBoxVisible = true,
                SoundActivityInformationVisible = false,
                TestButtonVisible = false,
                PropertiesGroupBoxVisible = true,
                PropertiesGridSelectedObject = SelectedDisplayableObject.Descriptor,
                SensorInformationGroupBoxVisible = false
            };
        }

        private ControlsAvailabilityParameterObject getControlsIfHostParent()
        {
            return new ControlsAvailabilityParameterObject()
            {
                PropertiesGridEnable = true,
                PreviewGroupBoxVisible = true,
                SoundActivityInformationVisible = false,
                TestButtonVisible = false,
                PropertiesGroupBoxVisible = true,
                PropertiesGridSelectedObject = SelectedDisplayableObject.Descriptor,
                SensorInformationGroupBoxVisible = false
            };
        }

        private IConfigurableObject getRootGroup()
        {
            // Returns null when the root object has no RootGroup child; in that case folder-view
            // removal is enabled for any camera with a non-null parent.
            return RootConfigurableObject.Children.FirstOrDefault(item => item.Type == DisplayableObjectType.RootGroup);
        }        
    }    
}
