namespace DRAREREX.Framework.UI.GraphicControls.ScrollBar
{
    using global::System;
    using global::System.Drawing;
    using global::System.Windows.Forms;

    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.ScrollBar;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.Layouts;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.BaseUtils;

    /// <summary>
    /// Scroll bar<br/>
    /// 
    /// This scroll bar is pretty limited. It uses round values for calcualtions.
    /// <b>For better precisional usage don't change ranges rapidly.</b><br/><br/>
    /// 
    /// <b>Correction of last element compute</b>
    /// <dl>
    /// <dt>Position:</dt>
    /// <dd>Height of control</dd>
    /// <dt>Visual range:</dt>
    /// <dd>From 100 to 400</dd>
    /// <dt>Scroll range:</dt>
    /// <dd>Minimum 0, Maximum 500</dd>
    /// </dl>
    /// <p>Number of computed last element is index element + 1.</p>
    /// </summary>
    public class ScrollBar : Widget.Widget, IScrollBar
    {
        /// <summary>
        /// Skind id for the slider
        /// </summary>
        public const string SCROLL_BAR_SLIDER_SKIN_ID = "{2DFCF847-6F85-4bef-87AE-0D1DCFDA3207}";
        /// <summary>
        /// Default large change
        /// </summary>
        private const int DEFAULT_LARGE_CHANGE = 5;
        /// <summary>
        /// Default minimum height
        /// </summary>
        private const int DEFAULT_SLIDER_MINIMUM_HEIGHT = 5;
        private const int DEFAULT_MINIMUM = 0;
        private const int DEFAULT_MAXIMUM = 100;
        /// <summary>
        /// Slider
        /// </summary>
        private readonly ISimpleButton _slider;
        /// <summary>
        /// While moving by mouse this variable contains the distance between
        /// a.mouse point and the position of the slider (in pixels). 
        /// </summary>
        private int _mouseDownDelta;
        /// <summary>
        /// Absolute position of top visual element
        /// </summary>
        private int _topVisiblePosition;
        /// <summary>
        /// Absolute position of bottom visual element
        /// </summary>
        private int _bottomVisiblePosition;
        private int _minimumScrollRange;
        private int _maximumScrollRange;
        /// <summary>
        /// Slider's minimum height in pixels
        /// </summary>
        private int _sliderMinimumHeight;

        /// <summary>
        /// Current position of the slider
        /// </summary>
        private int sliderPosition
        {
            get { return _slider.Location.Y; }
        }

        /// <summary>
        /// Returns working area size. The area in which a
        /// slider can be moved.
        /// </summary>
        private double scrollWorkingArea
        {
            get { return Height - _slider.Height; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="skinId">The skind id from SkinManager</param>
        /// <param name="controlsFactory">The controls factory</param>
        /// <param name="renderer">The renderer is used to fill new layer.</param>
        public ScrollBar(
            string skinId,
            IUIControlsFactory controlsFactory,
            IGraphicControlRenderer renderer)
            : base(skinId, renderer, controlsFactory.LayerFactory)
        {
            // The base class exposes Layout; the constructor casts it back to SpringLayout below
            // to pin the slider to both side edges.
            Layout = new SpringLayout();

            _slider = controlsFactory.CreateSimpleButton(SCROLL_BAR_SLIDER_SKIN_ID);

            _mouseDownDelta = 0;

            SliderMinimumHeight = DEFAULT_SLIDER_MINIMUM_HEIGHT;
            LargeChange = DEFAULT_LARGE_CHANGE;

            // Starts with the visible window equal to the whole range, so the slider initially
            // fills the bar.
            _minimumScrollRange = _topVisiblePosition = DEFAULT_MINIMUM;
            _maximumScrollRange = _bottomVisiblePosition = DEFAULT_MAXIMUM;

            _slider.MouseMove += slider_MouseMove;
            _slider.MouseDown += slider_MouseDown;
            _slider.MouseUp += slider_MouseUp;
            Controls.Add(_slider);

            SpringLayout springLayout = (SpringLayout)Layout;
            springLayout.SetConstraint(Edge.Left, _slider, 0, Edge.Left, this);
            springLayout.SetConstraint(Edge.Right, _slider, 0, Edge.Right, this);
        }

        /// <summary>
        /// Position changed event
        /// </summary>
        public event EventHandler PositionChanged;

        public int Position
        {
            get
            {
                // With no room for the slider to travel, the ratio below would divide by zero, so
                // the position is pinned to 0.
                if (scrollWorkingArea == 0)
                {
                    return 0;
                }

                double scrollRange = MaximumScrollRange - MinimumScrollRange;
                int visibleRange = _bottomVisiblePosition - _topVisiblePosition;
                double virtualRange = scrollRange - visibleRange;

                // Maps the slider's pixel offset onto the scrollable span that lies beyond the
                // visible window. Example: range 0..500, visible 100..400 (300), so the virtual
                // range is 200; with a control 200 high and a slider 120 high the working area is
                // 80, and a slider at Y=40 gives 40 * 200 / 80 = 100. The result is truncated
                // toward zero and does not add MinimumScrollRange.
                return (int)(_slider.Location.Y * (virtualRange / scrollWorkingArea));
            }

        }

        /// <summary>
        /// The value added or subtracted when the user clicks the ScrollBar area.
        /// </summary>
        public int LargeChange { get; set; }

        /// <summary>
        /// Minimum possible scroll range.
        /// </summary>
        public int MinimumScrollRange
        {
            get
            {
                return _minimumScrollRange;
            }
            set
            {
                _minimumScrollRange = value;

                // Keeps the visible window inside the new range; the bottom end is not adjusted
                // here.
                if (_minimumScrollRange > _topVisiblePosition)
                {
                    _topVisiblePosition = _minimumScrollRange;
                }

                calculateSliderHeight();
            }
        }

        /// <summary>
        /// Maximum possible scroll range.
        /// </summary>
        public int MaximumScrollRange
        {
            get
            {
                return _maximumScrollRange;
            }
            set
            {
                _maximumScrollRange = value;

                // Pulls the bottom of the visible window down when the range shrinks below it.
                if (_maximumScrollRange < _bottomVisiblePosition)
                {
                    _bottomVisiblePosition = _maximumScrollRange;
                }

                calculateSliderHeight();
            }
        }

        public int SliderMinimumHeight
        {
            get
            {
                return _sliderMinimumHeight;
            }
            set
            {
                _sliderMinimumHeight = value;
                calculateSliderHeight();
            }
        }

        public void SetVisibleRangeHeight(int topVisiblePosition, int bottomVisiblePosition)
        {
            Guard.LogAndAssert(topVisiblePosition >= 0, "Top position must be positive or zero.");
            Guard.LogAndAssert(bottomVisiblePosition > 0, "Bottom position must be positive.");

            // The asserts only log, so negative inputs are clamped to zero here before use.
            topVisiblePosition = MathHelper.FitToInterval(topVisiblePosition, 0, int.MaxValue);
            bottomVisiblePosition = MathHelper.FitToInterval(bottomVisiblePosition, 0, int.MaxValue);

            setVisualRangeHeight(topVisiblePosition, bottomVisiblePosition);
        }

        /// <summary>
        /// Height must be recalculated before position, because position depends on the working
        /// area left after the slider height.
        /// </summary>
        protected override void OnSizeChanged()
        {
            calculateSliderHeight();
            calculateSliderPosition();

            base.OnSizeChanged();
        }

        protected override void OnMouseClick(ChainedMouseEventArgs e)
        {
            // Clicks above or below the slider page by LargeChange and are not passed to the base
            // class; only clicks on the slider itself are trapped and forwarded.
            if (e.Y < sliderPosition)
            {
                processTopClick();
                return;
            }
            else if (e.Y > sliderPosition + _slider.Height)
            {
                processBottomClick();
                return;
            }

            e.Trapped = true;

            base.OnMouseClick(e);
        }

        private void setVisualRangeHeight(int topVisualPosition, int bottomVisualPosition)
        {
            // Clamps each end independently; the page steps stop at the limits, so they shift the
            // visible window without shrinking it.
            if (_minimumScrollRange > topVisualPosition)
            {
                topVisualPosition = _minimumScrollRange;
            }

            if (_maximumScrollRange < bottomVisualPosition)
            {
                bottomVisualPosition = _maximumScrollRange;
            }

            _topVisiblePosition = topVisualPosition;
            _bottomVisiblePosition = bottomVisualPosition;

            calculateSliderHeight();
            calculateSliderPosition();
        }

        /// <summary>
        /// Calculates slider height
        /// </summary>
        private void calculateSliderHeight()
        {
            double scrollRange = MaximumScrollRange - MinimumScrollRange;
            double visibleRange = _bottomVisiblePosition - _topVisiblePosition;
            double height = Height;

            // Slider height is proportional to the visible share of the range. Example: visible
            // 300 of 500 on a 200 px bar gives 120 px. A zero scroll range makes this a floating
            // division by zero, which yields infinity or NaN rather than throwing.
            int newHeight = (int)(height * (visibleRange / scrollRange));

            // A zero-height control collapses the slider regardless of the ratio computed above.
            if (height == 0)
            {
                _slider.Size = new global::System.Drawing.Size(_slider.Width, 0);
                return;
            }

            // The minimum height only applies while it fits inside the control; otherwise the
            // slider is only capped at the control height.
            if (SliderMinimumHeight < height)
            {
                newHeight = MathHelper.FitToInterval(newHeight, SliderMinimumHeight, (int)height);
                _slider.Size = new global::System.Drawing.Size(_slider.Width, newHeight);
            }
            else
            {
                if (newHeight > height)
                {
                    _slider.Size = new global::System.Drawing.Size(_slider.Width, (int)height);
                }
                else
                {
                    _slider.Size = new global::System.Drawing.Size(_slider.Width, newHeight);
                }
            }
        }

        /// <summary>
        /// Calculates slider's position
        /// </summary>
        private void calculateSliderPosition()
        {
            double scrollRange = MaximumScrollRange - MinimumScrollRange;
            int visibleRange = _bottomVisiblePosition - _topVisiblePosition;
            double virtualRange = scrollRange - visibleRange;

            int newPosition = 0;

            // Skipped when everything is visible or the slider fills the bar, leaving the slider
            // at the top.
            if (virtualRange != 0 && scrollWorkingArea != 0)
            {
                // Inverse of Position: maps the top visible index back to pixels and clamps it so
                // the slider never leaves the working area.
                newPosition = (int)(_topVisiblePosition * (scrollWorkingArea / virtualRange));
                newPosition = MathHelper.FitToInterval(newPosition, 0, (int)scrollWorkingArea);
            }

            _slider.Location = new Point(0, newPosition);
        }

        /// <summary>
        /// Calculates visual range height.
        /// </summary>
        private void calculateVisualRange()
        {
            double scrollRange = MaximumScrollRange - MinimumScrollRange;
            int visibleRange = _bottomVisiblePosition - _topVisiblePosition;

            // Converts the dragged pixel offset back into a top index while keeping the visible
            // window length unchanged. Like Position it scales by the range minus the visible
            // part, so the two agree after a drag.
            _topVisiblePosition = scrollWorkingArea == 0 ? 0 : (int)(_slider.Location.Y * ((scrollRange - visibleRange) / scrollWorkingArea));
            _bottomVisiblePosition = _topVisiblePosition + visibleRange;
        }

        private void processBottomClick()
        {
            int step = Math.Min(LargeChange, _maximumScrollRange - _bottomVisiblePosition);
            setVisualRangeHeight(_topVisiblePosition + step, _bottomVisiblePosition + step);

            onPositionChanged();
        }

        private void processTopClick()
        {
            int step = Math.Min(LargeChange, _topVisiblePosition - _minimumScrollRange);
            setVisualRangeHeight(_topVisiblePosition - step, _bottomVisiblePosition - step);

            onPositionChanged();
        }

        private void onPositionChanged()
        {
            PositionChanged.Call(this);
        }

        private void slider_MouseMove(object sender, MouseEventArgs e)
        {
            if (_slider.Capture)
            {
                int parentY = _slider.ClientPointToParent(e.Location).Y;

                int min = 0;
                int max = Height - _slider.Height;

                // The delta captured on mouse-down keeps the grab point under the cursor; the
                // clamp keeps the slider within 0..working area.
                int newY = MathHelper.FitToInterval(parentY + _mouseDownDelta, min, max);

                // PositionChanged is raised only when the slider actually moves by at least one
                // pixel.
                if (_slider.Location.Y != newY)
                {
                    _slider.Location = new Point(0, newY);

                    calculateVisualRange();

                    onPositionChanged();
                }
            }
        }

        private void slider_MouseUp(object sender, MouseEventArgs e)
        {
            _mouseDownDelta = 0;
        }

        private void slider_MouseDown(object sender, MouseEventArgs e)
        {
            // Negative or zero when the press lands inside the slider; it is reused by every move
            // until release.
            _mouseDownDelta = _slider.Location.Y - _slider.ClientPointToParent(e.Location).Y;
        }
    }
}
