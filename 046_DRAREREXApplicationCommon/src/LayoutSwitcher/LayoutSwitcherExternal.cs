/*
 * Switcher for hosts that need archive search but no layout switching. The inherited OpenSearch
 * works because TryGetMonitorController finds the monitor controller of the form that owns the
 * request. OpenLayoutForBookmarkAsync keeps the base result of false. Every other public operation
 * throws NotImplementedException, so camera, group, map, layout, immersion, slideshow and restore
 * requests must not be routed to this type.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;

using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Application.Common.LayoutSwitcher
{
    using Monitor = DRAREREX.BusinessLayer.Contracts.LogicalObjects.Monitor;

    /// <summary>
    /// Использовать как стаб в случаях, когда не нужны переключения лейаутов
    /// </summary>
    public sealed class LayoutSwitcherExternal : BaseLayoutSwitcher
    {
        /// <summary>
        /// The base constructor also resolves AdditionalFormCreator, which TryGetMonitorController
        /// needs.
        /// </summary>
        public LayoutSwitcherExternal(IBusinessLayerProvider blProvider) : base(blProvider)
        {
        }

        public override bool OpenAlarmReview(IFullBoardSettings alarmBoardSettings, ICameraAdapter camera, string displayId)
        {
            throw new NotImplementedException();
        }

        public override bool OpenCamera(ICameraAdapter camera, string displayId = null, OpenCameraViewMode? viewMode = null, DateTime? archivePosition = null, string query = null)
        {
            throw new NotImplementedException();
        }

        public override Task<bool> OpenPreviousLayoutAsync(DateTime archivePosition)
        {
            throw new NotImplementedException();
        }

        public override void OpenPreviousLayout()
        {
            throw new NotImplementedException();
        }

        public override bool OpenMap(Monitor monitor, string mapIdOrName, Tuple<PointF, uint> position)
        {
            throw new NotImplementedException();
        }

        public override bool OpenCameraFromMap(ICameraAdapter camera, MapArrangement mapArrangement, bool mapFullScreen)
        {
            throw new NotImplementedException();
        }

        public override bool OpenCameraFromMap(IReadOnlyCollection<ICameraAdapter> cameras, MapArrangement mapArrangement, bool mapFullScreen)
        {
            throw new NotImplementedException();
        }

        public override bool OpenGroup(string group, string displayId = null, OpenCameraViewMode? viewMode = null, DateTime? archivePosition = null)
        {
            throw new NotImplementedException();
        }

        public override Task<bool> OpenLayoutAsync(ILayout layout, string displayId = null, DateTime? archivePosition = null)
        {
            throw new NotImplementedException();
        }

        public override Task<bool> OpenLayoutAsync(Guid layoutGuid, int monitorNumber = 0, string domainName = null)
        {
            throw new NotImplementedException();
        }

        public override Task<bool> EnterImmersionForCameraAsync(string cameraName, string domainName, int monitorNumber)
        {
            throw new NotImplementedException();
        }

        public override void SetSlideShow(bool isStart, int monitorNumber, int slideshowNumber)
        {
            throw new NotImplementedException();
        }

        public override void RestoreLayout(int monitorNumber)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// displayId and camerasInfo are ignored; the controller depends only on the owner form.
        /// </summary>
        protected override bool TryGetMonitorController(
            IMonitorForm owner,
            string displayId,
            IEnumerable<(ICameraAdapter, EquipmentInfo)> camerasInfo,
            out IMonitorController monitorController)
        {
            // Looks up the controller of the additional form that made the request. The
            // null-conditional on the next line covers a form with no controller.
            var formController = AdditionalFormCreator.GetFormController(owner);

            monitorController = formController?.MonitorController;

            // False sends OpenSearch to its "monitorController is null" log and a false result.
            return monitorController != null;
        }
    }
}
