/*
 * Declares a controller that is started on a video monitor view and can be stopped. It raises
 * events to zoom to an area or to move to a point.
 */
using System;
using System.Drawing;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controllers.Monitor
{
    public interface IAreaZoomController
    {
        event EventHandler<ZoomToAreaRequestedEventArgs> ZoomToAreaRequested;
        event DataEventHandler<PointF> PointMoveCommandRequested;

        void Start(IVideoMonitorView videoMonitorView);
        void Stop();
    }
}
