/*
 * Shades the stitching area outside the crop rectangle with translucent black, drawn under the
 * stitching's own view matrix, which is pushed for the draw and popped after it.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.Utility;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.VideoFrame
{
    public class StitchedVideoCropRenderer : GraphicControlRenderer, IStitchedVideoCropRenderer
    {
        private readonly Color _cropLineColor = Color.FromArgb(120, 0, 0, 0);

        public void Draw(IStitchedVideoCrop crop)
        {
            IVideoStitching videoStitching = crop.VideoStitching;
            Matrix4 transform = videoStitching.ViewMatrix;

            GL.PushMatrix();
            GL.MultMatrix(ref transform);
            drawCropRect(videoStitching);
            GL.PopMatrix();
        }

        private void drawCropRect(IVideoStitching videoStitching)
        {
            // The crop rectangle is held relative to the input and is converted to absolute
            // coordinates first. Four bands follow: top across the full width, left below it,
            // bottom to the right of the left band, and right between top and bottom. They meet
            // without overlapping, so no pixel is darkened twice. Example: bounds 0,0–100,100 with
            // crop 20,30–80,70 give bands 0,0–100,30; 0,30–20,100; 20,70–100,100; and
            // 80,30–100,70.
            RectangleF cropRect = videoStitching.RelativeInputBoundsToAbsolute(videoStitching.CropRect);
            RectangleF stitchingBounds = videoStitching.StitchingAreaBounds;

            OpenGLHelper.FillRectangle(
                stitchingBounds.Location.ToPoint(),
                new PointF(stitchingBounds.Right, cropRect.Y).ToPoint(),
                _cropLineColor);

            OpenGLHelper.FillRectangle(
                new PointF(stitchingBounds.X, cropRect.Y).ToPoint(),
                new PointF(cropRect.X, stitchingBounds.Bottom).ToPoint(),
                _cropLineColor);

            OpenGLHelper.FillRectangle(
                new PointF(cropRect.X, cropRect.Bottom).ToPoint(),
                new PointF(stitchingBounds.Right, stitchingBounds.Bottom).ToPoint(),
                _cropLineColor);

            OpenGLHelper.FillRectangle(
                new PointF(cropRect.Right, cropRect.Y).ToPoint(),
                new PointF(stitchingBounds.Right, cropRect.Bottom).ToPoint(),
                _cropLineColor);
        }
    }
}
