/*
 * Editable primitive for a single point, kept as a PointF with a settable integer Point for
 * drawing.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.EditablePrimitive
{
    public interface IEditableBookmarkPointPrimitive : IEditableBookmarkPrimitive
    {
        PointF Point { get; }
        Point PointToDraw { get; set; }
    }
}
