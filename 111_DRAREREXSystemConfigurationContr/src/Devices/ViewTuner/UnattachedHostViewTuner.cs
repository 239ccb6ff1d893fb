/*
 * Sets up the configuration dialog for a host that is not attached. Every create and remove
 * command is off, and the properties, preview, sound and sensor panels are hidden. Only the
 * add-to-domain command depends on the user's main-domain permission, which is checked again on
 * each selection.
 */
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;

namespace DRAREREX.System.Configuration.Controllers.Devices.ViewTuner
{
    internal class UnattachedHostViewTuner : DefaultViewTuner
    {
        /// <summary>
        /// There is no state of its own; the selection and view come from the base class.
        /// </summary>
        internal UnattachedHostViewTuner(IConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedDisplayableObject)
            : base(rootConfigurableObject, view, selectedDisplayableObject)
        {
        }

        #region Overrides of DeviceViewTuner

        public override void ProcessDeviceSelection()
        {
            // Everything is fixed apart from the permission check, so only that can differ from
            // one selection to the next.
            UpdateViewCommandAndControlsAvailability(getCommandsIfHostParent(), getControls());
        }

        #endregion

        private static CommandAvailabilityParameterObject getCommandsIfHostParent()
        {
            return new CommandAvailabilityParameterObject
            {
                IsIpDeviceCreateEnabled = false,
                IsEmailNotifierCreateEnabled = false,
                IsSmsNotifierCreateEnabled = false,
                IsAudioNotifierCreateEnabled = false,
                IsDeviceRemoveEnabled = false,
                AddToDomainButton = SecurityPermissionChecker.CheckFeatureAccessForMainDomain(Norvivio.Bl.Security.EFeatureAccess.FeatureAccessDomainManagingOps)
            };
        }

        private static ControlsAvailabilityParameterObject getControls()
        {
            // The property grid is both disabled and hidden, and no selected object is assigned to
            // it.
            return new ControlsAvailabilityParameterObject
            {
                PropertiesGridEnable = false,
                PropertiesGroupBoxVisible = false,
                SoundActivityInformationVisible = false,
                TestButtonVisible = false,
                PreviewGroupBoxVisible = false,
                SensorInformationGroupBoxVisible = false
            };
        }
    }
}
