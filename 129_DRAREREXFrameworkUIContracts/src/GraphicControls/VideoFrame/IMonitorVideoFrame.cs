using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface IMonitorVideoFrame : IBorderedVideoFrame
    {
        /// <summary>
        /// Hides the base StitchingModel with a more specific type.
        /// </summary>
        new IVideoFrameStitchingModel StitchingModel { get; }
        /// <summary>
        /// May return null when no object is under the point.
        /// </summary>
        IDetectorTrackingObject GetTrackingObjectByPoint(Point coord);

        /// <summary>
        /// The older zoom controller's (133 VideoZoomController) notice that the frame's panomorph mode changed.
        /// </summary>
        event EventHandler IsPanomorphChanged;
    }
}
