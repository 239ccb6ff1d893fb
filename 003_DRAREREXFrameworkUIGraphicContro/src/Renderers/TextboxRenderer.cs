/*
 * Draws the focus-dependent overlays of a text box: selection rectangles filled with the style's
 * selection color and a thin caret line. Nothing is drawn when the renderer is disposed or the
 * text box lacks focus. 2D texturing is switched off around this untextured geometry and switched
 * back on afterwards.
 */
using System.Diagnostics.CodeAnalysis;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Textbox;
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class TextboxRenderer : GraphicControlRenderer, ITextboxRenderer
    {
        #region ITextboxRenderer members

        public void Draw(ITextbox textbox, bool showCaret)
        {
            // The null check runs before the disposal check, so a null text box fails even on a
            // disposed renderer.
            Guard.ArgumentNotNull(textbox, "textbox");

            if (IsDisposed)
            {
                return;
            }

            if (textbox.ContainsFocus)
            {
                OpenGLHelper.DisableTexture2D();

                // Отрисовка выделения
                if (textbox.GetSelectionBounds() != null)
                {
                    OpenTK.Graphics.OpenGL.GL.Color4(textbox.Style.SelectionColor);
                    // GetSelectionBounds is called again here to enumerate; each rectangle is sent
                    // as a four-vertex polygon in left-top, left-bottom, right-bottom, right-top
                    // order.
                    foreach (global::System.Drawing.Rectangle selectionBounds in textbox.GetSelectionBounds())
                    {
                        OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.BeginMode.Polygon);
                        OpenTK.Graphics.OpenGL.GL.Vertex2(selectionBounds.Left, selectionBounds.Top);
                        OpenTK.Graphics.OpenGL.GL.Vertex2(selectionBounds.Left, selectionBounds.Bottom);
                        OpenTK.Graphics.OpenGL.GL.Vertex2(selectionBounds.Right, selectionBounds.Bottom);
                        OpenTK.Graphics.OpenGL.GL.Vertex2(selectionBounds.Right, selectionBounds.Top);
                        OpenTK.Graphics.OpenGL.GL.End();
                    }
                }

                // Отрисовка каретки
                if (textbox.CaretLocation != null &&
                    textbox.CaretLocation.First != textbox.CaretLocation.Second)
                {
                    // The caret is drawn only when its two endpoints differ. showCaret switches
                    // alpha between 255 and 0, so the same line is submitted either way and only
                    // its visibility changes.
                    OpenTK.Graphics.OpenGL.GL.Color4((byte)0, (byte)0, (byte)0, showCaret ? ((byte)255) : ((byte)0));
                    OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.BeginMode.Lines);
                    // Both endpoints are shifted one pixel right; a caret from (10,2) to (10,18)
                    // is drawn from (11,2) to (11,18).
                    OpenTK.Graphics.OpenGL.GL.Vertex2(textbox.CaretLocation.First.X + 1, textbox.CaretLocation.First.Y);
                    OpenTK.Graphics.OpenGL.GL.Vertex2(textbox.CaretLocation.Second.X + 1, textbox.CaretLocation.Second.Y);
                    OpenTK.Graphics.OpenGL.GL.End();
                }

                // Texturing is turned back on whether or not it was on before.
                OpenGLHelper.EnableTexture2D();
            }
        }

        #endregion
    }
}
