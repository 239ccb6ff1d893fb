/*
 * Base renderer contract: toggles arrow visibility and draws an arrow between two points with a
 * style.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer
{
    public interface IBookmarkPrimitiveRenderer
    {
        bool IsArrowVisible { get; set; }

        void DrawArrow(IPrimitiveStyle style, Point begin, Point end);
    }
}
