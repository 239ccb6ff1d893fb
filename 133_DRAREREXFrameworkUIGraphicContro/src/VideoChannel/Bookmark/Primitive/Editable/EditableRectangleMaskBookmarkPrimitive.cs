/*
 * Editable rectangle whose static form is a privacy mask primitive rather than a plain rectangle.
 * The constructor passes the optional rectangle track to EditableRectangleBookmarkPrimitive ahead
 * of the required PrivacyMaskRenderer. StaticPrimitive then builds the mask from the relative
 * rectangles returned by GetRelativeRects and the same mask renderer.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.EditablePrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.StaticPrimitive;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.Editable
{
    public class EditableRectangleMaskBookmarkPrimitive : EditableRectangleBookmarkPrimitive
    {
        public EditableRectangleMaskBookmarkPrimitive(IGraphicControlsFactory factory, 
            IBookmarkRectanglePrimitiveRenderer renderer, Rectangle rectangle, 
            IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer, 
            Norvivio.Bl.Bookmarks.Geometry.Types.Rectangles nblRectangles= null)
            : base(factory, renderer, rectangle, drawingArea, nblRectangles, privacyMaskRenderer)
        {
        }

        public override IBookmarkPrimitive StaticPrimitive
        {
            get { return Factory.BookmarkPrimitiveFactory.CreateRectangleMaskPrimitive(GetRelativeRects(), DrawingArea, PrivacyMaskRenderer); }
        }
    }
}
