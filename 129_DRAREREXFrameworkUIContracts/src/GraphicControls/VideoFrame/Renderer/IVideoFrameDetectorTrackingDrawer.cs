/*
 * Contract for drawing detector tracking objects onto a video frame's drawing area, with options
 * for tracking display and time-compressor mode.
 */
using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer
{
    public interface IVideoFrameDetectorTrackingDrawer
    {
        void Draw(IEnumerable<IDetectorTrackingObject> trackingObjects, bool showTrackingOptions, bool isTimeCompressorMode);
        IVideoFrameDrawingArea DrawingArea { get; }
    }
}
