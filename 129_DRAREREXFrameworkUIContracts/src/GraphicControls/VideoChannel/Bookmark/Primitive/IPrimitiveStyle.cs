/*
 * Drawing style for primitives: two colors and a line width.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive
{
    public interface IPrimitiveStyle
    {
        Color FirstColor { get; }
        Color SecondColor { get; }
        int LineWidth { get; }
    }
}
