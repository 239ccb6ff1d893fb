/*
 * Hosts three groups of movable controls on a video layer: relays, sensors and links. Each group
 * is kept both in a list and in a MovingGraphicControlStrategy that is bound to a vertical
 * container. SetContainers has to run before the Set, Add and Remove methods have any effect;
 * until then, and after ResetView, these methods do nothing because the matching strategy is null.
 * Mouse events are offered to the strategies in the order relay, sensor, links before the base
 * widget sees them. When a strategy requests that the dock container be resized, the request is
 * raised again from this view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.EquipmentMonitor
{
    public class EquipmentView : Widget.Widget, IEquipmentView
    {
        #region Fields

        /// <summary>
        /// The three lists mirror what has been added to each strategy and are used for duplicate
        /// checks and hit testing.
        /// </summary>
        private readonly List<IMovableGraphicControl> _sensors;
        private readonly List<IMovableGraphicControl> _relays;
        private readonly List<IMovableGraphicControl> _links;
        private IVerticalContainer _relayContainer;
        private IVerticalContainer _sensorContainer;
        private IVerticalContainer _linksContainer;
        private MovingGraphicControlStrategy _movingRelayStrategy;
        private MovingGraphicControlStrategy _movingSensorStrategy;
        private MovingGraphicControlStrategy _movingLinksStrategy;
        /// <summary>
        /// Starts out covering this widget and stays in place until SetDrawingArea replaces it;
        /// strategies built later receive the current value.
        /// </summary>
        private IVideoFrameDrawingArea _drawingArea;
        private bool _isMovingEnabled;

        #endregion

        public event EventHandler DockContainerResizeRequested;

        public bool IsPointBelongToMovableControl(Point point)
        {
            // The root point is converted into each control's parent coordinates before the hit
            // test. When moving is disabled, the result is false no matter what lies under the
            // point.
            return IsMovingEnabled && (_relays.Any(o => o.ContainsPoint(o.Parent.RootPointToClient(point))) ||
                                       _sensors.Any(o => o.ContainsPoint(o.Parent.RootPointToClient(point))) ||
                                       _links.Any(o => o.ContainsPoint(o.Parent.RootPointToClient(point))));
        }

        #region Props

        public bool IsMovingEnabled
        {
            get => _isMovingEnabled;
            // The value is pushed to any strategy that already exists. Strategies created
            // afterwards copy it in createStrategyForContainer, so setting this before or after
            // SetContainers gives the same result.
            set
            {
                _isMovingEnabled = value;
                if (_movingRelayStrategy != null)
                {
                    _movingRelayStrategy.IsMovingEnabled = _isMovingEnabled;
                }

                if (_movingSensorStrategy != null)
                {
                    _movingSensorStrategy.IsMovingEnabled = _isMovingEnabled;
                }

                if (_movingLinksStrategy != null)
                {
                    _movingLinksStrategy.IsMovingEnabled = _isMovingEnabled;
                }
            }
        }

        #endregion

        #region CTor
        public EquipmentView(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory)
            : base(skinId, renderer, factory.LayerFactory)
        {
            _drawingArea = new VideoFrameDrawingArea(this);
            _sensors = new List<IMovableGraphicControl>();
            _relays = new List<IMovableGraphicControl>();
            _links = new List<IMovableGraphicControl>();
            // Places the view on the video layer supplied by the factory's layer factory.
            Layer = factory.LayerFactory.GetVideoLayer();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Each group is cleared in both its list and its strategy before the strategy is dropped.
        /// Unsubscribing means the discarded strategy can no longer raise resize requests through
        /// this view. A group that never had a strategy is left untouched.
        /// </summary>
        public void ResetView()
        {
            if (_movingRelayStrategy != null)
            {
                clearRelays();
                unsubscribeMoveStrategyEvents(_movingRelayStrategy);
                _movingRelayStrategy = null;
                _relayContainer = null;
            }

            if (_movingSensorStrategy != null)
            {
                clearSensors();
                unsubscribeMoveStrategyEvents(_movingSensorStrategy);
                _movingSensorStrategy = null;
                _sensorContainer = null;
            }

            if (_movingLinksStrategy != null)
            {
                clearLinks();
                unsubscribeMoveStrategyEvents(_movingLinksStrategy);
                _movingLinksStrategy = null;
                _linksContainer = null;
            }
        }

        public void SetDrawingArea(IVideoFrameDrawingArea drawingArea)
        {
            // The area is stored first so that strategies created later by SetContainers also use
            // it; existing strategies are updated in place.
            _drawingArea = Guard.ArgumentNotNull(drawingArea, "drawingArea");
            if (_movingRelayStrategy != null)
            {
                _movingRelayStrategy.SetDrawingArea(_drawingArea);
            }

            if (_movingSensorStrategy != null)
            {
                _movingSensorStrategy.SetDrawingArea(_drawingArea);
            }

            if (_movingLinksStrategy != null)
            {
                _movingLinksStrategy.SetDrawingArea(_drawingArea);
            }
        }

        /// <summary>
        /// Asks every existing strategy to lay out its elements again; OnSizeChanged calls this
        /// after the base handling runs.
        /// </summary>
        public void UpdateLocations()
        {
            if (_movingRelayStrategy != null)
            {
                _movingRelayStrategy.RecalculateLocationsForElements();
            }

            if (_movingSensorStrategy != null)
            {
                _movingSensorStrategy.RecalculateLocationsForElements();
            }

            if (_movingLinksStrategy != null)
            {
                _movingLinksStrategy.RecalculateLocationsForElements();
            }
        }

        /// <summary>
        /// Replaces the whole link set. When there is no strategy, nothing is cleared or added.
        /// Duplicates in the input are dropped by AddLink's Contains check.
        /// </summary>
        public void SetLinks(IEnumerable<IMovableGraphicControl> links)
        {
            if (_movingLinksStrategy == null)
            {
                return;
            }

            clearLinks();
            foreach (var link in links)
            {
                AddLink(link);
            }
        }

        public void AddLink(IMovableGraphicControl link)
        {
            // A link already present is ignored, which keeps the list and the strategy in step
            // with no double entries.
            if (_movingLinksStrategy == null || _links.Contains(link))
            {
                return;
            }

            _links.Add(link);
            _movingLinksStrategy.AddElement(link);
        }

        public void RemoveLink(IMovableGraphicControl link)
        {
            // Removing a link that isn't present does nothing, so the strategy is never asked to
            // remove an unknown element.
            if (_movingLinksStrategy == null || !_links.Contains(link))
            {
                return;
            }

            _links.Remove(link);
            _movingLinksStrategy.RemoveElement(link);
        }

        /// <summary>
        /// Follows the same rules as SetLinks, applied to the sensor group.
        /// </summary>
        public void SetSensors(IEnumerable<IMovableGraphicControl> sensors)
        {
            if (_movingSensorStrategy == null)
            {
                return;
            }

            clearSensors();
            foreach (var sensor in sensors)
            {
                AddSensor(sensor);
            }
        }

        /// <summary>
        /// Same duplicate rule as AddLink; the list and the strategy are updated together.
        /// </summary>
        public void AddSensor(IMovableGraphicControl sensor)
        {
            if (_movingSensorStrategy == null || _sensors.Contains(sensor))
            {
                return;
            }

            _sensors.Add(sensor);
            _movingSensorStrategy.AddElement(sensor);
        }

        public void RemoveSensor(IMovableGraphicControl sensor)
        {
            if (_movingSensorStrategy == null || !_sensors.Contains(sensor))
            {
                return;
            }

            _sensors.Remove(sensor);
            _movingSensorStrategy.RemoveElement(sensor);
        }

        /// <summary>
        /// Follows the same rules as SetLinks, applied to the relay group.
        /// </summary>
        public void SetRelays(IEnumerable<IMovableGraphicControl> relays)
        {
            if (_movingRelayStrategy == null)
            {
                return;
            }

            clearRelays();
            foreach (var relay in relays)
            {
                AddRelay(relay);
            }
        }

        public void AddRelay(IMovableGraphicControl relay)
        {
            if (_movingRelayStrategy == null || _relays.Contains(relay))
            {
                return;
            }

            _relays.Add(relay);
            _movingRelayStrategy.AddElement(relay);
        }

        public void RemoveRelay(IMovableGraphicControl relay)
        {
            if (_movingRelayStrategy == null || !_relays.Contains(relay))
            {
                return;
            }

            _relays.Remove(relay);
            _movingRelayStrategy.RemoveElement(relay);
        }

        /// <summary>
        /// Each group's strategy is rebuilt around its new container. Passing null for a container
        /// leaves that group with no strategy, so its Set, Add and Remove calls become no-ops.
        /// </summary>
        public void SetContainers(IVerticalContainer relayContainer, IVerticalContainer sensorContainer, IVerticalContainer linksContainer)
        {
            _relayContainer = relayContainer;
            _sensorContainer = sensorContainer;
            _linksContainer = linksContainer;

            _movingRelayStrategy = createStrategyForContainer(_relayContainer, _movingRelayStrategy);
            _movingSensorStrategy = createStrategyForContainer(_sensorContainer, _movingSensorStrategy);
            _movingLinksStrategy = createStrategyForContainer(_linksContainer, _movingLinksStrategy);
        }

        public void SetLinksVisibility(bool isVisible)
        {
            // The null-conditional call makes these visibility and availability setters do nothing
            // when the group has no strategy.
            _movingLinksStrategy?.SetElementsVisibility(isVisible);
        }

        public void SetLinksAvailability(bool isEnable)
        {
            _movingLinksStrategy?.SetElementsAvailability(isEnable);
        }

        public void SetSensorsVisibility(bool isVisible)
        {
            _movingSensorStrategy?.SetElementsVisibility(isVisible);
        }

        public void SetSensorsAvailability(bool isEnable)
        {
            _movingSensorStrategy?.SetElementsAvailability(isEnable);
        }

        public void SetRelaysVisibility(bool isVisible)
        {
            _movingRelayStrategy?.SetElementsVisibility(isVisible);
        }

        public void SetRelaysAvailability(bool isEnable)
        {
            _movingRelayStrategy?.SetElementsAvailability(isEnable);
        }

        private MovingGraphicControlStrategy createStrategyForContainer(IVerticalContainer container, MovingGraphicControlStrategy oldStrategy)
        {
            // The old strategy is unsubscribed even when the new container is null, so a discarded
            // strategy never keeps raising events here.
            if (oldStrategy != null)
            {
                unsubscribeMoveStrategyEvents(oldStrategy);
            }

            if (container == null)
            {
                return null;
            }

            // The new strategy takes the current drawing area and moving flag, so earlier
            // SetDrawingArea and IsMovingEnabled calls still apply to it.
            var movingControlStrategy =
                new MovingGraphicControlStrategy(this, container, _drawingArea)
                {
                    IsMovingEnabled = _isMovingEnabled
                };

            subscribeMoveStrategyEvents(movingControlStrategy);
            return movingControlStrategy;
        }

        /// <summary>
        /// Requires a non-null sensor strategy; every caller checks this first. The same
        /// requirement holds for clearRelays and clearLinks with their own strategies.
        /// </summary>
        private void clearSensors()
        {
            _sensors.Clear();
            _movingSensorStrategy.ClearElements();
        }

        private void clearRelays()
        {
            _relays.Clear();
            _movingRelayStrategy.ClearElements();
        }

        private void clearLinks()
        {
            _links.Clear();
            _movingLinksStrategy.ClearElements();
        }
        #endregion

        #region Overrides

        protected override void OnMouseMove(ChainedMouseEventArgs e)
        {
            // Only left-button moves are examined, and any other button returns without reaching
            // the base handler.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            // The first strategy that handles the move traps the event and returns, so the later
            // strategies and the base handler never see it.
            if (_movingRelayStrategy != null && _movingRelayStrategy.ProcessMouseMove(e))
            {
                e.Trapped = true;
                return;
            }

            if (_movingSensorStrategy != null && _movingSensorStrategy.ProcessMouseMove(e))
            {
                e.Trapped = true;
                return;
            }

            if (_movingLinksStrategy != null && _movingLinksStrategy.ProcessMouseMove(e))
            {
                e.Trapped = true;
                return;
            }

            base.OnMouseMove(getClientMouseEventArgs(e));
        }

        protected override void OnMouseUp(ChainedMouseEventArgs e)
        {
            // There is no early return here: every strategy gets the mouse-up so each can finish
            // its own drag. The base handler is called even when the event was trapped.
            if (_movingRelayStrategy != null && _movingRelayStrategy.ProcessMouseUp(e))
            {
                e.Trapped = true;
            }

            if (_movingSensorStrategy != null && _movingSensorStrategy.ProcessMouseUp(e))
            {
                e.Trapped = true;
            }

            if (_movingLinksStrategy != null && _movingLinksStrategy.ProcessMouseUp(e))
            {
                e.Trapped = true;
            }

            base.OnMouseUp(getClientMouseEventArgs(e));
        }

        protected override void OnMouseDown(ChainedMouseEventArgs e)
        {
            // As with mouse move, the first strategy that accepts the press wins and the base
            // handler is skipped.
            if (_movingRelayStrategy != null && _movingRelayStrategy.ProcessMouseDown(e))
            {
                e.Trapped = true;
                return;
            }

            if (_movingSensorStrategy != null && _movingSensorStrategy.ProcessMouseDown(e))
            {
                e.Trapped = true;
                return;
            }

            if (_movingLinksStrategy != null && _movingLinksStrategy.ProcessMouseDown(e))
            {
                e.Trapped = true;
                return;
            }

            base.OnMouseDown(getClientMouseEventArgs(e));
        }

        protected override void OnSizeChanged()
        {
            base.OnSizeChanged();
            UpdateLocations();
        }

        private ChainedMouseEventArgs getClientMouseEventArgs(MouseEventArgs e)
        {
            // The location is mapped through ClientPointToParent, while button, clicks and delta
            // are copied unchanged.
            Point clientLocation = ClientPointToParent(e.Location);
            return new ChainedMouseEventArgs(e.Button, e.Clicks, clientLocation.X, clientLocation.Y, e.Delta);
        }
        #endregion

        #region Events handlers

        private void subscribeMoveStrategyEvents(MovingGraphicControlStrategy strategy)
        {
            strategy.DockContainerResizeRequested += strategy_DockContainerResizeRequested;
        }

        private void unsubscribeMoveStrategyEvents(MovingGraphicControlStrategy strategy)
        {
            strategy.DockContainerResizeRequested -= strategy_DockContainerResizeRequested;
        }

        /// <summary>
        /// Strategy resize requests are forwarded with this view as the sender, so subscribers see
        /// the view and never the individual strategy.
        /// </summary>
        private void strategy_DockContainerResizeRequested(object sender, EventArgs e)
        {
            onDockContainerResizeRequested();
        }

        private void onDockContainerResizeRequested()
        {
            CallHelper.Call(DockContainerResizeRequested, this);
        }
        #endregion
    }
}
