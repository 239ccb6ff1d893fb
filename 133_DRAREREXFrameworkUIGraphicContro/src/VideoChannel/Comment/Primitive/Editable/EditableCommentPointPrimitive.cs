/*
 * Edits a single-point comment: one vertex button is centred on the point, and dragging the vertex
 * or the body moves the point by the pointer offset. The point is kept in two forms, as absolute
 * drawing coordinates in _pointToDraw and as the drawing area's relative coordinates in _point.
 * Setting PointToDraw works out the relative value, while UpdateElementsLocations goes the other
 * way so the point follows changes in zoom or layout. Draw renders an arrow from the comment view
 * bounds toward the point.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.EditablePrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.StaticPrimitive;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment.Primitive.Editable
{
	public class EditableCommentPointPrimitive :
		AbstractEditableCommentPrimitive
		, IEditableCommentPointPrimitive
	{
		private PointF _point;
		private Point _pointToDraw;

		public EditableCommentPointPrimitive(IGraphicControlsFactory factory,
			ICommentPrimitiveRenderer renderer,
			Point point,
			IVideoFrameDrawingArea drawingArea,
			IMosaicRenderer mosaicRenderer = null)
			: base(factory, renderer, drawingArea, mosaicRenderer)
		{
			// The vertex must exist before PointToDraw is set, so that SetVertexLocation has a
			// button to place.
			CreateVertex();
			PrimitiveToDrawChanged = true;
			PointToDraw = point;
		}

		public override void Draw(IPrimitiveStyle style)
		{
			if (PrimitiveToDrawChanged)
			{
				ArrowBegin = PrimitiveHelper.GetArrowBegin(CommentViewBounds, _pointToDraw);

				PrimitiveToDrawChanged = false;

				// When the point lies inside the comment box, the arrow shrinks to zero length at
				// ArrowBegin.
				if (CommentViewBounds.Contains(_pointToDraw))
				{
					ArrowEnd = ArrowBegin;
				}
				else
				{
					ArrowEnd = _pointToDraw;
				}
			}

			Renderer.DrawArrow(style, ArrowBegin, ArrowEnd, ALPHA, false);
		}

		public override void ChangeSize(Point begin, Point end)
		{
			RecalculatePrimitiveLocation(begin, end);
		}

		public Point PointToDraw
		{
			get
			{
				return _pointToDraw;
			}
			set
			{
				// A point the drawing area rejects is dropped without notice, and the previous
				// point, vertex position and relative coordinates stay as they were.
				if (DrawingArea.IsPointValid(value.X, value.Y) == false)
				{
					return;
				}

				_pointToDraw = value;
				SetVertexLocation();
				setRelativePoint();
				PrimitiveToDrawChanged = true;
			}
		}

		public PointF Point
		{
			get
			{
				return _point;
			}
		}

		public override ICommentPrimitive StaticPrimitive
		{
			get
			{
				return Factory.CommentPrimitiveFactory.CreatePointPrimitive(Point, DrawingArea);
			}
		}

		public override bool ContainsPoint(Point point)
		{
			return false;
		}

		public override void UpdateElementsLocations(Rectangle arrowOwnerRectangle)
		{
			base.UpdateElementsLocations(arrowOwnerRectangle);
			setAbsolutePoint();
		}

		protected override void RecalculatePrimitiveLocation(Point lastMouseLocation, Point newMouseLocation)
		{
			int deltaX = lastMouseLocation.X - newMouseLocation.X;
			int deltaY = lastMouseLocation.Y - newMouseLocation.Y;

			// Moves the point by the pointer offset and goes through the setter's validity check.
			// A move from (10,10) to (15,12) gives a delta of (-5,-2), so a point at (100,100)
			// becomes (105,102).
			PointToDraw =
				new Point(_pointToDraw.X - deltaX, _pointToDraw.Y - deltaY);
		}

		protected override void RecalculatePrimitiveSizeAndLocation(ISimpleButton vertex,
			Point lastMouseLocation,
			Point newMouseLocation)
		{
			RecalculatePrimitiveLocation(lastMouseLocation, newMouseLocation);
		}

		protected override void SetVertexLocation()
		{
			if (Vertexes.Count == 0)
			{
				return;
			}

			SetVertexLocation(Vertexes[0], _pointToDraw.X, _pointToDraw.Y);
		}

		private void setRelativePoint()
		{
			bool outOfRect;
			_point = DrawingArea.GetInputRelativeCoord(_pointToDraw, out outOfRect, false, false);
		}

		private void setAbsolutePoint()
		{
			bool outOfRect;
			// Rebuilds the absolute point from the stored relative one, writing the field directly
			// so PointToDraw's validity check is not applied.
			_pointToDraw = DrawingArea.GetZoomedAbsoluteCoord(_point,
				out outOfRect, false, false);

			SetVertexLocation();
			PrimitiveToDrawChanged = true;
		}
	}
}
