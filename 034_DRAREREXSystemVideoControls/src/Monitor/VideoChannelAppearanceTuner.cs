/*
 * Works out what a video channel lets the operator do and how its alert controls look. Camera
 * control rights are computed from security permission checks as a flag set and cached per camera
 * adapter. CreateAccessRestrictionsFor reads the cache first, UpdateAccessRestrictionsFor always
 * recomputes and overwrites the entry, and ResetCache drops every entry. Zone status appearance is
 * not cached; it joins three separate results drawn from the secured zone: the alert button state,
 * the visibility of the processing panel, and a message naming the reviewer of another user's
 * alert.
 */
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.System.Video.Controls.Monitor
{
    public partial class VideoChannelAppearanceTuner : IVideoChannelAppearanceTuner
    {
        /// <summary>
        /// Empties the whole cache, so the next CreateAccessRestrictionsFor call for any camera
        /// recomputes from the current permissions.
        /// </summary>
        public void ResetCache() => _controlAccessCache.Clear();

        public VideoChannelControlAccess CreateAccessRestrictionsFor(ICameraAdapter cameraAdapter)
        {
            // A cached value is returned as is, even if permissions have changed since it was
            // stored; only UpdateAccessRestrictionsFor or ResetCache refresh it.
            if (!_controlAccessCache.TryGetValue(cameraAdapter, out var access))
            {
                access = getControlAccessForCamera(cameraAdapter);

                _controlAccessCache[cameraAdapter] = access;
            }

            return access;
        }

        public VideoChannelControlAccess UpdateAccessRestrictionsFor(ICameraAdapter cameraAdapter)
        {
            // Skips the cache lookup but still stores the new value, so later
            // CreateAccessRestrictionsFor calls for this adapter return it.
            var access = getControlAccessForCamera(cameraAdapter);

            _controlAccessCache[cameraAdapter] = access;

            return access;
        }

        public ZoneStatusAppearance CreateZoneStatusAppearance(ISecuredZoneProxy zone)
        {
            // A null zone gets the fixed null appearance instead of reaching the helpers, which
            // all dereference the zone.
            if (zone is null)
                return ZoneStatusAppearance.GetNullZoneStatusAppearance();

            return new ZoneStatusAppearance(
                getAlertButtonAppearance(zone),
                getAlertProcessingPanelAppearance(zone),
                getResolvingMessage(zone));
        }

        private static string getResolvingMessage(ISecuredZoneProxy zone)
        {
            var resolvingMessage = "";

            var alert = zone.ProcessedByAnotherUserAlert;
            if (alert is not null)
            {
                // An empty reviewer is only logged at debug level; the message is still formatted
                // with whatever value the reviewer holds.
                if (string.IsNullOrEmpty(alert.Reviewer))
                    Log.Debug($"[{nameof(VideoChannelAppearanceTuner)}]: alert reviewer name is null or empty.");

                resolvingMessage = StringResources.AlertController_AlerIsProcessedFormat(alert.Reviewer);
            }

            return resolvingMessage;
        }

        private static AlertProcessingPanelAppearance getAlertProcessingPanelAppearance(ISecuredZoneProxy zone)
        {
            var appearance = AlertProcessingPanelAppearance.Hidden;

            var alert = zone.ProcessedByCurrentUserAlert;
            // The current user's alert wins only while it is on review; otherwise another user's
            // alert shows the short panel, and with neither the panel stays hidden.
            if (alert is not null && alert.OnReview)
                appearance = AlertProcessingPanelAppearance.VisibleFullPanel;
            else if (zone.ProcessedByAnotherUserAlert is not null)
                appearance = AlertProcessingPanelAppearance.VisibleShortPanel;

            return appearance;
        }

        private static AlertButtonAppearance getAlertButtonAppearance(ISecuredZoneProxy zone)
        {
            var appearance = AlertButtonAppearance.Available;
            // Checks run in priority order: no alert processing right hides the button before any
            // zone state is looked at, and a pending alert blocks it even when another user holds
            // an alert.
            if (!SecurityPermissionChecker.CheckAlertAccess(EAlertAccess.eaProcessFiltered))
                appearance = AlertButtonAppearance.Hidden;
            else if (zone.HasPendingAlert)
                appearance = AlertButtonAppearance.Blocked;
            else if (zone.IsRollbackStateEnabled() && zone.ProcessedByAnotherUserAlert is null)
                appearance = AlertButtonAppearance.Blocked;
            else if (zone.ProcessedByAnotherUserAlert is not null)
                appearance = AlertButtonAppearance.LockedByAnotherUser;
            return appearance;
        }

        private static VideoChannelControlAccess getDefaultAccess() => VideoChannelControlAccess.DisableAll;

        /// <summary>
        /// The channel's rights from the operator's access to the camera (levels ascending: only archive,
        /// monitoring on protection, monitoring, archive, arming, full) and to the features behind the
        /// channel's menus and buttons. No access to the camera gives the default, no rights at all.
        /// </summary>
        private static VideoChannelControlAccess getControlAccessForCamera(ICameraAdapter cameraAdapter)
        {
            if (!SecurityPermissionChecker.HasAnyCameraAccess(cameraAdapter))
                return getDefaultAccess();

            // Example: an operator without the monitoring-on-protection right gets onlyArchive
            // true, so onlyOnArm is false and archive is true even without the archive right.
            bool onlyArchive = !SecurityPermissionChecker.CheckCameraAccess(cameraAdapter, ECameraAccess.CameraAccessMonitoringOnProtection);
            // Set only for an operator who has the monitoring-on-protection right but lacks full
            // monitoring.
            bool onlyOnArm = !onlyArchive && !SecurityPermissionChecker.CheckCameraAccess(cameraAdapter, ECameraAccess.CameraAccessMonitoring);
            bool archive = onlyArchive || SecurityPermissionChecker.CheckCameraAccess(cameraAdapter, ECameraAccess.CameraAccessArchive);
            bool export = SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(EFeatureAccess.FeatureAccessExport);

            // The view, visual effects, digital zoom and zoom button flags are granted to any
            // operator with some camera access; each other flag depends on its own check.
            return VideoChannelControlAccess.OnlyView
                | VideoChannelControlAccess.VisualEffectsMenuItem
                | VideoChannelControlAccess.DigitalZoomMenuItem
                | VideoChannelControlAccess.ZoomButton
                | mergeFlagsIfTrue(!onlyArchive, VideoChannelControlAccess.LiveVideoTab, VideoChannelControlAccess.Ptz)
                | mergeFlagsIfTrue(onlyOnArm, VideoChannelControlAccess.OnlyViewOnArm)
                | mergeFlagsIfTrue(archive, VideoChannelControlAccess.ArchiveTab, VideoChannelControlAccess.CommentButton)
                | mergeFlagsIfTrue(archive && SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(EFeatureAccess.FeatureAccessSearch),
                    VideoChannelControlAccess.SearchTab)
                | mergeFlagsIfTrue(export, VideoChannelControlAccess.ExportToScreenshotMenuItem)
                | mergeFlagsIfTrue(export && archive, VideoChannelControlAccess.ExportToAviMenuItem)
                | mergeFlagsIfTrue(SecurityPermissionChecker.CheckCameraAccess(cameraAdapter, ECameraAccess.CameraAccessMonitoringArchiveManage),
                    VideoChannelControlAccess.ProtectionOnOffMenuItem)
                | mergeFlagsIfTrue(SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(EFeatureAccess.FeatureAccessAllowButtonMenuCamera),
                    VideoChannelControlAccess.AllowMenuButton)
                | mergeFlagsIfTrue(SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(EFeatureAccess.FeatureAccessChangingLayouts),
                    VideoChannelControlAccess.RemoveButton);
        }

        /// <summary>
        /// Returns Undefined when the condition is false; otherwise returns Undefined ORed with
        /// every flag passed in, so the caller can OR the result in either case.
        /// </summary>
        private static VideoChannelControlAccess mergeFlagsIfTrue(bool shouldBeAdded, params VideoChannelControlAccess[] accessors)
        {
            var accessor = VideoChannelControlAccess.Undefined;

            if (shouldBeAdded)
                accessor = accessors.Aggregate(accessor, (current, accessor) => current | accessor);

            return accessor;
        }

        /// <summary>
        /// Keyed by the adapter object itself, so each adapter passed in gets its own entry.
        /// </summary>
        private readonly IDictionary<ICameraAdapter, VideoChannelControlAccess> _controlAccessCache =
            new Dictionary<ICameraAdapter, VideoChannelControlAccess>();
    }
}
