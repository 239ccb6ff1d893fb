/*
 * Declares operations that change what a display or monitor shows: search, alarm review, cameras,
 * groups, layouts, maps, bookmarks, immersion and slideshows. Some calls name their target with an
 * optional display id string and others with an integer monitor number. Most open calls report a
 * bool, either directly or through Task<bool>.
 */
using Norvivio.Bl.Bookmarks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;

namespace DRAREREX.Framework.UI.Contracts.Controllers
{
    using Monitor = DRAREREX.BusinessLayer.Contracts.LogicalObjects.Monitor;

    public interface ILayoutSwitcher
    {
        /// <summary>
        /// Each camerasInfo entry is a named tuple that pairs a camera adapter with its
        /// EquipmentInfo.
        /// </summary>
        bool OpenSearch(IMonitorForm owner, string groupName,
            IEnumerable<(ICameraAdapter Camera, EquipmentInfo EqInfo)> camerasInfo,
            IQuery query, TimeRange range, string displayId = null, bool toggleMap = false,
            bool performSearch = true, ArchiveSearchPeriod searchPeriod = ArchiveSearchPeriod.Default);

        bool OpenAlarmReview(IFullBoardSettings alarmBoardSettings, ICameraAdapter camera, string displayId);

        bool OpenCamera(ICameraAdapter camera, string displayId = null, OpenCameraViewMode? viewMode = null,
            DateTime? archivePosition = null, string query = null);

        bool OpenGroup(string group, string displayId = null, OpenCameraViewMode? viewMode = null,
            DateTime? archivePosition = null);

        /// <summary>
        /// The two overloads select a layout in different ways: the first takes a layout object
        /// with an optional display id and archive position, and the second takes a Guid, with
        /// monitor number defaulting to 0 and domain name to null.
        /// </summary>
        Task<bool> OpenLayoutAsync(ILayout layout, string displayId = null, DateTime? archivePosition = null);
        Task<bool> OpenLayoutAsync(Guid layoutGuid, int monitorNumber = 0, string domainName = null);

        /// <summary>
        /// The async form requires an archive position, while the void form takes none.
        /// </summary>
        Task<bool> OpenPreviousLayoutAsync(DateTime archivePosition);
        void OpenPreviousLayout();

        /// <summary>
        /// Monitor resolves through the file's alias to the business-layer type, not to
        /// System.Threading.Monitor.
        /// </summary>
        bool OpenMap(Monitor monitor, string mapIdOrName, Tuple<PointF, uint> position);

        Task<bool> OpenLayoutForBookmarkAsync(Bookmark bookmark, IEnumerable<ICameraAdapter> cameras,
            string displayId, DateTime? archivePosition = null);

        bool OpenCameraFromMap(ICameraAdapter camera, MapArrangement mapArrangement, bool mapFullScreen);

        bool OpenCameraFromMap(IReadOnlyCollection<ICameraAdapter> cameras, MapArrangement mapArrangement,
            bool mapFullScreen);

        Task<bool> EnterImmersionForCameraAsync(string cameraName, string domainName, int monitorNumber);

        void SetSlideShow(bool isStart, int monitorNumber, int slideshowNumber);
        void RestoreLayout(int monitorNumber);
    }
}
