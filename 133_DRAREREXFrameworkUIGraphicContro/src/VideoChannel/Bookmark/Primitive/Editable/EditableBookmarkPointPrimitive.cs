/*
 * Keeps an editable point bookmark on a video frame as two linked positions. One is an absolute
 * zoomed pixel point, used for drawing, for dragging and for the single vertex. The other is a
 * relative point taken from the drawing area, which carries the position across resizes and zoom.
 * Accepted moves from the constructor, dragging and time selection go through PointToDraw, which
 * records the position for the current frame time in a time-keyed store, moves the vertex and
 * refreshes the relative point. Track data from a Geometry is loaded as relative points and
 * converted to absolute ones through the drawing area, and selecting a time pulls a stored point
 * back into PointToDraw.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Norvivio.Bl.Bookmarks;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.EditablePrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.StaticPrimitive;
using DRAREREX.Framework.Utility;

#endregion

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.Editable
{
    /// <summary>
    ///     Primitive for bookmark point.
    /// </summary>
    public class EditableBookmarkPointPrimitive : AbstractEditableBookmarkPrimitive, IEditableBookmarkPointPrimitive
    {
        /// <summary>
        /// Relative coordinate of the point, derived from _pointToDraw by setRelativePoint and used
        /// as the source when setAbsolutePoint rebuilds the absolute point.
        /// </summary>
        private PointF _point;
        /// <summary>
        /// Absolute zoomed pixel position, assigned only by the validating PointToDraw setter or by
        /// setAbsolutePoint.
        /// </summary>
        private Point _pointToDraw;

        /// <summary>
        /// Time-keyed store that holds both the absolute and the relative form of each key
        /// position.
        /// </summary>
        private readonly GeometryPoints _primitivePoints;

        /// <summary>
        ///     EditableBookmarkPointPrimitive constructor
        /// </summary>
        /// <param name="factory">graphic controls factory.</param>
        /// <param name="renderer">Bookmark primitives renderer.</param>
        /// <param name="pointToDraw">Point for draw.</param>
        /// <param name="drawingArea">Drawing area.</param>
        /// <param name="privacyMaskRenderer"> Privacy mask renderer.</param>
        public EditableBookmarkPointPrimitive(IGraphicControlsFactory factory, IBookmarkPrimitiveRenderer renderer, Point pointToDraw, IVideoFrameDrawingArea drawingArea, Geometry.Types.Points nblPoints = null, IPrivacyMaskRenderer privacyMaskRenderer = null)
            : base(factory, renderer, drawingArea, privacyMaskRenderer)
        {
            _primitivePoints = new GeometryPoints();

            // The single vertex must exist before PointToDraw is set below, because
            // SetVertexLocation returns early while there are no vertexes.
            CreateVertex();

            PrimitiveToDrawChanged = true;

            if (nblPoints != null)
            {
                var absData = new Dictionary<DateTime, Point>();
                var relData = new Dictionary<DateTime, PointF>();

                // When several entries share a time only the first is kept, and both dictionaries
                // receive the same keys so the absolute and relative sets stay paired.
                BookmarkPrimitiveBuilder.GetPoints(nblPoints).ForEach(p =>
                {
                    if (!absData.ContainsKey(p.Key))
                    {
                        absData[p.Key] = getAbsolutePoint(p.Value);
                        relData[p.Key] = p.Value;
                    }
                });

                _primitivePoints.LoadData(absData, relData);
            }

            // Goes through the setter, so a point the drawing area rejects is ignored and the
            // absolute and relative point stay at their defaults.
            PointToDraw = pointToDraw;
        }
        public override void Draw(IPrimitiveStyle style)
        {
            // Arrow ends are recomputed only after a change and reused otherwise; when the point
            // lies inside the view bounds the arrow collapses to zero length at ArrowBegin,
            // otherwise it runs from ArrowBegin to the point.
            if (PrimitiveToDrawChanged)
            {
                ArrowBegin = PrimitiveHelper.GetArrowBegin(BookmarkViewBounds, _pointToDraw);
                PrimitiveToDrawChanged = false;
                ArrowEnd = BookmarkViewBounds.Contains(_pointToDraw) ? ArrowBegin : _pointToDraw;
            }
            Renderer.DrawArrow(style, ArrowBegin, ArrowEnd);
        }
        #region Public properties

        /// <summary>
        ///     Point for draw.
        /// </summary>
        public Point PointToDraw
        {
            get { return _pointToDraw; }
            set
            {
                // Points the drawing area rejects are dropped silently, leaving the point, the key
                // data and the vertex unchanged.
                if (!DrawingArea.IsPointValid(value.X, value.Y))
                {
                    return;
                }

                _pointToDraw = value;

                // Stores the new position under the current FrameTime before the vertex and the
                // relative point are refreshed.
                _primitivePoints.Update(FrameTime, value);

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
        public override IBookmarkPrimitive StaticPrimitive
        {
            get
            {
                // Each read builds a new static primitive from a fresh copy of the relative key
                // points.
                return Factory.BookmarkPrimitiveFactory.CreatePointPrimitive(getRelativePoints(), DrawingArea);
            }
        }
        /// <summary>
        ///     A point belongs to the primitive?
        /// </summary>
        /// <param name="point">The point.</param>
        public override bool ContainsPoint(Point point)
        {
            // Reports no hit for any point.
            return false;
        }

        /// <summary>
        ///     Updates primitive size and locations in graphic space when graphic changes.
        /// </summary>
        /// <param name="arrowOwnerRectangle">rectangle of arrow owner</param>
        public override void UpdateElementsLocations(Rectangle arrowOwnerRectangle)
        {
            base.UpdateElementsLocations(arrowOwnerRectangle);

            // After a zoom or resize the absolute key points are rebuilt from the relative ones,
            // then the current point from _point, so relative values are what carry over.
            _primitivePoints.RecalculateFromRelative(getAbsolutePoint);

            setAbsolutePoint();
        }

        #endregion

        #region Overridden
        /// <summary>
        ///     Recalculate primitive location for mouse move events.
        /// </summary>
        /// <param name="lastMouseLocation">Last mouse position.</param>
        /// <param name="newMouseLocation">New mouse position.</param>
        protected override void RecalculatePrimitiveLocation(Point lastMouseLocation, Point newMouseLocation)
        {
            // Applies the mouse offset: last (10,10) and new (15,12) give dX = -5 and dY = -2, so
            // a point at (100,50) moves to (105,52) through the validating setter.
            var dX = lastMouseLocation.X - newMouseLocation.X;
            var dY = lastMouseLocation.Y - newMouseLocation.Y;
            PointToDraw = new Point(_pointToDraw.X - dX, _pointToDraw.Y - dY);
        }

        /// <summary>
        ///     Recalculate primitive size and location for mouse move events.
        /// </summary>
        /// <param name="vertex">Vertex that moved.</param>
        /// <param name="lastMouseLocation">Last mouse location.</param>
        /// <param name="newMouseLocation">New mouse location.</param>
        protected override void RecalculatePrimitiveSizeAndLocation(ISimpleButton vertex, Point lastMouseLocation, Point newMouseLocation)
        {
            RecalculatePrimitiveLocation(lastMouseLocation, newMouseLocation);
        }

        /// <summary>
        ///     Sets vertex location.
        /// </summary>
        protected override void SetVertexLocation()
        {
            // Nothing to place before the vertex has been created.
            if (Vertexes.Count == 0)
            {
                return;
            }

            SetVertexLocation(Vertexes[0], _pointToDraw.X, _pointToDraw.Y);
        }
        private void setRelativePoint()
        {
            bool isOutOfBounds;
            // The out-of-bounds flag is ignored here.
            _point = DrawingArea.GetInputRelativeCoord(_pointToDraw, out isOutOfBounds, false, false);
        }

        private void setAbsolutePoint()
        {
            _pointToDraw = getAbsolutePoint(_point);

            SetVertexLocation();

            PrimitiveToDrawChanged = true;
        }

        private Point getAbsolutePoint(PointF point)
        {
            bool isOutOfBounds;
            return DrawingArea.GetZoomedAbsoluteCoord(point, out isOutOfBounds, false, false);
        }

        private Dictionary<DateTime, PointF> getRelativePoints() 
        {
            return _primitivePoints.RelativeKeyPoints.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }

        public override void LoadTrackData(Geometry track)
        {
            // A null track or any geometry other than points leaves the stored data untouched.
            if (track?.ValueCase != Geometry.ValueOneofCase.Points)
            {
                return;
            }

            var relativeTrack = new Dictionary<DateTime, PointF>();

            BookmarkPrimitiveBuilder.GetPoints(track.Points).ForEach(p =>
            {
                if (!relativeTrack.ContainsKey(p.Key))
                {
                    relativeTrack[p.Key] = p.Value;
                }
            });

            // The relative track is stored first, then absolute points are derived from it through
            // the current drawing area.
            _primitivePoints.LoadRelativeTrackData(relativeTrack);

            _primitivePoints.RecalculateFromRelative(getAbsolutePoint);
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

        public void SaveDataByTime(DateTime time, bool addIfNotExist)
        {
            // Saves the current absolute and relative point under the given time; addIfNotExist is
            // passed through unchanged.
            _primitivePoints.SaveDataByTime(time, addIfNotExist, _pointToDraw, _point);
        }

        public void RemoveDataByTime(DateTime time)
        {
            _primitivePoints.RemoveDataByTime(time);
        }

        public void ClearData()
        {
            _primitivePoints.ClearData();
        }

        public override void ClearTrackData()
        {
            _primitivePoints.ClearTrackData();
        }

        public override void SelectDataByTime(DateTime time)
        {
            base.SelectDataByTime(time);

            var point = _primitivePoints.GetDataByTime(time);

            // An empty result means nothing is stored for that time and the current point is kept;
            // a stored point at (0,0) also counts as empty.
            if(!point.IsEmpty)
            {
                PointToDraw = point;
            }
        }
        #endregion
    }
}
