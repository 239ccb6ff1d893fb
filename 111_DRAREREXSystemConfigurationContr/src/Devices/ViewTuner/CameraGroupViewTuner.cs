using DRAREREX.BusinessLayer.Contracts;

using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;

using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;


namespace DRAREREX.System.Configuration.Controllers.Devices.ViewTuner
{
    /// <summary>
    /// Provides operations on the configurable objects graph to tune the management view.
    /// </summary>
    internal class CameraGroupViewTuner : DefaultViewTuner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CameraGroupViewTuner"/> class.
        /// </summary>
        /// <param name="rootConfigurableObject">The configurable objects graph.</param>
        /// <param name="view">The management view.</param>
        /// <param name="selectedDisplayableObject">The displayable object what is selected in the management view.</param>
        internal CameraGroupViewTuner(IConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedDisplayableObject)
            : base(rootConfigurableObject, view, selectedDisplayableObject)
        {
        }

        /// <summary>
        /// Group commands are allowed for every group, but remove, copy and cut are refused for the
        /// root group, and device and notifier creation is always off.
        /// </summary>
        public override void ProcessDeviceSelection()
        {
            var selectedGroup = GetSelectedObject(SelectedDisplayableObject);
            // Nothing is updated when the selection does not map to a configurable object.
            if (selectedGroup == null)
                return;

            var isRootGroup = this.isRootGroup(selectedGroup);

            var panelAvailabilityParameters = new CommandAvailabilityParameterObject
            {
                IsIpDeviceCreateEnabled = false,
                IsEmailNotifierCreateEnabled = false,
                IsSmsNotifierCreateEnabled = false,
                IsAudioNotifierCreateEnabled = false,
                IsDeviceRemoveEnabled = !isRootGroup,
                IsAddGroupButtonEnabled = true,
                IsCopyGroupButtonEnabled = !isRootGroup,
                IsCutGroupButtonEnabled = !isRootGroup,
            };

            UpdateViewCommandAndControlsAvailability(panelAvailabilityParameters, getControls());
        }

        private ControlsAvailabilityParameterObject getControls()
        {
            return new ControlsAvailabilityParameterObject
                   {
                       PropertiesGridEnable = true,
                       PropertiesGridSelectedObject = SelectedDisplayableObject.Descriptor,
                       // Make properties visible.
                       PropertiesGroupBoxVisible = true,
                       PreviewGroupBoxVisible = false,
                       SoundActivityInformationVisible = false,
                       SensorInformationGroupBoxVisible = false
                   };
        }

        private bool isRootGroup(IConfigurableObject group)
        {
            // Non-group objects are never treated as root, so they get the non-root command set.
            if (group == null || group.Type != DisplayableObjectType.Group)
                return false;

            // The group's descriptor tells whether it is the domain's root group.
            return ((Devices.Descriptors.GroupTypeDescriptor) group.BusinessObject).IsRoot;
        }
    }
}
