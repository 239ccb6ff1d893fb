/*
 * A widget that hosts a set of graphic primitives over a video drawing area. It draws the visible
 * primitives, keeps their hotspots as its own child controls, and recomputes hotspot locations
 * whenever the drawing area is replaced, invalidated or resized, or the view itself is resized.
 * Mouse events must first pass the BeforeMouseEvent veto, then go to every non-read-only
 * primitive, then to a MovingPrimitiveStrategy. When the strategy handles a move or a down event,
 * base widget handling is skipped; mouse up always reaches the base. Capture stays set from a
 * strategy-handled mouse down until the next mouse up.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.GraphicControls.CustomUIA;
using DRAREREX.Framework.UI.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView
{
    public class PrimitiveView : Widget.Widget, IPrimitiveView
    {
        public const string PRIMITIVE_EDITOR_SKIN_ID = "75C1B0F3-E2E3-43c4-BB38-230179DC8975";

        #region HelpText
        public override HelpText HelpText
        {
            get
            {
                return base.HelpText;
            }
        }
        #endregion

        #region UIA Provider

        protected override FragmentProvider UIAProviderFabric()
        {
            return new GraphicControl_UIAProvider(this);
        }

        /// <summary>
        /// Builds a new list on each call, so callers cannot alter the view's primitive sequence
        /// through it.
        /// </summary>
        public override List<IUIAProviderSupport> UIAChildControls
        {
            get
            {
                return new List<IUIAProviderSupport>(_primitives);
            }
        }

        #endregion

        #region private fields

        private IVideoFrameDrawingArea _drawingArea;
        /// <summary>
        /// Kept exactly as passed to SetPrimitives, without copying, and enumerated anew by every
        /// draw, mouse event and location update.
        /// </summary>
        private IEnumerable<IGraphicPrimitive> _primitives;
        private readonly MovingPrimitiveStrategy _movingStrategy;

        #endregion

        #region public events

        public event EventHandler DrawingAreaChanged;

        public event EventHandler<CancelDataEventArgs<ChainedMouseEventArgs>> BeforeMouseEvent;

        #endregion

        #region public properties

        public IPrimitiveViewStyle Style { get; set; }

        public IVideoFrameDrawingArea DrawingArea
        {
            get
            {
                return _drawingArea;
            }
            set
            {
                // Reassigning the same area is a no-op and raises no DrawingAreaChanged.
                if (_drawingArea == value)
                {
                    return;
                }

                // The old area is unhooked before the swap, so its events no longer trigger
                // location updates here.
                unsubscribe();
                _drawingArea = value;
                subscribe();
                _movingStrategy.SetDrawingArea(_drawingArea);

                // After the swap, every primitive, the moving strategy and this view share one
                // drawing area; locations are recalculated only once all of them hold it.
                foreach (IGraphicPrimitive primitive in _primitives)
                {
                    primitive.DrawingArea = _drawingArea;
                }

                UpdateLocationsOfPrimitives();
                CallHelper.Call(DrawingAreaChanged, this);
            }
        }

        #endregion

        #region constructors

        public PrimitiveView(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory)
            : base(skinId, renderer, factory.LayerFactory)
        {
            Style = new PrimitiveViewStyle();

            // The view creates its own drawing area, so one exists from construction on, before
            // any caller assigns one.
            _drawingArea = new VideoFrameDrawingArea(this);
            subscribe();

            _primitives = new List<IGraphicPrimitive>();
            Layer = factory.LayerFactory.GetVideoLayer();
            // The strategy receives the same area that was just subscribed; later swaps reach it
            // through SetDrawingArea.
            _movingStrategy = new MovingPrimitiveStrategy(this, _drawingArea);
        }
        #endregion

        #region private methods

        private void subscribe()
        {
            _drawingArea.Invalidated += drawingArea_Invalidated;
            // With zoom, drawing area JUST changes width or height because it is saving a aspect ratio
            _drawingArea.SizeChanged += drawingArea_Invalidated;
        }

        private void unsubscribe()
        {
            _drawingArea.Invalidated -= drawingArea_Invalidated;
            _drawingArea.SizeChanged -= drawingArea_Invalidated;
        }

        public override void Dispose()
        {
            base.Dispose();
            unsubscribe();
        }

        #endregion

        #region public methods

        /// <summary>
        /// Calls on a view value change event
        /// </summary>
        public void UpdateLocationsOfPrimitives()
        {
            foreach (IGraphicPrimitive primitive in _primitives)
            {
                primitive.RecalculateLocationOfHotspots();
            }
        }


        /// <summary>
        /// Empties the child controls, which include the hotspots added here; the primitive
        /// sequence itself is left as is.
        /// </summary>
        public void Clear()
        {
            Controls.Clear();
        }

        /// <summary>
        /// Replaces the sequence without touching hotspots already in Controls; callers add or
        /// remove those separately through the hotspot methods.
        /// </summary>
        public void SetPrimitives(IEnumerable<IGraphicPrimitive> graphicPrimitives)
        {
            _primitives = graphicPrimitives;
            _movingStrategy.SetPrimitives(_primitives);
        }

        public void AddHotspotsFrom(IGraphicPrimitive primitive)
        {
            foreach (IGraphicControl hotspot in primitive.GetHotspots())
            {
                // Hotspots already present are skipped, so calling this twice for one primitive
                // adds nothing new.
                if (Controls.Contains(hotspot)) continue;
                // Each added hotspot takes the view's layer, replacing whatever layer it had.
                hotspot.Layer = Layer;
                Controls.Add(hotspot);
            }
        }

        public void AddHotspot(IGraphicControl hotspot)
        {
            if (Controls.Contains(hotspot)) return;

            hotspot.Layer = Layer;
            Controls.Add(hotspot);
        }

        public void RemoveHotspotsFrom(IGraphicPrimitive primitive)
        {
            RemoveHotspots(primitive.GetHotspots());
        }

        public void RemoveHotspots(IEnumerable<IGraphicControl> hotspots)
        {
            foreach (IGraphicControl hotspot in hotspots)
            {
                Controls.Remove(hotspot);
            }
        }

        public RectangleF GetPrimaryPrimitiveBounds()
        {
            // Returns the bounds of the first primary, visible primitive whose bounds are
            // non-empty, in sequence order; if none qualifies, including when the sequence is
            // empty, it returns RectangleF.Empty.
            foreach(var primitive in _primitives.Where(primitive => primitive.IsPrimary && primitive.IsVisible))
            {
                RectangleF rectangle = primitive.GetPrimitiveBounds();
                if (!rectangle.IsEmpty)
                {
                    return rectangle;
                }
            }
            return RectangleF.Empty;
        }



        public bool IsPointBelongToMovablePrimitive(Point point)
        {
            // While Capture is set, the answer is true for any point; otherwise the root-relative
            // point is converted to client coordinates for the strategy.
            return Capture || _movingStrategy.IsPointBelongToMovablePrimitive(this.RootPointToClient(point));
        }
        #endregion

        #region overrides

        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            // Primitives are drawn before base.OnDraw runs, and hidden ones are skipped.
            foreach (IGraphicPrimitive primitive in _primitives)
            {
                if (!primitive.IsVisible)
                {
                    continue;
                }

                primitive.Draw();
            }

            base.OnDraw(graphics, selector);
        }

        protected override void OnMouseMove(ChainedMouseEventArgs e)
        {
            if (isMouseEventCanceled(e))
            {
                return;
            }

            foreach (IGraphicPrimitive primitive in getNonReadOnlyPrimitives())
            {
                // Primitives get the pointer position fitted to 0..Width and 0..Height, while the
                // strategy below receives the raw event.
                primitive.ProcessMouseMove(getMouseLocationInsideContainer(e.Location));
            }

            if (_movingStrategy.ProcessMouseMove(e))
            {
                e.Trapped = true;
                return;
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(ChainedMouseEventArgs e)
        {
            if (isMouseEventCanceled(e))
            {
                return;
            }

            // Capture is released on every mouse up that is not canceled, whether or not the
            // strategy handles it.
            Capture = false;

            foreach (IGraphicPrimitive primitive in getNonReadOnlyPrimitives())
            {
                // Unlike mouse move, the location here is passed without fitting to the view's
                // size.
                primitive.ProcessMouseUp(e.Location);
            }

            if (_movingStrategy.ProcessMouseUp(e))
            {
                e.Trapped = true;
            }

            // Base handling runs even when the event was trapped, with the location converted by
            // ClientPointToParent.
            base.OnMouseUp(getClientMouseEventArgs(e));
        }

        protected override void OnMouseDown(ChainedMouseEventArgs e)
        {
            if (isMouseEventCanceled(e))
            {
                return;
            }

            // Primitives get a separate args object so their trapping can be detected; the first
            // primitive that traps stops the loop and marks the original event trapped.
            var primitiveMouseEventArgs = new ChainedMouseEventArgs(e);
            foreach (IGraphicPrimitive primitive in getNonReadOnlyPrimitives())
            {
                primitive.ProcessMouseDown(primitiveMouseEventArgs);
                if (primitiveMouseEventArgs.Trapped)
                {
                    e.Trapped = true;
                    break;
                }
            }

            // The strategy is still consulted after a primitive trapped the event; if it handles
            // the event, Capture starts and base handling is skipped.
            if (_movingStrategy.ProcessMouseDown(e))
            {
                Capture = true;
                e.Trapped = true;
                return;
            }
            base.OnMouseDown(e);
        }

        protected override void OnSizeChanged()
        {
            // Locations are recalculated before the base resize handling runs.
            UpdateLocationsOfPrimitives();
            base.OnSizeChanged();
        }

        #endregion

        #region private helpers

        private ChainedMouseEventArgs getClientMouseEventArgs(MouseEventArgs e)
        {
            Point clientPoint = ClientPointToParent(e.Location);
            // Button, click count and wheel delta are carried over; only the location changes.
            return new ChainedMouseEventArgs(e.Button, e.Clicks, clientPoint.X, clientPoint.Y, e.Delta);
        }

        private Point getMouseLocationInsideContainer(Point mouseLocation)
        {
            int x = MathHelper.FitToInterval(mouseLocation.X, 0, Width);
            int y = MathHelper.FitToInterval(mouseLocation.Y, 0, Height);
            return new Point(x, y);
        }

        private IEnumerable<IGraphicPrimitive> getNonReadOnlyPrimitives()
        {
            return _primitives.Where(primitive => !primitive.IsReadOnly);
        }

        #endregion

        #region event handler methods

        private void drawingArea_Invalidated(object o, EventArgs e)
        {
            UpdateLocationsOfPrimitives();
        }

        #endregion

        #region private helpers

        /// <summary>
        /// If any BeforeMouseEvent handler sets Cancel, the calling mouse handler returns at once,
        /// skipping primitives, the strategy, Capture changes and base handling.
        /// </summary>
        private bool isMouseEventCanceled(ChainedMouseEventArgs e)
        {
            var eventArgs = new CancelDataEventArgs<ChainedMouseEventArgs>(e);
            CallHelper.Call(BeforeMouseEvent, this, eventArgs);
            return eventArgs.Cancel;
        }
        #endregion
    }
}
