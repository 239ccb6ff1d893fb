/*
 * Editable ellipse that becomes a mosaic mask once finalized. Editing, keyframes and drawing come
 * from EditableEllipseCommentPrimitive, and only StaticPrimitive differs: it passes the per-time
 * ellipses, relative to the drawing area, and the mosaic renderer to the factory's ellipse-mask
 * creator. Unlike the base, the constructor takes the mosaic renderer without a default.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.StaticPrimitive;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment.Primitive.Editable
{
    public class EditableEllipseMaskCommentPrimitive : EditableEllipseCommentPrimitive
    {
        public EditableEllipseMaskCommentPrimitive(IGraphicControlsFactory factory, IEllipseCommentPrimitiveRenderer renderer, Ellipse ellips, IVideoFrameDrawingArea drawingArea, IMosaicRenderer mosaicRenderer)
            : base(factory, renderer, ellips, drawingArea, mosaicRenderer)
        {
        }

        public override ICommentPrimitive StaticPrimitive
        {
            get 
            {
                return Factory.CommentPrimitiveFactory.CreateEllipseMaskPrimitive(GetRelativeEllipses(), DrawingArea, MosaicRenderer);
            }
        }
    }
}
