/*
 * Draws 2D shapes with OpenTK's immediate-mode OpenGL calls and saves or restores the
 * fixed-function GL state. Most drawing methods turn 2D texturing off before sending vertices and
 * turn it back on afterwards, so callers can expect Texture2D to be enabled when they return.
 * Methods that change line width or stippling set them back to their defaults. Colours go through
 * SetColor4, which keeps converted OpenTK colours in a shared concurrent cache. Every call needs a
 * GL context that is current on the calling thread; TryCallList checks this through
 * EnsureOpenGLThread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using System.Diagnostics;
using Boolean = System.Boolean;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using System.Collections.Concurrent;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL
{
	public static class OpenGLHelper
	{
		private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext("OpenGLHelper");

		/// <summary>
		/// Keyed by System.Drawing.Color. Because the dictionary is concurrent, SetColor4 can be
		/// called from more than one thread without extra locking.
		/// </summary>
		private static readonly ConcurrentDictionary<Color, Color4> _colorCache = new ConcurrentDictionary<Color, Color4>();
		public const Int32 DEFAULT_LINE_WIDTH = 1;
		/// <summary>
		/// Stipple pattern with factor 1: four pixels on and four off, repeated along the line.
		/// </summary>
		public const UInt16 DEFAULT_DASH_MASK = 0xF0F0;
		public const Single COORD_SHIFT = 0.4f; //shift to right and down on 0.4 pixel for better stroke rendering
		const Int32 RECT_CORRECTION = 1;

		/// <summary>
		/// Fractions of the drawing area's width, not pixels. DrawArrow multiplies both by the
		/// width, so at width 800 they give 40 px along the shaft and 20 px to each side.
		/// </summary>
		public const float ARROW_DASH_LENGTH_X = 0.05f;
		public const float ARROW_DASH_LENGTH_Y = 0.025f;

		#region Drawing figures
		/// <summary>
		/// Turns on the rectangle-texture target, whose texture coordinates are in texels rather
		/// than 0..1. Unlike the drawing methods, these two leave Texture2D as it is.
		/// </summary>
		public static void EnableArbTextureTarget()
		{
			GL.Enable(EnableCap.TextureRectangle);
		}

		public static void DisableArbTextureTarget()
		{
			GL.Disable(EnableCap.TextureRectangle);
		}


		/// <summary>
		/// Fifty vertices spaced 2π/50 apart; for example, i = 25 gives the point (x − xRadius, y).
		/// The filled path uses SetColor4 and so keeps alpha. The outline path uses Color3, which
		/// draws the colour fully opaque.
		/// </summary>
		static void DrawEllipse(float x, float y, float xRadius, float yRadius, Color color, Boolean fill)
		{
			DisableTexture2D();
			if (fill)
			{
				GL.Begin(PrimitiveType.Polygon);
				SetColor4(color);
			}
			else
			{
				GL.Begin(PrimitiveType.LineLoop);
				GL.Color3(color);
			}

			for (Int32 i = 0; i < 50; i++)
			{
				float radian = i * 2 * (float)Math.PI / 50;
				GL.Vertex2(x + Math.Cos(radian) * xRadius, y + Math.Sin(radian) * yRadius);
			}

			GL.End();

			EnableTexture2D();
		}
		/// <summary>
		/// The part of the circle from startAngle through sweepAngle (radians, the direction of
		/// DrawEllipse), with the ellipse's spacing of 50 vertices a full turn; filled as a sector.
		/// </summary>
		public static void DrawArc(Single x, Single y, Single radius, Single startAngle, Single sweepAngle, Color color, Boolean fill)
		{
			DisableTexture2D();
			if (fill)
			{
				GL.Begin(PrimitiveType.TriangleFan);
				SetColor4(color);
				// The centre vertex comes first, so the triangle fan fills a pie sector rather
				// than just the chord area.
				GL.Vertex2(x, y);
			}
			else
			{
				GL.Begin(PrimitiveType.LineStrip);
				GL.Color3(color);
			}

			// Uses the same angular density as DrawEllipse, with at least one step. A sweep of π/2
			// gives ceil(12.5) = 13 steps, which is 14 vertices because the loop includes the
			// final angle.
			Int32 steps = Math.Max(1, (Int32)Math.Ceiling(Math.Abs(sweepAngle) * 50 / (2 * Math.PI)));
			for (Int32 i = 0; i <= steps; i++)
			{
				float radian = startAngle + sweepAngle * i / steps;
				GL.Vertex2(x + Math.Cos(radian) * radius, y + Math.Sin(radian) * radius);
			}

			GL.End();

			EnableTexture2D();
		}

		public static void DrawCircle(Single x, Single y, Single radius, Color color, Boolean fill = true)
		{
			DrawEllipse(x, y, radius, radius, color, fill);
		}

		/// <summary>
		/// In builds without DEBUG, the compiler removes calls to this method along with their
		/// argument evaluation. GL.GetError reports one pending error flag per call.
		/// </summary>
		[Conditional("DEBUG")]
		public static void CheckError()
		{
			ErrorCode errorString = GL.GetError();
			if (errorString != ErrorCode.NoError)
			{
				Guard.LogAndFailWithTimeout("[OpenGLHelper]:  OpenGL error occurred. ErrorCode= {0}, \n StackTrace= {1}", errorString, Environment.StackTrace);
			}
		}

		/// <summary>
		/// Draws parallel diagonal lines at stepOfHatching spacing. One endpoint moves down the
		/// left edge and then along the bottom; the other moves along the top and then down the
		/// right edge. The loop stops once both reach the bottom-right corner. The step must be
		/// positive, because a zero step never moves the points.
		/// </summary>
		public static void DrawHatchingArea(Rectangle areaOfHatching, int stepOfHatching, Color color)
		{
			// Only the all-zero Rectangle.Empty is skipped. A rectangle with zero size at a
			// nonzero location still enters the loop.
			if (areaOfHatching != Rectangle.Empty)
			{
				DisableTexture2D();

				SetColor4(color);

				int currentHotizontalCoord = areaOfHatching.Left;
				int currentVerticalCoord = Math.Min(areaOfHatching.Top + stepOfHatching, areaOfHatching.Bottom);

				int applicableHotizontalCoord = Math.Min(areaOfHatching.Left + stepOfHatching, areaOfHatching.Right);
				int applicableVerticalCoord = areaOfHatching.Top;

				GL.Begin(PrimitiveType.Lines);

				while (currentHotizontalCoord < areaOfHatching.Right || applicableHotizontalCoord < areaOfHatching.Right ||
					currentVerticalCoord < areaOfHatching.Bottom || applicableVerticalCoord < areaOfHatching.Bottom)
				{
					GL.Vertex2(currentHotizontalCoord, currentVerticalCoord);
					GL.Vertex2(applicableHotizontalCoord, applicableVerticalCoord);

					// The roles are swapped between the two calls so the endpoints move along
					// opposite edges. For (0,0,10,10) with step 4, the lines are (0,4)-(4,0),
					// (0,8)-(8,0), (2,10)-(10,2), then (6,10)-(10,6), and the loop stops when both
					// points are at (10,10).
					calcNextPoint(ref currentHotizontalCoord, ref currentVerticalCoord, areaOfHatching.Right,
						areaOfHatching.Bottom, stepOfHatching);

					calcNextPoint(ref applicableVerticalCoord, ref applicableHotizontalCoord, areaOfHatching.Bottom,
						areaOfHatching.Right, stepOfHatching);
				}
				GL.End();

				EnableTexture2D();
			}
		}

		/// <summary>
		/// Pulls both edges inward by COORD_SHIFT. For (10,10)-(20,20), the corners are at 10.4 and
		/// 19.6. When alpha is false, Color3 draws the border opaque.
		/// </summary>
		public static void DrawRectangleBorder(Int32 lineWidth, Point firstVertex, Point secondVertex, Color color, Boolean alpha = true)
		{
			DisableTexture2D();
			float coordLeft = firstVertex.X + COORD_SHIFT;
			float coordRight = secondVertex.X - COORD_SHIFT;
			float coordTop = firstVertex.Y + COORD_SHIFT;
			float coordBottom = secondVertex.Y - COORD_SHIFT;
			GL.LineWidth(lineWidth + COORD_SHIFT);
			if (alpha)
			{
				SetColor4(color);
			}
			else
			{
				GL.Color3(color);
			}
			GL.Begin(PrimitiveType.LineLoop);
			GL.Vertex2(coordLeft, coordBottom);
			GL.Vertex2(coordLeft, coordTop);
			GL.Vertex2(coordRight, coordTop);
			GL.Vertex2(coordRight, coordBottom);
			GL.End();
			GL.LineWidth(DEFAULT_LINE_WIDTH);
			EnableTexture2D();
		}

		/// <summary>
		/// Used for drawing (valueable) rectangles alike selection border which should be distinguishable both on black and whitish color
		/// </summary>
		public static void DrawRectangleDashedBorder(UInt16 dashMask, Point firstVertex, Point secondVertex,
			Color primaryColor, Color secondaryColor, Int32 lineWidth)
		{
			DisableTexture2D();
			Double coordLeft = firstVertex.X + COORD_SHIFT;
			Double coordRight = secondVertex.X + COORD_SHIFT;
			Double coordTop = firstVertex.Y + COORD_SHIFT;
			Double coordBottom = secondVertex.Y + COORD_SHIFT;

			GL.Enable(EnableCap.LineStipple);
			GL.LineWidth(lineWidth);

			SetColor4(primaryColor);
			GL.LineStipple(1, dashMask);
			GL.Begin(PrimitiveType.LineLoop);
			GL.Vertex2(coordLeft, coordTop);
			GL.Vertex2(coordRight, coordTop);
			GL.Vertex2(coordRight, coordBottom);
			GL.Vertex2(coordLeft, coordBottom);
			GL.End();

			UInt16 inverseDashMask = (UInt16)~dashMask;
			SetColor4(secondaryColor);
			GL.LineStipple(1, inverseDashMask);
			GL.Begin(PrimitiveType.LineLoop);
			GL.Vertex2(coordLeft, coordTop);
			GL.Vertex2(coordRight, coordTop);
			GL.Vertex2(coordRight, coordBottom);
			GL.Vertex2(coordLeft, coordBottom);
			GL.End();

			GL.LineWidth(DEFAULT_LINE_WIDTH);
			GL.Disable(EnableCap.LineStipple);
			EnableTexture2D();
		}

		public static void DrawLine(Point firstVertex, Point secondVertex, Color color, int lineWidth)
		{
			DrawLines(new[] { new Line(firstVertex, secondVertex) }, color, lineWidth);
		}

		public static void DrawLines(IEnumerable<Line> lines, Color color, int lineWidth)
		{
			DisableTexture2D();
			GL.LineWidth(lineWidth);
			SetColor4(color);
			GL.Begin(PrimitiveType.Lines);
			lines.ForEach(line =>
				{
					GL.Vertex2(line.First.X + COORD_SHIFT, line.First.Y + COORD_SHIFT);
					GL.Vertex2(line.Second.X + COORD_SHIFT, line.Second.Y + COORD_SHIFT);
				});
			GL.End();
			EnableTexture2D();
			GL.LineWidth(DEFAULT_LINE_WIDTH);
		}

		/// <summary>
		/// This overload does not set the line width, so it uses whatever width is current.
		/// </summary>
		public static void DrawLine(Point firstVertex, Point secondVertex, Color color)
		{
			DisableTexture2D();
			SetColor4(color);
			GL.Begin(PrimitiveType.Lines);
			GL.Vertex2(firstVertex.X + COORD_SHIFT, firstVertex.Y + COORD_SHIFT);
			GL.Vertex2(secondVertex.X + COORD_SHIFT, secondVertex.Y + COORD_SHIFT);
			GL.End();
			EnableTexture2D();
		}

		/// <summary>
		/// Used for drawing (valueable) lines alike alignments which should be distinguishable both on black and whitish color
		/// </summary>
		public static void DrawDashedLine(UInt16 dashMask, Point firstVertex, Point secondVertex,
			Color primaryColor, Color secondaryColor, Int32 lineWidth)
		{
			// Each Point converts implicitly to PointF.
			DrawDashedPolyline(dashMask, new List<PointF>
			{
				firstVertex,
				secondVertex
			}, primaryColor, secondaryColor, lineWidth);
		}

		public static void DrawDashedLines(UInt16 dashMask, IEnumerable<PointF[]> lines,
			Color primaryColor, Color secondaryColor, Int32 lineWidth)
		{
			// The outer ToArray fixes the set of lines, but each inner LINQ query runs again in
			// each pass. Every line gets its own LineStrip, so the stipple pattern restarts at the
			// start of each line.
			var allLines = lines.Select(line => from p in line select new PointF(p.X + COORD_SHIFT, p.Y + COORD_SHIFT)).ToArray();

			DisableTexture2D();
			GL.Enable(EnableCap.LineStipple);
			GL.LineWidth((int)lineWidth);

			// A pass is skipped when its mask is zero. A mask of 0xFFFF therefore draws only the
			// primary colour, and a mask of 0 draws only the secondary colour.
			if (dashMask != 0)
			{
				SetColor4(primaryColor);
				GL.LineStipple(1, dashMask);
				foreach (var linePoints in allLines)
				{
					GL.Begin(PrimitiveType.LineStrip);

					foreach (var point in linePoints)
					{
						GL.Vertex2(point.X, point.Y);
					}

					GL.End();
				}
			}

			var inverseDashMask = (UInt16)~dashMask;
			if (inverseDashMask != 0)
			{
				SetColor4(secondaryColor);
				GL.LineStipple(1, inverseDashMask);
				foreach (var linePoints in allLines)
				{
					GL.Begin(PrimitiveType.LineStrip);

					foreach (var point in linePoints)
					{
						GL.Vertex2(point.X, point.Y);
					}

					GL.End();
				}
			}

			GL.LineWidth(DEFAULT_LINE_WIDTH);
			GL.Disable(EnableCap.LineStipple);
			EnableTexture2D();
		}

		/// <summary>
		/// vertexCollection is enumerated once per pass, so it must yield the same points each time
		/// it is read.
		/// </summary>
		public static void DrawDashedPolyline(UInt16 dashMask, IEnumerable<PointF> vertexCollection, Color primaryColor, Color secondaryColor,
			Int32 lineWidth)
		{
			DisableTexture2D();
			GL.Enable(EnableCap.LineStipple);
			if (dashMask != 0)
			{
				GL.LineStipple(1, dashMask);
				GL.LineWidth((float)lineWidth);
				SetColor4(primaryColor);
				GL.Begin(PrimitiveType.LineStrip);
				foreach (PointF vertex in vertexCollection)
				{
					GL.Vertex2(vertex.X + COORD_SHIFT, vertex.Y + COORD_SHIFT);
				}
				GL.End();
			}
			var inverseDashMask = (UInt16)~dashMask;
			if (inverseDashMask != 0)
			{
				GL.LineStipple(1, inverseDashMask);
				GL.LineWidth((float)lineWidth);
				SetColor4(secondaryColor);
				GL.Begin(PrimitiveType.LineStrip);
				foreach (PointF vertex in vertexCollection)
				{
					GL.Vertex2(vertex.X + COORD_SHIFT, vertex.Y + COORD_SHIFT);
				}
				GL.End();
			}
			GL.LineWidth(DEFAULT_LINE_WIDTH);
			GL.Disable(EnableCap.LineStipple);
			EnableTexture2D();
		}

		public static void DrawPerpendicularDashedArrow(UInt16 dashMask, Size drawingArea, PointF segmentBegin, PointF segmentEnd,
			Color primaryColor, Color secondaryColor, Int32 lineWidth, float arrowDashLengthX = ARROW_DASH_LENGTH_X, float arrowDashLenghtY = ARROW_DASH_LENGTH_Y)
		{
			PointF arrowStart;
			PointF arrowEnd;
			// Works out the arrow's endpoints from the segment and the area, then draws it with
			// DrawArrow.
			PrimitiveCalculation.
				CalculateArrowStartAndEndPointsFromAbs(drawingArea, segmentBegin, segmentEnd, out arrowStart, out arrowEnd);
			DrawArrow(dashMask, drawingArea, arrowStart, arrowEnd, primaryColor, secondaryColor, lineWidth, arrowDashLengthX, arrowDashLenghtY);
		}

		public static void DrawArrow(UInt16 dashMask, Size drawingAreaSize, PointF arrowStart, PointF arrowEnd,
			Color primaryColor, Color secondaryColor, Int32 lineWidth, float arrowDashLengthX = ARROW_DASH_LENGTH_X, float arrowDashLenghtY = ARROW_DASH_LENGTH_Y)
		{
			// Both head offsets are scaled by width only, including the perpendicular one. The two
			// side points differ only in the sign of that offset, and both are joined to arrowEnd,
			// which places the head at arrowEnd. Points are rounded because DrawDashedLine takes
			// integer Points.
			float drawingAreaWidth = drawingAreaSize.Width;
			PointF startArrowPointBefore = VideoHelper.GetPointAtLineSegmentPerpendicular(arrowEnd, arrowStart,
				arrowDashLengthX * drawingAreaWidth, arrowDashLenghtY * drawingAreaWidth);
			PointF startArrowPointAfter = VideoHelper.GetPointAtLineSegmentPerpendicular(arrowEnd, arrowStart,
				arrowDashLengthX * drawingAreaWidth, -arrowDashLenghtY * drawingAreaWidth);
			DrawDashedLine(dashMask, Point.Round(arrowEnd), Point.Round(arrowStart), primaryColor,
				secondaryColor, lineWidth);
			DrawDashedLine(dashMask, Point.Round(startArrowPointBefore), Point.Round(arrowEnd),
				primaryColor, secondaryColor, lineWidth);
			DrawDashedLine(dashMask, Point.Round(startArrowPointAfter), Point.Round(arrowEnd),
				primaryColor, secondaryColor, lineWidth);
		}

		public static void FillRectangle(Point firstVertex, Point secondVertex, Color color)
		{
			DisableTexture2D();
			SetColor4(color);
			// Integer corners with no COORD_SHIFT, unlike the line-drawing methods.
			GL.Rect(firstVertex.X, firstVertex.Y, secondVertex.X, secondVertex.Y);
			EnableTexture2D();
		}

		/// <summary>
		/// Triangulates the polygon and renders it to current OpenGL context.
		/// Should be used only for single fill operation. Not optimal.
		/// </summary>
		/// <param name="color">color of fill</param>
		/// <param name="points">the polygon vertices</param>
		public static void FillNonConvexPolygon(Color color, IList<Point> points)
		{
			try
			{
				// Each triangle from the triangulation is filled with its own FillPolygon call. An
				// ApplicationException is logged at debug level and swallowed; any other exception
				// propagates to the caller.
				Triangulation2D.Triangulate(new SimplePolygon(points.Select(o => new PointF(o.X, o.Y)).ToList())).ForEach(o => FillPolygon(color, o.ToList()));
			}
			catch (ApplicationException)
			{
				Log.Debug("FillNonConvexPolygon - Can't fill non convex polygon");
			}
		}
		public static void FillPolygon(Color color, IList<PointF> points)
		{
			// Fewer than three points draws nothing and leaves the texture state unchanged.
			if (points.Count > 2)
			{
				DisableTexture2D();
				SetColor4(color);

				GL.Begin(PrimitiveType.Polygon);

				foreach (PointF point in points)
				{
					GL.Vertex2(point.X, point.Y);
				}

				// Repeats the first vertex to close the outline. GL polygons are filled correctly
				// only when convex.
				GL.Vertex2(points[0].X, points[0].Y);
				GL.End();

				EnableTexture2D();
			}
		}

		/// <summary>
		/// n points give n − 2 triangles, each sharing an edge with the previous one.
		/// </summary>
		public static void FillTriangleStrip(Color color, IList<PointF> points)
		{
			if(points.Count<3)
			{
				return;
			}
			DisableTexture2D();
			SetColor4(color);

			GL.Begin(PrimitiveType.TriangleStrip);

			foreach (PointF point in points)
			{
				GL.Vertex2(point.X, point.Y);
			}

			GL.End();

			EnableTexture2D();
		}

		public static void DrawFilledRectangles(Color color, IList<RectangleF> rectangles)
		{
			DisableTexture2D();
			SetColor4(color);

			foreach (RectangleF rectangle in rectangles)
			{
				// An empty list still turns texturing off and on but draws nothing.
				GL.Rect(rectangle.X, rectangle.Y, rectangle.Right, rectangle.Bottom);
			}

			EnableTexture2D();
		}

		public static void DrawSquareVertex(Point vertexCenter, Int32 borderLineWidth, Color centerColor, Color borderColor)
		{
			DisableTexture2D();
			SetColor4(borderColor);

			// The square covers center − width to center + width + 1. With width 2 at x = 10, it
			// spans 8..13, which is five pixels.
			GL.Rect(vertexCenter.X - borderLineWidth, vertexCenter.Y - borderLineWidth,
				vertexCenter.X + borderLineWidth + 1, vertexCenter.Y + borderLineWidth + 1);

			// A single point in the centre colour, sized by the current GL point size.
			SetColor4(centerColor);
			GL.Begin(PrimitiveType.Points);
			GL.Vertex2(vertexCenter.X + COORD_SHIFT, vertexCenter.Y + COORD_SHIFT);
			GL.End();

			EnableTexture2D();
		}

		public static void DeleteCallList(Int32 callList)
		{
			// A list id of −1 means no list, and nothing is deleted.
			if (callList != -1)
			{
				GL.DeleteLists(callList, 1);
			}
		}

		/// <summary>
		/// Moves a point by one step along its first edge (subValue). An overshoot past the corner
		/// is carried onto mainValue so the spacing along the diagonal stays the same. Once
		/// subValue sits on its border, mainValue advances by a step and is clamped to its border.
		/// </summary>
		private static void calcNextPoint(ref int mainValue, ref int subValue, int mainValueBorder, int subValueBorder, int stepOfHatching)
		{
			Boolean isMainCalculated = true;
			if (subValue < subValueBorder)
			{
				subValue += stepOfHatching;
				if (subValue >= subValueBorder)
				{
					mainValue += (subValue - subValueBorder);
					subValue = subValueBorder;
					isMainCalculated = false;
				}
			}

			// isMainCalculated blocks a second move in the same call that just turned the corner.
			if (isMainCalculated && subValue == subValueBorder && mainValue < mainValueBorder)
			{
				mainValue += stepOfHatching;
				if (mainValue > mainValueBorder)
				{
					mainValue = mainValueBorder;
				}
			}
		}

		public static void DrawFilledRectangle(RectangleF rectangle, Color fillColor)
		{
			DisableTexture2D();
			SetColor4(fillColor);
			GL.Begin(PrimitiveType.Quads);
			GL.Vertex2(rectangle.Left, rectangle.Top);
			GL.Vertex2(rectangle.Right, rectangle.Top);
			GL.Vertex2(rectangle.Right, rectangle.Bottom);
			GL.Vertex2(rectangle.Left, rectangle.Bottom);
			GL.End();
			EnableTexture2D();
		}

		public static void DisableTexture2D()
		{
			GL.Disable(EnableCap.Texture2D);
		}

		public static void EnableTexture2D()
		{
			GL.Enable(EnableCap.Texture2D);
		}
		#endregion

		#region Save & Restore
		/// <summary>
		/// SaveFullState and RestoreFullState must be called in matched pairs, and they are not
		/// re-entrant beyond the depth of the GL matrix stacks. The projection and texture stacks
		/// are typically shallow.
		/// </summary>
		public static void SaveFullState()
		{
			GL.MatrixMode(MatrixMode.Projection);
			GL.PushMatrix();
			GL.MatrixMode(MatrixMode.Texture);
			GL.PushMatrix();
			GL.MatrixMode(MatrixMode.Modelview);
			GL.PushMatrix();
			// Pushed last with Modelview as the current mode, so the matrix mode saved in the
			// attributes is Modelview.
			GL.PushAttrib(AttribMask.AllAttribBits);
		}

		public static void RestoreFullState()
		{
			// Popped in reverse order: attributes first, then the three matrices. The matrix mode
			// is left as Modelview.
			GL.PopAttrib();
			GL.MatrixMode(MatrixMode.Projection);
			GL.PopMatrix();
			GL.MatrixMode(MatrixMode.Texture);
			GL.PopMatrix();
			GL.MatrixMode(MatrixMode.Modelview);
			GL.PopMatrix();
		}
		#endregion

		public static Boolean TryCallList(Int32 listId)
		{
			// Throws outside the try block, so a missing context reaches the caller as
			// InvalidOperationException instead of returning false.
			EnsureOpenGLThread();
			try
			{
				GL.CallList(listId);
				return true;
			}
			catch (Exception e)
			{
				// Exceptions from CallList are logged through Guard, and the method then falls
				// through to return false.
				Guard.LogAndFailWithTimeout("Can`t use OpenGL CallList: "
					+ e.Message
					+ "\n Stack: "
					+ e.StackTrace
					+ "\n");
			}
			return false;
		}

		public static void EnsureOpenGLThread()
		{
			// OpenTK's current context belongs to each thread, so this is null on any thread where
			// no context has been made current.
			if(GraphicsContext.CurrentContext == null)
			{
				throw new InvalidOperationException("OpenGL context is not current in this thread.");
			}
		}

		public static void SetColor4(Color color)
		{
			// Two threads that miss at the same moment both compute the same Color4, so the second
			// write does no harm. The Color4 byte constructor scales each channel by 1/255.
			if (!_colorCache.TryGetValue(color, out var openTKColor))
			{
				openTKColor = new Color4(color.R, color.G, color.B, color.A);
				_colorCache[color] = openTKColor;
			}
			GL.Color4(openTKColor);
		}
	}
}
