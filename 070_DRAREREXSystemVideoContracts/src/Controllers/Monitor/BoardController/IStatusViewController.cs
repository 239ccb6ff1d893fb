/*
 * Declares a disposable controller for host and camera status views. Callers clear the views, add
 * host statuses in bulk, update one host or a host's cameras, and scroll to a host. Events ask for
 * the camera view of a host container or for the host view.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController
{
    public interface IStatusViewController : IDisposable
    {
        void ClearViews();
        void AddHostStatuses(IEnumerable<IHostStatusInfoObject> infoObjects);
        void UpdateStatusForHost(IHostStatusInfoObject infoObject, bool hideThisHost = false);
        event DataEventHandler<IStatusHostContainer> RequestCameraView;
        event EventHandler RequestHostView;
        void UpdateStatusForCameras(IHostStatusInfoObject detailedHostStatus, bool defferedSort = false);
        void UpdateCameraViews();
        void ScrollAndShowHostView(IStatusHostContainer host);
    }
}
