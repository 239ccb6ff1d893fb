using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Hotspot;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive
{
    /// <summary>
    /// Polygon zone. Given enough points it starts completed; otherwise it is drawn by clicks, one
    /// vertex each, and completes on a click on its first vertex or at MaxVertexCount vertices.
    /// A completed polygon's vertices are dragged with the left button and removed with the right,
    /// as far as PolygonVertexMovingPossibilityChecker allows (no self-crossing, vertex limits).
    /// </summary>
    public class PolygonPrimitive : AbstractPrimitive, IPolygonPrimitive
    {
        private readonly IGraphicPrimitiveRenderer _renderer;
        private readonly PolygonVertexMovingPossibilityChecker _checker;

        public PolygonPrimitive(IGraphicControlsFactory factory, IGraphicPrimitiveRenderer renderer, IVideoFrameDrawingArea drawingArea, string displayName,
            IEnumerable<PointF> points, int minVertexCount = DEFAULT_MIN_VERTEX_COUNT, int maxVertexCount = DEFAULT_MAX_VERTEX_COUNT,
            bool isClosed = true, string parentTypeName = "", Color primaryColor = default)
            : base(factory, drawingArea, displayName, minVertexCount, maxVertexCount, parentTypeName, primaryColor)
        {
            _renderer = Guard.ArgumentNotNull(renderer, "renderer");
            _checker = new PolygonVertexMovingPossibilityChecker(minVertexCount, maxVertexCount);
            IsClosed = isClosed;

            var vertices = points?.ToList() ?? new List<PointF>();
            if (vertices.Count >= MinVertexCount && vertices.Count <= MaxVertexCount)
            {
                foreach (var vertex in vertices)
                {
                    AddMovableHotspot(vertex, true);
                }
                IsCompleted = true;
                ValidatePoints();
            }
        }

        public bool IsClosed { get; }

        public IEnumerable<PointF> Zone => VertexArray;

        /// <summary>
        /// The other primitives on the same view, which a moved or added vertex must not cross.
        /// </summary>
        public void SetExistingPrimitives(IList<IGraphicPrimitive> primitives)
        {
            _checker.Primitives = primitives;
        }

        public override void Draw()
        {
            _renderer.Draw(this);
        }

        protected override IEnumerable<Segment> GetSegments()
        {
            // The base segments close the polygon; an open one leaves out the last-to-first edge.
            return IsClosed ? base.GetSegments() : base.GetSegments().Take(VertexArray.Length - 1);
        }

        public override void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            if (!IsCompleted && e.Button == MouseButtons.Left)
            {
                PointF vertex = DrawingArea.GetInputRelativeCoord(e.Location, out bool isGood, true);
                if (isGood && (VertexArray.Length == 0 || _checker.CanCreateVertexTo(VertexArray.Length, vertex, VertexArray, false)))
                {
                    AddMovableHotspot(vertex, true);
                    if (VertexArray.Length == MaxVertexCount)
                    {
                        OnPrimitiveCompleted();
                        OnPrimitiveChanged();
                    }
                    e.Trapped = true;
                }
            }

            base.ProcessMouseDown(e);
        }

        protected override void OnHotspotMouseDown(IMovableHotspot hotspot, MouseEventArgs e)
        {
            int index = GetHotspotIndex(hotspot);
            if (!IsCompleted)
            {
                if (index == 0 && VertexArray.Length >= MinVertexCount)
                {
                    OnPrimitiveCompleted();
                    OnPrimitiveChanged();
                }
            }
            else if (!IsReadOnly && e.Button == MouseButtons.Right)
            {
                if (_checker.CanRemoveVertex(index, VertexArray, IsCompleted))
                {
                    RemoveHotspots(new[] { hotspot });
                }
            }
            else if (!IsReadOnly)
            {
                hotspot.Capture = true;
            }

            base.OnHotspotMouseDown(hotspot, e);
        }

        protected override void OnHotspotMouseMove(IMovableHotspot hotspot, MouseEventArgs e)
        {
            if (IsCompleted && hotspot.Capture)
            {
                PointF vertex = DrawingArea.GetInputRelativeCoord(hotspot.ClientPointToParent(e.Location), out bool isGood, true);
                if (isGood && _checker.CanMoveVertexTo(GetHotspotIndex(hotspot), vertex, VertexArray, IsCompleted))
                {
                    MoveHotspot(e.Location, hotspot);
                }
            }

            base.OnHotspotMouseMove(hotspot, e);
        }

        protected override void OnHotspotMouseUp(IMovableHotspot hotspot, MouseEventArgs e)
        {
            if (IsCompleted && hotspot.Capture)
            {
                hotspot.Capture = false;
                OnPrimitiveChanged();
            }

            base.OnHotspotMouseUp(hotspot, e);
        }
    }
}
