/*
 * PointCommentPrimititve draws a comment anchored to a single fixed point. It stores the point in
 * relative form and converts it to zoomed absolute coordinates through the drawing area. It draws
 * that point with an arrow from the comment view, and serializes only the original relative point.
 */
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment.Primitive.Static
{
    using global::System.Drawing;

    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;
    using CommentPrimitiveType = DRAREREX.BusinessLayer.Contracts.LogicalObjects.CommentPrimitiveType;

    public class PointCommentPrimititve : AbstractCommentPrimitive
    {
        public PointCommentPrimititve(ICommentPointPrimitiveRenderer renderer, PointF point, IVideoFrameDrawingArea drawingArea, IMosaicRenderer mosaicRenderer = null)
            : base(drawingArea, renderer)
        {
            // The renderer is checked for null. The point is a struct, so it needs no check.
            _renderer = renderer.ArgumentNotNull("renderer");
            _point = point;
            ResolvePrimitiveToDraw();
        }

        public override CommentPrimitiveSerializationInfo Info
        {
            get
            {
                return new CommentPrimitiveSerializationInfo  {Type = CommentPrimitiveType.Point, Point = _point };
            }
        }

        public override void Draw(IPrimitiveStyle style)
        {
            if (style != null)
            {
                // Unlike the ellipse and rectangle renderers, the point renderer receives neither
                // the drawing area nor a mosaic renderer.
                _renderer.Draw(style, _pointToDraw, ArrowBegin, ArrowEnd, Alpha, Highlighting);
            }
        }

        protected override void ResolvePrimitiveToDraw()
        {
            bool isInside;
            // Whether the point falls inside the area is ignored, so a point outside is still
            // drawn at its converted position.
            _pointToDraw = DrawingArea.GetZoomedAbsoluteCoord(_point, out isInside, false, false);
        }

        protected override void ResolveArrow()
        {
            ArrowBegin = PrimitiveHelper.GetArrowBegin(CurrentCommentViewRectangle, _pointToDraw);
            // When the view rectangle covers the point, begin and end are equal and the arrow has
            // zero length. Otherwise the arrow ends exactly on the point.
            if (CurrentCommentViewRectangle.Contains(_pointToDraw))
            {
                ArrowEnd = ArrowBegin;
            }
            else
            {
                ArrowEnd = _pointToDraw;
            }
        }

        private readonly ICommentPointPrimitiveRenderer _renderer;
        private readonly PointF _point;
        /// <summary>
        /// This field is recomputed by ResolvePrimitiveToDraw, and ResolveArrow reads it, so it
        /// must be resolved first.
        /// </summary>
        private Point _pointToDraw;
    }
}
