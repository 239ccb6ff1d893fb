/*
 * Draws a polygon primitive after the base renderer's pass. Each vertex is mapped to zoomed
 * coordinates, vertices reported outside the drawing area are dropped, and the rest go to
 * DrawZone. DrawZone is public static and draws a polyline or a closed, optionally filled,
 * polygon. The outline uses the ignore colour pair when the style's inside colour is not
 * transparent, and the primary colour is adjusted for the primitive's state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.GraphicEditorPrimitive
{
	public class PolygonePrimitiveRenderer : AbstractGraphicPrimitiveRenderer
	{
		public PolygonePrimitiveRenderer(IPrimitiveViewStyle style)
			: base(style)
		{
		}

		public override void Draw(IGraphicPrimitive graphicPrimitive)
		{
			base.Draw(graphicPrimitive);
			PointF[] vertexArray = graphicPrimitive.VertexArray;
			List<Point> list = new List<Point>();
			// Vertices outside the area are skipped, not clipped, so the remaining neighbours are
			// joined directly.
			foreach (PointF graphicPoint in vertexArray)
			{
				bool isInside;
				Point zoomedAbsoluteCoord = graphicPrimitive.DrawingArea.GetZoomedAbsoluteCoord(graphicPoint, out isInside, true, true);
				if (isInside)
				{
					list.Add(zoomedAbsoluteCoord);
				}
			}
			if (list.Count == 0)
			{
				return;
			}
			Color zoneInside = GetInsideColor();
			Color inclusionLineColor = Style.InclusionLineColor;
			Color inclusionLineSecondaryColor = Style.InclusionLineSecondaryColor;
			// A non-transparent inside colour swaps both outline colours to the ignore pair. Only
			// the primary colour is then adjusted for primitive state.
			if (zoneInside != Color.Transparent)
			{
				inclusionLineColor = Style.IgnoreLineColor;
				inclusionLineSecondaryColor = Style.IgnoreLineSecondaryColor;
			}
			Color modifiedColorAccordingToPrimitiveState = GetModifiedColorAccordingToPrimitiveState(inclusionLineColor, graphicPrimitive);
			ushort dashMaskAccordingToPrimitiveState = GetDashMaskAccordingToPrimitiveState(graphicPrimitive);
			var polygonPrimitive = graphicPrimitive as IPolygonPrimitive;
			// Only a completed IPolygonPrimitive with IsClosed set gets a closing edge and fill.
			// Anything else stays an open polyline.
			bool isLineClosed = graphicPrimitive.IsCompleted && polygonPrimitive != null && polygonPrimitive.IsClosed;
			// zoneInside is always passed as a value, so DrawZone fills a closed polygon even when
			// that colour is Color.Transparent.
			DrawZone(list, isLineClosed, modifiedColorAccordingToPrimitiveState, inclusionLineSecondaryColor, dashMaskAccordingToPrimitiveState, Style.LineWidth, Style.IsLineDashed, zoneInside);
		}

		public static void DrawZone(IList<Point> points, bool isLineClosed, Color primaryColor, Color secondaryColor, ushort dashMask, int lineWidth, bool isMaskDashed, Color? fillColor = null)
		{
			// With fewer than two points no segment exists, so nothing is drawn, not even the
			// fill.
			if (points.Count <= 1)
			{
				return;
			}
			if (isLineClosed && fillColor.HasValue)
			{
				OpenGLHelper.FillNonConvexPolygon(fillColor.Value, points);
			}
			// Consecutive pairs give n-1 segments. Points A, B, C give A-B and B-C, and a closed
			// line adds C-A below.
			for (int i = 0; i <= points.Count - 2; i++)
			{
				Point point = points[i];
				Point point2 = points[i + 1];
				if (isMaskDashed)
				{
					OpenGLHelper.DrawDashedLine(dashMask, point, point2, primaryColor, secondaryColor, lineWidth);
				}
				else
				{
					OpenGLHelper.DrawLine(point, point2, primaryColor, lineWidth);
				}
			}
			if (isLineClosed)
			{
				Point lastPoint = points[points.Count - 1];
				Point firstPoint = points[0];
				if (isMaskDashed)
				{
					OpenGLHelper.DrawDashedLine(dashMask, lastPoint, firstPoint, primaryColor, secondaryColor, lineWidth);
				}
				else
				{
					OpenGLHelper.DrawLine(lastPoint, firstPoint, primaryColor, lineWidth);
				}
			}
		}

		private Color GetInsideColor()
		{
			return Style.InsideColor;
		}
	}
}
