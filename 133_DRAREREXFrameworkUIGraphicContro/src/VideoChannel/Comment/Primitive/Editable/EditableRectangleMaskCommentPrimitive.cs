/*
 * Editable rectangle that becomes a mosaic mask once finalized. All editing comes from
 * EditableRectangleCommentPrimitive, and only StaticPrimitive differs: it hands the per-time
 * rectangles from GetRelativeRects, together with the mosaic renderer, to the factory's
 * rectangle-mask creator. The constructor requires the mosaic renderer and passes it straight to
 * the base.
 */
using System.Drawing;

using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.StaticPrimitive;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment.Primitive.Editable
{
    public class EditableRectangleMaskCommentPrimitive : EditableRectangleCommentPrimitive
    {
        public EditableRectangleMaskCommentPrimitive(IGraphicControlsFactory factory, ICommentRectanglePrimitiveRenderer renderer, Rectangle rectagle, 
            IVideoFrameDrawingArea drawingArea, IMosaicRenderer mosaicRenderer)
            : base(factory, renderer, rectagle, drawingArea, mosaicRenderer)
        {
        }

        public override ICommentPrimitive StaticPrimitive
        {
            get 
            {
                return Factory.CommentPrimitiveFactory.CreateRectangleMaskPrimitive(GetRelativeRects(), DrawingArea, MosaicRenderer);
            }
        }
    }
}
