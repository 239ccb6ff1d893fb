using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Hotspot;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive;

/// <summary>
/// RelatedZoneBasePrimitive is designed to describe two zones either panorama or non-panorama. It implements according interface and
/// the most part of functionality belongs to this class.
/// </summary>
public class RelatedZonesPrimitive : AbstractPrimitive, IRelatedZonesPrimitive
{
    #region Private fields

    /// <summary>
    /// The zone pair is kept as two child polygon primitives; this class routes input, drawing and
    /// hotspot events to them and adds one shared direction switcher.
    /// </summary>
    private readonly IPrimitiveViewStyle _style;
    private readonly IRelatedZonesPrimitiveRenderer _renderer;
    /// <summary>
    /// Three states: true counts movement from the first zone, false from the second, null means
    /// neither is selected.
    /// </summary>
    private bool? _isDirectionFromFirstZone;
    private readonly IHotspot _directionSwitcher;

    private IGraphicPrimitive _movingPrimitive;
    private IGraphicPrimitive _standUpPrimitive;

    //Member to store first zone
    private IGraphicPrimitive _firstZone;

    // Member to store seconds zone
    private IGraphicPrimitive _secondZone;

    #endregion

    #region Construction & Destruction

    /// <summary>
    /// Initializes a new instance of the <see cref="RelatedZonesPrimitive"/> class.
    /// </summary>
    /// <param name="firstZone">The first zone.</param>
    /// <param name="secondZone">The second zone.</param>
    /// <param name="isDirectionFromFirstZone">Is direction from first zone.</param>
    /// <param name="renderer">The renderer.</param>
    /// <param name="controlsFactory">The controls factory.</param>
    /// <param name="drawingArea">The drawing area.</param>
    /// <param name="displayName">The display name.</param>
    /// <param name="style">The style.</param>
    public RelatedZonesPrimitive(
        IEnumerable<PointF> firstZone, IEnumerable<PointF> secondZone, bool? isDirectionFromFirstZone,
        IRelatedZonesPrimitiveRenderer renderer,
        IGraphicControlsFactory controlsFactory,
        IVideoFrameDrawingArea drawingArea,
        string displayName, IPrimitiveViewStyle style, Color primaryColor = default)
        : base(controlsFactory, drawingArea, displayName, 3, 100, "", primaryColor)
    {
        _style = Guard.ArgumentNotNull(style, nameof(style));
        _renderer = Guard.ArgumentNotNull(renderer, nameof(renderer));
        _isDirectionFromFirstZone = isDirectionFromFirstZone;

        // Zones must exist before the switcher is placed, because its position is the midpoint
        // between the two zone centers.
        createZones(firstZone, secondZone);
        IsCompleted = true;
        IsVisible = true;

        _directionSwitcher = createDirectionSwitcherHotspot();
        _directionSwitcher.ApplySkin();
        setPositionOfDirectionSwitcher();
        // Subscribing after creation of both zones and the switcher, since the handlers
        // dereference all three.
        subscribeEvents();

        // Re-assigning the current value pushes the read-only state to both zones and hides the
        // switcher when read-only; the setter is skipped by nothing else during construction.
        IsReadOnly = IsReadOnly; //makes all hotspots correctly visible by group
    }

    /// <summary>
    /// Indicates the readonly state of primitive.
    /// </summary>
    public override bool IsReadOnly
    {
        get
        {
            return base.IsReadOnly;
        }

        set
        {
            base.IsReadOnly = value;
            // Null checks are needed because the base constructor may set this property before the
            // zones exist.
            if (_firstZone != null)
            {
                _firstZone.IsReadOnly = value;
            }

            if (_secondZone != null)
            {
                _secondZone.IsReadOnly = value;
            }

            if (_movingPrimitive != null)
            {
                _movingPrimitive.IsReadOnly = value;
            }

            if (_standUpPrimitive != null)
            {
                _standUpPrimitive.IsReadOnly = value;
            }

            if (_directionSwitcher != null)
            {
                // The switcher is hidden rather than disabled, so a read-only primitive shows no
                // way to change direction.
                _directionSwitcher.IsVisible = !value;
            }
        }
    }

    /// <summary>
    /// Indicates if primitive is primary and should not be hide even being lower than maximum level.
    /// </summary>
    public override bool IsPrimary => true;

    #endregion

    /// <summary>
    /// Gets the vertex array.
    /// </summary>
    /// <value>
    /// The array.
    /// </value>
    public IEnumerable<PointF> FirstZone
    {
        get
        {
            return _firstZone.VertexArray;
        }
    }

    /// <summary>
    /// Gets the normalized location of second zone.
    /// </summary>
    /// <value>
    /// The array.
    /// </value>
    public IEnumerable<PointF> SecondZone
    {
        get
        {
            return _secondZone.VertexArray;
        }
    }

    /// <summary>
    /// Gets the vertex array as sum of first and second zones.
    /// </summary>
    public override PointF[] VertexArray
    {
        get
        {
            // Union drops duplicate points, so a vertex shared by both zones appears once and the
            // count can be less than the sum of both zones.
            return _firstZone.VertexArray.Union(_secondZone.VertexArray).ToArray();
        }
    }

    /// <summary>
    /// Gets or sets the drawing area.
    /// </summary>
    public override IVideoFrameDrawingArea DrawingArea
    {
        get
        {
            return base.DrawingArea;
        }
        set
        {
            // Children are updated before the base so that both zones already use the new area
            // when base change logic runs.
            if (DrawingArea != value)
            {
                if (_firstZone != null)
                {
                    _firstZone.DrawingArea = value;
                }
                if (_secondZone != null)
                {
                    _secondZone.DrawingArea = value;
                }

                base.DrawingArea = value;
            }
        }
    }

    /// <inheritdoc/>
    public bool? IsDirectionFromFirstZone
    {
        get
        {
            return _isDirectionFromFirstZone;
        }
        private set
        {
            // Change is raised only on a real transition, so setting the same value does not
            // trigger redraws or saves.
            if (_isDirectionFromFirstZone != value)
            {
                _isDirectionFromFirstZone = value;
                OnPrimitiveChanged();
            }
        }
    }

    /// <inheritdoc/>
    public override IGraphicPrimitive GetAtomicPrimitiveFor(PointF point, float precision)
    {
        // Selection is reset on every hit test, so a miss on both zones leaves Move doing nothing.
        _movingPrimitive = null;
        _standUpPrimitive = null;

        if (_firstZone.PointBelongsToPrimitive(point, precision))
        {
            _movingPrimitive = _firstZone;
            _standUpPrimitive = _secondZone;
        }

        // Checked after the first zone, so where the zones overlap at the point the second zone
        // wins.
        if (_secondZone.PointBelongsToPrimitive(point, precision))
        {
            _movingPrimitive = _secondZone;
            _standUpPrimitive = _firstZone;
        }

        return this;
    }

    /// <summary>
    /// Gets collection of hotspots controlling the primitive.
    /// </summary>
    /// <returns>
    /// Collection of hotspots Interface.
    /// </returns>
    public override IEnumerable<IGraphicControl> GetHotspots()
    {
        return _firstZone.GetHotspots().Union(_secondZone.GetHotspots()).Union(new List<IGraphicControl> { _directionSwitcher });
    }

    /// <summary>
    /// Points the belongs to primitive.
    /// </summary>
    /// <param name="point">The point.</param>
    /// <param name="precision">The precision.</param>
    /// <returns></returns>
    public override bool PointBelongsToPrimitive(PointF point, float precision)
    {
        return _firstZone.PointBelongsToPrimitive(point, precision) || _secondZone.PointBelongsToPrimitive(point, precision);
    }

    /// <summary>
    /// Gets the movable hotspots.
    /// </summary>
    /// <returns></returns>
    public override IEnumerable<IMovableHotspot> GetMovableHotspots()
    {
        // Only the zone under the last hit test exposes its movable hotspots; otherwise the base
        // set is used.
        if (_movingPrimitive != null)
        {
            return _movingPrimitive.GetMovableHotspots();
        }

        return base.GetMovableHotspots();
    }

    /// <summary>
    /// Moves the specified d X.
    /// </summary>
    /// <param name="dX">The d X.</param>
    /// <param name="dY">The d Y.</param>
    /// <param name="raiseChanged">if set to <c>true</c> [raise changed].</param>
    public override void Move(int dX, int dY, bool raiseChanged = true)
    {
        if (_movingPrimitive == null || _standUpPrimitive == null)
        {
            return;
        }

        // Pixel deltas are converted to normalized coordinates to test the move; e.g. dX 64 on a
        // 640-wide video gives dx 0.1.
        var size = DrawingArea.GetVideoSize();
        float dx = (float)dX / (float)size.Width;
        float dy = (float)dY / (float)size.Height;
        var movingPrimitivePolygon = new Polygon(_movingPrimitive.VertexArray.Select(point => new PointF(point.X + dx, point.Y + dy)).ToList());
        var intersectedPrimitivePolygon = new Polygon(_standUpPrimitive.VertexArray);
        // A drag that would make the zones overlap is rejected entirely, leaving the zone where it
        // was.
        if (movingPrimitivePolygon.OverlapesWith(intersectedPrimitivePolygon))
        {
            return;
        }

        if (_movingPrimitive != null)
        {
            _movingPrimitive.Move(dX, dY, raiseChanged);
        }
    }

    #region IGraphicPrimitive members

    /// <summary>
    /// Draws the primitive.
    /// </summary>
    public override void Draw()
    {
        _firstZone.Draw();
        _secondZone.Draw();

        // The renderer draws the link between the zone centers after the zones, so it appears on
        // top of them.
        _renderer.Draw(this, getCenterOfPolygon(_firstZone.VertexArray), getCenterOfPolygon(_secondZone.VertexArray), IsDirectionFromFirstZone);
    }

    /// <summary>
    /// Disposes all primitive's resources and its hotspots.
    /// </summary>
    public override void Dispose()
    {
        // Handlers are detached before children are disposed so that no child event reaches this
        // object during teardown.
        unsubscribeEvents();

        _firstZone.Dispose();
        _secondZone.Dispose();
        _directionSwitcher.Dispose();
        base.Dispose();
    }

    /// <summary>
    /// To process the mouse Down event and receive hotspot if it has been pressed.
    /// </summary>
    /// <param name="cursorLocation">The cursor location.</param>
    public override void ProcessMouseDown(ChainedMouseEventArgs cursorLocation)
    {
        _firstZone.ProcessMouseDown(cursorLocation);
        _secondZone.ProcessMouseDown(cursorLocation);
        base.ProcessMouseDown(cursorLocation);
    }

    /// <summary>
    /// Processes the mouse up.
    /// </summary>
    /// <param name="cursorLocation">The cursor location.</param>
    public override void ProcessMouseUp(Point cursorLocation)
    {
        _firstZone.ProcessMouseUp(cursorLocation);
        _secondZone.ProcessMouseUp(cursorLocation);
    }

    /// <summary>
    /// Processes the mouse move.
    /// </summary>
    /// <param name="cursorLocation">The cursor location.</param>
    public override void ProcessMouseMove(Point cursorLocation)
    {
        _firstZone.ProcessMouseMove(cursorLocation);
        _secondZone.ProcessMouseMove(cursorLocation);
    }

    /// <summary>
    /// Gets the segments.
    /// </summary>
    /// <returns>
    /// Segments composing the primitive.
    /// </returns>
    protected override IEnumerable<Segment> GetSegments()
    {
        // An empty segment list means no new vertex can be inserted into this composite by
        // clicking an edge.
        return new List<Segment>(); //to forbid adding points to primitive
    }
    #endregion

    private void zone_LocationAndVisibilityOfHotspotsRecalculated(object sender, EventArgs e)
    {
        setPositionOfDirectionSwitcher();
    }

    private void directionSwitcher_Click(object sender, EventArgs e)
    {
        // Each click cycles null, then false, then true, then back to null.
        if (!IsDirectionFromFirstZone.HasValue)
        {
            IsDirectionFromFirstZone = false;
        }
        else if (IsDirectionFromFirstZone.Value)
        {
            IsDirectionFromFirstZone = null;
        }
        else
        {
            IsDirectionFromFirstZone = true;
        }
    }

    /// <summary>
    /// Creates the zones.
    /// </summary>
    /// <param name="firstZone">The first zone.</param>
    /// <param name="secondZone">The second zone.</param>
    private void createZones(IEnumerable<PointF> firstZone, IEnumerable<PointF> secondZone)
    {
        _firstZone = ControlsFactory.PrimitiveFactory.CreatePolygonPrimitive(
            DrawingArea, DisplayName, _style, firstZone, MinVertexCount, MaxVertexCount, "", PrimaryColor);

        _secondZone = ControlsFactory.PrimitiveFactory.CreatePolygonPrimitive(
            DrawingArea, DisplayName, _style, secondZone, MinVertexCount, MaxVertexCount, "", PrimaryColor);

        ((PolygonPrimitive)_firstZone).SetExistingPrimitives(_primitives);
        ((PolygonPrimitive)_secondZone).SetExistingPrimitives(_primitives);
    }

    /// <summary>
    /// A fresh list is built on each read, so holders see the zone references at that moment only.
    /// </summary>
    private IList<IGraphicPrimitive> _primitives
    {
        get
        {
            return new List<IGraphicPrimitive> { _firstZone, _secondZone };
        }
    }

    /// <summary>
    /// Gets the center of polygon.
    /// </summary>
    /// <param name="vertexArray">The vertex array.</param>
    /// <returns></returns>
    private static PointF getCenterOfPolygon(PointF[] vertexArray)
    {
        return PrimitiveCalculation.GetCenterOfPolygone(vertexArray);
    }

    private void zonesChanged(object sender, EventArgs e)
    {
        OnPrimitiveChanged();
    }

    private void zones_HotspotAdded(object sender, DataEventArgs<IGraphicControl> e)
    {
        OnHotspotAdded(e.Data);
    }

    private void zones_HotspotsRemoved(object sender, DataEventArgs<IEnumerable<IGraphicControl>> e)
    {
        OnHotspotsRemoved(e.Data);
    }

    private void subscribeEvents()
    {
        _firstZone.PrimitiveChanged += zonesChanged;
        _secondZone.PrimitiveChanged += zonesChanged;

        _firstZone.HotspotAdded += zones_HotspotAdded;
        _secondZone.HotspotAdded += zones_HotspotAdded;

        _firstZone.HotspotsRemoved += zones_HotspotsRemoved;
        _secondZone.HotspotsRemoved += zones_HotspotsRemoved;

        _firstZone.LocationAndVisibilityOfHotspotsRecalculated += zone_LocationAndVisibilityOfHotspotsRecalculated;
        _secondZone.LocationAndVisibilityOfHotspotsRecalculated += zone_LocationAndVisibilityOfHotspotsRecalculated;

        _directionSwitcher.Click += directionSwitcher_Click;
    }

    private void unsubscribeEvents()
    {
        _firstZone.PrimitiveChanged -= zonesChanged;
        _secondZone.PrimitiveChanged -= zonesChanged;

        _firstZone.HotspotAdded -= zones_HotspotAdded;
        _secondZone.HotspotAdded -= zones_HotspotAdded;

        _firstZone.HotspotsRemoved -= zones_HotspotsRemoved;
        _secondZone.HotspotsRemoved -= zones_HotspotsRemoved;

        _firstZone.LocationAndVisibilityOfHotspotsRecalculated -= zone_LocationAndVisibilityOfHotspotsRecalculated;
        _secondZone.LocationAndVisibilityOfHotspotsRecalculated -= zone_LocationAndVisibilityOfHotspotsRecalculated;

        _directionSwitcher.Click -= directionSwitcher_Click;
    }

    /// <summary>
    /// Creates the direction switcher hotspot.
    /// </summary>
    /// <returns></returns>
    private IHotspot createDirectionSwitcherHotspot()
    {
        var hotspot = ControlsFactory.PrimitiveFactory.CreateHotspot("{20B9108D-A6B7-4423-9B4A-5069F6675A00}", LocalizableResources.StringResources.Primitive_Hotspot_Switch_Arrow_Tooltip_Title, DisplayName);
        hotspot.Layer = ControlsFactory.LayerFactory.GetVideoLayer();
        return hotspot;
    }

    /// <summary>
    /// Sets the position of direction switcher.
    /// </summary>
    private void setPositionOfDirectionSwitcher()
    {
        // Called from zone events that may fire while construction is still in progress.
        if (_firstZone == null || _secondZone == null || _directionSwitcher == null)
        {
            return;
        }

        var line = new Segment(getCenterOfPolygon(_firstZone.VertexArray), getCenterOfPolygon(_secondZone.VertexArray));

        Point location = DrawingArea.GetZoomedAbsoluteCoord(line.GetCenter(), out bool cordIsInVideoArea, true, false);

        // When the midpoint falls outside the visible video area, the switcher keeps its previous
        // location.
        if (!cordIsInVideoArea)
        {
            return;
        }

        // Shifts by half the switcher size so its center, not its corner, sits on the midpoint.
        Point newLocation = new Point(location.X - (_directionSwitcher.Width / 2), location.Y - (_directionSwitcher.Height / 2));

        _directionSwitcher.Location = newLocation;
        _directionSwitcher.ValidateLayout();
    }

    /// <summary>
    /// Recalculate location of hotspots with current values.
    /// </summary>
    public override void RecalculateLocationOfHotspots()
    {
        _firstZone.RecalculateLocationOfHotspots();
        _secondZone.RecalculateLocationOfHotspots();
    }

    /// <inheritdoc/>
    public override HelpText HelpText
    {
        get
        {
            var text = base.HelpText;
            text.AddValue(nameof(IsDirectionFromFirstZone), IsDirectionFromFirstZone, false);

            return text;
        }
    }

    /// <inheritdoc/>
    public override List<IUIAProviderSupport> UIAChildControls
    {
        get
        {
            // Moving and stand-up entries are null until a hit test selects a zone, and otherwise
            // repeat one of the two zones.
            return new List<IUIAProviderSupport>() { _firstZone, _secondZone, _movingPrimitive, _standUpPrimitive, _directionSwitcher };
        }
    }
}
