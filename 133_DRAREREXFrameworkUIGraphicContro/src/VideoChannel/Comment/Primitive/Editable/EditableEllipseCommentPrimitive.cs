/*
 * Editable ellipse annotation on a video frame, with four drag handles and time keyframes. The
 * current absolute ellipse is set through the EllipsToDraw setter, which keeps it inside the
 * drawing area, stores a copy relative to the drawing area and moves the handles. Moving, resizing
 * and handle drags all build a new ellipse and assign it through that setter. Keyframes live in an
 * EllipsPoints instance, whose interpolated path feeds both time selection and the static
 * primitive. Draw recomputes the arrow only after the change flag is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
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
    public class EditableEllipseCommentPrimitive : 
        AbstractEditableCommentPrimitive, 
        IEditableEllipseCommentPrimitive
    {
        private readonly int EAST_VERTEX_INDEX = 1;
        private readonly int SOUTH_VERTEX_INDEX = 2;
        private readonly int WEST_VERTEX_INDEX = 3;
        /// <summary>
        /// Has no initializer, so it is 0; handles are created in the order north, east, south,
        /// west.
        /// </summary>
        private readonly int NORTH_VERTEX_INDEX;

        private readonly IEllipseCommentPrimitiveRenderer _renderer;
        protected EllipsF _relativeEllips;
        protected Ellipse _ellips;
        private readonly EllipsPoints _primitivePoints = new EllipsPoints();

        public EditableEllipseCommentPrimitive(IGraphicControlsFactory factory, IEllipseCommentPrimitiveRenderer renderer, Ellipse ellips, IVideoFrameDrawingArea drawingArea, IMosaicRenderer mosaicRenderer = null)
            : base(factory, renderer, drawingArea, mosaicRenderer)
        {
            _renderer = Guard.ArgumentNotNull(renderer, "renderer");
            // Handles are created before the first ellipse is set so that the setter's
            // SetVertexLocation can place them.
            createButtons();
            EllipsToDraw = ellips;
            PrimitiveToDrawChanged = true;
        }
        
        public IEnumerable<DateTime> TimePoints
        {
            get { return _primitivePoints.TimePoints; }
        }

        public DateTime BeginTime
        {
            get { return _primitivePoints.BeginTime; }
        }

        public DateTime EndTime
        {
            get { return _primitivePoints.EndTime; }
        }

        /// <summary>
        /// Stores the current ellipse, after PrimitiveHelper.GetCorrectEllipse, as a keyframe; the
        /// time-matching and 500 ms rules are in PrimitivePoints.SaveDataByTime.
        /// </summary>
        public void SaveDataByTime(DateTime time, bool addIfNotExist)
        {
            _primitivePoints.SaveDataByTime(time, addIfNotExist, PrimitiveHelper.GetCorrectEllipse(_ellips));
        }

        public void RemoveDataByTime(DateTime time)
        {
            _primitivePoints.RemoveDataByTime(time);
        }

        public void SelectDataByTime(DateTime time)
        {
            Ellipse ellips = _primitivePoints.GetDataByTime(time);
            // The lookup goes through the interpolated mask path, clamped to its ends; an ellipse
            // with empty bounds is not applied, so the shown shape stays as it was.
            if (!ellips.RectangleBounds.IsEmpty)
            {
                EllipsToDraw = ellips;
            }
        }

        public Ellipse EllipsToDraw
        {
            get { return _ellips; }
            set
            {
                Ellipse ellips = value;
                // An ellipse outside the drawing area is moved into it only on the first
                // assignment, while _ellips is still null; later invalid values are dropped and
                // the current ellipse is kept.
                if(!PrimitiveHelper.IsEllipseValidByDrawingArea(ellips, DrawingArea))
                {
                    if (_ellips == null)
                    {
                        ellips = PrimitiveHelper.GetCorrectEllipsePositionToDrawingArea(ellips, DrawingArea);
                    } 
                    else
                    {
                        return;
                    }
                }
                _ellips = ellips;
                // The relative copy lets UpdateElementsLocations rebuild the absolute ellipse
                // after the drawing area changes.
                setRelativeEllips();
                SetVertexLocation();
                PrimitiveToDrawChanged = true;
            }
        }

        public override ICommentPrimitive StaticPrimitive
        {
            get
            {
                return Factory.CommentPrimitiveFactory.CreateEllipsePrimitive(GetRelativeEllipses(), DrawingArea);
            }
        } 

        /// <summary>
        /// Dragging from begin to end shrinks the radii by the delta: begin (10,10) to end (15,12)
        /// turns radii 40 and 30 into 35 and 28, and the center is kept.
        /// </summary>
        public override void ChangeSize(Point begin, Point end)
        {
            int deltaX = end.X - begin.X;
            int deltaY = end.Y - begin.Y;
            int x = _ellips.XRadius - deltaX;
            int y = _ellips.YRadius - deltaY;

            EllipsToDraw = new Ellipse(EllipsToDraw.Center, x, y);
        }

        public override bool ContainsPoint(Point point)
        {
            return _ellips.ContainsPoint(point);
        }

        /// <summary>
        /// Shifts the center by the mouse delta and keeps both radii; a result the setter judges
        /// invalid is dropped.
        /// </summary>
        protected override void RecalculatePrimitiveLocation(Point lastMouseLocation, Point newMouseLocation)
        {
            int deltaX = newMouseLocation.X - lastMouseLocation.X;
            int deltaY = newMouseLocation.Y - lastMouseLocation.Y;

            int x = _ellips.Center.X + deltaX;
            int y = _ellips.Center.Y + deltaY;
            EllipsToDraw = new Ellipse(new Point(x, y), _ellips.XRadius, _ellips.YRadius);
        }

        /// <summary>
        /// Only the radius and the center axis of the dragged handle change, each by half the
        /// delta, so the opposite edge stays put. Dragging the east handle 10 px right adds 5 to
        /// XRadius and 5 to Center.X, which leaves the west edge at Center.X - XRadius. Integer
        /// division drops odd halves, so a 1 px drag changes nothing.
        /// </summary>
        protected override void RecalculatePrimitiveSizeAndLocation(ISimpleButton vertex, Point lastMouseLocation, Point newMouseLocation)
        {
            int deltaX = newMouseLocation.X - lastMouseLocation.X;
            int deltaY = newMouseLocation.Y - lastMouseLocation.Y;

            int xRadius = getXRadius(vertex, deltaX);
            int yRadius = getYRadius(vertex, deltaY);
            int centerX = getCenterX(vertex, deltaX);
            int centerY = getCenterY(vertex, deltaY);

            EllipsToDraw = new Ellipse(new Point(centerX, centerY), xRadius, yRadius);
        }

        public override void UpdateElementsLocations(Rectangle arrowOwnerRectangle)
        {
            // The base updates its own elements first; the ellipse is then rebuilt from its
            // relative form, which bypasses the setter's area check.
            base.UpdateElementsLocations(arrowOwnerRectangle);
            setEllipsToDrawByRelativeEllips();
        }

        public override void Draw(IPrimitiveStyle style)
        {
            // Arrow endpoints are cached and recomputed only after the ellipse or the layout has
            // changed.
            if (PrimitiveToDrawChanged)
            {
                ArrowBegin = PrimitiveHelper.GetArrowBegin(CommentViewBounds, EllipsToDraw.Center);
                
                // When the ellipse center lies inside the comment view, the arrow collapses to a
                // single point. Otherwise it ends on the ellipse edge, or it also collapses when
                // the helper returns Point.Empty.
                if (CommentViewBounds.Contains(_ellips.Center))
                {
                    ArrowEnd = ArrowBegin;
                }
                else
                {
                    ArrowEnd = PrimitiveHelper.GetArrowBegin(PrimitiveHelper.GetCorrectEllipse(EllipsToDraw), ArrowBegin, _ellips.Center);

                    if (ArrowEnd == Point.Empty)
                        ArrowEnd = ArrowBegin;
                }

                PrimitiveToDrawChanged = false;
            }
            

            // Both render calls run on every Draw and use the cached arrow points.
            _renderer.Draw(style, EllipsToDraw, ArrowBegin, ArrowEnd, 255, false, DrawingArea, MosaicRenderer);
            _renderer.DrawArrow(style, ArrowBegin, ArrowEnd, 255, false);
        }

        /// <summary>
        /// Turns each mask-path entry, keyframes and interpolated ellipses alike, into an ellipse
        /// relative to the drawing area, keyed by its time.
        /// </summary>
        protected Dictionary<DateTime, EllipsF> GetRelativeEllipses()
        {
			Dictionary<DateTime, EllipsF> relativeEllipses = new Dictionary<DateTime, EllipsF>();
  
			foreach(var item in _primitivePoints.MaskPath)
            {
                if (!relativeEllipses.ContainsKey(item.Key))
                {
				    EllipsF ellips = PrimitiveHelper.GetRelativeEllipse(PrimitiveHelper.GetCorrectEllipse(item.Value), DrawingArea);
                    relativeEllipses.Add(item.Key, ellips);
                }
			}

			return relativeEllipses;
		}

        private void setEllipsToDrawByRelativeEllips()
        {
            // Logs the error and keeps the current ellipse when no relative form has been computed
            // yet.
            if(_relativeEllips == null)
            {
                Log.Error("[EditableEllipseCommentPrimitive].setAbsoluteEllips(): Relative ellips is null");
                return;
            }
            _ellips = PrimitiveHelper.GetAbsoluteEllipse(_relativeEllips, DrawingArea);
            SetVertexLocation();
            PrimitiveToDrawChanged = true;
        }

        private void setRelativeEllips()
        {
            _relativeEllips = PrimitiveHelper.GetRelativeEllipse(PrimitiveHelper.GetCorrectEllipse(EllipsToDraw), DrawingArea);
        }

        protected override void SetVertexLocation()
        {
            if (Vertexes.Count == 0)
                return;

            // Handles sit at the four extremes: a center of (100,50) with radii 20 and 10 puts
            // north at (100,40), east at (120,50), south at (100,60) and west at (80,50).
            int x = _ellips.Center.X;
            int y = _ellips.Center.Y - _ellips.YRadius;
            SetVertexLocation(Vertexes[NORTH_VERTEX_INDEX], x, y);

            x = _ellips.Center.X + _ellips.XRadius;
            y = _ellips.Center.Y;
            SetVertexLocation(Vertexes[EAST_VERTEX_INDEX], x, y);

            x = _ellips.Center.X;
            y = _ellips.Center.Y + _ellips.YRadius;
            SetVertexLocation(Vertexes[SOUTH_VERTEX_INDEX], x, y);

            x = _ellips.Center.X - _ellips.XRadius;
            y = _ellips.Center.Y;
            SetVertexLocation(Vertexes[WEST_VERTEX_INDEX], x, y);
        }

        private void createButtons()
        {
            // Tops the handle list up to four, so handles made earlier are kept and indexes 0 to 3
            // map to north, east, south and west.
            while(Vertexes.Count<4)
            {
                CreateVertex();
            }
        }

        private int getYRadius(ISimpleButton vertex, int deltaY)
        {
            if (vertex == Vertexes[NORTH_VERTEX_INDEX])
            {
                return EllipsToDraw.YRadius - (deltaY / 2);
            }
            else if (vertex == Vertexes[SOUTH_VERTEX_INDEX])
            {
                return EllipsToDraw.YRadius + (deltaY / 2);
            }
            //  Vertex's not north or south
            return EllipsToDraw.YRadius;
        }

        private int getXRadius(ISimpleButton vertex, int deltaX)
        {
            if (vertex == Vertexes[WEST_VERTEX_INDEX])
            {
                return EllipsToDraw.XRadius - (deltaX / 2);
            }
            else if (vertex == Vertexes[EAST_VERTEX_INDEX])
            {
                return EllipsToDraw.XRadius + (deltaX / 2);
            }
            //  Vertex's not east or west
            return EllipsToDraw.XRadius;
        }

        /// <summary>
        /// North and south drags move the center vertically by half the delta; east and west drags
        /// keep it.
        /// </summary>
        private int getCenterY(ISimpleButton vertex, int deltaY)
        {
            if (vertex == Vertexes[WEST_VERTEX_INDEX] || vertex == Vertexes[EAST_VERTEX_INDEX])
            {
                return EllipsToDraw.Center.Y;
            }

            return EllipsToDraw.Center.Y + (deltaY / 2);
        }

        /// <summary>
        /// East and west drags move the center horizontally by half the delta; north and south
        /// drags keep it.
        /// </summary>
        private int getCenterX(ISimpleButton vertex, int deltaX)
        {
            if (vertex == Vertexes[NORTH_VERTEX_INDEX] || vertex == Vertexes[SOUTH_VERTEX_INDEX])
            {
                return EllipsToDraw.Center.X;
            }

            return EllipsToDraw.Center.X + (deltaX / 2);
        }
    }
}
