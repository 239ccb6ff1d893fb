using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    /// <summary>
    /// Drawing area of a frame with digital zoom: the whole picture is ZoomedVideoSize pixels large
    /// and shifted by ZoomedWindowPosition, both kept by the frame's digital-zoom presenter. Until
    /// the presenter has a size, the plain frame mapping applies.
    /// </summary>
    public class DigitalZoomVideoFrameDrawingArea : VideoFrameDrawingArea
    {
        private readonly IVideoFrameDigitalZoomPresenter _digitalZoomPresenter;

        public DigitalZoomVideoFrameDrawingArea(IWidget frame, IVideoFrameDigitalZoomPresenter digitalZoomPresenter)
            : base(frame)
        {
            _digitalZoomPresenter = Guard.ArgumentNotNull(digitalZoomPresenter, "digitalZoomPresenter");
        }

        private bool isZoomed => !_digitalZoomPresenter.ZoomedVideoSize.IsEmpty;

        public override Size GetVideoSize()
        {
            return isZoomed ? _digitalZoomPresenter.ZoomedVideoSize : base.GetVideoSize();
        }

        public override Rectangle GetVideoRectangle()
        {
            return isZoomed ? GetVideoRectangle(Offset, GetVideoSize()) : base.GetVideoRectangle();
        }

        /// <summary>
        /// The zoomed picture's rectangle in the frame's client area.
        /// </summary>
        protected virtual Rectangle GetVideoRectangle(Size offset, Size videoSize)
        {
            return new Rectangle(Frame.ClientRectangle.Location + new Size(_digitalZoomPresenter.ZoomedWindowPosition) + offset, videoSize);
        }

        public override Point GetZoomedAbsoluteCoord(PointF relCoord, out bool success, bool fit = false, bool useCameraTransform = false)
        {
            if (!isZoomed)
            {
                return base.GetZoomedAbsoluteCoord(relCoord, out success, fit, useCameraTransform);
            }
            success = true;
            Rectangle rect = GetVideoRectangle();
            return MathHelper.RelativePointToAbsolute(rect.Size, relCoord, fit) + new Size(rect.Location);
        }

        public override PointF GetInputRelativeCoord(Point absCoord, out bool success, bool fit = false, bool useCameraTransform = false)
        {
            if (!isZoomed)
            {
                return base.GetInputRelativeCoord(absCoord, out success, fit, useCameraTransform);
            }
            success = true;
            Rectangle rect = GetVideoRectangle();
            AddBoundsOffset(rect, ref absCoord);
            return MathHelper.AbsolutePointToRelative(rect.Size, absCoord, fit);
        }
    }
}
