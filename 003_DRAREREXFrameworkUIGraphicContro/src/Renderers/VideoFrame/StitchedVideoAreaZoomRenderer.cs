/*
 * Wraps a video frame renderer. Once a stitching is set and initialized, it draws the whole
 * stitching in place of the frame, using the frame as the container whose size sets the view.
 * Without an initialized stitching, every drawing call goes to the wrapped renderer. Image,
 * frozen-frame and object-rectangle queries are passed to it in every case.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.VideoFrame
{
    public class StitchedVideoAreaZoomRenderer : BaseVideoStitchingRenderer, IStitchedVideoAreaZoomRenderer
    {
        private readonly IVideoFrameRenderer _videoFrameRenderer;
        private IVideoStitching _videoStitching;

        public StitchedVideoAreaZoomRenderer(IVideoFrameRenderer renderer)
        {
            _videoFrameRenderer = renderer;
        }

        /// <summary>
        /// Reads and writes the wrapped renderer's video renderer; nothing is stored in this class.
        /// </summary>
        public IVideoRenderer VideoRenderer
        {
            get => _videoFrameRenderer.VideoRenderer;
            set => _videoFrameRenderer.VideoRenderer = value;
        }

        public void SetVideoStitching(IVideoStitching videoStitching)
        {
            _videoStitching = videoStitching;
        }
        public void Draw(IVideoFrame videoFrame)
        {
            // The stitching path returns early, so the wrapped renderer does not also draw the
            // frame.
            if (shouldDrawVideoStitching())
            {
                Draw(_videoStitching, videoFrame);
                return;
            }

            _videoFrameRenderer.Draw(videoFrame);
        }

        public void DrawNc(IVideoFrame videoFrame)
        {
            // Non-client drawing by the wrapped renderer is skipped while the stitching is shown.
            if (!shouldDrawVideoStitching())
            {
                _videoFrameRenderer.DrawNc(videoFrame);
            }
        }

        public Bitmap GetFrozenOrCurrentImage(IVideoFrame videoFrame)
        {
            return _videoFrameRenderer.GetFrozenOrCurrentImage(videoFrame);
        }

        public void SetFrozenImage(Bitmap rememberedFrame)
        {
            _videoFrameRenderer.SetFrozenImage(rememberedFrame);
        }

        public Rectangle? GetObjectRect(IVideoFrame videoFrame, IDetectorTrackingObject trackingObject)
        {
            return _videoFrameRenderer.GetObjectRect(videoFrame, trackingObject);
        }

        public Rectangle GetObjectLabel(IVideoFrame videoFrame, Rectangle objectRect)
        {
            return _videoFrameRenderer.GetObjectLabel(videoFrame, objectRect);
        }

        private bool shouldDrawVideoStitching()
        {
            return _videoStitching?.IsInitialized == true;
        }

        public void DropOverlayTextures() { }
    }
}
