/*
 * Lets the user move and resize an ellipse over a video frame, and keeps one ellipse for each time
 * point of a bookmark. Mouse drags go through RecalculatePrimitiveLocation or
 * RecalculatePrimitiveSizeAndLocation, which build a new ellipse and assign it to EllipseToDraw.
 * That setter checks the ellipse against the drawing area, writes it into the GeometryEllipses key
 * point near FrameTime, refreshes the relative copy and moves the four vertex handles. Time points
 * are held both in pixels and relative to the drawing area, and the pixel values are rebuilt from
 * the relative ones when the area changes.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.EditablePrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.StaticPrimitive;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.Editable
{
    public class EditableEllipseBookmarkPrimitive : AbstractEditableBookmarkPrimitive, IEditableEllipseBookmarkPrimitive
    {
        /// <summary>
        /// Indexes into Vertexes for the four handles. createButtons adds them in this order, and
        /// SetVertexLocation places index 0 at the top (smaller Y), then right, bottom and left.
        /// </summary>
        private const int NORTH_VERTEX_INDEX = 0;
        private const int EAST_VERTEX_INDEX = 1;
        private const int SOUTH_VERTEX_INDEX = 2;
        private const int WEST_VERTEX_INDEX = 3;

        private readonly IEllipseBookmarkPrimitiveRenderer _renderer;

        /// <summary>
        /// The current ellipse relative to the drawing area. UpdateElementsLocations uses it to
        /// rebuild _ellipse after the area is resized.
        /// </summary>
        private EllipsF _relativeEllipse;
        private Ellipse _ellipse;
        private readonly GeometryEllipses _primitivePoints;

        public EditableEllipseBookmarkPrimitive(
            IGraphicControlsFactory factory, IEllipseBookmarkPrimitiveRenderer renderer, Ellipse ellipse, IVideoFrameDrawingArea drawingArea, 
            Norvivio.Bl.Bookmarks.Geometry.Types.Ellipses nblEllipses = null, IPrivacyMaskRenderer privacyMaskRenderer = null)
            : base(factory, renderer, drawingArea, privacyMaskRenderer)
        {
            // Must exist before EllipseToDraw is assigned below, because the setter calls
            // _primitivePoints.Update.
            _primitivePoints = new GeometryEllipses();
            _renderer = Guard.ArgumentNotNull(renderer, "renderer");

            // The handles are created before the first ellipse is set, so SetVertexLocation has
            // four vertices to place instead of returning early.
            createButtons();

            EllipseToDraw = ellipse;
            PrimitiveToDrawChanged = true;

            // The first EllipseToDraw assignment changes no key point because the store is still
            // empty; key points come only from this optional track. If a time repeats, only its
            // first ellipse is kept, so LoadData never meets a duplicate key.
            if (nblEllipses != null)
            {
                var absData = new Dictionary<DateTime, Ellipse>();
                var relData = new Dictionary<DateTime, EllipsF>();
                BookmarkPrimitiveBuilder.GetEllipses(nblEllipses).ForEach(p => {
                    if (!absData.ContainsKey(p.Key))
                    {
                        absData[p.Key] = PrimitiveHelper.GetAbsoluteEllipse(p.Value, DrawingArea);
                        relData[p.Key] = p.Value;
                    }
                });
                _primitivePoints.LoadData(absData, relData);
            }
        }

        public IEnumerable<DateTime> TimePoints { get { return _primitivePoints.TimePoints; } }

        public DateTime BeginTime { get { return _primitivePoints.BeginTime; } }

        public DateTime EndTime { get { return _primitivePoints.EndTime; } }

        /// <summary>
        /// Stores the corrected current ellipse and its relative copy. With addIfNotExist false, it
        /// writes only over a key point within half a second of time.
        /// </summary>
        public void SaveDataByTime(DateTime time, bool addIfNotExist)
        {
            _primitivePoints.SaveDataByTime(time, addIfNotExist, PrimitiveHelper.GetCorrectEllipse(_ellipse), _relativeEllipse);
        }

        public void RemoveDataByTime(DateTime time)
        {
            _primitivePoints.RemoveDataByTime(time);
        }

        public void ClearData()
        {
            _primitivePoints.ClearData();
        }

        /// <summary>
        /// Ignores a null track or one that holds another geometry kind. Otherwise it loads the
        /// ellipses as a relative track, with the first entry kept for repeated times. It then
        /// rebuilds the pixel key points, which also stores the converter GetDataByTime needs to
        /// turn track points into pixels.
        /// </summary>
        public override void LoadTrackData(Norvivio.Bl.Bookmarks.Geometry track)
        {
            if (track == null || track.ValueCase != Norvivio.Bl.Bookmarks.Geometry.ValueOneofCase.Ellipses)
            {
                return;
            }

            var relativeTrack = new Dictionary<DateTime, EllipsF>();
            BookmarkPrimitiveBuilder.GetEllipses(track.Ellipses).ForEach(e => {
                if (!relativeTrack.ContainsKey(e.Key))
                {
                    relativeTrack[e.Key] = e.Value;
                }
            });
            _primitivePoints.LoadRelativeTrackData(relativeTrack);
            _primitivePoints.RecalculateFromRelative(rel => PrimitiveHelper.GetAbsoluteEllipse(rel, DrawingArea));
        }

        public override void ClearTrackData()
        {
            _primitivePoints.ClearTrackData();
        }

        public override void SelectDataByTime(DateTime time)
        {
            base.SelectDataByTime(time);

            // A result with empty RectangleBounds is ignored, so the ellipse already shown stays
            // in place.
            var ellipse = _primitivePoints.GetDataByTime(time);
            if (!ellipse.RectangleBounds.IsEmpty)
            {
                EllipseToDraw = ellipse;
            }

        }

        public Ellipse EllipseToDraw
        {
            get
            {
                return _ellipse;
            }
            set
            {
                // An ellipse that does not fit the drawing area is moved inside it only on the
                // first assignment, while _ellipse is still null. After that such a change is
                // dropped, so a drag that would leave the area does nothing.
                var ellipse = value;

                if (!PrimitiveHelper.IsEllipseValidByDrawingArea(ellipse, DrawingArea))
                {
                    if (_ellipse == null)
                    {
                        ellipse = PrimitiveHelper.GetCorrectEllipsePositionToDrawingArea(ellipse, DrawingArea);
                    }
                    else
                    {
                        return;
                    }
                }

                _ellipse = ellipse;

                // Only replaces a key point lying within half a second of FrameTime;
                // RelativeKeyPoints is not touched here, only by SaveDataByTime.
                _primitivePoints.Update(FrameTime, ellipse);
                setRelativeEllipse();
                SetVertexLocation();
                PrimitiveToDrawChanged = true;
            }
        }

        public override IBookmarkPrimitive StaticPrimitive
        {
            // Builds a non-editable ellipse primitive from a copy of the relative key points.
            get { return Factory.BookmarkPrimitiveFactory.CreateEllipsePrimitive(GetRelativeEllipses(), DrawingArea); }
        }

        public override bool ContainsPoint(Point point)
        {
            return _ellipse.ContainsPoint(point);
        }

        /// <summary>
        /// Moves the centre by the mouse delta and keeps both radii. Example: centre (100,50),
        /// mouse moving from (10,10) to (15,12), gives centre (105,52).
        /// </summary>
        protected override void RecalculatePrimitiveLocation(Point lastMouseLocation, Point newMouseLocation)
        {
            var deltaX = newMouseLocation.X - lastMouseLocation.X;
            var deltaY = newMouseLocation.Y - lastMouseLocation.Y;
            var newCenterX = _ellipse.Center.X + deltaX;
            var newCenterY = _ellipse.Center.Y + deltaY;

            EllipseToDraw = new Ellipse(new Point(newCenterX, newCenterY), _ellipse.XRadius, _ellipse.YRadius);
        }

        /// <summary>
        /// Dragging a handle changes the matching radius by half the delta and shifts the centre by
        /// the same half, so the opposite handle stays where it was. Example: east handle, XRadius
        /// 40, centre X 100, deltaX 10 gives XRadius 45 and centre X 105, and the west edge stays
        /// at 60. The cross-axis delta is ignored for each handle.
        /// </summary>
        protected override void RecalculatePrimitiveSizeAndLocation(ISimpleButton vertex, Point lastMouseLocation, Point newMouseLocation)
        {
            var deltaX = newMouseLocation.X - lastMouseLocation.X;
            var deltaY = newMouseLocation.Y - lastMouseLocation.Y;

            var newRadiusX = getXRadius(vertex, deltaX);
            var newRadiusY = getYRadius(vertex, deltaY);
            var newCenterX = getCenterX(vertex, deltaX);
            var newCenterY = getCenterY(vertex, deltaY);

            EllipseToDraw = new Ellipse(new Point(newCenterX, newCenterY), newRadiusX, newRadiusY);
        }

        /// <summary>
        /// Rebuilds every pixel key point and the current ellipse from their relative values for
        /// the new drawing area. _ellipse is set directly here, without the area check in the
        /// EllipseToDraw setter.
        /// </summary>
        public override void UpdateElementsLocations(Rectangle arrowOwnerRectangle)
        {
            base.UpdateElementsLocations(arrowOwnerRectangle);
            
            _primitivePoints.RecalculateFromRelative(rel => PrimitiveHelper.GetAbsoluteEllipse(rel, DrawingArea));
            setEllipseToDrawByRelativeEllipse();
        }

        public override void Draw(IPrimitiveStyle style)
        {
            // The arrow is recomputed only after the ellipse has changed. When the ellipse centre
            // lies inside BookmarkViewBounds, or no end point is found (Point.Empty), the arrow
            // collapses to ArrowBegin.
            if (PrimitiveToDrawChanged)
            {
                ArrowBegin = PrimitiveHelper.GetArrowBegin(BookmarkViewBounds, EllipseToDraw.Center);

                if (BookmarkViewBounds.Contains(_ellipse.Center))
                {
                    ArrowEnd = ArrowBegin;
                }
                else
                {
                    ArrowEnd = PrimitiveHelper.GetArrowBegin(PrimitiveHelper.GetCorrectEllipse(EllipseToDraw), ArrowBegin, _ellipse.Center);
                    if (ArrowEnd == Point.Empty)
                    {
                        ArrowEnd = ArrowBegin;
                    }
                }

                PrimitiveToDrawChanged = false;
            }

            _renderer.Draw(style, EllipseToDraw, ArrowBegin, ArrowEnd, DrawingArea, PrivacyMaskRenderer);
            _renderer.DrawArrow(style, ArrowBegin, ArrowEnd);
        }

        /// <summary>
        /// Returns a new dictionary, so callers can change it without altering RelativeKeyPoints.
        /// </summary>
        protected Dictionary<DateTime, EllipsF> GetRelativeEllipses()
        {
            return _primitivePoints.RelativeKeyPoints.ToDictionary(
                kvp => kvp.Key,
                kvp => kvp.Value
            );
        }

        private void setEllipseToDrawByRelativeEllipse()
        {
            // Before any relative ellipse has been computed there is nothing to rebuild from, so
            // the call only logs.
            if (_relativeEllipse == null)
            {
                Log.Error("setAbsoluteEllipse(): Relative ellipse is null");
                return;
            }
            _ellipse = PrimitiveHelper.GetAbsoluteEllipse(_relativeEllipse, DrawingArea);

            SetVertexLocation();
            PrimitiveToDrawChanged = true;
        }

        private void setRelativeEllipse()
        {
            _relativeEllipse = PrimitiveHelper.GetRelativeEllipse(PrimitiveHelper.GetCorrectEllipse(EllipseToDraw), DrawingArea);
        }

        protected override void SetVertexLocation()
        {
            if (Vertexes.Count == 0)
            {
                return;
            }

            var x = _ellipse.Center.X;
            var y = _ellipse.Center.Y - _ellipse.YRadius;

            SetVertexLocation(Vertexes[NORTH_VERTEX_INDEX], x, y);

            x = _ellipse.Center.X + _ellipse.XRadius;
            y = _ellipse.Center.Y;

            SetVertexLocation(Vertexes[EAST_VERTEX_INDEX], x, y);

            x = _ellipse.Center.X;
            y = _ellipse.Center.Y + _ellipse.YRadius;

            SetVertexLocation(Vertexes[SOUTH_VERTEX_INDEX], x, y);

            x = _ellipse.Center.X - _ellipse.XRadius;
            y = _ellipse.Center.Y;

            SetVertexLocation(Vertexes[WEST_VERTEX_INDEX], x, y);
        }

        /// <summary>
        /// Tops Vertexes up to four, so any vertices the base class already created are kept and
        /// only the rest are added.
        /// </summary>
        private void createButtons()
        {
            while (Vertexes.Count < 4)
            {
                CreateVertex();
            }
        }


        /// <summary>
        /// Integer division truncates toward zero, so an odd delta loses a pixel: deltaY 3 changes
        /// the radius by 1.
        /// </summary>
        private int getYRadius(ISimpleButton vertex, int deltaY)
        {
            if (vertex == Vertexes[NORTH_VERTEX_INDEX])
            {
                return EllipseToDraw.YRadius - (deltaY / 2);
            }
            if (vertex == Vertexes[SOUTH_VERTEX_INDEX])
            {
                return EllipseToDraw.YRadius + (deltaY / 2);
            }

            return EllipseToDraw.YRadius;
        }

        private int getXRadius(ISimpleButton vertex, int deltaX)
        {
            if (vertex == Vertexes[WEST_VERTEX_INDEX])
            {
                return EllipseToDraw.XRadius - (deltaX / 2);
            }
            if (vertex == Vertexes[EAST_VERTEX_INDEX])
            {
                return EllipseToDraw.XRadius + (deltaX / 2);
            }

            return EllipseToDraw.XRadius;
        }

        /// <summary>
        /// For the north and south handles, and any vertex other than the east and west ones, the
        /// centre moves by half of deltaY, matching the half change in getYRadius.
        /// </summary>
        private int getCenterY(ISimpleButton vertex, int deltaY)
        {
            if (vertex == Vertexes[WEST_VERTEX_INDEX] || vertex == Vertexes[EAST_VERTEX_INDEX])
            {
                return EllipseToDraw.Center.Y;
            }

            return EllipseToDraw.Center.Y + (deltaY / 2);
        }

        /// <summary>
        /// For the east and west handles, and any vertex other than the north and south ones, the
        /// centre moves by half of deltaX, matching the half change in getXRadius.
        /// </summary>
        private int getCenterX(ISimpleButton vertex, int deltaX)
        {
            if (vertex == Vertexes[NORTH_VERTEX_INDEX] || vertex == Vertexes[SOUTH_VERTEX_INDEX])
            {
                return EllipseToDraw.Center.X;
            }
            return EllipseToDraw.Center.X+ (deltaX / 2);
        }
    }

}
