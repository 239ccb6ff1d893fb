/*
 * Drawing area that maps relative points over the video size less the offset on each side.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

using DRAREREX.Framework.Utility;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    public class OverlayTextVideoFrameDrawingArea : VideoFrameDrawingArea
    {
        public OverlayTextVideoFrameDrawingArea(IWidget frame) : base(frame) { }
        
        public override Point GetZoomedAbsoluteCoord(PointF relCoord, out bool success, bool fit = false, bool useCameraTransform = false)
        {
            // Always reports success, and ignores both the `fit` and `useCameraTransform` flags.
            success = true;

            // The usable size is shrunk by twice `Offset`, and the result is shifted back by
            // `Offset`. For example, an offset of 10 gives an area 20 smaller in each dimension,
            // starting at 10.
            return MathHelper.RelativePointToAbsolute(GetVideoSize() - Offset - Offset,
                relCoord, fit) + Offset;
        }
    }
}
