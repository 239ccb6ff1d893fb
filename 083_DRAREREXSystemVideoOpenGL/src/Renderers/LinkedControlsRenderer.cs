/*
 * Draws the bounds of linked controls as translucent filled rectangles through the OpenGL helper,
 * and does nothing for a null or empty list.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.System.Video.Contracts.Renderers;
using DRAREREX.Framework.UI.GraphicControls.OpenGL;

namespace DRAREREX.System.Video.OpenGL.Renderers
{
    public class LinkedControlsRenderer : ILinkedControlsRenderer
    {
        public void Draw(IList<RectangleF> linkBoundsList)
        {
            if (linkBoundsList == null || linkBoundsList.Count == 0)
            {
                return;
            }

            // White with alpha 0x32, which is 50 of 255.
            var gray = Color.FromArgb(0x32, 0xff, 0xff, 0xff);
            OpenGLHelper.DrawFilledRectangles(gray, linkBoundsList);
        }
    }
}
