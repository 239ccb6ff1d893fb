/*
 * Full zoom step, at zoom value 1, which takes the above-0.98 branch in the container size
 * calculation. Only zooming out is allowed, and the next state is always Zero.
 */
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Utility.ValueChangeAnimation;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.System.Video.Controls.Monitor.Zoom
{
    public class FullZoomState : AbstractZoomState
    {
        private const float ZOOM_VALUE = 1f;

        public FullZoomState(IVideoMonitorView videoMonitorView, int index) : base(videoMonitorView, index, ZOOM_VALUE)
        {
        }

        public override ZoomStep Step
        {
            get { return ZoomStep.ZoomFull; }
        }

        /// <summary>
        /// The zoom type is not checked here, so any next-state request from Full leads to
        /// ZeroZoomState.
        /// </summary>
        protected override AbstractZoomState GetNexState(ZoomType zoomType, int index, bool map)
        {
            return new ZeroZoomState(View, index);
        }

        public override bool IsZoomPossible(ZoomType zoomType, int index)
        {
            return zoomType == ZoomType.ZoomOut;
        }
    }
}
