/*
 * Edits a rectangular comment shape that can also keep one rectangle for each time point. Four
 * vertex buttons, indexed clockwise from the top-left, resize the rectangle by moving the edges
 * that meet at the dragged corner, while body drags and ChangeSize move or grow it. Each of these
 * changes goes through RectangleToDraw, which checks the rectangle against the drawing area,
 * refreshes the relative rectangle and centres the vertices again. The relative rectangle is what
 * carries over zoom or layout changes, since UpdateElementsLocations rebuilds the absolute
 * rectangle from it. Timed rectangles are stored in absolute form and turned into relative form
 * when StaticPrimitive is built.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.EditablePrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.StaticPrimitive;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment.Primitive.Editable
{
	[Serializable]
	public class EditableRectangleCommentPrimitive : 
		AbstractEditableCommentPrimitive
		, IEditableCommentRectanglePrimitive
		, IEditableCommentWithTimePointsPrimitive
	{
		private readonly RectanglePoints _primitivePoints = new RectanglePoints();
		private readonly ICommentRectanglePrimitiveRenderer _renderer;
		/// <summary>
		/// Positions of the four corners in Vertexes, in the order createButtons adds them; getX,
		/// getY, getWidth and getHeight depend on this order.
		/// </summary>
		private readonly int TOP_LEFT_VERTEX_INDEX = 0;
		private readonly int TOP_RIGHT_VERTEX_INDEX = 1;
		private readonly int BOTTOM_RIGHT_VERTEX_INDEX = 2;
		private readonly int BOTTOM_LEFT_VERTEX_INDEX = 3;

		/// <summary>
		/// The rectangle in the drawing area's relative coordinates, kept in step with _rectangle
		/// by setRelativeRectangle.
		/// </summary>
		private RectangleF _relativeRectangle;
		protected Rectangle _rectangle;

		public EditableRectangleCommentPrimitive(IGraphicControlsFactory factory,
			ICommentRectanglePrimitiveRenderer renderer,
			Rectangle rectagle,
			IVideoFrameDrawingArea drawingArea,
			IMosaicRenderer mosaicRenderer = null)
			: base(factory, renderer, drawingArea, mosaicRenderer)
		{
			_renderer = Guard.ArgumentNotNull(renderer, "renderer");

			// The vertices are created before RectangleToDraw is set so that SetVertexLocation can
			// place all four of them.
			createButtons();

			PrimitiveToDrawChanged = true;
			RectangleToDraw = rectagle;
		}

		public IEnumerable<DateTime> TimePoints
		{
			get
			{
				return _primitivePoints.TimePoints;
			}
		}

		public DateTime BeginTime
		{
			get
			{
				return _primitivePoints.BeginTime;
			}
		}

		public DateTime EndTime
		{
			get
			{
				return _primitivePoints.EndTime;
			}
		}

		public override ICommentPrimitive StaticPrimitive
		{
			get
			{
				return Factory.CommentPrimitiveFactory.CreateRectanglePrimitive(
					GetRelativeRects(), DrawingArea);
			}
		}

		protected Dictionary<DateTime, RectangleF> GetRelativeRects()
		{
			var relativeRects = new Dictionary<DateTime, RectangleF>();
			
			// If a time appears more than once, the first entry is kept. Each rectangle passes
			// through GetCorrectRectangle before it is converted.
			foreach (KeyValuePair<DateTime, Rectangle> maskPoint in _primitivePoints.MaskPath)
			{
				if (relativeRects.ContainsKey(maskPoint.Key) == false)
				{
					relativeRects.Add(maskPoint.Key,
						PrimitiveHelper.GetRelativeRectangleByDrawingArea(
							PrimitiveHelper.GetCorrectRectangle(maskPoint.Value), DrawingArea));
				}
			}

			return relativeRects;
		}

		public void SaveDataByTime(DateTime time, bool addIfNotExist)
		{
			// Stores the current absolute rectangle, not the relative one, under the given time.
			_primitivePoints.SaveDataByTime(time, addIfNotExist, _rectangle);
		}

		public void RemoveDataByTime(DateTime time)
		{
			_primitivePoints.RemoveDataByTime(time);
		}

		public void SelectDataByTime(DateTime time)
		{
			Rectangle selectedBounds = _primitivePoints.GetDataByTime(time);

			// An empty rectangle from the store means there is no data for that time, so the
			// current rectangle is kept.
			if (selectedBounds.IsEmpty == false)
			{
				RectangleToDraw = selectedBounds;
			}
		}

		public override void ChangeSize(Point begin, Point end)
		{
			// Grows the rectangle from its fixed top-left corner: a 50 by 30 rectangle with begin
			// (0,0) and end (10,-5) becomes 60 by 25.
			int deltaWidth = end.X - begin.X;
			int deltaHeight = end.Y - begin.Y;

			int width = _rectangle.Width + deltaWidth;
			int height = _rectangle.Height + deltaHeight;

			RectangleToDraw = new Rectangle(_rectangle.X, _rectangle.Y, width, height);
		}

		public IPrimitiveStyle Style { get; set; }

		public override bool ContainsPoint(Point point)
		{
			return PrimitiveHelper.GetCorrectRectangle(RectangleToDraw).Contains(point);
		}

		public RectangleF Rectangle
		{
			get
			{
				return _relativeRectangle;
			}
		}

		public Rectangle RectangleToDraw
		{
			get
			{
				return _rectangle;
			}
			set
			{
			    Rectangle rectangleToDraw = value;

				// A rectangle the drawing area rejects is refused, except when no rectangle has
				// been set yet. In that case it is passed through
				// GetCorrectRectanglePositionToDrawingArea and accepted, so the primitive starts
				// with some geometry.
				if (!PrimitiveHelper.IsRectangleValidByDrawingArea(rectangleToDraw, DrawingArea))
				{
					if (_rectangle.IsEmpty)
					{
						rectangleToDraw = PrimitiveHelper.GetCorrectRectanglePositionToDrawingArea(rectangleToDraw, DrawingArea);
					}
					else
					{
						return;
					}
				}

				_rectangle = rectangleToDraw;
				// Vertices are placed after the relative rectangle is updated, so they follow the
				// new rectangle.
				setRelativeRectangle();
				SetVertexLocation();
				PrimitiveToDrawChanged = true;
			}
		}

		public override void Draw(IPrimitiveStyle style)
		{
			// The arrow end points are recomputed only when the geometry has changed and the
			// comment box has bounds; otherwise the last computed arrow is drawn again.
			if (PrimitiveToDrawChanged && !CommentViewBounds.IsEmpty)
			{
				Pair<Point, Point> arrowCoordinates =
					PrimitiveHelper.GetArrowCoordinates(
						CommentViewBounds,
						PrimitiveHelper.GetCorrectRectangle(RectangleToDraw)
						);

				ArrowBegin = arrowCoordinates.First;
				ArrowEnd = arrowCoordinates.Second;
				PrimitiveToDrawChanged = false;
			}

			_renderer.Draw(style, RectangleToDraw, ArrowBegin, ArrowEnd, ALPHA, false, DrawingArea, MosaicRenderer);
		}

		public override void UpdateElementsLocations(Rectangle arrowOwnerRectangle)
		{
			base.UpdateElementsLocations(arrowOwnerRectangle);
			setRectangleToDrawByRelativeRectangle();
		}

		protected override void RecalculatePrimitiveLocation(Point lastMouseLocation, Point newMouseLocation)
		{
			int deltaX = lastMouseLocation.X - newMouseLocation.X;
			int deltaY = lastMouseLocation.Y - newMouseLocation.Y;

			// Moves the rectangle without resizing it: a drag from (10,10) to (15,12) shifts a
			// rectangle at (100,100) to (105,102).
			RectangleToDraw = 
				new Rectangle((_rectangle.X - deltaX), (_rectangle.Y - deltaY), _rectangle.Width, _rectangle.Height);
		}

		protected override void RecalculatePrimitiveSizeAndLocation(ISimpleButton vertex,
			Point oldLocation,
			Point newLocation)
		{
			// The left vertices (top-left and bottom-left) shift X and shrink the width by the X
			// offset, and the top vertices shift Y and shrink the height by the Y offset; the
			// others only grow the size. Dragging the top-left vertex from (10,10) to (14,13) on
			// (10,10,100,50) gives (14,13,96,47), and the same drag on the bottom-right vertex
			// gives (10,10,104,53).
			int x = getX(vertex, oldLocation, newLocation);
			int y = getY(vertex, oldLocation, newLocation);
			int width = getWidth(vertex, oldLocation, newLocation);
			int height = getHeight(vertex, oldLocation, newLocation);

			RectangleToDraw = new Rectangle(x, y, width, height);
		}

		private void setRectangleToDrawByRelativeRectangle()
		{
			// Writes _rectangle directly, so the validity check in RectangleToDraw is not applied
			// here.
			_rectangle =
				PrimitiveHelper.GetAbsoluteRectangleByDrawingArea(_relativeRectangle, DrawingArea);
			SetVertexLocation();
			PrimitiveToDrawChanged = true;
		}

		private void setRelativeRectangle()
		{
			_relativeRectangle =
				PrimitiveHelper.GetRelativeRectangleByDrawingArea(
					PrimitiveHelper.GetCorrectRectangle(RectangleToDraw), DrawingArea);
		}

		protected override void SetVertexLocation()
		{
			if (Vertexes.Count == 0)
			{
				return;
			}

			// The corners are taken from the relative rectangle, in the same clockwise order as
			// the vertex indices, and mapped to zoomed absolute coordinates; the out flags from
			// all four calls are combined with AND.
			var correctPoints = new Point[4];
			bool outOfRect;
			correctPoints[0] = DrawingArea.GetZoomedAbsoluteCoord(_relativeRectangle.Location, out outOfRect, false, false);
			bool allPointsInDrawingArea = outOfRect;
			correctPoints[1] = DrawingArea.GetZoomedAbsoluteCoord(
				new PointF(_relativeRectangle.Right, _relativeRectangle.Top), out outOfRect, false, false);
			allPointsInDrawingArea &= outOfRect;
			correctPoints[2] = DrawingArea.GetZoomedAbsoluteCoord(
				new PointF(_relativeRectangle.Right, _relativeRectangle.Bottom), out outOfRect, false, false);
			allPointsInDrawingArea &= outOfRect;
			correctPoints[3] = DrawingArea.GetZoomedAbsoluteCoord(
				new PointF(_relativeRectangle.Left, _relativeRectangle.Bottom), out outOfRect, false, false);
			allPointsInDrawingArea &= outOfRect;

			if (allPointsInDrawingArea)
			{
				SetVertexLocation(Vertexes[TOP_LEFT_VERTEX_INDEX], correctPoints[0].X, correctPoints[0].Y);
				SetVertexLocation(Vertexes[TOP_RIGHT_VERTEX_INDEX], correctPoints[1].X, correctPoints[1].Y);
				SetVertexLocation(Vertexes[BOTTOM_RIGHT_VERTEX_INDEX], correctPoints[2].X, correctPoints[2].Y);
				SetVertexLocation(Vertexes[BOTTOM_LEFT_VERTEX_INDEX], correctPoints[3].X, correctPoints[3].Y);
				return;
			}

			// Otherwise the vertices are centred on the corners of the absolute _rectangle.
			SetVertexLocation(Vertexes[TOP_LEFT_VERTEX_INDEX], _rectangle.X, _rectangle.Y);
			SetVertexLocation(Vertexes[TOP_RIGHT_VERTEX_INDEX], _rectangle.Right, _rectangle.Y);
			SetVertexLocation(Vertexes[BOTTOM_RIGHT_VERTEX_INDEX], _rectangle.Right, _rectangle.Bottom);
			SetVertexLocation(Vertexes[BOTTOM_LEFT_VERTEX_INDEX], _rectangle.X, _rectangle.Bottom);
		}

		private int getWidth(ISimpleButton vertex, Point oldLocation, Point newLocation)
		{
			int deltaWidth = newLocation.X - oldLocation.X;

			if (vertex == Vertexes[TOP_LEFT_VERTEX_INDEX] ||
				vertex == Vertexes[BOTTOM_LEFT_VERTEX_INDEX])
			{
				return RectangleToDraw.Width - deltaWidth;
			}

			return RectangleToDraw.Width + deltaWidth;
		}

		private int getHeight(ISimpleButton vertex, Point oldLocation, Point newLocation)
		{
			int deltaHeight = newLocation.Y - oldLocation.Y;

			if (vertex == Vertexes[TOP_RIGHT_VERTEX_INDEX] ||
				vertex == Vertexes[TOP_LEFT_VERTEX_INDEX])
			{
				return RectangleToDraw.Height - deltaHeight;
			}

			return RectangleToDraw.Height + deltaHeight;
		}

		private int getY(ISimpleButton vertex, Point oldLocation, Point newLocation)
		{
			int deltaY = newLocation.Y - oldLocation.Y;

			if (vertex == Vertexes[TOP_RIGHT_VERTEX_INDEX] ||
				vertex == Vertexes[TOP_LEFT_VERTEX_INDEX])
			{
				return RectangleToDraw.Y + deltaY;
			}

			return RectangleToDraw.Y;
		}

		private int getX(ISimpleButton vertex, Point oldLocation, Point newLocation)
		{
			int deltaX = newLocation.X - oldLocation.X;

			if (vertex == Vertexes[TOP_LEFT_VERTEX_INDEX] ||
				vertex == Vertexes[BOTTOM_LEFT_VERTEX_INDEX])
			{
				return RectangleToDraw.X + deltaX;
			}

			return RectangleToDraw.X;
		}

		private void createButtons()
		{
			// Fills the list up to exactly four vertices, the count that SetVertexLocation indexes
			// into.
			while (Vertexes.Count < 4)
			{
				CreateVertex();
			}
		}
	}
}
