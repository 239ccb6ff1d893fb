/*
 * Contract for drawing a line between two points with a dash image bitmap.
 */
using System.Drawing;

namespace DRAREREX.System.Video.Contracts.Renderers
{
    public interface ILinkLineRenderer
    {
        void Draw(Point start, Point end, Bitmap dashImage);
    }
}
