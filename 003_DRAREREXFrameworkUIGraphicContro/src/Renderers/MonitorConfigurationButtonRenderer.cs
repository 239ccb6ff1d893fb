/*
 * Draws a button's monitor-configuration bitmap centered in its client area at 75% opacity, using
 * one texture that the renderer owns and disposes. The texture is loaded lazily on the first draw,
 * and again on the next draw after InvalidateCache is called.
 */
using System.Drawing;
using OpenTK.Graphics.OpenGL;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MonitorConfiguration;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
	public class MonitorConfigurationButtonRenderer : GraphicControlRenderer, IMonitorConfigurationButtonRenderer
	{
		private readonly ITexture _texture = new Texture();
		private bool _isCacheInvalidated = true;

		public override void Dispose()
		{
			_texture.Dispose();

			base.Dispose();
		}

		public void Draw(IMonitorConfigurationButton button)
		{
			if (_isCacheInvalidated)
			{
				// The flag is cleared even when the bitmap is null, so no load is tried again
				// until InvalidateCache is called.
				loadTexture( button );
				_isCacheInvalidated = false;
			}
			if (button.MonitorConfigurationBitmap != null)
			{
				// Centering example: a client width of 100 and an image width of 60 give x = 20;
				// odd differences are truncated by integer division.
				int x = (button.ClientSize.Width - _texture.OriginalImageSize.Width) / 2;
				int y = (button.ClientSize.Height - _texture.OriginalImageSize.Height) / 2;
				GL.Color4( 1, 1, 1, 0.75f );
				_texture.Draw(
					new Rectangle(x, y,
								 _texture.OriginalImageSize.Width, 
								 _texture.OriginalImageSize.Height)
					);
			}
		}

		public void InvalidateCache()
		{
			_isCacheInvalidated = true;
		}

		private void loadTexture(IMonitorConfigurationButton button)
		{
			if (button.MonitorConfigurationBitmap != null)
			{
				_texture.LoadImage( button.MonitorConfigurationBitmap, false );
			}
		}
	}
}
