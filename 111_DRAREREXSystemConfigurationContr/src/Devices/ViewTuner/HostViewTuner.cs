/*
 * Sets up the device configuration dialog for a selected host, driven by that host's license
 * status. The constructor finds the host object in the root by the selected item's Guid and
 * subscribes to its license status change event. ProcessDeviceSelection redraws the view and then
 * starts a license check. Later status changes arrive through the event handler, which redraws
 * only while this host is still the view's selected object. Each redraw shows a red notification
 * when the license is invalid, refreshes the license mode property, and passes command and control
 * availability to the base class.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;

namespace DRAREREX.System.Configuration.Controllers.Devices.ViewTuner
{
    internal class HostViewTuner : DefaultViewTuner
    {
        /// <summary>
        /// Set once in the constructor; holds the license status that every redraw reads.
        /// </summary>
        private readonly HostConfigurableObject _hostConfigurableObject;

        internal HostViewTuner(IConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedDisplayableObject)
            : base(rootConfigurableObject, view, selectedDisplayableObject)
        {
            // The direct cast needs the found item to be a HostConfigurableObject; any other type
            // throws InvalidCastException, and a null result would fail on the next line.
            _hostConfigurableObject = (HostConfigurableObject)RootConfigurableObject.TryToGetItemBy(SelectedDisplayableObject.Guid);
            // This subscription lets a later status change repaint the view without the user
            // selecting the host again.
            _hostConfigurableObject.LicenseStatus.ValueChanged += licenseStatus_ValueChanged;
        }

        #region Overrides of DeviceViewTuner

        public override void ProcessDeviceSelection()
        {
            // The view is drawn from the status already held before the check starts, so it
            // appears at once.
            updateViewAppearance();
            _hostConfigurableObject.CheckLicenseStatus();
        }

        #endregion

        private CommandAvailabilityParameterObject getCommands()
        {
            // Notifier creation is always enabled and removal is always disabled here; IP device
            // creation depends on the node, and domain deletion depends on the user's main-domain
            // permission.
            return new CommandAvailabilityParameterObject
            {
                IsIpDeviceCreateEnabled = SelectedDisplayableObject.IsChildCreationAvailable(DisplayableObjectType.IpDevice),
                IsEmailNotifierCreateEnabled = true,
                IsSmsNotifierCreateEnabled = true,
                IsAudioNotifierCreateEnabled = true,
                IsDeviceRemoveEnabled = false,
                IsHostDeletableFromDomain = SecurityPermissionChecker.CheckFeatureAccessForMainDomain(Norvivio.Bl.Security.EFeatureAccess.FeatureAccessDomainManagingOps)
            };
        }

        private ControlsAvailabilityParameterObject getControls(bool isNotificationGroupBoxVisible)
        {
            return new ControlsAvailabilityParameterObject
            {
                PropertiesGridEnable = true,
                PreviewGroupBoxVisible = false,
                SoundActivityInformationVisible = false,
                TestButtonVisible = false,
                PropertiesGroupBoxVisible = true,
                PropertiesGridSelectedObject = SelectedDisplayableObject.Descriptor,
                NotificationGroupBoxVisible = isNotificationGroupBoxVisible
            };
        }

        private void licenseStatus_ValueChanged(object sender, global::System.EventArgs e)
        {
            // This is a reference comparison: if the user has moved on to another object, the
            // change is ignored so that object's layout is not overwritten.
            if (View.SelectedObject != _hostConfigurableObject.DisplayableObject)
            {
                return;
            }
            updateViewAppearance();
        }

        private void updateViewAppearance()
        {
            bool isValid = _hostConfigurableObject.LicenseStatus.Value.IsValid;
            string statusText = _hostConfigurableObject.LicenseStatus.Value.StatusText;

            // The notification group is shown exactly when the license is invalid; for example,
            // IsValid false shows the status text in red, while true hides the group and skips
            // SetNotification.
            bool isNotificationGroupBoxVisible = !isValid;
            if (isNotificationGroupBoxVisible)
            {
                Log.Info("[HostViewTuner]: License status text - '{0}'", statusText);
                View.HostControl.SetNotification(StringResources.LicenseChecking_ExceedingLicenseRestrictions_NotificationTitle, statusText, Color.Red);
            }
            // The license mode property is refreshed on every redraw, whether the license is valid
            // or not.
            _hostConfigurableObject.RefreshLicenseModeProperty();
            UpdateViewCommandAndControlsAvailability(getCommands(), getControls(isNotificationGroupBoxVisible));
        }
    }
}
