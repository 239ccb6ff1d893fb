namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
    using global::System.Drawing;

    using Contracts.GraphicControls.ArchivePanel;

    using OpenTK.Graphics.OpenGL;

    /// <summary>
    /// Определяет класс, используемый для рисования контрола <see cref="IArchivePanel"/>.
    /// </summary>
    public class ArchivePanelRenderer : GraphicControlRenderer, IArchivePanelRenderer
    {
        /// <summary>
        /// Spacing between hatching lines, in pixels.
        /// </summary>
        private const int STEP_OF_HATCHING = 2;

        /// <summary>
        /// Рисует область запрета
        /// </summary>
        /// <param name="disableArea"></param>
        public void DrawDisableArea(Rectangle disableArea)
        {
            // Texturing is off so the hatching draws in plain colour; it is re-enabled for later
            // textured drawing.
            GL.Disable(EnableCap.Texture2D);
            // Alpha 200 of 255 leaves the panel under the hatching partly visible.
            OpenGLHelper.DrawHatchingArea(disableArea, STEP_OF_HATCHING, Color.FromArgb(200, 50, 50, 50));
            GL.Enable(EnableCap.Texture2D);
        }
    }
}
