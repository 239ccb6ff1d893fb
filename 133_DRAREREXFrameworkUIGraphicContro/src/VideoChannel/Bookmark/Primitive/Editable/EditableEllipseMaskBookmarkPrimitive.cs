/*
 * Editable ellipse that produces a privacy mask primitive instead of a plain ellipse when it is
 * made static. The mask renderer is a required argument here, and it is passed to the base
 * constructor after the optional ellipse track.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.StaticPrimitive;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.Editable
{
    public class EditableEllipseMaskBookmarkPrimitive : EditableEllipseBookmarkPrimitive
    {
        public EditableEllipseMaskBookmarkPrimitive(IGraphicControlsFactory factory, IEllipseBookmarkPrimitiveRenderer renderer, Ellipse ellipse, IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer, 
            Norvivio.Bl.Bookmarks.Geometry.Types.Ellipses nblEllipses = null)
            : base(factory, renderer, ellipse, drawingArea, nblEllipses, privacyMaskRenderer)
        {
        }

        /// <summary>
        /// The mask primitive gets the relative key points together with the PrivacyMaskRenderer
        /// held by the base class.
        /// </summary>
        public override IBookmarkPrimitive StaticPrimitive
        {
            get { return Factory.BookmarkPrimitiveFactory.CreateEllipseMaskPrimitive(GetRelativeEllipses(), DrawingArea, PrivacyMaskRenderer); }
        }
    }
}
