/*
 * Editable ellipse primitive whose drawn shape is a settable Ellipse value.
 */
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.EditablePrimitive
{
    public interface IEditableEllipseBookmarkPrimitive : IEditableBookmarkPrimitive
    {
        Ellipse EllipseToDraw { get; set; }
    }
}
