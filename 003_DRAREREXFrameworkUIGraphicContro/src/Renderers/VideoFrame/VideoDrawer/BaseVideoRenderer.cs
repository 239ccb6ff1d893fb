/*
 * Draws the current video texture into a rectangle with a given alpha, and a black rectangle for
 * the area under the video. Drawing is skipped when there is no data, when the stream is
 * disconnected outside time-compressor mode, or when the current texture is not a ready Texture.
 * Derived classes may override the background, the texture step and Dispose.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.VideoFrame.VideoDrawer
{
	public class BaseVideoRenderer : IVideoRenderer
	{
		/// <summary>
		/// Рендерит видео
		/// </summary>
		public void DrawVideo(Rectangle videoRectangle, IVideoData videoData, byte alpha)
		{
			// && binds tighter than ||, so a disconnected stream is still drawn in time-compressor
			// mode.
			if (videoData == null || videoData.IsDisconnected && !videoData.TimeCompressorMode)
				return;
			var texture = videoData.CurrentTexture as Texture;
			if (texture == null || texture.IsEmpty || !texture.IsInitialized)
				return;

			// White with the given alpha keeps the texture's colours and only sets its
			// transparency.
			GL.Color4((byte)255 , (byte)255 ,(byte) 255 , alpha);
			enableHighQualityFiltering(texture);
			DrawVideoTexture(videoRectangle, videoData.CurrentTexture);
		}

		private void enableHighQualityFiltering(Texture texture)
		{
			if (!OpenGlCapabilitiesChecker.AnisotropicFilterSupported)
				return;

			texture.Bind();
			// The driver's maximum anisotropy is queried on each call and applied to the texture
			// bound just above.
			var maxAnisotropy = GL.GetInteger((GetPName)ExtTextureFilterAnisotropic.MaxTextureMaxAnisotropyExt);
			GL.TexParameter(texture.TextureTarget, (TextureParameterName)ExtTextureFilterAnisotropic.TextureMaxAnisotropyExt, maxAnisotropy);
		}

		/// <summary>
		/// Установка цвета фона для рисования области под видео
		/// </summary>
		public virtual void DrawVideoBackground(Rectangle videoRectangle, byte alpha)
		{
			// Texturing is turned off so GL.Rect fills with a plain colour, then turned back on
			// for the texture drawing that follows.
			GL.Disable(EnableCap.Texture2D);
			GL.Color4((byte)0 , (byte) 0 ,(byte)0, alpha);
			GL.Rect(videoRectangle);
			GL.Enable(EnableCap.Texture2D);
		}

		#region Implementation of IDisposable

		public virtual void Dispose()
		{

		}

		#endregion

		protected virtual void DrawVideoTexture(Rectangle videoRectangle, ITexture texture)
		{
			texture.Draw(videoRectangle);
		}
	}
}
