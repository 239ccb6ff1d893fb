/*
 * A closed polygon primitive with one marked front edge, which is chosen by clicking extra
 * direction hotspots placed at each edge's midpoint. Those hotspots live in a private list and are
 * rebuilt from scratch whenever the primitive is completed or its hotspot locations are
 * recalculated. Additions and removals are announced through OnHotspotAdded and OnHotspotsRemoved,
 * and GetHotspots returns them after the base hotspots. A click resolves an edge index through
 * InsertNewVertexProcessor, stores it in FrontEdge and raises OnPrimitiveChanged.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Hotspot;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive
{
    public class PolygonWithFrontEdgePrimitive : PolygonPrimitive, IPolygonWithFrontEdgePrimitive
    {
        /// <summary>
        /// Field initializers run before the base constructor, so this list exists even if the base
        /// constructor invokes overridden hooks.
        /// </summary>
        private readonly IList<IHotspot> _directionHotspots = new List<IHotspot>();

        #region ctor

        public PolygonWithFrontEdgePrimitive(
            IGraphicControlsFactory factory,
            IGraphicPrimitiveRenderer renderer,
            IVideoFrameDrawingArea drawingArea,
            string displayName,
            IEnumerable<PointF> points,
            int minVertexCount,
            int maxVertexCount,
            bool isClosed = true,
            string parentTypeName = "",
            int frontEdge = 0,
            Color primaryColor = new Color())
            : base(factory, renderer, drawingArea, displayName, points,
            minVertexCount, maxVertexCount, isClosed, parentTypeName, primaryColor)
        {
            FrontEdge = frontEdge;

            // Direction hotspots are built only for an initial point count inside the inclusive
            // range; with limits 3 and 8, five points qualify, while two or nine do not.
            if (points != null && points.Count() >= MinVertexCount && points.Count() <= MaxVertexCount)
            {
                updateDirectionHotspots();
            }
        }
        #endregion

        #region IDisposable implementation

        public override void Dispose()
        {
            // Removing the direction hotspots first lets their removal notification go out before
            // base.Dispose runs.
            clearDirectionHotspots();
            base.Dispose();
        }

        public override IEnumerable<IGraphicControl> GetHotspots()
        {
            // Concat is deferred, so the direction hotspots are read when the result is
            // enumerated, not when this method is called.
            return base.GetHotspots().Concat(_directionHotspots);
        }

        #endregion

        #region public properties

        public int FrontEdge { get; private set; }

        #endregion

        #region protected interface methods

        protected override void OnPrimitiveCompleted()
        {
            base.OnPrimitiveCompleted();
            // Every completion resets the front edge to index 0 before fresh direction hotspots
            // are built.
            FrontEdge = 0;
            updateDirectionHotspots();
        }

        protected override void OnLocationAndVisibilityOfHotspotsRecalculated()
        {
            base.OnLocationAndVisibilityOfHotspotsRecalculated();
            updateDirectionHotspots();
        }

        #endregion

        #region helpers

        private void updateDirectionHotspots()
        {
            // Always starts from an empty list, so repeated recalculations never stack duplicates;
            // an open, unfinished, hidden or over-full polygon ends up with no direction hotspots.
            clearDirectionHotspots();
            if (!IsClosed || !IsCompleted || !IsVisible || MovableHotspots.Count > MaxVertexCount)
            {
                return;
            }

            for (int i = 0; i < MovableHotspots.Count; i++)
            {
                // Each hotspot sits at the integer midpoint between vertex i and the one before
                // it, wrapping to the last vertex for i = 0; for vertices (0,0), (10,0) and
                // (10,10) this gives (5,5), (5,0) and (10,5).
                createDirectionHotspot(
                    new Point((MovableHotspots[i].Location.X + MovableHotspots[i > 0 ? i - 1 : MovableHotspots.Count - 1].Location.X) / 2,
                        (MovableHotspots[i].Location.Y + MovableHotspots[i > 0 ? i - 1 : MovableHotspots.Count - 1].Location.Y) / 2));
            }
        }

        private void createDirectionHotspot(Point vertexAbsCoords)
        {
            IHotspot hotspot = ControlsFactory.PrimitiveFactory.CreateHotspot("{20B9108D-A6B7-4423-9B4A-5069F6675A00}",
                StringResources.Primitive_Hotspot_Break_Hotspot_Tooltip_Title, DisplayName);

            // Shifts the location by 3 on each axis, so a midpoint of (5,0) becomes (8,3).
            const int GLYPH_SIZE_DIV_BY_2 = 3;
            hotspot.Location = new Point(vertexAbsCoords.X + GLYPH_SIZE_DIV_BY_2,
                vertexAbsCoords.Y + GLYPH_SIZE_DIV_BY_2);

            hotspot.Layer = ControlsFactory.LayerFactory.GetVideoLayer();
            hotspot.MouseDown += directionHotspotMouseDown;
            hotspot.ApplySkin();

            _directionHotspots.Add(hotspot);
            OnHotspotAdded(hotspot);
        }

        private void clearDirectionHotspots()
        {
            if (!_directionHotspots.Any())
            {
                return;
            }

            // Listeners are told before the hotspots are disposed, and ToArray hands them a
            // snapshot that stays intact after Clear.
            OnHotspotsRemoved(_directionHotspots.ToArray());
            _directionHotspots.ForEach(o => o.MouseDown -= directionHotspotMouseDown);
            _directionHotspots.ForEach(o => o.Dispose());
            _directionHotspots.Clear();
        }

        private void directionHotspotMouseDown(object o, MouseEventArgs e)
        {
            if (!VertexArray.Any())
            {
                return;
            }

            if (!(o is IHotspot hotspot))
            {
                return;
            }

            var insertProcessor = new InsertNewVertexProcessor(DrawingArea, VertexArray);
            int vertexIndex = insertProcessor.GetIndex(hotspot.ClientPointToParent(e.Location));

            // Only a positive index changes the front edge, which is stored one lower: GetIndex
            // returning 3 sets FrontEdge to 2, while 0 or less leaves it unchanged and raises
            // nothing.
            if (vertexIndex > 0)
            {
                FrontEdge = vertexIndex - 1;
                OnPrimitiveChanged();
            }
        }
        #endregion

        #region HelpText

        public override HelpText HelpText
        {
            get
            {
                var helpText = base.HelpText;
                helpText.AddValue("FrontEdge", FrontEdge);
                helpText.AddValue("_directionHotspots", TypeAndGuid(_directionHotspots), false);
                return helpText;
            }
        }
        #endregion

    }
}
