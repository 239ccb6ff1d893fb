/*
 * RectangleMaskCommentPrimitive is a rectangle comment whose timing, drawing and arrow logic all
 * come from RectangleCommentPrimitive. Only its serialized type differs, so it is restored as a
 * rectangle mask.
 */
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment.Primitive.Static
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;

    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;

    public class RectangleMaskCommentPrimitive : RectangleCommentPrimitive
    {
        /// <summary>
        /// The mosaic renderer is required here, with no default value, though it may still be
        /// passed as null.
        /// </summary>
        public RectangleMaskCommentPrimitive(
            ICommentRectanglePrimitiveRenderer renderer,
            IDictionary<DateTime, RectangleF> rectangles,
            IVideoFrameDrawingArea drawingArea,
            IMosaicRenderer mosaicRenderer)
            : base(renderer, rectangles, drawingArea, mosaicRenderer)
        {
        }

        /// <summary>
        /// The same relative rectangle dictionary is written; only the type tag marks it as a mask.
        /// </summary>
        public override CommentPrimitiveSerializationInfo Info
        {
            get
            {
                return new CommentPrimitiveSerializationInfo
                {
                    Type = CommentPrimitiveType.RectangleMask,
                    Rectangles = RelativeRects
                };
            }
        }
    }
}
