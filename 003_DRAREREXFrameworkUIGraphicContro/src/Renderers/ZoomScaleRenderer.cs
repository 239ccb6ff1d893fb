/*
 * Renders a zoom scale: untextured tick lines for each step, then the scale bitmap and its filling
 * bitmap drawn as textures at the start and current rectangles. Both textures are owned by the
 * renderer and disposed with it. Bitmaps are uploaded from the control's style once, on the first
 * draw where a style exists.
 */
using System.Drawing;
using OpenTK.Graphics.OpenGL;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
	public class ZoomScaleRenderer : GraphicControlRenderer, IZoomScaleRenderer
	{
		private readonly Texture _textureScaleFilling;
		private readonly Texture _textureScale;

		/// <summary>
		/// Stays true while Style is null, so loading is retried on later draws.
		/// </summary>
		private bool _needAssignResources;

		public ZoomScaleRenderer()
		{
			_textureScaleFilling = new Texture();
			_textureScale = new Texture();
			_needAssignResources = true;
		}

		public void Draw(IZoomScale zoomScale)
		{
			// The null check runs before the disposal check, so a null zoom scale fails even after
			// disposal.
			Guard.ArgumentNotNull(zoomScale, "ZoomScale");

			if (IsDisposed)
			{
				return;
			}

			if (_needAssignResources)
			{
				assignResources(zoomScale);
			}

			drawScale(zoomScale);

			// Resets the current color to white after the tick lines changed it, so the textures
			// are not tinted by the last tick color.
			GL.Color3(1f, 1f, 1f);
			_textureScale.Draw(new Rectangle(zoomScale.StartScalePoint, zoomScale.StartScaleSize));
			_textureScaleFilling.Draw(new Rectangle(zoomScale.CurrentScalePoint, zoomScale.CurrentScaleSize));
		}

		public override void Dispose()
		{
			// Repeated calls return here, so the textures are disposed only once.
			if (IsDisposed)
			{
				return;
			}

			if (_textureScaleFilling != null)
			{
				_textureScaleFilling.Dispose();
			}

			if (_textureScale != null)
			{
				_textureScale.Dispose();
			}

			base.Dispose();
		}

		private void assignResources(IZoomScale zoomScale)
		{
			if (zoomScale.Style == null)
			{
				return;
			}

			// The flag is cleared before the bitmap check, so a missing bitmap is logged once and
			// never retried.
			_needAssignResources = false;

			if (zoomScale.Style.Scale == null || zoomScale.Style.ScaleFilling == null)
			{
				Guard.LogAndFail("[ZoomScaleRenderer]: bitmap resource is null.");
				return;
			}

			_textureScale.LoadImage(zoomScale.Style.Scale);
			_textureScaleFilling.LoadImage(zoomScale.Style.ScaleFilling);
		}

		private void drawScale(IZoomScale zoomScale)
		{
			if (zoomScale.Style == null)
			{
				return;
			}

			// Texturing is disabled only if it was on and re-enabled only in that case, which
			// leaves the caller's state as it was.
			bool texEnabled = GL.IsEnabled(EnableCap.Texture2D);
			if (texEnabled)
			{
				GL.Disable(EnableCap.Texture2D);
			}

			GL.Begin(BeginMode.Lines);

			// Each step adds two horizontal segments from BeginMark.X to EndMark.X: one at
			// BeginMark.Y in the primary color and one at EndMark.Y in the second color.
			foreach (IZoomScaleData scaleItem in zoomScale.Steps)
			{
				GL.Color3(zoomScale.Style.PrimaryScaleColor);
				GL.Vertex2(scaleItem.BeginMark.X, scaleItem.BeginMark.Y);
				GL.Vertex2(scaleItem.EndMark.X, scaleItem.BeginMark.Y);

				GL.Color3(zoomScale.Style.SecondScaleColor);
				GL.Vertex2(scaleItem.BeginMark.X, scaleItem.EndMark.Y);
				GL.Vertex2(scaleItem.EndMark.X, scaleItem.EndMark.Y);
			}

			GL.End();

			if (texEnabled)
			{
				GL.Enable(EnableCap.Texture2D);
			}
		}
	}
}
