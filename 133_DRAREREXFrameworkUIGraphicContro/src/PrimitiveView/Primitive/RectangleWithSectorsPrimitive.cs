/*
 * Wraps a SectoredRectangleFigure as an editable primitive made of a rectangular zone plus sector
 * points, all in relative coordinates. Mouse input, whether on the primitive itself or on one of
 * its hotspots, is converted to relative coordinates and routed to the figure through beginChange,
 * change and endChange. After each effective step the cached zone corners and sector point lists
 * are rebuilt, and the hotspots are reseated on the figure's movable vertices. Move and
 * MoveHotspot do nothing, so every geometry edit goes through the figure.
 */
namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Linq;
    using global::System.Windows.Forms;
    using BaseUtils;
    using Contracts;
    using Contracts.Factories;
    using Contracts.GraphicControls;
    using Contracts.GraphicControls.PrimitiveView.Hotspot;
    using Contracts.GraphicControls.PrimitiveView.Primitive;
    using UniversalControls.Figures;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.CustomUIA;
    using DRAREREX.Framework.Utility.Geometry;

    public class RectangleWithSectorsPrimitive : AbstractPrimitive, IRectangleWithSectorsPrimitive
    {
        public RectangleWithSectorsPrimitive(
            IGraphicControlsFactory factory,
            IGraphicPrimitiveRenderer renderer,
            IVideoFrameDrawingArea drawingArea,
            string displayName,
            RectangleF areaOfInterest,
            IEnumerable<PointF> sectors,
            RectangleF? fisheyeArea,
            Color primaryColor = new Color()) : base(factory, drawingArea, displayName, 2, 2, "", primaryColor)
        {
            _renderer = Guard.ArgumentNotNull(renderer, "renderer");

            // The figure receives the zone's top-left and bottom-right corners first, followed by
            // the sector points in the given order.
            var points = new List<PointF>() { new PointF(areaOfInterest.X, areaOfInterest.Y), new PointF(areaOfInterest.Right, areaOfInterest.Bottom) };
            points.AddRange(sectors);
            _rectangle = new SectoredRectangleFigure(points.ConvertAll(p => (Vertex)p), fisheyeArea);
            // Adds one hotspot per movable vertex in the figure's order.
            // RecalculateLocationOfHotspots relies on that order to pair them again.
            _rectangle.MovableVertices.ForEach(point => AddMovableHotspot(point, true));
            IsCompleted = true;
            // Fills _zonePoints and _sectorPoints before anything reads VertexArray, Zone or
            // SectorPoints.
            updateGeometry();
        }

        public override PointF[] VertexArray => _zonePoints;

        public RectangleF Zone
        {
            get
            {
                var p0 = _zonePoints[0];
                var p1 = _zonePoints[1];
                return RectangleF.FromLTRB(p0.X, p0.Y, p1.X, p1.Y);
            }
            // The zone changes only through mouse editing of the figure, never by assignment.
            set => throw new NotSupportedException();
        }

        public List<PointF> GetSectorRays(int sector)
        {
            return _rectangle.GetSectorRays(sector).ConvertAll(v => (PointF)v);
        }

        public List<PointF>[] SectorPoints => _sectorPoints.Values.ToArray();

        private void updateGeometry()
        {
            _zonePoints = new[] { (PointF)_rectangle.Min, (PointF)_rectangle.Max };
            // Caches the point lists for sectors 0 and 1 only, keyed by sector number.
            _sectorPoints = Enumerable.Range(0, 2).ToDictionary(sector => sector, sector => _rectangle.GetSectorPoints(sector).ConvertAll(v => (PointF)v));
        }

        private Box bounds
        {
            get
            {
                var videoRect = DrawingArea.GetVideoRectangle();
                // Spans the video rectangle from its location, with width and height each reduced
                // by 2 pixels. beginChange combines this box with the 8x8-pixel threshold.
                return Box.FromPointAndSize(
                    (Vertex)videoRect.Location,
                    new Vertex(videoRect.Width - 2, videoRect.Height - 2));
            }
        }

        public override bool IsPrimary => true;

        public override void Draw()
        {
            _renderer.Draw(this);
        }

        public override void Move(int dX, int dY, bool raiseChanged = true) { }

        protected override IEnumerable<Segment> GetSegments()
        {
            // Edges run top-left, top-right, bottom-right, bottom-left, built from the two zone
            // corners.
            return Segment.GetSegments(new[] { VertexArray[0], new PointF(VertexArray[1].X, VertexArray[0].Y), VertexArray[1], new PointF(VertexArray[0].X, VertexArray[1].Y) });
        }

        #region Mouse processsing

        public override void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            // Captures the mouse and traps the event only when the figure actually started a
            // change at this point; otherwise the event is left untrapped.
            if (beginChange(e.Location))
            {
                OnMouseCapture(true);
                e.Trapped = true;
            }
        }

        public override void ProcessMouseMove(Point cursorLocation)
        {
            change(cursorLocation);
        }

        public override void ProcessMouseUp(Point cursorLocation)
        {
            OnMouseCapture(false);
            endChange();
        }

        private bool beginChange(Point location)
        {
            var relativeOpt = localToRelative(location);
            // A location outside the video leaves the figure untouched, and the result then
            // reflects whatever IsChanging already held.
            if (relativeOpt != null)
                _rectangle.BeginChange(relativeOpt, PIXELS_THRESHOLD / bounds);
            return _rectangle.IsChanging;
        }

        private void change(Point locationToParent)
        {
            // Moves are ignored unless a change is in progress, so plain hovering does no work.
            if (!_rectangle.IsChanging)
                return;

            var relativeOpt = localToRelative(locationToParent);
            if (relativeOpt != null) // if location inside video bounds
            {
                _rectangle.Change(relativeOpt);
                updateGeometry();
                RecalculateLocationOfHotspots();
            }
        }

        private void endChange()
        {
            // IsChanging is read before EndChange, so the geometry refresh and PrimitiveChanged
            // happen only when a change was in progress.
            var hasChanges = _rectangle.IsChanging;
            _rectangle.EndChange(true);
            if (hasChanges)
            {
                updateGeometry();
                RecalculateLocationOfHotspots();
                OnPrimitiveChanged();
            }
        }

        #endregion

        #region Hotspots processsing

        protected override void OnHotspotMouseDown(IMovableHotspot hotspot, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                hotspot.Capture = true;
                var location = hotspot.ClientPointToParent(e.Location);
                beginChange(location);
            }
            // The base handler runs for every button, after any change has been started.
            base.OnHotspotMouseDown(hotspot, e);
        }

        protected override void OnHotspotMouseMove(IMovableHotspot hotspot, MouseEventArgs e)
        {
            if (hotspot.Capture)
            {
                var location = hotspot.ClientPointToParent(e.Location);
                change(location);
            }
            base.OnHotspotMouseMove(hotspot, e);
        }

        protected override void OnHotspotMouseUp(IMovableHotspot hotspot, MouseEventArgs e)
        {
            // Capture is dropped and the change is ended on any mouse-up. endChange itself skips
            // notification when nothing was changing.
            hotspot.Capture = false;
            endChange();
            base.OnHotspotMouseUp(hotspot, e);
        }

        protected override void MoveHotspot(Point location, IMovableHotspot hotspot) { }

        public override void RecalculateLocationOfHotspots()
        {
            var vertices = _rectangle.MovableVertices.GetEnumerator();
            using (var hotspots = MovableHotspots.GetEnumerator())
            {
                // Vertices and hotspots are paired by position, and the loop stops at the shorter
                // sequence. The base call then repositions the hotspots from their new Vertex
                // values.
                while (vertices.MoveNext() && hotspots.MoveNext())
                    hotspots.Current.Vertex = vertices.Current;
                base.RecalculateLocationOfHotspots();
            }
        }


        /// <summary>
        /// Returns null unless the location converts to a valid relative point other than (0,0)
        /// that also maps back to a valid zoomed pixel other than (0,0). In that case the relative
        /// point is returned.
        /// </summary>
        private PointF? localToRelative(Point location)
        {
            PointF? result = null;
            var relativePoint = DrawingArea.GetInputRelativeCoord(location, out bool isValid, true, false);
            if (isValid && !relativePoint.IsEmpty)
            {
                var zoomedAbsolutePoint = DrawingArea.GetZoomedAbsoluteCoord(relativePoint, out isValid, true, false);
                if (isValid && !zoomedAbsolutePoint.IsEmpty)
                    result = relativePoint;
            }
            return result;
        }

        #endregion Hotspots processsing

        public override HelpText HelpText
        {
            get
            {
                var helpText = base.HelpText;
                helpText.AddValue("Zone", Zone, false);
                return helpText;
            }
        }

        private static readonly Vertex PIXELS_THRESHOLD = new Vertex(8, 8);
        private readonly IGraphicPrimitiveRenderer _renderer;
        private readonly SectoredRectangleFigure _rectangle;
        private PointF[] _zonePoints;
        private Dictionary<int, List<PointF>> _sectorPoints;
    }
}
