using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Slider;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.GraphicControls.Slider.UniversalSlider
{
    /// <summary>
    /// Universal slider.
    /// </summary>
    public class UniversalSlider : Widget.Widget, IUniversalSlider
    {
        #region Fields

        // Current value of the slider.
        private float _currentValue;

        /// <summary>
        /// Layout of the slider controls.
        /// </summary>
        protected readonly SpringLayout SpringLayout;

        /// <summary>
        /// Current mouse mode.
        /// </summary>
        protected MouseMode MouseMode;

        #endregion Fields


        #region Controls

        /// <summary>
        /// Slider image.
        /// </summary>
        protected readonly IImageBox SliderImage;

        /// <summary>
        /// Slider control button.
        /// </summary>
        protected readonly ISimpleButton ControlButton;

        #endregion Controls


        #region Properties

        /// <summary>
        /// Gets the slider style.
        /// </summary>
        /// <value>The slider style.</value>
        public UniversalSliderStyle SliderStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the current  value of the slider.
        /// </summary>
        /// <value>The current  value of the slider.</value>
        public virtual float Value
        {
            get
            {
                return _currentValue;
            }
            set
            {
                // Exact float comparison: any change, however small, repositions the knob and
                // raises ValueChanged; setting the same value does nothing.
                if (_currentValue.CompareTo(value) != 0)
                {
                    _currentValue = value;
                    UpdateView();
                    CallHelper.Call(ValueChanged, this, Value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the work part offset.
        /// </summary>
        /// <value>The work part offset.</value>
        protected int SliderWorkPartOffset
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the work part width.
        /// </summary>
        /// <value>The work part width.</value>
        protected int SliderWorkPartWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the minimum  value of the slider.
        /// </summary>
        /// <value>The minimum  value.</value>
        public float MinimumValue
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the maximum  value of the slider.
        /// </summary>
        /// <value>The maximum  value.</value>
        public float MaximumValue
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the default value of the slider.
        /// </summary>
        /// <value>The default value.</value>
        public float DefaultValue
        {
            get;
            private set;
        }

        #endregion Properties


        #region Methods

        /// <summary>
        /// Constructs a new instance of the <see cref="UniversalSlider"/> class.
        /// </summary>
        /// <param name="skinId"></param>
        /// <param name="controlsFactory">The graphic controls factory.</param>
        /// <param name="renderer"></param>
        /// <param name="tooltipText"></param>
        /// <param name="min">The minimum slider value.</param>
        /// <param name="max">The maximum slider value.</param>
        /// <param name="defaultValue">The default slider value.</param>
        public UniversalSlider(string skinId, IGraphicControlsFactory controlsFactory, IGraphicControlRenderer renderer, string tooltipText, float min, float max, float defaultValue)
            : base(skinId, renderer, controlsFactory.LayerFactory)
        {
            Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory));

            ApplySkinOnVisible = true;

            SliderStyle = new UniversalSliderStyle();

            SpringLayout = new SpringLayout();
            Layout = SpringLayout;

            SliderImage = controlsFactory.CreateImageBox(string.Empty);
            SliderImage.SizeChanged += sliderImage_BoundsChanged;
            SliderImage.LocationChanged += sliderImage_BoundsChanged;
            SliderImage.IsEnabled = false;
            SliderImage.SkinApplied += sliderImage_SkinApplied;
            Controls.Add(SliderImage);

            ControlButton = controlsFactory.CreateSimpleButton(string.Empty);
            ControlButton.MouseDown += controlButton_MouseDown;
            ControlButton.MouseUp += controlButton_MouseUp;
            ControlButton.MouseMove += controlButton_MouseMove;
            ControlButton.ToolTipInfo.Title = tooltipText;
            ControlButton.IsEnabled = true;
            Controls.Add(ControlButton);

            MouseMode = MouseMode.Normal;

            IsEnabled = true;

            //Initialize the values.
            this.MinimumValue = min;
            this.MaximumValue = max;
            this.DefaultValue = defaultValue;
            _currentValue = defaultValue;
        }

        /// <summary>
        /// Resets the value of the slider to it's default value.
        /// </summary>
        public void Reset()
        {
            // Writes the field directly, so a reset moves the knob without raising ValueChanged.
            _currentValue = DefaultValue;
            UpdateView();
        }

        /// <summary>
        /// Raised when the current value has changed.
        /// </summary>
        public event DataEventHandler<float> ValueChanged;

        /// <summary>
        /// Sets the alpha of the control.
        /// </summary>
        /// <param name="alpha">The alpha.</param>
        public virtual void SetAlpha(byte alpha)
        {
            BackgroundAlpha = alpha;
            SliderImage.Alpha = alpha;
        }

        /// <summary>
        /// Raises the <see cref="E:IGraphicControl.SkinApplied"/> event.
        /// </summary>
        protected override void OnSkinApplied()
        {
            // The control takes the track image size, so the knob range depends on the style's
            // work-part offset and width.
            Size = SliderStyle.SliderImageSize;

            ControlButton.SimpleButtonStyle = SliderStyle.ControlButtonStyle;
            ControlButton.Size = SliderStyle.ControlButtonSize;

            SliderImage.Image = SliderStyle.SliderImage;
            SliderImage.Size = SliderStyle.SliderImageSize;
            SliderWorkPartOffset = SliderStyle.SliderWorkPartOffset;
            SliderWorkPartWidth = SliderStyle.SliderWorkPartWidth;

            // Constraints read the style's button offset, so they must be set after the style
            // values are copied.
            SetLayoutConstraints();

            // Updating after sizing places the knob using the new work-part width; an update before
            // would use stale geometry.
            UpdateView();

            base.OnSkinApplied();
        }

        /// <summary>
        /// Sets the layout constraints.
        /// </summary>
        protected virtual void SetLayoutConstraints()
        {
            // Constraints are removed first so re-applying a skin does not stack old constraints
            // on top of new ones.
            SpringLayout.RemoveLayoutControl(SliderImage);

            SpringLayout.RemoveLayoutControl(ControlButton);

            SpringLayout.SetConstraint(Edge.VerticalCenter, SliderImage, 0, Edge.VerticalCenter, this);
            SpringLayout.SetConstraint(Edge.HorizontalCenter, SliderImage, 0, Edge.HorizontalCenter, this);

            // Only the cross axis is constrained; the position along the track is set by hand in
            // UpdateControlButtonPosition.
            if (SliderStyle.IsVertical)
            {
                SpringLayout.SetConstraint(Edge.Left, ControlButton, SliderStyle.ControlButtonOffset, Edge.Left, this);
            }
            else
            {
                SpringLayout.SetConstraint(Edge.Top, ControlButton, SliderStyle.ControlButtonOffset, Edge.Top, this);
            }
        }

        /// <summary>
        /// Updates the position of control button.
        /// </summary>
        protected void UpdateControlButtonPosition()
        {
            if (SliderStyle.IsVertical)
            {
                // Centers the knob on the computed pixel: e.g. position 50, knob height 10, track
                // at Y 4, offset 6 gives Y 55.
                var y = getControlButtonPositionFromValue() - (int)Math.Round(SliderStyle.ControlButtonSize.Height / 2.0f) + SliderImage.Location.Y + SliderWorkPartOffset;
                ControlButton.Location = new Point(ControlButton.Location.X, y);
            }
            else
            {
                var x = getControlButtonPositionFromValue() - (int)Math.Round(SliderStyle.ControlButtonSize.Width / 2.0f) + SliderImage.Location.X + SliderWorkPartOffset;
                ControlButton.Location = new Point(x, ControlButton.Location.Y);
            }
        }

        /// <summary>
        /// Updates the view.
        /// </summary>
        protected virtual void UpdateView()
        {
            UpdateControlButtonPosition();
        }

        private int getControlButtonPositionFromValue()
        {
            float interval = MaximumValue - MinimumValue;
            // A zero range has no meaningful position, so the knob sits at the start of the work
            // part.
            if (interval.CompareTo(0.0f) == 0)
            {
                return 0;
            }

            // Maps the range onto pixels 0..width-1; e.g. min 0, max 10, width 101, value 5 gives
            // pixel 50. Out-of-range values are clamped below.
            int position = (int)Math.Round((_currentValue - MinimumValue) * (SliderWorkPartWidth - 1) / interval);
            if (position < 0)
            {
                position = 0;
            }
            else if (position >= SliderWorkPartWidth)
            {
                position = SliderWorkPartWidth - 1;
            }
            return position;
        }

        private float getValueFromControlButtonPosition(int position)
        {
            float interval = MaximumValue - MinimumValue;
            // With a zero range every position maps to the minimum, avoiding a division by zero.
            if (interval.CompareTo(0.0f) == 0)
            {
                return MinimumValue;
            }

            if (position < 0)
            {
                position = 0;
            }
            else if (position >= SliderWorkPartWidth)
            {
                position = SliderWorkPartWidth - 1;
            }

            // Inverse of the position mapping: pixel 50 of width 101 over range 0..10 gives 5.
            return position * interval / (SliderWorkPartWidth - 1) + MinimumValue;
        }

        private void controlButton_MouseMove(object sender, global::System.Windows.Forms.MouseEventArgs e)
        {
            if (MouseMode == MouseMode.Drag)
            {
                // The mouse point is relative to the button, so it is converted to this control's
                // coordinates before mapping to a value.
                ChangePosition(ControlButton.ClientPointToParent(e.Location));
            }
        }

        protected void ChangePosition(Point location)
        {
            // The offset is taken off so that position 0 is the first pixel of the work part, not
            // of the image.
            Value = SliderStyle.IsVertical ? getValueFromControlButtonPosition(location.Y - SliderImage.Location.Y - SliderWorkPartOffset)
                : getValueFromControlButtonPosition(location.X - SliderImage.Location.X - SliderWorkPartOffset);

           
            // Called again because the Value setter skips the update when the value is unchanged,
            // yet the knob may still need to snap back.
            UpdateControlButtonPosition();
            
        }

        private void controlButton_MouseUp(object sender, global::System.Windows.Forms.MouseEventArgs e)
        {
            MouseMode = MouseMode.Normal;
        }

        private void controlButton_MouseDown(object sender, global::System.Windows.Forms.MouseEventArgs e)
        {
            MouseMode = MouseMode.Drag;
        }

        private void sliderImage_SkinApplied(object sender, EventArgs e)
        {
            // The image gets its own skin, which could reset its alpha, so the control's
            // background alpha is applied again.
            SliderImage.Alpha = BackgroundAlpha;
        }

        private void sliderImage_BoundsChanged(object sender, EventArgs e)
        {
            // The knob is placed relative to the image, so any move or resize of the image must
            // reposition it.
            UpdateView();
        }

        #endregion Methods
    }
}
