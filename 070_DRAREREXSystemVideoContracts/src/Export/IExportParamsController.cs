/*
 * Declares a disposable drop-down panel controller that gathers export parameters. It hands them
 * on through DoExport or reports cancellation. Its dialog opens either for a list of export
 * requests or for a bookmark.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Video.Contracts.Export
{
    public interface IExportParamsController : IDropDownPanelController, IDisposable
    {
        event DataEventHandler<ExportParams> DoExport;
        event EventHandler CancelRequested;
        event DataEventHandler<bool> ApplyMaskChanged;

        void ShowExportDialog(List<IExportToFileRequest> requests, bool videoOnly, bool forManyPeriods);
        void ShowExportDialog(Norvivio.Bl.Bookmarks.Bookmark bookmark);
        /// <summary>
        /// Returns one tuple per camera, with the named elements CameraAdapter and Detectors.
        /// </summary>
        IReadOnlyCollection<(ICameraAdapter CameraAdapter, IList<IDetector> Detectors)> GetVmdaTrackingDetectors(IEnumerable<ICameraAdapter> cameras);
    }
}
