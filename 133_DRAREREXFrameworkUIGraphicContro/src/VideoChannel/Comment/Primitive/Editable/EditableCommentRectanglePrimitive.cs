/*
 * Keeps an editable rectangle comment in two forms that are always updated together: _rectangle in
 * drawing-area pixels and _relativeRectangle derived from it through the drawing area. Four vertex
 * buttons are kept on the corners of the pixel rectangle. Dragging a vertex resizes the shape and
 * dragging the body moves it, and both paths go through the RectangleToDraw setter, which rejects
 * out-of-area results. Draw recomputes the arrow endpoints only when PrimitiveToDrawChanged is set
 * by a geometry change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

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
public class EditableCommentRectanglePrimitive : AbstractEditableCommentPrimitive, IEditableCommentRectanglePrimitive
{
	/// <summary>
	/// These indices match the order in which createButtons adds vertices and the corners that
	/// SetVertexLocation assigns to them.
	/// </summary>
	private readonly int TOP_LEFT_VERTEX_INDEX = 0;
	private readonly int TOP_RIGHT_VERTEX_INDEX = 1;
	private readonly int BOTTOM_RIGHT_VERTEX_INDEX = 2;
	private readonly int BOTTOM_LEFT_VERTEX_INDEX = 3;
		
	private readonly ICommentRectanglePrimitiveRenderer _renderer;

	private Rectangle _rectangle;
	private RectangleF _relativeRectangle;

	public EditableCommentRectanglePrimitive(IGraphicControlsFactory factory, ICommentRectanglePrimitiveRenderer renderer, Rectangle rectagle, IVideoFrameDrawingArea drawingArea)
		: base(factory, renderer, drawingArea, null)
	{
		_renderer = Guard.ArgumentNotNull(renderer, "renderer");

		// Vertices are created before the first RectangleToDraw assignment so that the setter's
		// SetVertexLocation call finds four buttons to place instead of returning early.
		this.createButtons();
		this.PrimitiveToDrawChanged = true;
		this.RectangleToDraw = rectagle;
	}

	public override ICommentPrimitive StaticPrimitive
	{
		// Builds a new static primitive on every read from the relative rectangle, stored under
		// the single key DateTime.MinValue.
		get { return this.Factory.CommentPrimitiveFactory.CreateRectanglePrimitive(new Dictionary<DateTime, RectangleF> { { DateTime.MinValue, this.Rectangle } }, this.DrawingArea); }
	}

	/// <summary>
	/// Keeps the top-left corner fixed and adds the drag delta to the size; for example, 100x50
	/// dragged from (10,10) to (15,8) becomes 105x48, and the width or height can go negative.
	/// </summary>
	public override void ChangeSize(Point begin, Point end)
	{
		int dx = end.X - begin.X;
		int dy = end.Y - begin.Y;

		int x = _rectangle.X;
		int y = _rectangle.Y;
		int width = _rectangle.Width + dx;
		int height = _rectangle.Height + dy;
		RectangleToDraw = new Rectangle(x, y, width, height);
	}

	public override bool ContainsPoint(Point point)
	{
		// The hit test uses PrimitiveHelper.GetCorrectRectangle of RectangleToDraw rather than the
		// raw rectangle, whose width and height resizing can make negative.
		return PrimitiveHelper.GetCorrectRectangle(this.RectangleToDraw).Contains(point);
	}

	public IPrimitiveStyle Style { get; set; }

	/// <summary>
	/// Assigning the relative form recomputes the pixel rectangle through
	/// setRectangleToDrawByRelativeRectangle, which skips the drawing-area validity check in
	/// RectangleToDraw.
	/// </summary>
	public RectangleF Rectangle
	{
		get
		{
			return _relativeRectangle;
		}
		set
		{
			_relativeRectangle = value;
			this.setRectangleToDrawByRelativeRectangle();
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
			Rectangle newRect = value;
			
			// An invalid rectangle is repositioned only on the first assignment, while _rectangle
			// is still empty; later invalid values are silently dropped, so a move or resize that
			// would leave the area keeps the old geometry.
			if (!PrimitiveHelper.IsRectangleValidByDrawingArea(newRect, this.DrawingArea))
			{
				if (_rectangle.IsEmpty)
				{
					newRect = PrimitiveHelper.GetCorrectRectanglePositionToDrawingArea(newRect, this.DrawingArea);
				}
				else
				{
					return;
				}
			}

			// The steps run in a fixed order: the pixel rectangle is stored first, then the
			// vertices follow it, then the relative form is derived from it, and finally the arrow
			// is flagged for recomputation.
			_rectangle = newRect;
			this.SetVertexLocation();
			this.setRelativeRectangle();
			PrimitiveToDrawChanged = true;
		}
	}

	public override void Draw(IPrimitiveStyle style)
	{
		// The arrow endpoints are cached and recomputed only after a geometry change, using the
		// corrected rectangle and the comment view bounds.
		if (PrimitiveToDrawChanged)
		{
			Pair<Point, Point> coordinatePair = PrimitiveHelper.GetArrowCoordinates(this.CommentViewBounds, PrimitiveHelper.GetCorrectRectangle(this.RectangleToDraw));
			ArrowBegin = coordinatePair.First;
			ArrowEnd = coordinatePair.Second;
			PrimitiveToDrawChanged = false;
		}

		_renderer.Draw(style, this.RectangleToDraw, ArrowBegin, ArrowEnd, 255, false, this.DrawingArea, null);
	}

	public override void UpdateElementsLocations(Rectangle arrowOwnerRectangle)
	{
		base.UpdateElementsLocations(arrowOwnerRectangle);
		// After the base update, the pixel rectangle is derived again from the stored relative
		// rectangle so the shape follows a change in the drawing area.
		this.setRectangleToDrawByRelativeRectangle();
	}

	protected override void RecalculatePrimitiveLocation(Point lastMouseLocation, Point newMouseLocation)
	{
		// The delta is computed as last minus new and then subtracted, so the shape moves by new
		// minus last; for example, a move from (50,50) to (53,48) shifts X by +3 and Y by -2.
		int dx = lastMouseLocation.X - newMouseLocation.X;
		int dy = lastMouseLocation.Y - newMouseLocation.Y;

		RectangleToDraw = new Rectangle(_rectangle.X - dx, _rectangle.Y - dy, _rectangle.Width, _rectangle.Height);
	}

	protected override void RecalculatePrimitiveSizeAndLocation(ISimpleButton vertex, Point oldLocation, Point newLocation)
	{
		// Left vertices move X and shrink the width, and top vertices move Y and shrink the
		// height, so the opposite edges stay put. For example, dragging the top-left corner of
		// (10,10,100,50) by (+5,+5) gives (15,15,95,45).
		int newX = this.getX(vertex, oldLocation, newLocation);
		int newY = this.getY(vertex, oldLocation, newLocation);
		int newWidth = this.getWidth(vertex, oldLocation, newLocation);
		int newHeight = this.getHeight(vertex, oldLocation, newLocation);
		RectangleToDraw = new Rectangle(newX, newY, newWidth, newHeight);
	}

	private void setRectangleToDrawByRelativeRectangle()
	{
		// This path writes _rectangle directly and does not update _relativeRectangle, which is
		// the source here.
		this._rectangle = PrimitiveHelper.GetAbsoluteRectangleByDrawingArea(this._relativeRectangle, this.DrawingArea);
		this.SetVertexLocation();
		this.PrimitiveToDrawChanged = true;
	}

	private void setRelativeRectangle()
	{
		// The relative form is taken from the corrected rectangle, so a negative width or height
		// from resizing is not stored as is.
		this._relativeRectangle = PrimitiveHelper.GetRelativeRectangleByDrawingArea(PrimitiveHelper.GetCorrectRectangle(this.RectangleToDraw), this.DrawingArea);
	}

	private int getWidth(ISimpleButton vertex, Point oldLocation, Point newLocation)
	{
		int dx = newLocation.X - oldLocation.X;

		if (vertex == Vertexes[TOP_LEFT_VERTEX_INDEX] || vertex == Vertexes[BOTTOM_LEFT_VERTEX_INDEX])
		{
			return this.RectangleToDraw.Width - dx;
		}

		return this.RectangleToDraw.Width + dx;
	}

	private int getHeight(ISimpleButton vertex, Point oldLocation, Point newLocation)
	{
		int dy = newLocation.Y - oldLocation.Y;

		if (vertex == Vertexes[TOP_RIGHT_VERTEX_INDEX] || vertex == Vertexes[TOP_LEFT_VERTEX_INDEX])
		{
			return this.RectangleToDraw.Height - dy;
		}

		return this.RectangleToDraw.Height + dy;
	}

	private int getY(ISimpleButton vertex, Point oldLocation, Point newLocation)
	{
		int dy = newLocation.Y - oldLocation.Y;

		if (vertex == Vertexes[TOP_RIGHT_VERTEX_INDEX] || vertex == Vertexes[TOP_LEFT_VERTEX_INDEX])
		{
			return this.RectangleToDraw.Y + dy;
		}

		return this.RectangleToDraw.Y;
	}

	private int getX(ISimpleButton vertex, Point oldLocation, Point newLocation)
	{
		int dx = newLocation.X - oldLocation.X;
		if (vertex == Vertexes[TOP_LEFT_VERTEX_INDEX] || vertex == Vertexes[BOTTOM_LEFT_VERTEX_INDEX])
		{
			return this.RectangleToDraw.X + dx;
		}

		return this.RectangleToDraw.X;
	}

	protected override void SetVertexLocation()
	{
		// Vertexes can be empty before createButtons has run; placement is skipped in that case.
		if (this.Vertexes.Count == 0)
		{
			return;
		}

		this.SetVertexLocation(Vertexes[TOP_LEFT_VERTEX_INDEX], _rectangle.X, _rectangle.Y);
		this.SetVertexLocation(Vertexes[TOP_RIGHT_VERTEX_INDEX], _rectangle.Right, _rectangle.Y);
		this.SetVertexLocation(Vertexes[BOTTOM_RIGHT_VERTEX_INDEX], _rectangle.Right, _rectangle.Bottom);
		this.SetVertexLocation(Vertexes[BOTTOM_LEFT_VERTEX_INDEX], _rectangle.X, _rectangle.Bottom);
	}

	private void createButtons()
	{
		// Adds vertices until exactly four exist, whatever count is already present.
		while (this.Vertexes.Count < 4)
		{
			this.CreateVertex();
		}
	}
}
}
