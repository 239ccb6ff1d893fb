/*
 * EllipseMaskCommentPrimitive is an ellipse comment that keeps all the timing, drawing and arrow
 * behavior of EllipseCommentPrimitive. It differs only in the type it reports when serialized, so
 * it is restored as a mask.
 */
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment.Primitive.Static
{
    using global::System;
    using global::System.Collections.Generic;

    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;
    using DRAREREX.Framework.Utility;

    public class EllipseMaskCommentPrimitive : EllipseCommentPrimitive
    {
        /// <summary>
        /// Unlike the base class, the mosaic renderer is a required argument here, though null is
        /// still not rejected.
        /// </summary>
        public EllipseMaskCommentPrimitive(IEllipseCommentPrimitiveRenderer renderer, IDictionary<DateTime, EllipsF> relativeEllipses, IVideoFrameDrawingArea drawingArea, IMosaicRenderer mosaicRenderer)
            : base(renderer, relativeEllipses, drawingArea, mosaicRenderer)
        {
        }

        /// <summary>
        /// Only the type tag changes; the same relative ellipse dictionary is serialized.
        /// </summary>
        public override CommentPrimitiveSerializationInfo Info
        {
            get
            {
                return new CommentPrimitiveSerializationInfo
                           {
                               Type = CommentPrimitiveType.EllipseMask, 
                               Ellipses = RelativeEllipses
                           };
            }
        }
    }
}
