/*
 * Draws a stitched view through the base stitching renderer, using the stitching's stored view
 * matrix. While the stitching is being edited, it also shades everything outside the crop
 * rectangle on top of the frames.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.Utility;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.VideoFrame
{
    public class StitchedVideoViewRenderer : BaseVideoStitchingRenderer, IStitchedVideoViewRenderer
    {
        private readonly Color _cropLineColor = Color.FromArgb(150, 0, 0, 0);

        public void Draw(IStitchedVideoView view)
        {
            IVideoStitching videoStitching = view.VideoStitching;
            Draw(videoStitching, videoStitching.ViewMatrix);
        }

        /// <summary>
        /// Runs inside the matrix pushed by the base Draw, so the shading uses the same transform.
        /// It is drawn after the frames, which places it above them.
        /// </summary>
        protected override void DrawVideo(IVideoStitching videoStitching)
        {
            base.DrawVideo(videoStitching);

            if (videoStitching.IsEditing)
                drawCropRect(videoStitching);
        }

        /// <summary>
        /// Uses the same four non-overlapping bands as the crop renderer (top, left, bottom and
        /// right around the absolute crop rectangle), but at alpha 150 instead of 120, so the
        /// shading is darker.
        /// </summary>
        private void drawCropRect(IVideoStitching videoStitching)
        {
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
                new PointF(cropRect.Right,cropRect.Y).ToPoint(),
                new PointF(stitchingBounds.Right, cropRect.Bottom).ToPoint(),
                _cropLineColor);
        }
    }
}
