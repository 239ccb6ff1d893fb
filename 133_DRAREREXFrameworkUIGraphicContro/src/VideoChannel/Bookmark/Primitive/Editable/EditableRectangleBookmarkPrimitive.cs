/*
 * Keeps an editable rectangle bookmark on a video frame with four corner vertexes. It holds the
 * rectangle both as absolute zoomed pixels for drawing and hit tests, and as a relative rectangle
 * from the drawing area that carries it across resizes and zoom. Moves and resizes through
 * RectangleToDraw: a whole-rectangle drag shifts its position, a vertex drag moves only the edges
 * that vertex owns. The setter validates the result against the drawing area, records it for the
 * current frame time in a time-keyed store, recomputes the relative rectangle and repositions the
 * vertexes. Track data is loaded as relative rectangles and converted to absolute ones, and
 * drawing passes the rectangle, arrow and privacy mask renderer to the typed renderer.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Norvivio.Bl.Bookmarks;
using DRAREREX.Framework.BaseUtils;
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
    ///     Bookmark primitive of rectangle type.
    /// </summary>
    [Serializable]
    public class EditableRectangleBookmarkPrimitive : AbstractEditableBookmarkPrimitive, IEditableBookmarkRectanglePrimitive
    {
        #region Consts

        /// <summary>
        /// Vertex order runs clockwise from the top left; createButtons makes four vertexes in this
        /// order, and SetVertexLocation and the resize helpers index them by these constants.
        /// </summary>
        private const int TOP_LEFT_VERTEX_INDEX = 0;
        private const int TOP_RIGHT_VERTEX_INDEX = 1;
        private const int BOTTOM_RIGHT_VERTEX_INDEX = 2;
        private const int BOTTOM_LEFT_VERTEX_INDEX = 3;
        #endregion

        #region Fields

        /// <summary>
        /// Typed renderer kept alongside the base one so Draw can pass the rectangle, arrow ends,
        /// drawing area and privacy mask renderer; the constructor rejects null through Guard.
        /// </summary>
        private readonly IBookmarkRectanglePrimitiveRenderer _renderer;
        /// <summary>
        /// Relative form of the rectangle, recomputed on every accepted change and used to rebuild
        /// the absolute rectangle after the drawing area changes.
        /// </summary>
        private RectangleF _relativeRectangle;
        private Rectangle _rectangle;

        /// <summary>
        /// Time-keyed store holding both the absolute and the relative rectangle of each key
        /// position.
        /// </summary>
        private readonly GeometryRectangles _primitivePoints;
        #endregion

        #region ctor

        public EditableRectangleBookmarkPrimitive(IGraphicControlsFactory factory, IBookmarkRectanglePrimitiveRenderer renderer, Rectangle rectangle,
            IVideoFrameDrawingArea drawingArea, Geometry.Types.Rectangles nblRectangles = null, IPrivacyMaskRenderer privacyMaskRenderer = null)
            : base(factory, renderer, drawingArea, privacyMaskRenderer)
        {
            _primitivePoints = new GeometryRectangles();

            _renderer = Guard.ArgumentNotNull(renderer, "renderer");
            // All four vertexes must exist before RectangleToDraw is set, because
            // SetVertexLocation returns early while there are none and otherwise indexes all four.
            createButtons();

            PrimitiveToDrawChanged = true;

            // On this first assignment _rectangle is still empty, so an out-of-area rectangle is
            // repositioned into the drawing area instead of being rejected.
            RectangleToDraw = rectangle;

            if (nblRectangles != null)
            {
                var absData = new Dictionary<DateTime, Rectangle>();
                var relData = new Dictionary<DateTime, RectangleF>();

                // When several entries share a time only the first is kept, and both dictionaries
                // receive the same keys so the absolute and relative sets stay paired.
                BookmarkPrimitiveBuilder.GetRectangles(nblRectangles).ForEach(p =>
                {
                    if (!absData.ContainsKey(p.Key))
                    {
                        absData[p.Key] = PrimitiveHelper.GetAbsoluteRectangleByDrawingArea(p.Value, DrawingArea);
                        relData[p.Key] = p.Value;
                    }
                });

                _primitivePoints.LoadData(absData, relData);
            }
        }

        #endregion

        #region Public properties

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


        /// <summary>
        ///     Static primitive.
        /// </summary>
        public override IBookmarkPrimitive StaticPrimitive
        {
            get
            {
                // Each read builds a new static primitive from a fresh copy of the relative key
                // rectangles.
                return Factory.BookmarkPrimitiveFactory.CreateRectanglePrimitive(GetRelativeRects(), DrawingArea);
            }
        }
        
        protected Dictionary<DateTime, RectangleF> GetRelativeRects()
        {
            return _primitivePoints.RelativeKeyPoints.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }
        public override void LoadTrackData(Geometry track)
        {
            // A null track or any geometry other than rectangles leaves the stored data untouched.
            if (track?.ValueCase != Geometry.ValueOneofCase.Rectangles)
            {
                return;
            }

            var relativeTrack = new Dictionary<DateTime, RectangleF>();

            BookmarkPrimitiveBuilder.GetRectangles(track.Rectangles).ForEach(r =>
            {
                if (!relativeTrack.ContainsKey(r.Key))
                {
                    relativeTrack[r.Key] = r.Value;
                }
            });

            _primitivePoints.LoadRelativeTrackData(relativeTrack);

            // Absolute rectangles are derived from the newly loaded relative track through the
            // current drawing area.
            _primitivePoints.RecalculateFromRelative(
                rel =>
                    PrimitiveHelper.GetAbsoluteRectangleByDrawingArea(rel, DrawingArea));
        }

        public void SaveDataByTime(DateTime time, bool addIfNotExist)
        {
            // Saves the current absolute and relative rectangle under the given time;
            // addIfNotExist is passed through unchanged.
            _primitivePoints.SaveDataByTime(time, addIfNotExist, _rectangle, _relativeRectangle);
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

            var rectangle = _primitivePoints.GetDataByTime(time);
            // An empty result means nothing is stored for that time and the current rectangle is
            // kept.
            if (!rectangle.IsEmpty)
            {
                RectangleToDraw = rectangle;
            }
        }

        public IPrimitiveStyle Style { get; set; }

        #endregion

        #region Overridden
        /// <summary>
        ///     A point belongs to the rectangle?
        /// </summary>
        /// <param name="point">Tested point.</param>
        public override bool ContainsPoint(Point point)
        {
            // The rectangle goes through GetCorrectRectangle before the test, the same step
            // setRelativeRectangle uses, so hit testing and the relative form work from the same
            // adjusted rectangle.
            return PrimitiveHelper.GetCorrectRectangle(RectangleToDraw).Contains(point);
        }

        #endregion

        #region New members

        /// <summary>
        ///     Rectangle for rectangle label.
        /// </summary>
        public RectangleF Rectangle
        {
            get { return _relativeRectangle; }
        }

        /// <summary>
        ///     Rectangle for render.
        /// </summary>
        public Rectangle RectangleToDraw
        {
            get { return _rectangle; }

            set
            {
                var absRectangle = value;

                // An invalid rectangle is rejected, keeping the current one, once a rectangle
                // exists; only while _rectangle is still empty is it moved into the drawing area
                // and accepted.
                if (!PrimitiveHelper.IsRectangleValidByDrawingArea(absRectangle, DrawingArea))
                {
                    if (_rectangle.IsEmpty)
                    {
                        absRectangle = PrimitiveHelper.GetCorrectRectanglePositionToDrawingArea(absRectangle, DrawingArea);
                    }
                    else
                    {
                        return;
                    }
                }

                _rectangle = absRectangle;

                // The key position for the current frame time is stored before the relative
                // rectangle is recomputed. Vertexes are placed from the recomputed relative
                // rectangle.
                _primitivePoints.Update(FrameTime, absRectangle);

                setRelativeRectangle();

                SetVertexLocation();

                PrimitiveToDrawChanged = true;
            }
        }

        public override void Draw(IPrimitiveStyle style)
        {
            if (PrimitiveToDrawChanged)
            {
                // With empty view bounds the flag stays set, so the next Draw tries again while
                // this one renders with the previous arrow ends.
                if (!BookmarkViewBounds.IsEmpty)
                {
                    var arrowCoordinates = PrimitiveHelper.GetArrowCoordinates(BookmarkViewBounds, PrimitiveHelper.GetCorrectRectangle(RectangleToDraw));

                    ArrowBegin = arrowCoordinates.First;
                    ArrowEnd = arrowCoordinates.Second; 
                    PrimitiveToDrawChanged = false;
                }
            }

            _renderer.Draw(style, RectangleToDraw, ArrowBegin, ArrowEnd, DrawingArea, PrivacyMaskRenderer);
        }

        #endregion

        #region Private

        /// <summary>
        ///     Updates primitive size and locations in graphic space when graphic changes.
        /// </summary>
        /// <param name="arrowOwnerRectangle">rectangle of arrow owner</param>
        public override void UpdateElementsLocations(Rectangle arrowOwnerRectangle)
        {
            base.UpdateElementsLocations(arrowOwnerRectangle);

            // After a zoom or resize the absolute key rectangles are rebuilt from the relative
            // ones, then the current rectangle, so relative values are what carry over.
            _primitivePoints.RecalculateFromRelative(
                rel =>
                    PrimitiveHelper.GetAbsoluteRectangleByDrawingArea(rel, DrawingArea));

            setRectangleToDrawByRelativeRectangle();
        }

        /// <summary>
        ///     Recalculate primitive location for mouse move events.
        /// </summary>
        /// <param name="lastMouseLocation">Last mouse position.</param>
        /// <param name="newMouseLocation">New mouse position.</param>
        protected override void RecalculatePrimitiveLocation(Point lastMouseLocation, Point newMouseLocation)
        {
            // Shifts position only: last (10,10) and new (15,12) give dX = -5 and dY = -2, so a
            // rectangle at (100,50) moves to (105,52) with its size unchanged, through the
            // validating setter.
            var dX = lastMouseLocation.X - newMouseLocation.X;
            var dY = lastMouseLocation.Y - newMouseLocation.Y;
            RectangleToDraw = new Rectangle(_rectangle.X - dX, _rectangle.Y - dY, _rectangle.Width, _rectangle.Height);
        }

        /// <summary>
        ///     Recalculate primitive size and location for mouse move events.
        /// </summary>
        /// <param name="vertex">Vertex that moved.</param>
        /// <param name="oldLocation">Old mouse location.</param>
        /// <param name="newLocation">New mouse location.</param>
        protected override void RecalculatePrimitiveSizeAndLocation(ISimpleButton vertex, Point oldLocation, Point newLocation)
        {
            // Each dragged vertex moves only its own edges. Dragging the top-left vertex by (4,3)
            // adds 4 to X and 3 to Y and takes 4 from the width and 3 from the height. Dragging
            // the bottom-right vertex keeps X and Y and adds 4 and 3 to the size.
            var x = getX(vertex, oldLocation, newLocation);
            var y = getY(vertex, oldLocation, newLocation);
            var width = getWidth(vertex, oldLocation, newLocation);
            var height = getHeight(vertex, oldLocation, newLocation);

            RectangleToDraw = new Rectangle(x, y, width, height);
        }

        private void setRectangleToDrawByRelativeRectangle()
        {
            // Writes _rectangle directly, so this path skips validation and does not record a key
            // position for the current frame time.
            _rectangle = PrimitiveHelper.GetAbsoluteRectangleByDrawingArea(_relativeRectangle, DrawingArea);

            SetVertexLocation();

            PrimitiveToDrawChanged = true;
        }


        private void setRelativeRectangle()
        {
            _relativeRectangle = PrimitiveHelper.GetRelativeRectangleByDrawingArea(PrimitiveHelper.GetCorrectRectangle(RectangleToDraw), DrawingArea);
        }

        /// <summary>
        ///     Sets vertex locations.
        /// </summary>
        protected override void SetVertexLocation()
        {
            if (Vertexes.Count == 0)
            {
                return;
            }

            var isSuccess = true;

            var vertexes = new Point[4];

            bool isOutOfBounds;
            // Corners are converted from the relative rectangle in vertex order: location, top
            // right, bottom right, bottom left.
            vertexes[TOP_LEFT_VERTEX_INDEX] = DrawingArea.GetZoomedAbsoluteCoord(_relativeRectangle.Location,
                out isOutOfBounds, false, false);
            isSuccess &= isOutOfBounds;

            vertexes[TOP_RIGHT_VERTEX_INDEX] = DrawingArea.GetZoomedAbsoluteCoord(
                new PointF(_relativeRectangle.Right, _relativeRectangle.Top), out isOutOfBounds, false, false);
            isSuccess &= isOutOfBounds;

            vertexes[BOTTOM_RIGHT_VERTEX_INDEX] = DrawingArea.GetZoomedAbsoluteCoord(
                new PointF(_relativeRectangle.Right, _relativeRectangle.Bottom), out isOutOfBounds, false, false);
            isSuccess &= isOutOfBounds;

            vertexes[BOTTOM_LEFT_VERTEX_INDEX] = DrawingArea.GetZoomedAbsoluteCoord(
                new PointF(_relativeRectangle.Left, _relativeRectangle.Bottom), out isOutOfBounds, false, false);
            isSuccess &= isOutOfBounds;

            if (isSuccess)
            {
                SetVertexLocation(Vertexes[TOP_LEFT_VERTEX_INDEX],
                    vertexes[TOP_LEFT_VERTEX_INDEX].X, vertexes[TOP_LEFT_VERTEX_INDEX].Y);

                SetVertexLocation(Vertexes[TOP_RIGHT_VERTEX_INDEX],
                    vertexes[TOP_RIGHT_VERTEX_INDEX].X, vertexes[TOP_RIGHT_VERTEX_INDEX].Y);

                SetVertexLocation(Vertexes[BOTTOM_RIGHT_VERTEX_INDEX],
                    vertexes[BOTTOM_RIGHT_VERTEX_INDEX].X, vertexes[BOTTOM_RIGHT_VERTEX_INDEX].Y);

                SetVertexLocation(Vertexes[BOTTOM_LEFT_VERTEX_INDEX],
                    vertexes[BOTTOM_LEFT_VERTEX_INDEX].X, vertexes[BOTTOM_LEFT_VERTEX_INDEX].Y);
            }
            else
            {
                // This branch places the corners from the absolute rectangle directly instead of
                // the converted points.
                SetVertexLocation(Vertexes[TOP_LEFT_VERTEX_INDEX], _rectangle.X, _rectangle.Y);

                SetVertexLocation(Vertexes[TOP_RIGHT_VERTEX_INDEX], _rectangle.Right, _rectangle.Y);

                SetVertexLocation(Vertexes[BOTTOM_RIGHT_VERTEX_INDEX], _rectangle.Right, _rectangle.Bottom);

                SetVertexLocation(Vertexes[BOTTOM_LEFT_VERTEX_INDEX], _rectangle.X, _rectangle.Bottom);
            }
        }

        private int getWidth(ISimpleButton vertex, Point oldLocation, Point newLocation)
        {
            var dX = newLocation.X - oldLocation.X;
            // Left-side vertexes move the left edge, so the width shrinks by the horizontal
            // offset; right-side vertexes grow it by the same amount.
            if (vertex == Vertexes[TOP_LEFT_VERTEX_INDEX] || vertex == Vertexes[BOTTOM_LEFT_VERTEX_INDEX])
            {
                return RectangleToDraw.Width - dX;
            }

            return RectangleToDraw.Width + dX;
        }

        private int getHeight(ISimpleButton vertex, Point oldLocation, Point newLocation)
        {
            var dY = newLocation.Y - oldLocation.Y;
            // Top vertexes move the top edge, so the height shrinks by the vertical offset; bottom
            // vertexes grow it.
            if (vertex == Vertexes[TOP_RIGHT_VERTEX_INDEX] || vertex == Vertexes[TOP_LEFT_VERTEX_INDEX])
            {
                return RectangleToDraw.Height - dY;
            }

            return RectangleToDraw.Height + dY;
        }

        private int getY(ISimpleButton vertex, Point oldLocation, Point newLocation)
        {
            var dY = newLocation.Y - oldLocation.Y;
            // Only top vertexes shift Y; bottom ones keep the top edge in place.
            if (vertex == Vertexes[TOP_RIGHT_VERTEX_INDEX] || vertex == Vertexes[TOP_LEFT_VERTEX_INDEX])
            {
                return RectangleToDraw.Y + dY;
            }

            return RectangleToDraw.Y;
        }

        private int getX(ISimpleButton vertex, Point oldLocation, Point newLocation)
        {
            var dX = newLocation.X - oldLocation.X;
            // Only left vertexes shift X; right ones keep the left edge in place.
            if (vertex == Vertexes[TOP_LEFT_VERTEX_INDEX] || vertex == Vertexes[BOTTOM_LEFT_VERTEX_INDEX])
            {
                return RectangleToDraw.X + dX;
            }

            return RectangleToDraw.X;
        }

        private void createButtons()
        {
            // Adds vertexes until there are four, so any vertexes that already exist are kept and
            // only the missing ones are created.
            while (Vertexes.Count < 4)
            {
                CreateVertex();
            }
        }
        #endregion
    }
}
