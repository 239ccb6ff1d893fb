/*
 * Drawing area that, once stitching is initialized, takes the video bounds from the stitching
 * model's mesh. Until then, both size and rectangle fall back to the base digital-zoom behaviour.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    public class StitchingVideoFrameDrawingArea : DigitalZoomVideoFrameDrawingArea
    {
        private readonly IVideoStitching _stitching;
        private readonly IMonitorVideoFrame _frame;

        public StitchingVideoFrameDrawingArea(IMonitorVideoFrame frame, IVideoStitching stitching) 
            : base(frame, frame.DigitalZoomPresenter)
        {
            _frame = frame;
            _stitching = stitching;
            RestrictByAreaBounds = false;
        }

        public override Size GetVideoSize()
        {
            if (!_stitching.IsInitialized)
            {
                return base.GetVideoSize();
            }
            // Derived from `GetVideoRectangle` so that size and rectangle always agree while
            // stitching is active.
            return GetVideoRectangle().Size;
        }

        public override Rectangle GetVideoRectangle()
        {
            if (!_stitching.IsInitialized)
            {
                return base.GetVideoRectangle();
            }
            // The mesh bounds are converted to an integer `Rectangle`, so this rectangle can lie
            // outside the control's area.
            return _frame.StitchingModel.Mesh.Bounds.ToRectangle();
        }
    }
}
