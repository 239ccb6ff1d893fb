using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.EditablePrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.StaticPrimitive;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment.Primitive.Editable;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment.Primitive.Static;
using DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Comment;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.Factories
{
    /// <summary>
    /// Builds every comment primitive together with its renderer, so each shape type is always
    /// paired with the drawing routine that matches it. Callers never choose the renderer
    /// themselves.
    /// </summary>
    public class CommentPrimitiveFactory : ICommentPrimitiveFactory
    {
        private readonly IGraphicControlsFactory _factory;

        public CommentPrimitiveFactory(IGraphicControlsFactory factory)
        {
            // Rejects a null factory at construction, so no primitive is ever built with a missing
            // factory.
            _factory = Guard.ArgumentNotNull(factory, "factory");
        }

        #region Editable

        #region Prymitive

        #region Rectangles

        ///<summary>
        /// Create new editable rectangle primitive
        ///</summary>
        ///<param name="rectangle">rectangle</param>
        ///<param name="drawingArea">video frame drawing area</param>
        public IEditableCommentRectanglePrimitive CreateEditableRectanglePrimitive(Rectangle rectangle, IVideoFrameDrawingArea drawingArea)
        {
            // Editable primitives receive the graphic controls factory in addition to the
            // renderer, which static primitives never get.
            return new EditableRectangleCommentPrimitive(_factory, new CommentRectanglePrimitiveRenderer(), rectangle, drawingArea);
        }
        ///<summary>
        /// Create new editable redtangle mask primitive
        ///</summary>
        ///<param name="rectangle">rectangle</param>
        ///<param name="drawingArea">video frame drawing area</param>
        public IEditableCommentPrimitive CreateEditableRectangleMaskPrimitive(Rectangle rectangle, IVideoFrameDrawingArea drawingArea, IMosaicRenderer mosaicRenderer)
        {
            // Mask primitives take the mosaic renderer from the caller rather than creating one,
            // so several masks can share the same mosaic renderer instance.
            return new EditableRectangleMaskCommentPrimitive(_factory, new RectangleMaskedCommentPrimitiveRenderer(), rectangle, drawingArea, mosaicRenderer);
        }

        ///<summary>
        /// Create new editable export area primitive
        ///</summary>
        ///<param name="rectangle">rectangle</param>
        ///<param name="drawingArea">video frame drawing area</param>
        public IEditableCommentRectanglePrimitive CreateExportAreaPrimitive(Rectangle rectangle, IVideoFrameDrawingArea drawingArea)
        {
            // The export area reuses the editable rectangle type and differs only in its renderer,
            // so it edits like a plain rectangle but is drawn as an export region.
            return new EditableRectangleCommentPrimitive(_factory, new ExportAreaPrimitiveRenderer(), rectangle, drawingArea);
        }

        #endregion

        #region Point

        ///<summary>
        /// Create new editable point primitive
        ///</summary>
        ///<param name="point">point</param>
        ///<param name="drawingArea">video frame drawing area</param>
        public IEditableCommentPointPrimitive CreateEditableCommentPointPrimitive(Point point, IVideoFrameDrawingArea drawingArea)
        {
            // The editable point uses the general primitive renderer, whereas the static point
            // below uses the point-specific renderer.
            return new EditableCommentPointPrimitive(_factory, new CommentPrimitiveRenderer(), point, drawingArea);
        }
        #endregion

        #region Ellipse

        /// <summary>
        /// Create new editable ellipse primitive
        /// </summary>
        public IEditableEllipseCommentPrimitive CreateEditableEllipseCommentPrimitive(Ellipse ellips, IVideoFrameDrawingArea drawingArea)
        {
            return new EditableEllipseCommentPrimitive(_factory, new EllipseCommentPrimitiveRenderer(), ellips, drawingArea);
        }

        /// <summary>
        /// Create new editable ellipse mask primitive
        /// </summary>
        public IEditableCommentPrimitive CreateEditableEllipseMaskCommentPrimitive(Ellipse ellips, IVideoFrameDrawingArea drawingArea, IMosaicRenderer mosaicRenderer)
        {
            // Same pairing as the rectangle mask: an ellipse shape with the ellipse mask renderer,
            // plus the caller's mosaic renderer for the blurred region.
            return new EditableEllipseMaskCommentPrimitive(_factory, new EllipseMaskedCommentPrimitiveRenderer(), ellips, drawingArea, mosaicRenderer);
        }

        #endregion

        #endregion
        #endregion

        #region Static

        #region Primitive

        #region Rectangles

        ///<summary>
        /// Create new rectangle primitive
        ///</summary>
        ///<param name="rectangles">rectangles</param>
        ///<param name="drawingArea">video frame drawing area</param>
        public ICommentPrimitive CreateRectanglePrimitive(IDictionary<DateTime, RectangleF> rectangles, IVideoFrameDrawingArea drawingArea)
        {
            // Static primitives hold shapes keyed by time, so a region can have a different
            // position on different frames. Unlike editable primitives, they are not given the
            // graphic controls factory.
            return new RectangleCommentPrimitive(new CommentRectanglePrimitiveRenderer(), rectangles, drawingArea);
        }
        ///<summary>
        /// Create new redtangle mask primitive
        ///</summary>
        ///<param name="rectangles">rectangles</param>
        ///<param name="drawingArea">video frame drawing area</param>
        public ICommentPrimitive CreateRectangleMaskPrimitive(IDictionary<DateTime, RectangleF> rectangles, IVideoFrameDrawingArea drawingArea, IMosaicRenderer mosaicRenderer)
        {
            return new RectangleMaskCommentPrimitive(new RectangleMaskedCommentPrimitiveRenderer(), rectangles, drawingArea, mosaicRenderer);
        }
        #endregion

        #region Point

        ///<summary>
        /// Create new point primitive
        ///</summary>
        ///<param name="point">point</param>
        ///<param name="drawingArea">video frame drawing area</param>
        public ICommentPrimitive CreatePointPrimitive(PointF point, IVideoFrameDrawingArea drawingArea)
        {
            // The static point takes a single floating point position rather than a time-keyed
            // set, so it is drawn at the same place on every frame.
            return new PointCommentPrimititve(new CommentPointPrimitiveRenderer(), point, drawingArea);
        }
        #endregion

        #region Ellipse

        /// <summary>
        /// Create new current ellipse primitive
        /// </summary>
        /// <param name="ellipses">ellipses</param>
        /// <param name="drawingArea">video frame drawing area</param>
        public ICommentPrimitive CreateEllipsePrimitive(IDictionary<DateTime, EllipsF> ellipses, IVideoFrameDrawingArea drawingArea)
        {
            return new EllipseCommentPrimitive(new EllipseCommentPrimitiveRenderer(), ellipses, drawingArea);
        }

        /// <summary>
        /// Create new current ellipse mask primitive
        /// </summary>
        /// <param name="ellipses">ellipses</param>
        /// <param name="drawingArea">video frame drawing area</param>
        public ICommentPrimitive CreateEllipseMaskPrimitive(IDictionary<DateTime, EllipsF> ellipses, IVideoFrameDrawingArea drawingArea, IMosaicRenderer mosaicRenderer)
        {
            // A new renderer is created on every call, so primitives never share renderer state
            // with each other.
            return new EllipseMaskCommentPrimitive(new EllipseMaskedCommentPrimitiveRenderer(), ellipses, drawingArea, mosaicRenderer);
        }

        #endregion

        #endregion

        #endregion
    }
}
