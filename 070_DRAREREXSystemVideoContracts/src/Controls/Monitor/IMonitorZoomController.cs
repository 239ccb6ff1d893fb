/*
 * Declares a disposable zoom controller. It exposes the current ZoomStep and whether zoom is
 * active, takes requests to zoom to a step, in or out, and raises events that carry a ZoomStep at
 * start and finish and a ZoomType on request.
 */
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.Utility;

using System;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor {

    public interface IMonitorZoomController : IDisposable {

        event DataEventHandler<ZoomStep> ZoomProcessStarted;

        event DataEventHandler<ZoomType> ZoomProcessRequested;

        event DataEventHandler<ZoomStep> ZoomProcessFinished;

        ZoomStep Step { get; }

        bool ZoomActive { get; }

        ISideToolbarManager SideToolbarManager { get; set; }

        void ZoomRequest(ZoomStep step);

        void ZoomOutRequest();

        void SetSelectedControlIndex(int index, bool isZoomPermitted);

        bool IsZoomPossibleForChannel(ZoomType zoom, int channelIndex);

        // One zoom step in, as the joystick's zoom button asks (119 DesktopUsbCommandExecutor).
        void ZoomInRequest();
    }
}
