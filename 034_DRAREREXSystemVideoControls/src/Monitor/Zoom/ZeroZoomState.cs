/*
 * Unzoomed state: the padding is always empty, only zooming in is allowed, and the next state is
 * chosen from the cell's size rather than from the zoom type.
 */
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.Framework.UI.Contracts.Zoom;
using System.Windows.Forms;

namespace DRAREREX.System.Video.Controls.Monitor.Zoom
{
    public class ZeroZoomState : AbstractZoomState
    {
        private const float ZOOM_VALUE = 1f;

        public ZeroZoomState(IVideoMonitorView videoMonitorView, int index)
            : base(videoMonitorView, index, ZOOM_VALUE)
        {
        }

        public override ZoomStep Step
        {
            get { return ZoomStep.ZoomZero; }
        }
        
        /// <summary>
        /// Example: a cell 0.5 wide fails the 0.98 check but passes the 0.5 check, so the next
        /// state is Second. A cell 0.25 wide fails both and gets First.
        /// </summary>
        protected override AbstractZoomState GetNexState(ZoomType zoomType, int index, bool map)
        {
            if (IsSizeMatchesByZoom(0.98f))
            {
                return new FullZoomState(View, index);
            }

            if (IsSizeMatchesByZoom(FirstZoomState.ZOOM_VALUE))
            {
                return new SecondZoomState(View, index);
            }
            return new FirstZoomState(View, index);
        }

        public override bool IsZoomPossible(ZoomType zoomType, int index)
        {
            return zoomType == ZoomType.ZoomIn;
        }

        /// <summary>
        /// Always empty, so entering this state resets the container to the full layout.
        /// </summary>
        protected override Padding GetPadding()
        {
            return Padding.Empty;
        }
    }
}
