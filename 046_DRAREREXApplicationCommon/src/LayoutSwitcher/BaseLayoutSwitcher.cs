/*
 * Shared base for layout switchers. Derived classes implement every open, restore and slideshow
 * operation plus TryGetMonitorController, and the base supplies archive search and the access
 * checks it needs. The constructor fixes the business-layer provider and the additional-form
 * creator for the object's life. OpenSearch picks the camera set, replacing it with a group's
 * cameras after a rights check when a group name is given. It then asks the derived class for a
 * monitor controller and applies range, selected channel, search mode and map toggle on it in that
 * order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts;
using Norvivio.Bl.Bookmarks;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Utility;
using Norvivio.Bl.Security;

namespace DRAREREX.Application.Common.LayoutSwitcher
{
    using Monitor = DRAREREX.BusinessLayer.Contracts.LogicalObjects.Monitor;
    using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

    /// <summary>
    /// Содержит реализацию действий по переключению лейаутов\режимов
    /// </summary>
    public abstract class BaseLayoutSwitcher : ILayoutSwitcher
    {
        /// <summary>
        /// Used by OpenSearch to look up a group's cameras; checked by Guard.ArgumentNotNull in the
        /// constructor.
        /// </summary>
        protected readonly IBusinessLayerProvider BlProvider;
        /// <summary>
        /// Resolved once in the constructor; derived classes use it to reach a form's controller,
        /// as LayoutSwitcherExternal does in TryGetMonitorController.
        /// </summary>
        protected readonly DRAREREX.System.Video.Contracts.Controllers.Monitor.IAdditionalFormCreator AdditionalFormCreator;

        public abstract bool OpenAlarmReview(IFullBoardSettings alarmBoardSettings, ICameraAdapter camera, string displayId);

        public abstract bool OpenCamera(ICameraAdapter camera,
            string displayId = null,
            OpenCameraViewMode? viewMode = null,
            DateTime? archivePosition = null,
            string query = null);

        public abstract bool OpenGroup(
            string group,
            string displayId = null,
            OpenCameraViewMode? viewMode = null,
            DateTime? archivePosition = null);

        public abstract Task<bool> OpenLayoutAsync(ILayout layout,
            string displayId = null,
            DateTime? archivePosition = null);

        /// <summary>
        /// Открывает лейаут вкладку для переданного лейаута
        /// </summary>
        public abstract Task<bool> OpenLayoutAsync(Guid layoutGuid, int monitorNumber = 0, string domainName = null);

        /// <summary>
        /// Открывает предыдущий открытый лейаут ИЛИ перещелкивает режим, на соответствующий
        /// переданному времени
        /// </summary>
        /// <param name="archivePosition">Момент времени открытия архива</param>
        public abstract Task<bool> OpenPreviousLayoutAsync(DateTime archivePosition);

        public abstract void OpenPreviousLayout();

        public abstract bool OpenMap(Monitor monitor, string mapIdOrName, Tuple<PointF, uint> position);

        public abstract bool OpenCameraFromMap(ICameraAdapter camera, MapArrangement mapArrangement, bool mapFullScreen);

        public abstract bool OpenCameraFromMap(IReadOnlyCollection<ICameraAdapter> cameras, MapArrangement mapArrangement, bool mapFullScreen);

        public abstract Task<bool> EnterImmersionForCameraAsync(string cameraName, string domainName, int monitorNumber);

        public abstract void SetSlideShow(bool isStart, int monitorNumber, int slideshowNumber);

        public abstract void RestoreLayout(int monitorNumber);

        /// <summary>
        /// The hook OpenSearch relies on to find where the search runs. Returning false makes
        /// OpenSearch log and return false without touching any view. It receives the final camera
        /// list, which is the group's cameras when a group name was given.
        /// </summary>
        protected abstract bool TryGetMonitorController(
            IMonitorForm owner,
            string displayId,
            IEnumerable<(ICameraAdapter, EquipmentInfo)> camerasInfo,
            out IMonitorController monitorController);

        /// <summary>
        /// Expression-bodied, so WithContext(this) is called again on every access.
        /// </summary>
        protected ILogger Log => global::DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);

        protected BaseLayoutSwitcher(IBusinessLayerProvider blProvider)
        {
            BlProvider = Guard.ArgumentNotNull(blProvider, nameof(blProvider));

            // Runs during construction, so the service locator must already be set up before any
            // switcher is created.
            AdditionalFormCreator = DependencyInjector.ServiceLocator.GetInstance<DRAREREX.System.Video.Contracts.Controllers.Monitor.IAdditionalFormCreator>();
        }

        public void Dispose()
        {
            // Dispose is not virtual and only forwards here, so derived classes put their cleanup
            // in OnDispose.
            OnDispose();
        }

        protected virtual void OnDispose()
        {
        }

        public virtual Task<bool> OpenLayoutForBookmarkAsync(Bookmark bookmark,
            IEnumerable<ICameraAdapter> cameras,
            string displayId,
            DateTime? archivePosition = null)
        {
            // Default for switchers without bookmark support: a completed task holding false, so
            // callers can await it without error.
            return Task.FromResult(false);
        }

        public virtual bool OpenSearch(IMonitorForm owner,
            string groupName,
            IEnumerable<(ICameraAdapter, EquipmentInfo)> camerasInfo,
            IQuery query,
            TimeRange range,
            string displayId = null,
            bool toggleMap = false,
            bool performSearch = true,
            ArchiveSearchPeriod searchPeriod = ArchiveSearchPeriod.Empty)
        {
            // A deferred query, re-run each time cameras is enumerated below. Select throws
            // ArgumentNullException if camerasInfo is null, even when a group name is given.
            var cameras = camerasInfo.Select(info => info.Item1);
            // Nothing to show. For example, an empty camerasInfo with a null or empty groupName
            // returns false here without logging.
            if (cameras.IsNullOrEmpty() && String.IsNullOrEmpty(groupName))
            {
                return false;
            }

            // A group name takes priority: the passed cameras are replaced by the cameras found in
            // the group.
            if (!String.IsNullOrEmpty(groupName))
            {
                // Blocks the calling thread until the asynchronous search finishes.
                var camerasFromGroup = CallHelper.RunSynchronously(() => BlProvider.SearchForCameraAdaptersAsync(new[] { groupName }, "", true, true));

                // Access is checked against the cameras found in the group; with an empty group
                // All returns true, so only the layouts-tab right is checked.
                if (!CheckAccessForLayoutsTab() || !camerasFromGroup.All(CheckCameraAccessForArchive))
                {
                    Log.Info("Open camera request rejected: no access rights");
                    return false;
                }

                // Group cameras carry no EquipmentInfo, so the controller lookup gets null for
                // each of them.
                camerasInfo = camerasFromGroup.Select(camera => (camera, (EquipmentInfo)null));
                // Re-derived because the earlier query was bound to the old camerasInfo sequence;
                // without this line cameras would still enumerate the passed cameras.
                cameras = camerasInfo.Select(info => info.Item1);

                // Reached only after the access check passed, so an empty group ends here with its
                // own log message.
                if (cameras.IsNullOrEmpty())
                {
                    Log.Info("Can't open group, camera's list is empty");
                    return false;
                }
            }

            if (!TryGetMonitorController(owner, displayId, camerasInfo, out var monitorController))
            {
                Log.Info("Can't open search, monitorController is null");
                return false;
            }

            // TimeRange.Empty means the controller keeps its current archive range.
            if (!range.Equals(TimeRange.Empty))
            {
                monitorController.ChangeArchiveRange(range);
            }

            // First cannot throw here. Without a group name the check at the top rejected an empty
            // list, and with one the group check did.
            monitorController.SetSelectedChannelFor(cameras.First());

            // Runs after the selected channel is set, so this call sees the first camera as the
            // selected one.
            monitorController.SetSelectedChannelArchiveSearchMode(query, cameras, performSearch, searchPeriod);

            if (toggleMap)
            {
                monitorController.VideoMonitorView.ToggleMap();
            }

            return true;
        }

        /// <summary>
        /// True only when the adapter and its Camera are non-null, the user has the archive or the
        /// direct-request right, and the camera has an archive. For example, an archive right with
        /// HasArchive false gives false.
        /// </summary>
        protected bool CheckCameraAccessForArchive(ICameraAdapter camera)
        {
            if (camera?.Camera is null)
            {
                return false;
            }

            return (SecurityPermissionChecker.CheckCameraAccess(camera, ECameraAccess.EArchive)
                || SecurityPermissionChecker.CheckCameraAccess(camera, ECameraAccess.ECanDirectRequest))
                && camera.HasArchive;
        }

        protected bool CheckAccessForLayoutsTab()
        {
            // Passes if the layouts-tab feature is allowed in at least one domain.
            return SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(EFeatureAccess.ELayoutsTab);
        }
    }
}
