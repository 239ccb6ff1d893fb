/*
 * Provides the base view tuner, which pushes command and control availability to the device
 * configuration dialog when a device is selected. It holds the root configurable object, the
 * dialog and the selected displayable object, and subclasses read these when they override
 * ProcessDeviceSelection. By default every command is disabled, and the selected object's
 * descriptor is shown in an enabled properties grid with the preview, sound activity and sensor
 * sections hidden. The protected helpers let subclasses look up the selected object, check its
 * activation and send their own settings.
 */
namespace DRAREREX.System.Configuration.Controllers.Devices.ViewTuner
{
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
    using DRAREREX.System.Configuration.Contracts.Devices;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.BusinessLayer.Contracts.Domain;
    using garvito.ngp.BusinessLayer;

    class DefaultViewTuner : IViewTuner
    {
        protected IConfigurableObject RootConfigurableObject;

        protected IDeviceConfigurationDialog View;

        protected IDisplayableObject SelectedDisplayableObject;
                       
        /// <summary>
        /// Each argument goes through ArgumentNotNull, and the value it returns is stored for later
        /// use by ProcessDeviceSelection overrides.
        /// </summary>
        internal DefaultViewTuner(IConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedDisplayableObject)
        {
            RootConfigurableObject = rootConfigurableObject.ArgumentNotNull("rootConfigurableObject");
            View = view.ArgumentNotNull("view");
            SelectedDisplayableObject = selectedDisplayableObject.ArgumentNotNull("selectedDisplayableObject");
        }

        public virtual void ProcessDeviceSelection()
        {
            UpdateViewCommandAndControlsAvailability(GetAllCommandsDisabledFlag(), getControls());
        }
        
        /// <summary>
        /// Returns false when the business object is not an IActivatedComponent, so objects
        /// without that contract never enable the test buttons.
        /// </summary>
        protected static bool IsComponentActivate(IConfigurableObject selectedObject)
        {
            var component = selectedObject.BusinessObject as IActivatedComponent;
            if (component == null)
                return false;
            return component.IsActivated;
        }

        /// <summary>
        /// Subclasses start from this object and then set individual flags on it, such as test or
        /// remove availability.
        /// </summary>
        protected CommandAvailabilityParameterObject GetAllCommandsDisabledFlag()
        {
            return CommandAvailabilityParameterObject.AllDisabled;
        }

        /// <summary>
        /// Looks the object up in the tree by the displayable object's Guid; callers treat a null
        /// result as nothing to update.
        /// </summary>
        protected IConfigurableObject GetSelectedObject(IDisplayableObject selectedDisplayableObject)
        {
            return RootConfigurableObject.TryToGetItemBy(selectedDisplayableObject.Guid);
        }

        protected void UpdateViewCommandAndControlsAvailability(CommandAvailabilityParameterObject commands, ControlsAvailabilityParameterObject controls)
        {
            // Commands are sent to the view before controls.
            View.UpdateCommandAvailability(commands);
            View.UpdateControlsAvailability(controls);
        }

        private ControlsAvailabilityParameterObject getControls()
        {
            // TestButtonVisible and StopTestButtonVisible are not set here, so they keep the
            // parameter object's defaults.
            return new ControlsAvailabilityParameterObject
                   {
                       PropertiesGridEnable = true,
                       PropertiesGridSelectedObject = SelectedDisplayableObject.Descriptor,
                       PropertiesGroupBoxVisible = true,
                       PreviewGroupBoxVisible = false,
                       SoundActivityInformationVisible = false,
                       SensorInformationGroupBoxVisible = false
                   };
        }
    }
}
