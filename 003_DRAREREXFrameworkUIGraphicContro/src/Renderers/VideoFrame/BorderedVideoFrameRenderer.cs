/*
 * Draws the outer (non-client) border of a bordered video frame with OpenGL, added to the
 * client-area drawing inherited from VideoFrameRenderer. The border colour uses the frame's
 * background alpha. Equal padding on all sides becomes one rectangle border, and uneven padding
 * becomes one line for each side that has padding.
 */
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.VideoFrame
{
	public class BorderedVideoFrameRenderer : VideoFrameRenderer, IBorderedVideoFrameRenderer
	{
		public BorderedVideoFrameRenderer(IVideoRenderer videoRenderer, IWatermarkRenderer watermarkRenderer) : base(videoRenderer, watermarkRenderer)
		{
		}

		public void DrawNc(IBorderedVideoFrame videoFrame)
		{
			Guard.ArgumentNotNull(videoFrame, "videoFrame");

            // With no padding on any side there is no border area, so nothing is drawn.
            if (videoFrame.Padding == global::System.Windows.Forms.Padding.Empty)
				return;

			Color borderColor = Color.FromArgb(videoFrame.BackgroundAlpha, videoFrame.GetBorderColor());
			Point pLeftTop = new Point(0, 0);
			Point pRightBottom = new Point(videoFrame.Width, videoFrame.Height);
            // This equals a padding built from Left alone only when all four sides match, e.g.
            // (3,3,3,3), and then one rectangle border of thickness Left is drawn.
            if (videoFrame.Padding == new global::System.Windows.Forms.Padding(videoFrame.Padding.Left))
			{
                OpenGLHelper.DrawRectangleBorder(videoFrame.Padding.Left, pLeftTop, pRightBottom, borderColor);
				return;
			}
			Point pLeftBottom = new Point(0, videoFrame.Height);
			Point pRightTop = new Point(videoFrame.Width, 0);
            if (videoFrame.Padding.Left > 0)
                OpenGLHelper.DrawLine(pLeftTop, pLeftBottom, borderColor);
            if (videoFrame.Padding.Top > 0)
                OpenGLHelper.DrawLine(pLeftTop, pRightTop, borderColor);
            // The right and bottom lines move in by one pixel so they stay inside the frame: with
            // Width 100 the right line is drawn at x = 99.
            if (videoFrame.Padding.Right > 0)
                OpenGLHelper.DrawLine(pRightTop - new Size(1, 0), pRightBottom - new Size(1, 0), borderColor);
            if (videoFrame.Padding.Bottom > 0)
                OpenGLHelper.DrawLine(pLeftBottom - new Size(0, 1), pRightBottom - new Size(0, 1), borderColor);
		}
	}
}
