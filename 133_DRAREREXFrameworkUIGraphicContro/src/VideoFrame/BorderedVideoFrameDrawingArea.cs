/*
 * Narrows the video rectangle computed by the digital-zoom base class by a fixed 4 × 4 pixels for
 * cell borders, keeping its top-left corner.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    public class BorderedVideoFrameDrawingArea : DigitalZoomVideoFrameDrawingArea
    {
        private readonly Size _cellBordersSize = new Size( 4, 4 );

        public BorderedVideoFrameDrawingArea( IWidget frame, IVideoFrameDigitalZoomPresenter digitalZoomPresenter )
            : base( frame, digitalZoomPresenter )
        { }

        protected override Rectangle GetVideoRectangle( Size offset, Size videoSize )
        {
            Rectangle rectFromBase = base.GetVideoRectangle( offset, videoSize );
            // An empty rectangle is returned unchanged instead of being shrunk. A 640 × 480
            // rectangle becomes 636 × 476.
            return rectFromBase.IsEmpty ? rectFromBase : new Rectangle( rectFromBase.Location, rectFromBase.Size - this._cellBordersSize );
        }
    }
}
