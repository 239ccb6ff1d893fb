/*
 * Drawing helpers for System.Drawing surfaces: a linear gradient fill, the same fill with a solid
 * one-pixel-style WinForms border, and a PointF-to-Point conversion that rounds each coordinate
 * through MathHelper.Round.
 */
using SystemDrawing = System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Utility
{
	public static class GraphicsExtensions
	{
		public static void DrawGradientAndBorder(this System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, System.Drawing.Color fromColor,
			System.Drawing.Color toColor, System.Drawing.Color borderColor, LinearGradientMode mode = LinearGradientMode.Vertical)
		{
            // The fill comes first so that the border is drawn on top of the gradient's edge.
            graphics.DrawGradient(rect, fromColor, toColor, mode);
			ControlPaint.DrawBorder(graphics, rect, borderColor, ButtonBorderStyle.Solid);
		}

		public static void DrawGradient(this System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, System.Drawing.Color fromColor,
			System.Drawing.Color toColor, LinearGradientMode mode = LinearGradientMode.Vertical)
		{
			// The brush is sized to rect, so the gradient spans exactly the filled area; with the
			// default Vertical mode it runs top to bottom. The using block disposes the brush
			// after the fill.
			using (System.Drawing.Drawing2D.LinearGradientBrush brush = new LinearGradientBrush(rect, fromColor, toColor, mode))
			{
				graphics.FillRectangle(brush, rect);
			}
		}

		public static SystemDrawing.Point ToPoint(this SystemDrawing.PointF point)
		{
			return new SystemDrawing.Point(DRAREREX.Framework.Utility.MathHelper.Round(point.X), DRAREREX.Framework.Utility.MathHelper.Round(point.Y));
		}
	}
}
