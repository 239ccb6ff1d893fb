/*
 * Base class for editable bookmark shapes drawn over a video frame: it owns a list of vertex
 * buttons and turns mouse drags into moves or resizes that derived classes carry out. Dragging the
 * shape body flows through MouseDownProcess, MouseMoveProcess and MouseUpProcess, which call
 * RecalculatePrimitiveLocation. Dragging a vertex flows through the button event handlers, which
 * call RecalculatePrimitiveSizeAndLocation. Both paths share _lastMouseLocation as the drag
 * anchor, so a press must come before moves to set it. On release both paths raise
 * PrimitiveChanged.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.EditablePrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.StaticPrimitive;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Logger = DRAREREX.Framework.BaseUtils.Logging.Log;
using Norvivio.Bl.Bookmarks;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.Editable
{
    public abstract class AbstractEditableBookmarkPrimitive : IEditableBookmarkPrimitive
    {
        /// <summary>
        /// Moves smaller than this on both axes are ignored. For example, from (10,10) to (11,11)
        /// is skipped, while (12,10) is applied because the X difference of 2 is not below 2.
        /// </summary>
        private const int MOVABLE_DELTA = 2;
        public const string VERTEX_BUTTON_SKIN_ID = "{A4F647E0-7B75-4201-AC6C-0EFADBDB8D76}";

        /// <summary>
        /// Drag anchor shared by body and vertex drags. The vertex handlers store it in parent
        /// coordinates, so derived recalculations receive both points in the same space.
        /// </summary>
        private Point _lastMouseLocation;

        protected readonly IGraphicControlsFactory Factory;
        /// <summary>
        /// Owned by this instance: filled only through CreateVertex, and unsubscribed and disposed
        /// in Dispose.
        /// </summary>
        protected readonly IList<ISimpleButton> Vertexes;
        protected readonly IBookmarkPrimitiveRenderer Renderer;

        public abstract IBookmarkPrimitive StaticPrimitive { get; }

        protected ILogger Log => Logger.WithContext(this);

        protected Point ArrowBegin { get; set; }

        protected Point ArrowEnd { get; set; }

        protected Rectangle BookmarkViewBounds { get; private set; }
        
        /// <summary>
        /// Set when the view bounds change so that derived classes know their cached drawing data
        /// must be rebuilt.
        /// </summary>
        protected bool PrimitiveToDrawChanged { get; set; }

        public DateTime FrameTime { get; set; }

        protected AbstractEditableBookmarkPrimitive(IGraphicControlsFactory factory, IBookmarkPrimitiveRenderer renderer, IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer)
        {
            Factory = Guard.ArgumentNotNull(factory, "factory");
            Renderer = Guard.ArgumentNotNull(renderer, "renderer");

            Vertexes = new List<ISimpleButton>();
            DrawingArea = drawingArea;
            ArrowBegin = Point.Empty;
            ArrowEnd = Point.Empty;
            PrivacyMaskRenderer = privacyMaskRenderer;
        }

        public abstract bool ContainsPoint(Point point);

        public event EventHandler PrimitiveChanged;

        public IVideoFrameDrawingArea DrawingArea { get; }

        protected IPrivacyMaskRenderer PrivacyMaskRenderer { get; private set; }

        /// <summary>
        /// Handlers are detached before each button is disposed, so no button keeps a reference
        /// back to this primitive. Clearing the list makes a second Dispose do nothing.
        /// </summary>
        public virtual void Dispose()
        {
            foreach (var vertex in Vertexes)
            {
                unsubscribeFrom(vertex);
                vertex.Dispose();
            }
            Vertexes.Clear();
        }

        public IEnumerable<ISimpleButton> Buttons => Vertexes;

        public abstract void Draw(IPrimitiveStyle style);

        /// <summary>
        /// Equal bounds return early without raising the flag. Because the mouse-up paths pass
        /// BookmarkViewBounds itself, that call changes nothing in this base and only matters where
        /// an override does more.
        /// </summary>
        public virtual void UpdateElementsLocations(Rectangle arrowOwnerRectangle)
        {
            if (BookmarkViewBounds == arrowOwnerRectangle) return;

            BookmarkViewBounds = arrowOwnerRectangle;
            PrimitiveToDrawChanged = true;
        }

        public virtual void SelectDataByTime(DateTime time)
        {
            FrameTime = time;
        }

        /// <summary>
        /// Applies the release point as a final move, subject to the same threshold, before
        /// listeners are told the shape changed.
        /// </summary>
        public void MouseUpProcess(Point point)
        {
            MouseMoveProcess(point);
            UpdateElementsLocations(BookmarkViewBounds);
            CallHelper.Call(PrimitiveChanged, this);
        }

        public void MouseDownProcess(Point point)
        {
            _lastMouseLocation = point;
        }

        public void MouseMoveProcess(Point point)
        {
            if (Math.Abs(_lastMouseLocation.X - point.X) < MOVABLE_DELTA && Math.Abs(_lastMouseLocation.Y - point.Y) < MOVABLE_DELTA) return;

            // Derived classes move the shape by the offset between these two points.
            RecalculatePrimitiveLocation(_lastMouseLocation, point);
            // The anchor advances only when a move is applied, so small steps add up. From
            // (10,10), a move to (11,10) is skipped; a later move to (12,10) then differs by 2 and
            // is applied.
            _lastMouseLocation = point;
        }

        /// <summary>
        /// Places the button so that its centre lands on the given point. With centre (100,50) and
        /// a 9×9 button, integer division gives 4, so Location becomes (96,46).
        /// </summary>
        protected void SetVertexLocation(ISimpleButton vertex, int centerX, int centerY) =>
            vertex.Location = new Point(centerX - vertex.Width / 2, centerY - vertex.Height / 2);

        protected abstract void RecalculatePrimitiveLocation(Point lastMouseLocation, Point newMouseLocation);

        protected abstract void RecalculatePrimitiveSizeAndLocation(ISimpleButton vertex, Point lastMouseLocation, Point newMouseLocation);

        protected void CreateVertex()
        {
            // Every vertex uses the same skin id and is wired to this instance's handlers before
            // being added to the list.
            var vertex = Factory.CreateSimpleButton(VERTEX_BUTTON_SKIN_ID);
            subscribeTo(vertex);

            Vertexes.Add(vertex);
        }

        protected abstract void SetVertexLocation();

        public abstract void LoadTrackData(Geometry track);

        public abstract void ClearTrackData();

        private void unsubscribeFrom(ISimpleButton vertex)
        {
            vertex.MouseUp -= new EventHandler<ChainedMouseEventArgs>(vertex_MouseUp);
            vertex.MouseDown -= new EventHandler<ChainedMouseEventArgs>(vertex_MouseDown);
            vertex.MouseMove -= new EventHandler<ChainedMouseEventArgs>(vertex_MouseMove);
            vertex.SkinApplied -= new EventHandler(vertex_SkinApplied);
        }

        private void subscribeTo(ISimpleButton vertex)
        {
            vertex.MouseUp += new EventHandler<ChainedMouseEventArgs>(vertex_MouseUp);
            vertex.MouseDown += new EventHandler<ChainedMouseEventArgs>(vertex_MouseDown);
            vertex.MouseMove += new EventHandler<ChainedMouseEventArgs>(vertex_MouseMove);
            vertex.SkinApplied += new EventHandler(vertex_SkinApplied);
        }

        private void vertex_SkinApplied(object sender, EventArgs e)
        {
            // Re-runs the derived vertex placement once a skin is applied, because centring
            // depends on the button's width and height.
            SetVertexLocation();
        }

        private void vertex_MouseMove(object sender, MouseEventArgs e)
        {
            var vertex = sender as ISimpleButton;
            // Moves are handled only while the button holds capture, which vertex_MouseDown sets
            // on a left press.
            if (vertex == null || !vertex.Capture) return;

            var lastLocation = _lastMouseLocation;
            // Converts from button-client to parent coordinates to match the anchor stored on
            // mouse-down.
            var newLocation = vertex.ClientPointToParent(e.Location);
            if (Math.Abs(lastLocation.X - newLocation.X) < MOVABLE_DELTA && Math.Abs(lastLocation.Y - newLocation.Y) < MOVABLE_DELTA) return;

            RecalculatePrimitiveSizeAndLocation(vertex, lastLocation, newLocation);
            _lastMouseLocation = newLocation;
        }

        private void vertex_MouseUp(object sender, MouseEventArgs e)
        {
            var vertex = sender as ISimpleButton;
            if (vertex == null) return;

            // Releasing capture stops later moves from resizing until the next left press.
            vertex.Capture = false;
            UpdateElementsLocations(BookmarkViewBounds);
            CallHelper.Call(PrimitiveChanged, this);
        }

        private void vertex_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button starts a vertex drag; other buttons leave capture and the
            // anchor untouched.
            if (e.Button != MouseButtons.Left) return;

            var vertex = sender as ISimpleButton;
            if (vertex == null) return;

            vertex.Capture = true;
            _lastMouseLocation = vertex.ClientPointToParent(e.Location);
        }
    }
}
