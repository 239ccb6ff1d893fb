/*
 * Draws an ellipse as a dashed two-colour outline, black-filled when masked, and caches the GL
 * calls in one display list that is rebuilt only while the ellipse's update flag is set.
 */
using System.Drawing;
using DRAREREX.Framework.Utility;
using OpenTK.Graphics.OpenGL;
using Point = System.Drawing.Point;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Comment
{
    public class EllipseRenderer
    {
        private int _glListId = -1;

        public void Draw(Ellipse ellips, ushort mask, Color firstColor, Color secondColor, int lineWidth, bool isMasked)
        {
            if (ellips == null)
                return;

            if (_glListId == -1)
            {
                _glListId = GL.GenLists(1);
            }

            if (ellips.IsCallListShouldBeUpdated)
            {
                // CompileAndExecute records and draws at once, so the frame that rebuilds the list
                // still shows the ellipse.
                GL.NewList(_glListId, ListMode.CompileAndExecute);

                OpenGLHelper.DrawDashedPolyline(mask, ellips.PointsToDraw, firstColor, secondColor, lineWidth);
                if (isMasked)
                    OpenGLHelper.FillPolygon(Color.Black, ellips.PointsToDraw);

                GL.EndList();
                ellips.IsCallListShouldBeUpdated = false;
            }
            else
            {
                // Replays the cached list, so new colours, mask or width appear only after the
                // ellipse requests an update.
                GL.CallList(_glListId);
            }
        }

        public void Dispose()
        {
            if (_glListId != -1)
            {
                OpenGLHelper.DeleteCallList(_glListId);
                _glListId = -1;
            }
        }
    }
}
