/*
 * Draws a video stitching inside one pushed OpenGL matrix. The view transform comes either from
 * the stitching, sized to a container's client area, or from the caller. A black backdrop fills
 * DisplayRect first, then each frame draws through its own renderer, and the matrix is popped
 * afterwards.
 */
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.Utility;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.VideoFrame
{
    public class BaseVideoStitchingRenderer : GraphicControlRenderer
    {
        protected void Draw(IVideoStitching videoStitching, IGraphicControl container)
        {
            Matrix4 transform = videoStitching.CreateViewMatrix(container.ClientSize);
            Draw(videoStitching, transform);
        }

        protected void Draw(IVideoStitching videoStitching, Matrix4 transform)
        {
            GL.PushMatrix();
            GL.MultMatrix(ref transform);

            drawVideoBackground(videoStitching);
            DrawVideo(videoStitching);

            GL.PopMatrix();
        }

        protected virtual void DrawVideo(IVideoStitching videoStitching)
        {
            videoStitching.VideoFrames.ForEach(f => f.Renderer.Draw(f));
        }

        private void drawVideoBackground(IVideoStitching videoStitching)
        {
            RectangleF rect = videoStitching.DisplayRect;
            // With no frames, FirstOrDefault yields null and the backdrop is fully opaque at 255;
            // otherwise the first frame's BackgroundAlpha sets it for the whole stitching.
            byte alpha = videoStitching.VideoFrames.FirstOrDefault()?.BackgroundAlpha ?? 255;

            // Texturing is switched off so the rectangle comes out as flat colour, and it is
            // switched back on before the frames are drawn.
            GL.Disable(EnableCap.Texture2D);
            GL.Color4((byte)0, (byte)0, (byte)0, alpha);
            GL.Rect(rect);
            GL.Enable(EnableCap.Texture2D);
        }
    }
}
