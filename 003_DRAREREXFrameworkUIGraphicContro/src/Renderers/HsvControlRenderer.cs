/*
 * Draws an HSV picker control. The etalon image is drawn as a texture over the client rectangle,
 * then a black outline marks the selected hue and saturation sector. The texture is loaded on the
 * first draw while it is empty, reused on later draws and released in Dispose.
 */
using System;
using System.Drawing;
using Norvivio.Bl.Primitive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.HsvControl;
using DRAREREX.Framework.Utility;
using OpenTK.Graphics.OpenGL;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
	public class HsvControlRenderer : GraphicControlRenderer, IHsvControlRenderer, IGraphicControlRenderer, IDisposable
	{
		private readonly Texture _etalonTexture;

		public HsvControlRenderer()
		{
			_etalonTexture = new Texture(false);
		}

		public void Draw(IHsvControl hsvControl)
		{
			if (!base.IsDisposed)
			{
				Guard.ArgumentNotNull(hsvControl, "hsvControl");
				// No image, or a zero width or height, skips all drawing.
				if (hsvControl.EtalonImage != null && hsvControl.Width != 0 && hsvControl.Height != 0)
				{
					if (_etalonTexture.IsEmpty)
					{
						_etalonTexture.LoadImage(hsvControl.EtalonImage);
					}
					// Opaque white keeps a leftover current colour from tinting the texture.
					GL.Color4(1f, 1f, 1f, 1f);
					_etalonTexture.Draw(hsvControl.ClientRectangle);
					// Texturing is off while the outline is drawn and switched back on afterwards,
					// leaving it enabled for later drawing.
					OpenGLHelper.DisableTexture2D();
					// Equal bounds, or a hue span that is a whole number of turns, leave no
					// partial sector to outline.
					if (hsvControl.HueMin != hsvControl.HueMax && !CheckFullHue(hsvControl.HueMin, hsvControl.HueMax) && hsvControl.SatMin != hsvControl.SatMax)
					{
						DrawSelectedArea(hsvControl);
					}
					OpenGLHelper.EnableTexture2D();
				}
			}
		}

		public override void Dispose()
		{
			if (!base.IsDisposed)
			{
				_etalonTexture.Dispose();
				base.Dispose();
			}
		}

		private static void DrawSelectedArea(IHsvControl hsvControl)
		{
			Color black = Color.Black;
			// The centre is the control's centre and the radius is half its width, using integer
			// division. A 200x200 control gives centre (100,100) and radius 100.
			Point point = new Point(hsvControl.Size.Width / 2, hsvControl.Size.Height / 2);
			double radius = hsvControl.Size.Width / 2;
			HsvDataForRange hsvDataForRange = new HsvDataForRange(new HsvColor(hsvControl.HueMin, hsvControl.SatMin, 1.0), new HsvColor(hsvControl.HueMax, hsvControl.SatMax, 1.0), (PointF)point, radius);
			// Arcs at the inner and outer radii bound the saturation range, with the degree angles
			// converted to radians. The two lines then close the sector at its start and end
			// angles.
			OpenGLHelper.DrawArc(point.X, point.Y, hsvDataForRange.InternalRect.Width / 2f, (float)MathHelper.ConvertDegreesToRadians(hsvDataForRange.StartAngle), (float)MathHelper.ConvertDegreesToRadians(hsvDataForRange.SweepAngle), black, false);
			OpenGLHelper.DrawArc(point.X, point.Y, hsvDataForRange.ExternalRect.Width / 2f, (float)MathHelper.ConvertDegreesToRadians(hsvDataForRange.StartAngle), (float)MathHelper.ConvertDegreesToRadians(hsvDataForRange.SweepAngle), black, false);
			OpenGLHelper.DrawLine(Point.Round(hsvDataForRange.StartMin), Point.Round(hsvDataForRange.StartMax), black, 1);
			OpenGLHelper.DrawLine(Point.Round(hsvDataForRange.EndMin), Point.Round(hsvDataForRange.EndMax), black, 1);
		}

		private static bool CheckFullHue(double minHue, double maxHue)
		{
			// Convert.ToInt32 rounds the span first. A range of 0 to 359.6 rounds to 360 and
			// counts as full, and 10 to 370 does as well.
			return Math.Abs(Convert.ToInt32(maxHue - minHue)) % 360 == 0;
		}
	}
}
