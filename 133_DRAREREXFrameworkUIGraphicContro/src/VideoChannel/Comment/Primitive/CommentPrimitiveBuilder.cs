using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.StaticPrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment.Primitive
{
    /// <summary>
    /// Turns a comment's saved primitive into a drawable one, and owns the mosaic renderer that
    /// mask primitives draw with (the comment generation of BookmarkPrimitiveBuilder).
    /// </summary>
    public class CommentPrimitiveBuilder : IDisposable
    {
        private readonly ICommentPrimitiveFactory _primitiveFactory;
        private readonly IVideoFrameDrawingArea _drawingArea;

        private IMosaicRenderer _mosaicRenderer;

        public CommentPrimitiveBuilder(ICommentPrimitiveFactory primitiveFactory, IVideoFrameDrawingArea drawingArea)
        {
            _primitiveFactory = Guard.ArgumentNotNull(primitiveFactory, nameof(primitiveFactory));
            _drawingArea = Guard.ArgumentNotNull(drawingArea, nameof(drawingArea));
        }

        /// <summary>
        /// Any previous renderer is disposed before it is replaced, so only one stays alive.
        /// </summary>
        public void BuildMosaicRenderer(IVideoFrame videoFrame)
        {
            _mosaicRenderer?.Dispose();
            _mosaicRenderer = new MosaicRenderer(videoFrame);
        }

        /// <summary>
        /// Returns null for no primitive (None, Remove or an unknown type), and for a mask before
        /// BuildMosaicRenderer was called.
        /// </summary>
        public ICommentPrimitive BuildPrimitive(CommentPrimitiveSerializationInfo info)
        {
            if (info == null)
                return null;

            switch (info.Type)
            {
                case CommentPrimitiveType.Point:
                    return _primitiveFactory.CreatePointPrimitive(info.Point, _drawingArea);
                case CommentPrimitiveType.Rectangle:
                    return _primitiveFactory.CreateRectanglePrimitive(info.Rectangles, _drawingArea);
                case CommentPrimitiveType.Ellipse:
                    return _primitiveFactory.CreateEllipsePrimitive(info.Ellipses, _drawingArea);
                case CommentPrimitiveType.RectangleMask:
                    return _mosaicRenderer == null ? null : _primitiveFactory.CreateRectangleMaskPrimitive(info.Rectangles, _drawingArea, _mosaicRenderer);
                case CommentPrimitiveType.EllipseMask:
                    return _mosaicRenderer == null ? null : _primitiveFactory.CreateEllipseMaskPrimitive(info.Ellipses, _drawingArea, _mosaicRenderer);
                default:
                    return null;
            }
        }

        public void Dispose()
        {
            _mosaicRenderer?.Dispose();
        }
    }
}
