/*
 * Second zoom step, at zoom value 0.98, where the cell fills the monitor exactly: zooming in leads
 * to Full and zooming out leads to First.
 */
using DRAREREX.Framework.Utility;
using System.Linq;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.UI.Utility.ValueChangeAnimation;

namespace DRAREREX.System.Video.Controls.Monitor.Zoom
{
    public class SecondZoomState : AbstractZoomState
    {
        public const float ZOOM_VALUE = 0.98f;
        public SecondZoomState(IVideoMonitorView videoMonitorView, int index)
            : base(videoMonitorView, index, ZOOM_VALUE)
        {
        }

        public override ZoomStep Step
        {
            get { return ZoomStep.ZoomSecond; }
        }

        protected override AbstractZoomState GetNexState(ZoomType zoomType, int index, bool map)
        {
            return zoomType == ZoomType.ZoomIn
                ? (AbstractZoomState)new FullZoomState(View, index)
                : new FirstZoomState(View, index);
        }

        /// <summary>
        /// Zoom out is allowed only when no side of the padding is above 0.02. Padding values are
        /// integers, so each side must be zero or negative; zoom in is always allowed.
        /// </summary>
        public override bool IsZoomPossible(ZoomType zoomType, int index)
        {
            if (zoomType == ZoomType.ZoomOut)
            {
                var padding = GetPadding();
                return padding.Left <= 0.02f && padding.Top <= 0.02f
                    && padding.Right <= 0.02f && padding.Bottom <= 0.02f;
            }
            return true;
        }
    }
}
