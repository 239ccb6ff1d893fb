/*
 * RectangleCommentPrimitive draws a rectangle comment whose position can change over time. It
 * stores rectangles in relative coordinates, keyed by time. UpdatePrimitiveByCurrentTime chooses
 * the one in force. ResolvePrimitiveToDraw maps it to an absolute rectangle in the drawing area,
 * and ResolveArrow asks PrimitiveHelper for both arrow ends between the comment view and that
 * rectangle. Draw forwards everything, with the drawing area and optional mosaic renderer, to the
 * rectangle renderer. Serialization keeps the relative dictionary.
 */
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment.Primitive.Static
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Linq;

    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;
    using DRAREREX.Framework.Utility;
    using CommentPrimitiveType = DRAREREX.BusinessLayer.Contracts.LogicalObjects.CommentPrimitiveType;

    public class RectangleCommentPrimitive : AbstractCommentPrimitive
    {
        public RectangleCommentPrimitive(
            ICommentRectanglePrimitiveRenderer renderer,
            IDictionary<DateTime, RectangleF> rectangles,
            IVideoFrameDrawingArea drawingArea,
            IMosaicRenderer mosaicRenderer = null)
            : base(drawingArea, renderer)
        {
            Renderer = renderer.ArgumentNotNull("renderer");
            MosaicRenderer = mosaicRenderer;
            RelativeRects = rectangles;
            // Until a time update happens, the first rectangle in enumeration order is shown; with
            // no entries the empty rectangle is used.
            _relativeRectangle = rectangles.Any() ? rectangles.Values.First() : RectangleF.Empty;
            ResolvePrimitiveToDraw();
        }

        public override void Draw(IPrimitiveStyle style)
        {
            if (style == null)
            {
                // A null style skips drawing entirely.
                return;
            }

            Renderer.Draw(style, _rectangleToDraw, ArrowBegin, ArrowEnd, Alpha, Highlighting, DrawingArea, MosaicRenderer);
        }

        /// <summary>
        /// Relative rectangles are serialized, so the saved data stays independent of the current
        /// drawing area.
        /// </summary>
        public override CommentPrimitiveSerializationInfo Info
        {
            get
            {
                return new CommentPrimitiveSerializationInfo
                {
                    Rectangles = RelativeRects,
                    Type = CommentPrimitiveType.Rectangle
                };
            }
        }

        protected override void ResolvePrimitiveToDraw()
        {
            _rectangleToDraw = PrimitiveHelper.GetAbsoluteRectangleByDrawingArea(_relativeRectangle, DrawingArea);
        }

        public override void UpdatePrimitiveByCurrentTime(DateTime time)
        {
            if (!RelativeRects.Any())
            {
                return;
            }

            // This is the same search as in the ellipse primitive. For keys 10, 20 and 30 and time
            // 15 the result is 10; any time at or before 10 also gives 10, the first key. The
            // result is correct only when keys enumerate in ascending order.
            DateTime currentTime = RelativeRects.Keys.First();
            foreach (var k in RelativeRects.Keys)
            {
                if (k >= time)
                {
                    break;
                }

                currentTime = k;
            }

            _relativeRectangle = RelativeRects[currentTime];
            // The absolute rectangle is refreshed before the arrow, because ResolveArrow reads
            // _rectangleToDraw.
            ResolvePrimitiveToDraw();
            ResolveArrow();
        }

        protected override void ResolveArrow()
        {
            // A single helper call returns both ends as a pair, unlike the point and ellipse
            // primitives, which compute begin and end separately.
            var arrowCoordinates = PrimitiveHelper.GetArrowCoordinates(CurrentCommentViewRectangle, _rectangleToDraw);
            ArrowBegin = arrowCoordinates.First;
            ArrowEnd = arrowCoordinates.Second;
        }

        protected readonly ICommentRectanglePrimitiveRenderer Renderer;
        protected readonly IMosaicRenderer MosaicRenderer;
        protected readonly IDictionary<DateTime, RectangleF> RelativeRects;
        protected RectangleF _relativeRectangle;
        /// <summary>
        /// This field is private, so subclasses reach the absolute rectangle only through the
        /// overridden methods.
        /// </summary>
        private Rectangle _rectangleToDraw;
    }
}
