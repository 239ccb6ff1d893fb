/*
 * Draws a substrate control's background through the base renderer, then a solid BorderColor
 * frame, BorderWidth thick, along the inside of its edges.
 */
using System;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
	public class SubstrateBackgroundRenderer : GraphicControlRenderer, ISubstrateBackgroundRenderer, IGraphicControlRenderer, IDisposable
	{
		public void DrawBackground(ISubstrateBackground control, IGraphics graphics)
		{
			base.DrawBackground(control, graphics);
			GL.Color4(control.BorderColor);
			// Texturing is disabled so GL.Rect fills with the plain colour, then re-enabled for
			// the drawing that follows.
			GL.Disable(EnableCap.Texture2D);
			// Draws the top, right, bottom and left bands in that order. For a 100x50 control with
			// width 2, the right band spans x 98 to 100, and each corner is painted twice.
			GL.Rect(0, 0, ((ILayoutableControl)control).Width, control.BorderWidth);
			GL.Rect(((ILayoutableControl)control).Width - control.BorderWidth, 0, ((ILayoutableControl)control).Width, ((ILayoutableControl)control).Height);
			GL.Rect(0, ((ILayoutableControl)control).Height - control.BorderWidth, ((ILayoutableControl)control).Width, ((ILayoutableControl)control).Height);
			GL.Rect(0, 0, control.BorderWidth, ((ILayoutableControl)control).Height);
			GL.Enable(EnableCap.Texture2D);
		}
	}
}
