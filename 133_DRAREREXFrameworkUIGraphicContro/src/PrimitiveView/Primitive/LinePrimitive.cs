/*
 * Draws a two-point line with optional direction arrows and keeps small clickable arrow hotspots
 * beside it. A Vector line gets one hotspot at its midpoint, and clicking it swaps the endpoints.
 * Vertical and Horizontal lines get none. Any other direction gets a left and a right hotspot,
 * which toggle between one-sided and Both. Each time the point hotspots are recalculated, the
 * arrow hotspots are moved too; they are shown only when the line is visible and not read-only.
 * For a Vertical line, moving either endpoint also moves the other to the same X.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Hotspot;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive
{
    public class LinePrimitive : AbstractTwoPointsPrimitive, ILinePrimitive
    {
        /// <summary>
        /// Skin identifier passed to CreateHotspot for every arrow hotspot.
        /// </summary>
        public const string SWITCH_ARROW_HOTSPOT_SKIN_ID = "{20B9108D-A6B7-4423-9B4A-5069F6675A00}";
        private IHotspot _leftArrowEnablingHotspot;
        private IHotspot _rightArrowEnablingHotspot;
        private IHotspot _vectorArrowEnablingHotspot;
        private readonly ILinePrimitiveRenderer _renderer;

        /// <summary>
        /// Also read by the renderer in Draw and changed by the arrow-hotspot clicks and by the
        /// Line setter.
        /// </summary>
        public LineDirection LineDirection;

        public LinePrimitive(IGraphicControlsFactory controlsFactory, ILinePrimitiveRenderer renderer, IVideoFrameDrawingArea drawingArea, string displayName, IList<PointF> initialLinePoints, LineDirection direction, Color primaryColor = default(Color))
            : base(controlsFactory, drawingArea, displayName, initialLinePoints, primaryColor)
        {
            _renderer = Guard.ArgumentNotNull(renderer, "renderer");
            LineDirection = direction;
            // The base constructor has already added any preset points. The arrow hotspots can
            // only be placed now, because the recalculation does nothing while they are null.
            initializeArrowHotspots();
            recalculateLocationAndVisibilityOfHotspots();
        }

        public override bool IsPrimary => true;

        public override void Dispose()
        {
            if (Disposed)
            {
                return;
            }

            // Unsubscribes and disposes the arrow hotspots before the base cleanup. Fields that
            // are null for this direction are skipped, and the Disposed check makes a second call
            // do nothing.
            deactivateArrowEnablingHotspot(_leftArrowEnablingHotspot);
            deactivateArrowEnablingHotspot(_rightArrowEnablingHotspot);
            deactivateArrowEnablingHotspot(_vectorArrowEnablingHotspot);
            base.Dispose();
        }

        public override void Draw()
        {
            _renderer.Draw(this);
            _renderer.DrawDirection(this, LineDirection);
        }

        public override bool IsVisible
        {
            get => base.IsVisible;
            set
            {
                base.IsVisible = value;
                // Arrow hotspot visibility depends on both IsVisible and IsReadOnly, so both
                // setters refresh it.
                setPropertyToArrowHotspot();
            }
        }

        public override bool IsReadOnly
        {
            get => base.IsReadOnly;
            set
            {
                base.IsReadOnly = value;
                setPropertyToArrowHotspot();
            }
        }

        private void initializeArrowHotspots()
        {
            if (LineDirection == LineDirection.Vector)
            {
                _vectorArrowEnablingHotspot = createArrowEnablingHotspot();
            }
            else if (LineDirection != LineDirection.Vertical && LineDirection != LineDirection.Horizontal)
            {
                // Left and right arrows get separate hotspots so that each click handler can tell
                // which end was toggled.
                _leftArrowEnablingHotspot = createArrowEnablingHotspot();
                _rightArrowEnablingHotspot = createArrowEnablingHotspot();
            }
        }

        private void setPropertyToArrowHotspot()
        {
            // A read-only line keeps its arrow hotspots hidden even while the line itself is
            // shown.
            bool isVisible = IsVisible && !IsReadOnly;

            setHotspotVisibility(_leftArrowEnablingHotspot, isVisible);
            setHotspotVisibility(_rightArrowEnablingHotspot, isVisible);
            setHotspotVisibility(_vectorArrowEnablingHotspot, isVisible);
        }

        private void setHotspotVisibility(IHotspot hotspot, bool isVisible)
        {
            if (hotspot != null)
            {
                hotspot.IsVisible = isVisible;
            }
        }

        public override void RecalculateLocationOfHotspots()
        {
            // Arrow hotspots are placed first, then the base positions the point hotspots.
            recalculateLocationAndVisibilityOfHotspots();
            base.RecalculateLocationOfHotspots();
        }

        protected override IEnumerable<Segment> GetSegments()
        {
            // An unfinished line has no segment, so the result is an empty list.
            if (!IsCompleted)
            {
                return new List<Segment>();
            }

            return new[] { new Segment(VertexArray[0], VertexArray[1]) };
        }

        public Pair<IList<PointF>, LineDirection> Line
        {
            get => new Pair<IList<PointF>, LineDirection>(VertexArray, LineDirection);
            // If the line is incomplete, SetVertices ignores the points, but the direction is
            // still replaced and the hotspots recalculated.
            set
            {
                SetVertices(value.First);
                LineDirection = value.Second;
                RecalculateLocationOfHotspots();
            }
        }

        protected override void OnPrimitiveCompleted()
        {
            base.OnPrimitiveCompleted();

            if (LineDirection == LineDirection.Vertical)
            {
                // Makes the other hotspot take the X of MovableHotspots[1], so a Vertical line
                // starts out vertical.
                adjustAnotherOne(MovableHotspots[1]);
            }
        }

        protected override void OnHotspotMouseMove(IMovableHotspot hotspot, MouseEventArgs e)
        {
            // For Vertical lines this replaces the base drag handling. The captured hotspot moves
            // freely, then its partner is snapped to the same X.
            if (LineDirection == LineDirection.Vertical)
            {
                if (IsCompleted && hotspot.Capture)
                {
                    MoveHotspot(e.Location, hotspot);
                    adjustAnotherOne(hotspot);
                }
            }
            else
            {
                base.OnHotspotMouseMove(hotspot, e);
            }
        }

        private void adjustAnotherOne(IMovableHotspot hotspot)
        {
            // Index 0 selects hotspot 1; any other index selects hotspot 0. For example, a dragged
            // point at (50,10) moves its partner from (80,200) to (50,200), keeping the partner's
            // Y.
            int n = GetHotspotIndex(hotspot) == 0 ? 1 : 0;
            MovableHotspots[n].Vertex = new PointF(hotspot.Vertex.X, MovableHotspots[n].Vertex.Y);
            RecalculateLocationOfHotspots();
        }

        private void deactivateArrowEnablingHotspot(IHotspot hotspot)
        {
            if (hotspot != null)
            {
                hotspot.Click -= arrowEnablingHotspot_Click;
                hotspot.Dispose();
            }
        }

        private void recalculateLocationAndVisibilityOfHotspots()
        {
            // Does nothing for Vertical and Horizontal lines, which have no arrow hotspots.
            if ((_leftArrowEnablingHotspot != null 
                 && _rightArrowEnablingHotspot != null) 
                || _vectorArrowEnablingHotspot != null)
            {
                // All arrow hotspots stay hidden while the line has fewer than two points, for
                // example between the first and second click.
                if (VertexArray.Length < MinVertexCount)
                {
                    setHotspotVisibility(_leftArrowEnablingHotspot, false);
                    setHotspotVisibility(_rightArrowEnablingHotspot, false);
                    setHotspotVisibility(_vectorArrowEnablingHotspot, false);
                    return;
                }

                // If either endpoint cannot be converted to screen coordinates, the arrow hotspots
                // keep their last position.
                Point centerPoint1 = DrawingArea.GetZoomedAbsoluteCoord(VertexArray[0], out bool isGood);
                if (!isGood)
                {
                    return;
                }
                Point centerPoint2 = DrawingArea.GetZoomedAbsoluteCoord(VertexArray[1], out isGood);
                if (isGood && VertexArray.Length >= MinVertexCount)
                {
                    if (_vectorArrowEnablingHotspot != null)
                    {
                        // Integer midpoint of the screen endpoints. For example, (10,20) and
                        // (31,40) give (20,30).
                        Point midPoint = new Point((centerPoint1.X + centerPoint2.X) / 2, (centerPoint1.Y + centerPoint2.Y) / 2);
                        
                        SetHotspotLocationByCenterPoint(_vectorArrowEnablingHotspot, midPoint, DrawingArea);
                    }
                    else
                    {
                        // The argument order is reversed for the right hotspot, so each arrow sits
                        // at its own end of the line.
                        SetHotspotLocationByCenterPoint(_leftArrowEnablingHotspot, PrimitiveCalculation.GetAbsoluteCoordinateOfArrowCenter(DrawingArea.GetVideoSize(), centerPoint1, centerPoint2), DrawingArea);
                        SetHotspotLocationByCenterPoint(_rightArrowEnablingHotspot, PrimitiveCalculation.GetAbsoluteCoordinateOfArrowCenter(DrawingArea.GetVideoSize(), centerPoint2, centerPoint1), DrawingArea);
                    }

                    setPropertyToArrowHotspot();
                }
            }
        }

        private IHotspot createArrowEnablingHotspot()
        {
            var hotspot = ControlsFactory.PrimitiveFactory.CreateHotspot(SWITCH_ARROW_HOTSPOT_SKIN_ID, StringResources.Primitive_Hotspot_Switch_Arrow_Tooltip_Title, DisplayName);
            hotspot.Layer = ControlsFactory.LayerFactory.GetVideoLayer();
            hotspot.Click += arrowEnablingHotspot_Click;
            AddCommandHotspot(hotspot);
            hotspot.ApplySkin();

            return hotspot;
        }

        private void arrowEnablingHotspot_Click(object sender, EventArgs e)
        {
            if (sender == _leftArrowEnablingHotspot)
            {
                processLeftArrowClick();
            }
            else if (sender == _rightArrowEnablingHotspot)
            {
                processRightArrowClick();
            }
            else if (sender == _vectorArrowEnablingHotspot)
            {
                processVectorArrowClick();
            }
        }

        private void processRightArrowClick()
        {
            // Right becomes Both, and any other value becomes Right. For example, Left becomes
            // Right, and Both becomes Right.
            LineDirection = LineDirection == LineDirection.Right ? LineDirection.Both : LineDirection.Right;
            OnPrimitiveChanged();
        }

        private void processLeftArrowClick()
        {
            // Left becomes Both, and any other value becomes Left.
            LineDirection = LineDirection == LineDirection.Left ? LineDirection.Both : LineDirection.Left;
            OnPrimitiveChanged();
        }

        private void processVectorArrowClick()
        {
            // Reverses a Vector line by swapping its endpoints; LineDirection itself stays
            // unchanged.
            VertexArray = new[]
            {
                new PointF(VertexArray[1].X, VertexArray[1].Y), 
                new PointF(VertexArray[0].X, VertexArray[0].Y)
            };
            OnPrimitiveChanged();
        }

        public override HelpText HelpText
        {
            get
            {
                var helpText = base.HelpText;
                // Adds the arrow hotspots and the direction to the base help text.
                helpText.AddValue("_leftArrowEnablingHotspot", _leftArrowEnablingHotspot, false);
                helpText.AddValue("_rightArrowEnablingHotspot", _rightArrowEnablingHotspot, false);
                helpText.AddValue("_vectorArrowEnablingHotspot", _vectorArrowEnablingHotspot, false);
                helpText.AddValue("LineDirection", (object)LineDirection, false);


                return helpText;
            }
        }
    }
}
