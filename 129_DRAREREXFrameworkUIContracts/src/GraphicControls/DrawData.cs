/*
 * Bundles a graphic control with the absolute offset and clipping rectangle to draw it with.
 */
using System.Drawing;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
    public class DrawData
    {
        public IGraphicControl Control;
        public Point AbsoluteOffset;
        public Rectangle AbsoluteClipRect;
    }
}
