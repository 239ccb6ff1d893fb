/*
 * Keyframe store for single points, holding Point pixel values and PointF relative values.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.Editable
{
    public class GeometryPoints : EditableGeometry<Point, PointF>
    {
    }
}
