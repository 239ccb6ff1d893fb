/*
 * First zoom step, at zoom value 0.5: zooming out returns to Zero, and zooming in goes to Full or
 * Second depending on how large the cell already is.
 */
using DRAREREX.Framework.Utility;
using System.Windows.Forms;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.UI.Utility.ValueChangeAnimation;

namespace DRAREREX.System.Video.Controls.Monitor.Zoom
{
    public class FirstZoomState : AbstractZoomState
    {
        public const float ZOOM_VALUE = 0.50f;

        public FirstZoomState(IVideoMonitorView videoMonitorView, int index)
            : base(videoMonitorView, index, ZOOM_VALUE)
        {
        }

        public override ZoomStep Step
        {
            get { return ZoomStep.ZoomFirst; }
        }

        protected override AbstractZoomState GetNexState(ZoomType zoomType, int index, bool map)
        {
            if (zoomType == ZoomType.ZoomOut)
            {
                return new ZeroZoomState(View, index);
            }

            // A cell whose width or height is already at least 0.98 of the layout would not grow
            // at Second, so the state jumps straight to Full.
            if (IsSizeMatchesByZoom(0.98f))
            {
                return new FullZoomState(View, index);
            }
            return new SecondZoomState(View, index);
        }

        /// <summary>
        /// Zoom in is always allowed; zoom out only when this state's padding is not empty, that
        /// is, when the container is actually moved or scaled.
        /// </summary>
        public override bool IsZoomPossible(ZoomType zoomType, int index)
        {
            return zoomType != ZoomType.ZoomOut || GetPadding() != Padding.Empty;
        }
    }
}
