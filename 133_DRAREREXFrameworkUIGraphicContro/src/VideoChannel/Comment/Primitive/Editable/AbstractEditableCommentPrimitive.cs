/*
 * Provides the shared drag behaviour for an editable comment shape drawn over a video frame. Drags
 * of the shape's body come in through MouseDownProcess, MouseMoveProcess and MouseUpProcess, while
 * the vertex buttons made by CreateVertex report their own mouse events. Both paths keep the last
 * pointer position in _lastMouseLocation and ignore moves smaller than MOVABLE_DELTA on both axes.
 * They pass the offset to abstract recalculation methods that a subclass implements. On mouse-up
 * the current comment bounds are reapplied through UpdateElementsLocations and PrimitiveChanged is
 * raised, and PrimitiveToDrawChanged tells subclasses to rebuild their cached arrow end points in
 * Draw.
 */
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment.Primitive.Editable
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Windows.Forms;

    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.EditablePrimitive;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.StaticPrimitive;
    using DRAREREX.Framework.Utility;

    public abstract class AbstractEditableCommentPrimitive : IEditableCommentPrimitive
    {
        protected const byte ALPHA = 255;
        public const string VERTEX_BUTTON_SKIN_ID = "{A4F647E0-7B75-4201-AC6C-0EFADBDB8D76}";

        /// <summary>
        /// Smallest move, in pixels on at least one axis, before a drag step is applied. A move
        /// from (10,10) to (11,11) is ignored, and since _lastMouseLocation is then left as it was,
        /// small steps add up until one axis differs by 2.
        /// </summary>
        private const int MOVABLE_DELTA = 2;
        protected readonly IGraphicControlsFactory Factory;
        /// <summary>
        /// Vertex buttons in the order they were created; subclasses index into this list, so that
        /// order must be kept.
        /// </summary>
        protected readonly IList<ISimpleButton> Vertexes;
        protected readonly ICommentPrimitiveRenderer Renderer;

        /// <summary>
        /// Pointer position at the start of the current drag step, shared by the body and vertex
        /// paths; the vertex handlers store it in the parent's coordinates.
        /// </summary>
        private Point _lastMouseLocation;

        protected Point ArrowBegin;
        protected Point ArrowEnd;
        protected Rectangle CommentViewBounds;
        /// <summary>
        /// Set when the geometry or the comment bounds change; subclasses clear it after they
        /// recompute ArrowBegin and ArrowEnd in Draw.
        /// </summary>
        protected bool PrimitiveToDrawChanged;

        public AbstractEditableCommentPrimitive(IGraphicControlsFactory factory,
            ICommentPrimitiveRenderer renderer,
            IVideoFrameDrawingArea drawingArea,
            IMosaicRenderer mosaicRenderer)
        {
            Factory = Guard.ArgumentNotNull(factory, "factory");
            Vertexes = new List<ISimpleButton>();
            Renderer = Guard.ArgumentNotNull(renderer, "renderer");
            DrawingArea = drawingArea;

            ArrowBegin = Point.Empty;
            ArrowEnd = Point.Empty;

            MosaicRenderer = mosaicRenderer;
        }

        public event EventHandler PrimitiveChanged;

        public IVideoFrameDrawingArea DrawingArea { get; private set; }

        protected IMosaicRenderer MosaicRenderer { get; private set; }

        public IEnumerable<ISimpleButton> Buttons
        {
            get
            {
                return Vertexes;
            }
        }

        public abstract ICommentPrimitive StaticPrimitive { get; }

        public abstract bool ContainsPoint(Point point);

        public abstract void Draw(IPrimitiveStyle style);

        public virtual void Dispose()
        {
            // Each vertex is unsubscribed before it is disposed so its events no longer reach this
            // object, and the list is emptied afterwards.
            foreach (ISimpleButton vertex in Vertexes)
            {
                unsubscribeFrom(vertex);
                vertex.Dispose();
            }
            Vertexes.Clear();
        }

        public virtual void UpdateElementsLocations(Rectangle arrowOwnerRectangle)
        {
            // Only a real change of bounds marks the arrow as out of date; subclasses override
            // this method to also rebuild their absolute geometry from relative coordinates.
            if (CommentViewBounds != arrowOwnerRectangle)
            {
                CommentViewBounds = arrowOwnerRectangle;
                PrimitiveToDrawChanged = true;
            }
        }

        public abstract void ChangeSize(Point begin, Point end);

        protected abstract void RecalculatePrimitiveLocation(Point lastMouseLocation, Point newMouseLocation);

        protected abstract void RecalculatePrimitiveSizeAndLocation(ISimpleButton vertex,
            Point lastMouseLocation,
            Point newMouseLocation);

        protected abstract void SetVertexLocation();

        public void MouseUpProcess(Point point)
        {
            // The release position is applied as one last move before the bounds are reapplied and
            // PrimitiveChanged is raised.
            MouseMoveProcess(point);
            UpdateElementsLocations(CommentViewBounds);

            CallHelper.Call(PrimitiveChanged, this);
        }

        public void MouseDownProcess(Point point)
        {
            // Records where the drag starts; MouseMoveProcess measures its offsets from this
            // point.
            _lastMouseLocation = point;
        }

        public void MouseMoveProcess(Point point)
        {
            // If the move is under the threshold on both axes, nothing moves and the stored
            // location is kept.
            if (Math.Abs(_lastMouseLocation.X - point.X) < MOVABLE_DELTA
                && Math.Abs(_lastMouseLocation.Y - point.Y) < MOVABLE_DELTA)
            {
                return;
            }

            RecalculatePrimitiveLocation(_lastMouseLocation, point);
            _lastMouseLocation = point;
        }

        protected void SetVertexLocation(ISimpleButton vertex, int centerX, int centerY)
        {
            // Centres the button on the given point using integer halving: a 9 by 9 button centred
            // at (100, 50) is placed at (96, 46).
            int x = centerX - (vertex.Width / 2);
            int y = centerY - (vertex.Height / 2);
            vertex.Location = new Point(x, y);
        }

        protected void CreateVertex()
        {
            ISimpleButton vertex = Factory.CreateSimpleButton(VERTEX_BUTTON_SKIN_ID);
            subscribeTo(vertex);
            Vertexes.Add(vertex);
        }

        private void unsubscribeFrom(ISimpleButton vertex)
        {
            vertex.MouseUp -= vertex_MouseUp;
            vertex.MouseDown -= vertex_MouseDown;
            vertex.MouseMove -= vertex_MouseMove;
            vertex.SkinApplied -= vertex_SkinApplied;
        }

        private void subscribeTo(ISimpleButton vertex)
        {
            vertex.MouseUp += vertex_MouseUp;
            vertex.MouseDown += vertex_MouseDown;
            vertex.MouseMove += vertex_MouseMove;
            vertex.SkinApplied += vertex_SkinApplied;
        }

        /// <summary>
        /// Applying a skin can change the button's size, so every vertex is centred on its point
        /// again.
        /// </summary>
        private void vertex_SkinApplied(object sender, EventArgs e)
        {
            SetVertexLocation();
        }

        private void vertex_MouseMove(object sender, MouseEventArgs e)
        {
            var control = (ISimpleButton)sender;
            // Capture is set only by a left-button press in vertex_MouseDown, so moves made
            // without it are ignored.
            if (control.Capture)
            {
                var startPoint = _lastMouseLocation;
                // The pointer position is turned into parent coordinates so it is in the same
                // space as the stored last location.
                var endPoint = control.ClientPointToParent(e.Location);

                if (Math.Abs(startPoint.X - endPoint.X) < MOVABLE_DELTA
                    && Math.Abs(startPoint.Y - endPoint.Y) < MOVABLE_DELTA)
                {
                    return;
                }

                RecalculatePrimitiveSizeAndLocation(control, startPoint, endPoint);
                _lastMouseLocation = endPoint;
            }
        }

        private void vertex_MouseUp(object sender, MouseEventArgs e)
        {
            var control = (ISimpleButton)sender;
            // Releasing capture ends the vertex drag, because vertex_MouseMove acts only while
            // Capture is true.
            control.Capture = false;
            UpdateElementsLocations(CommentViewBounds);

            CallHelper.Call(PrimitiveChanged, this);
        }

        private void vertex_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                var control = (ISimpleButton)sender;
                control.Capture = true;
                _lastMouseLocation = control.ClientPointToParent(e.Location);
            }
        }
    }
}
