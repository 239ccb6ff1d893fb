/*
 * Editable rectangle primitive with a settable style, a RectangleF area and a settable integer
 * rectangle for drawing.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.EditablePrimitive
{
    public interface IEditableBookmarkRectanglePrimitive : IEditableBookmarkPrimitive
    {
        IPrimitiveStyle Style { get; set; }
        RectangleF Rectangle { get; }
        Rectangle RectangleToDraw { get; set; }
    }
}
