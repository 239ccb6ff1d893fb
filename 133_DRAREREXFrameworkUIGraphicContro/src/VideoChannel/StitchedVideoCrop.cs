/*
 * Lets the user edit the crop of a stitched video by dragging on a widget laid over a stitched
 * video view, or on eight hotspot buttons placed at the crop's corners and edge midpoints. The
 * constructor finds the enclosing channel container, creates the hotspots inside it, then builds
 * the crop figure and hotspot positions from the stitching's current crop. Mouse events from the
 * widget and from every hotspot go through the same handlers. These handlers turn the point into
 * the view's client coordinates divided by its client box and drive _cropRectangle. Each drag step
 * writes a new crop back through VideoStitching.SetVideoCrop and moves the hotspots, while a view
 * resize rebuilds everything from VideoStitching.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Figures;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
    public class StitchedVideoCrop : Widget.Widget, IStitchedVideoCrop
    {
        private readonly IStitchedVideoView _stitchedVideoView;

        private const int VERTEX_COUNT = 8;

        /// <summary>
        /// Half a hotspot's size, in client pixels; it is divided by the client box before each use
        /// so it is in the same units as the mouse points passed to the figure.
        /// </summary>
        private readonly Vertex _nearThreshold;

        private readonly RectangleFigure _cropRectangle;
        private readonly IStitchedVideoCropRenderer _renderer;

        /// <summary>
        /// Hotspot centers in view client pixels; index i belongs to _hotspots[i], so both
        /// collections must keep the same order and length.
        /// </summary>
        private readonly PointF[] _vertices = new PointF[VERTEX_COUNT];
        private readonly List<ISimpleButton> _hotspots = new List<ISimpleButton>();
        private IChannelContainer _channelContainer;
        private readonly IGraphicControlsFactory _factory;

        public StitchedVideoCrop(IStitchedVideoView view, IStitchedVideoCropRenderer renderer, IGraphicControlsFactory factory)
            : base(renderer, factory.LayerFactory)
        {
            _renderer = renderer;
            _factory = factory;
            _stitchedVideoView = view;
            Layer = factory.LayerFactory.GetVideoElementsLayer();
            _cropRectangle = new RectangleFigure();

            // Must run before createHotspots, because each hotspot is added to
            // _channelContainer.Controls.
            findChannelContainer();

            createHotspots();

            // Needs the hotspots to exist already, since it ends by positioning every one of them
            // by index.
            setCropRectangleFigureState();

            // Taken from the first hotspot; all hotspots come from the same skin identifier.
            _nearThreshold = (Vertex)_hotspots[0].Size / 2d;

            _stitchedVideoView.ClientSizeChanged += stitchedVideoView_ClientSizeChanged;
        }

        private void stitchedVideoView_ClientSizeChanged(object sender, EventArgs e)
        {
            setCropRectangleFigureState();
        }

        public override void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            _hotspots.ForEach(h =>
            {
                unsubscribeFrom(h);
                // Hotspots were added to the channel container, not to this widget, so they must
                // be removed from there explicitly.
                _channelContainer.Controls.Remove(h);
                h.Dispose();
            });

            _stitchedVideoView.ClientSizeChanged -= stitchedVideoView_ClientSizeChanged;

            base.Dispose();
        }

        public void RecalculateLocationOfHotspots()
        {
            for (int i = 0; i < VERTEX_COUNT; i++)
            {
                updateHotspotLocation(i);
            }
        }

        private void createHotspots()
        {
            while (_hotspots.Count < VERTEX_COUNT)
            {
                createHotspot();
            }
        }

        private void createHotspot()
        {
            var hotspot = _factory.CreateSimpleButton("{A4F647E0-7B75-4201-AC6C-0EFADBDB8D76}");

            _channelContainer.Controls.Add(hotspot);
            hotspot.Layer = _factory.LayerFactory.GetVideoElementsLayer();
            _hotspots.Add(hotspot);

            subscribeTo(hotspot);
        }

        private void subscribeTo(ISimpleButton vertex)
        {
            vertex.MouseUp += vertex_MouseUp;
            vertex.MouseDown += vertex_MouseDown;
            vertex.MouseMove += vertex_MouseMove;
        }

        private void unsubscribeFrom(ISimpleButton vertex)
        {
            vertex.MouseUp -= vertex_MouseUp;
            vertex.MouseDown -= vertex_MouseDown;
            vertex.MouseMove -= vertex_MouseMove;
        }

        private void vertex_MouseMove(object sender, ChainedMouseEventArgs e)
        {
            var button = (ISimpleButton)sender;
            handleMouseMove(button, e);
        }

        private void vertex_MouseUp(object sender, ChainedMouseEventArgs e)
        {
            var button = (ISimpleButton)sender;
            handleMouseUp(button, e);
        }

        private void vertex_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            var button = (ISimpleButton)sender;
            handleMouseDown(button, e);
        }

        protected override void OnMouseDown(ChainedMouseEventArgs e)
        {
            base.OnMouseDown(e);

            handleMouseDown(this, e);
        }

        protected override void OnMouseMove(ChainedMouseEventArgs e)
        {
            base.OnMouseMove(e);

            handleMouseMove(this, e, false);
        }

        protected override void OnMouseUp(ChainedMouseEventArgs e)
        {
            base.OnMouseUp(e);

            handleMouseUp(this, e, false);
        }

        private void handleMouseDown(IGraphicControl control, ChainedMouseEventArgs e)
        {
            // Only a left-button press can start a drag; other buttons leave the figure and
            // capture untouched.
            if (e.Button != global::System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }

            _cropRectangle.BeginChange(mousePointToRelative(control, e.Location), _nearThreshold/stitchingAreaBox);

            // Capture keeps move and up events coming to this control even when the pointer leaves
            // it, and trapping marks the press as consumed by the crop edit.
            if (_cropRectangle.IsChanging)
            {
                control.Capture = true;
                e.Trapped = true;
            }
        }

        /// <summary>
        /// fromHotspot is true by default for hotspot events; the widget's own overrides pass
        /// false, which changes how the cursor is chosen.
        /// </summary>
        private void handleMouseMove(IGraphicControl control, ChainedMouseEventArgs e, bool fromHotspot = true)
        {
            var mouseLocation = mousePointToRelative(control, e.Location);

            if (_cropRectangle.IsChanging)
            {
                _cropRectangle.Change(mouseLocation);
                changeCropRect();
            }

            updateCursor(mouseLocation, fromHotspot);
        }

        private void handleMouseUp(IGraphicControl control, ChainedMouseEventArgs e, bool fromHotspot = true)
        {
            var mouseLocation = mousePointToRelative(control, e.Location);

            control.Capture = false;

            // Read before EndChange so the event is trapped only if a drag was actually in
            // progress.
            bool wasChanging = _cropRectangle.IsChanging;

            _cropRectangle.EndChange(true);

            updateCursor(mouseLocation, fromHotspot);

            if (wasChanging)
            {
                e.Trapped = true;
            }
        }

        private void findChannelContainer()
        {
            IWidget parent = _stitchedVideoView.Parent;
            // The do-while steps up once before its first test, so the search starts at the view's
            // grandparent and stops at the first IChannelContainer or at the root.
            do
            {
                parent = parent.Parent;
            }
            while (parent != null && !(parent is IChannelContainer));
            _channelContainer = parent as IChannelContainer;

            if (_channelContainer == null)
            {
                Guard.ThrowException<ArgumentException>("Channel container is not found.");
            }
        }

        private void setCropRectangleFigureState()
        {
            // With no output size the figure, vertices and hotspots keep their previous state.
            if (VideoStitching.OutputVideoSize.IsEmpty)
            {
                return;
            }

            // Box from the origin with the stitching area's size; multiplying the stitching crop
            // by it gives the crop in stitching-area pixels.
            var stitchingArea = Box.FromPointAndSize(new Vertex(), (Vertex)VideoStitching.StitchingAreaBounds.Size);
            var videoCrop = (RectangleF)((Box)VideoStitching.CropRect * stitchingArea);
            var scale = VideoStitching.OutputVideoScale;
            // Scales stitching-area pixels into view pixels, for example X = 100 with scale.Width
            // = 0.5 gives 50.
            videoCrop.X *= scale.Width;
            videoCrop.Y *= scale.Height;
            videoCrop.Width *= scale.Width;
            videoCrop.Height *= scale.Height;
            // The figure stores the crop divided by the client box, while the vertices stay in
            // client pixels.
            _cropRectangle.State = (Box)videoCrop / (stitchingAreaBox);

            setVertexCoords(videoCrop);
        }

        private void changeCropRect()
        {
            // Reverses setCropRectangleFigureState: the corrected figure state times the client
            // box gives the crop in view client pixels.
            var rect = (RectangleF)(_cropRectangle.State.Corrected * stitchingAreaBox);

            setVertexCoords(rect);

            // Dividing by the output scale goes back to stitching-area pixels, for example X = 50
            // with scale.Width = 0.5 gives 100, and dividing by the area box gives the form
            // SetVideoCrop receives.
            var scale = VideoStitching.OutputVideoScale;
            rect.X /= scale.Width;
            rect.Y /= scale.Height;
            rect.Width /= scale.Width;
            rect.Height /= scale.Height;
            var v = Box.FromPointAndSize(new Vertex(), (Vertex)VideoStitching.StitchingAreaBounds.Size);
            VideoStitching.SetVideoCrop((RectangleF)((Box)rect / v));

            Invalidate();
        }

        private void setVertexCoords(RectangleF cropRect)
        {
            float halfWidth = cropRect.Width / 2;
            float halfHeight = cropRect.Height / 2;
            // Clockwise from top-left on screen: 0 top-left, 1 top-middle, 2 top-right, 3
            // right-middle, 4 bottom-right, 5 bottom-middle, 6 bottom-left, 7 left-middle; for
            // (10, 20, 100, 40) vertex 1 is (60, 20) and vertex 3 is (110, 40).
            _vertices[0] = cropRect.Location;
            _vertices[1] = new PointF(cropRect.Left + halfWidth, cropRect.Top);
            _vertices[2] = new PointF(cropRect.Right, cropRect.Top);
            _vertices[3] = new PointF(cropRect.Right, cropRect.Top + halfHeight);
            _vertices[4] = new PointF(cropRect.Right, cropRect.Bottom);
            _vertices[5] = new PointF(cropRect.Left + halfWidth, cropRect.Bottom);
            _vertices[6] = new PointF(cropRect.Left, cropRect.Bottom);
            _vertices[7] = new PointF(cropRect.Left, cropRect.Top + halfHeight);

            RecalculateLocationOfHotspots();
        }

        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            // Nothing is drawn until the stitching is initialized.
            if (VideoStitching.IsInitialized)
            {
                _renderer.Draw(this);
            }
        }

        private Vertex mousePointToRelative(IGraphicControl control, Point point)
        {
            // Goes through the channel container so points from a hotspot and from this widget end
            // up in the same view client frame.
            Point ansectorPoint = control.ClientPointToAnsector(point, _channelContainer);
            point = _stitchedVideoView.AnsectorPointToClient(ansectorPoint, _channelContainer);

            return (Vertex)point / stitchingAreaBox;
        }

        public IVideoStitching VideoStitching
        {
            get
            {
                return _stitchedVideoView.VideoStitching;
            }
        }

        private Box stitchingAreaBox
        {
            // Rebuilt on every access, so it always reflects the view's current client size.
            get { return (Box)(RectangleF)_stitchedVideoView.ClientRectangle; }
        }

        private MoveDirection getMoveDirection(Vertex mouseLocation, bool fromHotspot)
        {
            var direction = _cropRectangle.GetMoveDirection(mouseLocation, _nearThreshold / stitchingAreaBox);

            // For the widget itself, any hit becomes a plain move, except when the crop covers the
            // whole client box with zero tolerance; in that case no cursor change is offered.
            if (!fromHotspot && direction != MoveDirection.None)
            {
                var realBox = _cropRectangle.State.Corrected * stitchingAreaBox;
                direction = MathHelper.PointEqual((PointF)realBox.First, (PointF)stitchingAreaBox.First, 0) && MathHelper.PointEqual((PointF)realBox.Second, (PointF)stitchingAreaBox.Second, 0)
                    ? MoveDirection.None : MoveDirection.Inside;
            }

            return direction;
        }

        private void updateCursor(Vertex mouseLocation, bool fromHotspot = true)
        {
            var moveDirection = getMoveDirection(mouseLocation, fromHotspot);
            this.SetCursor(FigureCursors.ByMoveDirection[moveDirection]);
        }

        private void updateHotspotLocation(int index)
        {
            setHotspotLocation(_hotspots[index], _vertices[index]);
        }

        private void setHotspotLocation(IGraphicControl hotspot, PointF center)
        {
            // Offsets by half the hotspot size so the hotspot is centered on the vertex, for
            // example center (60, 20) with a 10×10 hotspot gives (55, 15).
            float px = center.X - hotspot.Width / 2f;
            float py = center.Y - hotspot.Height / 2f;
            var point = Point.Round(new PointF(px, py));

            // Hotspots live in the channel container, so the view-client point is converted into
            // container coordinates.
            hotspot.Location = _stitchedVideoView.ClientPointToAnsector(point, _channelContainer);
        }
    }
}
