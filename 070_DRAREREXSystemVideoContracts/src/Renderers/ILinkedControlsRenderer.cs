/*
 * Contract for drawing links from a list of rectangle bounds.
 */
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.System.Video.Contracts.Renderers
{
    public interface ILinkedControlsRenderer
    {
        void Draw(IList<RectangleF> linkBoundsList);
    }
}
