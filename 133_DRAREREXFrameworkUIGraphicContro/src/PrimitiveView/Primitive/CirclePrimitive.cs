/*
 * Models an editable circle primitive as a closed 96-point outline around a center given in
 * relative coordinates. The outline is refilled in place from Center, Radius and _aspect whenever
 * Move shifts the center or a dragged hotspot changes the radius. After each refill the eight
 * hotspots are reseated on fixed vertex indices, the base class repositions them, and listeners
 * are told of the change. Drawing is handed to the injected renderer, and hit testing treats the
 * outline as a polygon.
 */
namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive
{
    using global::System;
    using global::System.Drawing;
    using global::System.Windows.Forms;
    using BaseUtils;
    using Contracts;
    using Contracts.Factories;
    using Contracts.GraphicControls;
    using Contracts.GraphicControls.PrimitiveView.Hotspot;
    using Contracts.GraphicControls.PrimitiveView.Primitive;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.CustomUIA;
    using DRAREREX.Framework.Utility.Geometry;

    public class CirclePrimitive : AbstractPrimitive, ICirclePrimitive
    {
        #region Constants

        /// <summary>
        /// Dividing 96 outline points among 8 hotspots puts a hotspot on every 12th vertex (indices
        /// 0, 12, ..., 84), which is one every 45 degrees.
        /// </summary>
        private const int VERTEX_COUNT = 96;
        private const int MOVABLE_VERTEX_COUNT = 8;

        #endregion

        #region Constructors

        public CirclePrimitive(IGraphicControlsFactory factory,
                               IGraphicPrimitiveRenderer renderer,
                               IVideoFrameDrawingArea drawingArea,
                               string displayName,
                               PointF center,
                               float radius,
                               float aspect)
                               : base(factory, drawingArea, displayName, 0, 1000)
        {
            _renderer = Guard.ArgumentNotNull(renderer, "renderer");

            Center = center;
            Radius = radius;

            _aspect = aspect;
            _vertices = new PointF[VERTEX_COUNT];
            calcCircleVerties();

            // Hotspots are created only here. Later edits only reassign their Vertex, so hotspot i
            // stays tied to vertex i * 12.
            for (int i = 0; i < MOVABLE_VERTEX_COUNT; i++)
                AddMovableHotspot(_vertices[i * VERTEX_COUNT / MOVABLE_VERTEX_COUNT], true);

            IsCompleted = true;

            ValidatePoints();
        }

        #endregion

        #region Public properties

        public PointF Center { get; private set; }

        public float Radius { get; private set; }

        #endregion

        #region Private methods
        private void calcCircleVerties()
        {
            for (int i = 0; i < VERTEX_COUNT; i++)
            {
                // Angles step by 2π/96, which is 3.75 degrees, so vertex 0 sits at angle 0,
                // directly to the right of the center.
                var angle = i * 2 * (float)Math.PI / VERTEX_COUNT;
                // The Y offset uses Radius directly, while the X offset is divided by _aspect.
                // With _aspect 2 and Radius 0.1, the outline spans ±0.05 horizontally and ±0.1
                // vertically in relative units.
                _vertices[i] = new PointF(Center.X + (float)Math.Cos(angle) * Radius / _aspect, Center.Y + (float)Math.Sin(angle) * Radius);
            }
        }

        #endregion

        #region Overrides

        public override bool IsPrimary => true;

        public override PointF[] VertexArray => _vertices;

        public override void Draw()
        {
            _renderer.Draw(this);
        }

        public override void Move(int dX, int dY, bool raiseChanged = true)
        {
            if (!IsVisible)
                return;

            // The center is converted to zoomed screen pixels so that the pixel deltas dX and dY
            // can be added. The result is then converted back to relative coordinates, and both
            // conversions honor RestrictByAreaBounds.
            Point ptAbsCenter = DrawingArea.GetZoomedAbsoluteCoord(Center, out bool valid, DrawingArea.RestrictByAreaBounds, false);
            Center = DrawingArea.GetInputRelativeCoord(ptAbsCenter.X + dX, ptAbsCenter.Y + dY, out valid, DrawingArea.RestrictByAreaBounds, false);

            recalculateCircleVertices(raiseChanged);
        }
        /// <summary>
        /// Rebuilds the outline and reseats the hotspots on their fixed vertex indices. It then
        /// lets the base class reposition them and raises the change event unless the caller
        /// suppressed it.
        /// </summary>
        private void recalculateCircleVertices(bool raiseChanged = true)
        {
            calcCircleVerties();

            for (int i = 0; i < MovableHotspots.Count; i++)
                MovableHotspots[i].Vertex = _vertices[i * VERTEX_COUNT / MOVABLE_VERTEX_COUNT];
            RecalculateLocationOfHotspots();

            if (raiseChanged)
                OnPrimitiveChanged();
        }

        public override bool PointBelongsToPrimitive(PointF point, float precision)
        {
            // Hidden or read-only circles never report a hit. Otherwise the test is
            // point-in-polygon on the 96-vertex outline, so it covers the interior as well as the
            // edge.
            if (!IsVisible || IsReadOnly)
                return false;

            var polygon = new Polygon(VertexArray);
            return polygon.IsPointInPolygon(point);
        }

        #endregion

        #region Protected

        protected override void OnHotspotMouseMove(IMovableHotspot hotspot, MouseEventArgs e)
        {
            // Acts only while this hotspot holds capture, which OnHotspotMouseDown grants for the
            // left button.
            if (hotspot.Capture)
            {
                var location = hotspot.ClientPointToParent(e.Location);

                var centerAbsPosition = DrawingArea.GetZoomedAbsoluteCoord(Center, out bool valid);
                var mousePos = new OpenTK.Vector2(location.X, location.Y);
                var centerPos = new OpenTK.Vector2(centerAbsPosition.X, centerAbsPosition.Y);
                var vector = mousePos - centerPos;
                // Radius becomes the cursor-to-center distance in zoomed pixels divided by the
                // video height in pixels. A 120-pixel distance on 480-pixel-high video gives 0.25,
                // and the center stays fixed whichever hotspot is dragged.
                this.Radius = vector.Length / DrawingArea.GetVideoSize().Height;

                calcCircleVerties();

                for (int i = 0; i < MovableHotspots.Count; i++)
                    MovableHotspots[i].Vertex = _vertices[i * VERTEX_COUNT / MOVABLE_VERTEX_COUNT];
                this.RecalculateLocationOfHotspots();
                OnPrimitiveChanged();
            }
        }

        protected override void OnHotspotMouseUp(IMovableHotspot hotspot, MouseEventArgs e)
        {
            // Capture is released and a change is raised on every mouse-up, whether or not the
            // radius moved.
            hotspot.Capture = false;
            OnPrimitiveChanged();
        }

        protected override void OnHotspotMouseDown(IMovableHotspot hotspot, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                hotspot.Capture = true;
        }

        #endregion

        public override HelpText HelpText
        {
            get
            {
                var helpText = base.HelpText;
                helpText.AddValue("Center", Center, false);
                helpText.AddValue("Radius", Radius, false);
                helpText.AddValue("_aspect", _aspect, false);
                return helpText;
            }
        }

        #region Fields

        private readonly IGraphicPrimitiveRenderer _renderer;
        private readonly PointF[] _vertices;
        private readonly float _aspect;

        #endregion
    }
}
