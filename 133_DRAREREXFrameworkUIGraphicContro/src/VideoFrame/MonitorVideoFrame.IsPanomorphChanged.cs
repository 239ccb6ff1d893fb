using System;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    public partial class MonitorVideoFrame
    {
        /// <summary>
        /// IMonitorVideoFrame's, for the older zoom controller (VideoZoomController); this frame's panomorph
        /// state lives in its Panomorph status, and the frame raises no change of it.
        /// </summary>
#pragma warning disable 67
        public event EventHandler IsPanomorphChanged;
#pragma warning restore 67
    }
}
