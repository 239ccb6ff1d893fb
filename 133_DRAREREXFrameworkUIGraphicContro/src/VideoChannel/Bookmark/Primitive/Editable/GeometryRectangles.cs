/*
 * Keyframe store for rectangles, holding Rectangle pixel values and RectangleF relative values. It
 * adds no members, so all its behaviour comes from EditableGeometry.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.EditablePrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.StaticPrimitive;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.Editable
{
    public class GeometryRectangles : EditableGeometry<Rectangle, RectangleF>
    {
    }
}
