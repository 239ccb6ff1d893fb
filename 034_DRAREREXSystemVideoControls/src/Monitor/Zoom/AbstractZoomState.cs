/*
 * Keeps the channel container's padding in step with a zoom level, so that the selected layout
 * cell is enlarged and kept in view on the monitor. Derived classes supply the zoom value and
 * decide which state follows on zoom in or zoom out. Setting Index, calling Start and each size,
 * location or digital-zoom event from the view all lead through GetPadding to setPadding.
 * setPadding either applies the padding at once or runs it as a 350 ms animation, advanced on each
 * PrepareSceneExecuted event. Stop unhooks the events and puts the padding at the animation's end
 * value, so each state must be stopped before it is dropped.
 */
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Utility.ValueChangeAnimation;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Video.Controls.Monitor.Zoom
{
    public abstract class AbstractZoomState
    {
        #region Const/Readonly

        /// <summary>
        /// Length of one smooth padding transition; each PrepareSceneExecuted event advances it by
        /// one step until it reports finished.
        /// </summary>
        private const int ANIMATION_DURATION_IN_MILLISECONDS = 350;

        #endregion

        #region Static Fields

        /// <summary>
        /// Static, so one step is shared by every instance: SetExpand writes it and SetCollapse
        /// reads it to return to the step used before expanding.
        /// </summary>
        private static ZoomStep _prevStep;

        #endregion

        #region Fields

        private ValueChangeAnimationPadding _valueChangeAnimation;
        private readonly IXKratorLayout _xKratorLayout;
        protected readonly IVideoMonitorView View;
        private readonly IChannelContainer _channelContainer;
        private int _index;
        /// <summary>
        /// Zoom factor passed in by the derived class; getContainerSize branches on it (below 0.98,
        /// exactly 0.98, or above).
        /// </summary>
        private readonly float _stateZoomValue;

        #endregion Fields

            #region Constructor

        /// <summary>
        /// Subscribes to the view and container events at once, so a new state reacts to resizes
        /// until Stop is called.
        /// </summary>
        protected AbstractZoomState(IVideoMonitorView videoMonitorView, int index, float zoomValue)
        {
            View = Guard.ArgumentNotNull(videoMonitorView, "videoMonitorView");
            _xKratorLayout = videoMonitorView.XKratorLayout;
            _channelContainer = View.ChannelContainer;
            Index = index;
            _stateZoomValue = zoomValue;
            subscribeToEvents();
        }

        #endregion Constructor

        #region Properties

        public abstract ZoomStep Step { get; }

        /// <summary>
        /// The padding is recomputed only when the value changes; a negative index means no cell,
        /// and the padding then goes back to zero.
        /// </summary>
        public int Index
        {
            get { return _index; }
            set
            {
                if (_index != value)
                {
                    _index = value;
                    setPadding(_index >= 0 ? GetPadding() : new Padding(0));
                }
            }
        }

        #endregion Properties

        #region Public methods

        public event EventHandler ZoomStarted;

        public event EventHandler ZoomFinished;

        /// <summary>
        /// Assigning Index does nothing when the value is unchanged, so updatePadding is called as
        /// well to recompute the padding in every case.
        /// </summary>
        public void Start(int index)
        {
            Index = index;
            updatePadding();
        }

        /// <summary>
        /// Unhook the events first, so that no resize event starts a new animation while the
        /// current one is being stopped.
        /// </summary>
        public void Stop()
        {
            unsubscribeFromEvents();
            stopCurrentAnimation();
        }

        public AbstractZoomState ZoomIn(int index, bool map)
        {
            return GetNexState(ZoomType.ZoomIn, index, map);
        }

        public AbstractZoomState ZoomOut(int index, bool map)
        {
            return GetNexState(ZoomType.ZoomOut, index, map);
        }

        public abstract bool IsZoomPossible(ZoomType zoomType, int index);

        protected abstract AbstractZoomState GetNexState(ZoomType zoomType, int index, bool map);

        /// <summary>
        /// Records the current step before expanding, with Full recorded as Zero. The UI option
        /// then picks the expanded state: Full when MaximizeCellOnDoubleClick is set, Second when
        /// it is not.
        /// </summary>
        public AbstractZoomState SetExpand(int index)
        {
            _prevStep = Step == ZoomStep.ZoomFull
                ? ZoomStep.ZoomZero
                : Step;
            return ServiceLocator.GetInstance<IBusinessLayerProvider>().MainConfigurationManager.UIOptions.MaximizeCellOnDoubleClick
                ? (AbstractZoomState)new FullZoomState(View, index)
                : new SecondZoomState(View, index);
        }

        /// <summary>
        /// Rebuilds the state that _prevStep names; any other value, including the enum default,
        /// gives ZeroZoomState.
        /// </summary>
        public AbstractZoomState SetCollapse(int index)
        {
            AbstractZoomState state;
            switch (_prevStep)
            {
                case ZoomStep.ZoomFirst:
                    state = new FirstZoomState(View, index);
                    break;

                case ZoomStep.ZoomSecond:
                    state = new SecondZoomState(View, index);
                    break;

                case ZoomStep.ZoomFull:
                    state = new FullZoomState(View, index);
                    break;

                default:
                    state = new ZeroZoomState(View, index);
                    break;
            }
            return state;
        }
        
        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Returns the container's pixel size, scaled so that the cell fits the zoom. Cell bounds
        /// are layout fractions. Example: a 1000x800 monitor and a cell 0.5 wide and 0.5 tall at
        /// zoom 0.98 or 1 give 2000x1600, so the cell fills the monitor.
        /// </summary>
        private SizeF getContainerSize(float zoomValue, bool linked)
        {
            Rectangle projectedMonitorBounds = View.ProjectedBounds;
            RectangleF cellBounds = !linked
                ? getRectangleAccordingContent(Index)
                : getCellSizeWithLinkedCells(Index, out linked);
            float width, height;
            if (zoomValue.Equals(0.98f))
            {
                if (!linked) cellBounds = getRectangle(Index);
                width = projectedMonitorBounds.Width / cellBounds.Width;
                height = projectedMonitorBounds.Height / cellBounds.Height;
                var size = new SizeF(width, height);
                return size;
            }
            if (zoomValue > 0.98f)
            {
                if (!linked) cellBounds = getRectangle(Index);
                width = (projectedMonitorBounds.Width * zoomValue) / cellBounds.Width;
                height = (projectedMonitorBounds.Height * zoomValue) / cellBounds.Height;
                var size = new SizeF(width, height);
                return size;
            }
            // Below 0.98 the container is scaled evenly. Example: zoom 0.5, cell width 0.25 and
            // monitor 1000x800 give width 2000, heightInp 0.5 and height 1600, so the aspect ratio
            // is kept.
            width = (projectedMonitorBounds.Width * zoomValue) / cellBounds.Width;
            float heightInp = projectedMonitorBounds.Width / width;
            height = projectedMonitorBounds.Height / heightInp;
            var sizeOut = new SizeF(width, height);
            return correctSizeOfHeight(cellBounds, sizeOut);
        }

        /// <summary>
        /// Caps the cell at 98% of the monitor height. Example: a cell 0.6 tall in a container 1600
        /// high would be 960 px, which is more than 784. The height becomes 784/0.6 ≈ 1306.7 and
        /// the width is scaled by the same ratio, to about 1633.
        /// </summary>
        private SizeF correctSizeOfHeight(RectangleF cellBounds, SizeF size)
        {
            Rectangle projectedMonitorBounds = View.ProjectedBounds;
            if (cellBounds.Height * size.Height > projectedMonitorBounds.Height * 0.98f)
            {
                float newHeight = 0.98f * projectedMonitorBounds.Height / cellBounds.Height;
                float divAm = projectedMonitorBounds.Height / newHeight;
                float newWidth = projectedMonitorBounds.Width / divAm;
                return new SizeF(newWidth, newHeight);
            }
            return size;
        }

        /// <summary>
        /// Builds the padding from the cell's bounds, including linked cells, scaled by the
        /// container size. Negative left and top values move the container so that the cell lands
        /// in the visible area. Left plus right always equals the monitor width minus the container
        /// width.
        /// </summary>
        protected virtual Padding GetPadding()
        {
            Rectangle projectedMonitorBounds = View.ProjectedBounds;
            if (Index < 0)
            {
                return Padding.Empty;
            }
            RectangleF cellBounds;
            bool linked;

            cellBounds = getCellSizeWithLinkedCells(Index, out linked);
            var containerSize = getContainerSize(_stateZoomValue, linked);

            var cellLeft = cellBounds.X * containerSize.Width;
            var cellTop = cellBounds.Y * containerSize.Height;
            var cellWidth = cellBounds.Width * containerSize.Width;
            var cellHeight = cellBounds.Height * containerSize.Height;

            float left = 0;
            float top = 0;
            float right = projectedMonitorBounds.Width - containerSize.Width;
            float bottom = projectedMonitorBounds.Height - containerSize.Height;

            var containerHalfWidth = (projectedMonitorBounds.Width) / 2f;
            var cellHalfWidth = cellLeft + cellWidth / 2;
            var containerHalfHeight = (projectedMonitorBounds.Height) / 2f;
            var cellHalfHeight = cellTop + cellHeight / 2;

            // In layout editing the container only moves left or up, and no further than the
            // excess (right or bottom), so the whole container can still be reached.
            if (View.MonitoringMode.IsLayoutEditing)
            {
                var deltaLeft = Math.Max((containerHalfWidth - cellHalfWidth), right);
                if (deltaLeft < 0) left = deltaLeft;

                var deltaTop = Math.Max((containerHalfHeight - cellHalfHeight), bottom);
                if (deltaTop < 0) top = deltaTop;
            }
            else
            {
                // The cell's centre is moved to the monitor's centre, then clamped so that no edge
                // of the container comes inside the monitor. Example: monitor 1000, container
                // 2000, cell centre at 1500: left = -1000, and right then becomes 0.
                left = -cellHalfWidth + containerHalfWidth;
                top = -cellHalfHeight + containerHalfHeight;

                if (left > 0) left = 0;
                if (top > 0) top = 0;
                if (projectedMonitorBounds.Width - left > containerSize.Width)
                {
                    left = -(containerSize.Width - projectedMonitorBounds.Width);
                }

                if (projectedMonitorBounds.Height - top > containerSize.Height)
                {
                    top = -(containerSize.Height - projectedMonitorBounds.Height);
                }
            }
            // Convert the total excess into the right and bottom paddings that are left once the
            // left and top offsets are applied.
            right -= left;
            bottom -= top;
            return new Padding((int)Math.Round(left), (int)Math.Round(top), (int)Math.Round(right), (int)Math.Round(bottom));
        }

        private RectangleF getRectangle(int index)
        {
            return _xKratorLayout.StartModifiedLayout[index];
        }

        private RectangleF getRectangleAccordingContent(int index)
        {
            return getRectangle(index);
        }

        /// <summary>
        /// Grows the cell's rectangle to the bounding box of all its linked cells and sets linked
        /// when there is at least one.
        /// </summary>
        private RectangleF getCellSizeWithLinkedCells(int index, out bool linked)
        {
            linked = false;
            var rectangle = getRectangleAccordingContent(index);
            var linkedControlIndexes = View.ChannelContainer.LayoutLinkedControls.GetLinkedControlsIndexes(index);
            foreach (var linkedIndex in linkedControlIndexes)
            {
                var linkedRectangle = getRectangleAccordingContent(linkedIndex);

                var left = Math.Min(rectangle.Left, linkedRectangle.Left);
                var top = Math.Min(rectangle.Top, linkedRectangle.Top);
                var right = Math.Max(rectangle.Right, linkedRectangle.Right);
                var bottom = Math.Max(rectangle.Bottom, linkedRectangle.Bottom);

                rectangle = new RectangleF(left, top, right - left, bottom - top);

                linked = true;
            }

            // A union that spans the whole layout width or height is dropped for the cell alone.
            // Example: (0,0,0.5,0.5) joined with (0.5,0,0.5,0.5) gives width 1, so the single cell
            // is used.
            if (MathHelper.FloatEqual(rectangle.Width, 1f) || MathHelper.FloatEqual(rectangle.Height, 1f))
            {
                rectangle = getRectangleAccordingContent(index);
                linked = false;
            }

            return rectangle;
        }

        /// <summary>
        /// True when the cell's width or height is already at least zoomValue by
        /// MathHelper.FloatCompare at precision 4. The next-state logic uses this to skip zoom
        /// steps that would not enlarge the cell.
        /// </summary>
        protected bool IsSizeMatchesByZoom(float zoomValue)
        {
            var rectangle = getRectangleAccordingContent(Index);
            return MathHelper.FloatCompare(rectangle.Width, zoomValue, 4) >= 0 ||
                   MathHelper.FloatCompare(rectangle.Height, zoomValue, 4) >= 0;
        }

        /// <summary>
        /// With smooth motion the change is animated, and ZoomFinished is raised when the animation
        /// ends; without it, the padding is applied at once and ZoomFinished is raised straight
        /// away.
        /// </summary>
        private void setPadding(Padding padding)
        {
            var newPadding = getZoomPadding(padding);
            
                if (View.IsSmoothMotionAllowed)
                {
                    // A new animation is started only when there is none or its target is
                    // different, so repeated events with the same padding do not restart it.
                    if (_valueChangeAnimation == null ||
                        _valueChangeAnimation.FinishValue != newPadding)
                    {
                        _valueChangeAnimation = new ValueChangeAnimationPadding();
                        _valueChangeAnimation.Start(_channelContainer.Padding, newPadding,
                                                    ANIMATION_DURATION_IN_MILLISECONDS);
                        onZoomStarted();
                        View.IsAnimationActive = true;
                        View.PrepareSceneExecuted += view_PrepareSceneExecuted;
                    }
                }
                else
                {
                    _channelContainer.Padding = newPadding;
                    onZoomFinished();
                }
            
        }

        /// <summary>
        /// While a search is running, or the search layout is shown, the padding is always empty,
        /// whatever the zoom.
        /// </summary>
        private Padding getZoomPadding(Padding padding)
        {
            return View.IsSearchingOn || View.XKratorLayout.LayoutGuid == StandardLayoutId.SEARCH_GUID ? Padding.Empty : padding;
        }

        private void unsubscribeFromEvents()
        {
            View.ClientSizeChanged -= view_ClientSizeChanged;
            View.DigitalZoomBoundsChanged -= view_DigitalZoomBoundsChanged;
            _channelContainer.SizeChanged -= channelContainer_SizeChanged;
            _channelContainer.LocationChanged -= channelContainer_LocationChanged;
        }

        private void channelContainer_LocationChanged(object sender, EventArgs e)
        {
            updatePadding();
        }

        private void channelContainer_SizeChanged(object sender, EventArgs e)
        {
            updatePadding();
        }

        private void view_ClientSizeChanged(object sender, EventArgs e)
        {
            updatePadding();
        }

        private void view_DigitalZoomBoundsChanged(object sender, EventArgs e)
        {
            updatePadding();
        }

        private void subscribeToEvents()
        {
            View.ClientSizeChanged += view_ClientSizeChanged;
            View.DigitalZoomBoundsChanged += view_DigitalZoomBoundsChanged;
            View.ChannelContainer.SizeChanged += channelContainer_SizeChanged;
            _channelContainer.LocationChanged += channelContainer_LocationChanged;
        }

        /// <summary>
        /// Runs once per scene preparation: it advances the animation one step and applies the
        /// padding. When the animation finishes, it unhooks itself and raises ZoomFinished.
        /// </summary>
        private void view_PrepareSceneExecuted(object sender, EventArgs e)
        {
            if (_valueChangeAnimation == null)
            {
                stopCurrentAnimation();
                return;
            }
            _valueChangeAnimation.ProcessNextStep();
            _channelContainer.Padding = _valueChangeAnimation.CurrentValue;
            
            if (!_valueChangeAnimation.IsFinished)
            {
                return;
            }
            stopCurrentAnimation();
            onZoomFinished();
        }

        private void stopCurrentAnimation()
        {
            resetValueChangeAnimation();
            View.PrepareSceneExecuted -= view_PrepareSceneExecuted;
        }

        /// <summary>
        /// The padding is set to the final value before stopping, so an animation cut off part way
        /// still leaves the container at its target.
        /// </summary>
        private void resetValueChangeAnimation()
        {
            if (_valueChangeAnimation == null)
            {
                return;
            }
            _channelContainer.Padding = _valueChangeAnimation.FinishValue;
            _valueChangeAnimation.Stop(false);
            _valueChangeAnimation = null;
        }

        private void onZoomStarted()
        {
            CallHelper.Call(ZoomStarted, this);
        }

        private void onZoomFinished()
        {
            CallHelper.Call(ZoomFinished, this);
        }

        private void updatePadding()
        {
            setPadding(GetPadding());
        }

        #endregion Private metods
    }
}
