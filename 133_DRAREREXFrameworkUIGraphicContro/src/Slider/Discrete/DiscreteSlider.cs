using System;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.GraphicControls.Slider.UniversalSlider;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Slider;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.GraphicControls.Slider.Discrete
{
    /// <summary>
    /// Represents discrete slider.
    /// </summary>
    public class DiscreteSlider : UniversalSlider.UniversalSlider, IDiscreteSlider
    {
        private int _discreteValue;
        private readonly ISimpleButton _zoomInButton;
        private readonly ISimpleButton _zoomOutButton;

        /// <summary>
        /// Constructs a new instance of the <see cref="DiscreteSlider"/> class.
        /// </summary>
        /// <param name="skinId"></param>
        /// <param name="controlsFactory">The graphic controls factory.</param>
        /// <param name="renderer"></param>
        /// <param name="tooltipText"></param>
        /// <param name="zoomIn">The zoom in button.</param>
        /// <param name="zoomOut">The zoom out button.</param>
        /// <param name="min">The minimum slider value.</param>
        /// <param name="max">The maximum slider value.</param>
        /// <param name="defaultValue">The default slider value.</param>
        /// <param name="stepCount">The step count.</param>
        public DiscreteSlider(string skinId, IGraphicControlsFactory controlsFactory, IGraphicControlRenderer renderer, string tooltipText, ISimpleButton zoomIn, ISimpleButton zoomOut, int min, int max, int defaultValue, int stepCount)
            : base(skinId, controlsFactory, renderer, tooltipText, 0.0f, 1.0f, 0.23f)
        {
            _zoomInButton = Guard.ArgumentNotNull(zoomIn, nameof(zoomIn));
            _zoomInButton.Click += zoomInButton_Click;
            Controls.Add(_zoomInButton);

            _zoomOutButton = Guard.ArgumentNotNull(zoomOut, nameof(zoomOut));
            _zoomOutButton.Click += zoomOutButton_Click;
            Controls.Add(_zoomOutButton);

            SpringLayout.SetConstraint(Edge.Left, _zoomOutButton, 0, Edge.Left, this);
            SpringLayout.SetConstraint(Edge.VerticalCenter, _zoomOutButton, 0, Edge.VerticalCenter, this);
            SpringLayout.SetConstraint(Edge.Right, _zoomInButton, 0, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.VerticalCenter, _zoomInButton, 0, Edge.VerticalCenter, this);

            MinValue = min;
            MaxValue = max;
            DefaultValue = defaultValue;
            StepCount = stepCount;
        }

        /// <summary>
        /// Gets or sets the current  value of the slider.
        /// </summary>
        /// <value>The current  value of the slider.</value>
        public override float Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                // An incoming 0..1 value is snapped to the nearest step before the base value is
                // set, so the knob always lands on a step.
                DiscreteValue = getDiscreteValue(value);
                setValue(DiscreteValue);
            }
        }

        /// <summary>
        /// Gets the minimum  value of the slider.
        /// </summary>
        /// <value>The minimum  value.</value>
        private int MinValue
        {
            get;
        }

        /// <summary>
        /// Gets the maximum  value of the slider.
        /// </summary>
        /// <value>The maximum  value.</value>
        private int MaxValue
        {
            get;
        }

        /// <summary>
        /// Gets the default value of the slider.
        /// </summary>
        /// <value>The default value.</value>
        private int DefaultValue
        {
            get;
        }

        /// <summary>
        /// Gets the step count.
        /// </summary>
        /// <value>The step count.</value>
        private int StepCount
        {
            get;
        }

        /// <summary>
        /// Gets the discrete  value of the slider
        /// </summary>
        public int DiscreteValue
        {
            get
            {
                return _discreteValue;
            }
            private set
            {
                // Clamps to the range in either direction; when min is greater than max the bounds
                // are passed swapped.
                value = isReverse ? MathHelper.FitToInterval(value, MaxValue, MinValue) : MathHelper.FitToInterval(value, MinValue, MaxValue);
                
                if (_discreteValue != value)
                {
                    _discreteValue = value;
                    CallHelper.Call(DiscreteValueChanged, this);
                }

                // Runs even when the value is unchanged, so the button states are refreshed on
                // every assignment.
                updateZoomButton();
            }
        }

        /// <summary>
        /// Sets the discrete  value of the slider
        /// </summary>
        /// <param name="discreteValue">The discrete value</param>
        public void SetDiscreteValue(int discreteValue)
        {
            DiscreteValue = discreteValue;
            setValue(DiscreteValue);
        }

        /// <summary>
        /// Raised when the current value has changed.
        /// </summary>
        public event EventHandler DiscreteValueChanged;

        /// <summary>
        /// Raises the E:System.Windows.Forms.Control.MouseClick event.
        /// </summary>
        /// <param name="chainedMouseEventArgs">An <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseClick(ChainedMouseEventArgs chainedMouseEventArgs)
        {
            // A click anywhere on the control moves the knob there; the event is marked trapped
            // after that.
            ChangePosition(chainedMouseEventArgs.Location);
            chainedMouseEventArgs.Trapped = true;

            base.OnMouseClick(chainedMouseEventArgs);
        }

        /// <summary>
        /// Raises the <see cref="E:IGraphicControl.SkinApplied"/> event.
        /// </summary>
        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            // The base OnSkinApplied resets to its own 0..1 default, so the discrete default is
            // applied afterwards.
            DiscreteValue = DefaultValue;
            setBaseValue(DiscreteValue);
        }

        private void setValue(int discreteValue)
        {
            // The ends are pinned exactly to 0 and 1 so the knob reaches the ends of the track
            // regardless of the step arithmetic.
            if (isReverse)
            {
                if (discreteValue == MaxValue)
                {
                    base.Value = 1;
                    return;
                }

                if (discreteValue == MinValue)
                {
                    base.Value = 0;
                    return;
                }
            }
            else
            {
                if (discreteValue == MinValue)
                {
                    base.Value = 0;
                    return;
                }

                if (discreteValue == MaxValue)
                {
                    base.Value = 1;
                    return;
                }
            }

            setBaseValue(discreteValue);
        }

        private void zoomOutButton_Click(object sender, EventArgs e)
        {
            // Zoom out increases the discrete value; clamping in the setter keeps it within the
            // range.
            DiscreteValue += 1;
            setValue(DiscreteValue);
        }

        private void zoomInButton_Click(object sender, EventArgs e)
        {
            DiscreteValue -= 1;
            setValue(DiscreteValue);
        }

        private void updateZoomButton()
        {
            _zoomOutButton.IsEnabled =  DiscreteValue < Math.Max(MinValue, MaxValue);
            _zoomInButton.IsEnabled = DiscreteValue > Math.Min(MinValue, MaxValue);
        }

        private bool isReverse
        {
            get
            {
                // A range given as min greater than max reverses the slider, so the larger value
                // sits at the 0 end.
                return MinValue > MaxValue;
            }
        }

        private void setBaseValue(int discreteValue)
        {
            // Steps are spread over the work-part width divided by 100; a StepCount of 1 divides
            // by zero here.
            float offset = ((float)SliderWorkPartWidth / (100 * (StepCount - 1))) * (discreteValue - (isReverse ? MaxValue : MinValue));
            base.Value = isReverse ? 1 - offset : offset;
        }

        private int getDiscreteValue(float location)
        {
            // e.g. width 100, 5 steps, location 0.6: position 60, step size 25, rounded to step 2,
            // so min plus 2.
            float workPartPosition = SliderWorkPartWidth * location;
            float stepSize = (float)SliderWorkPartWidth / (StepCount - 1);
            int difference = (int)Math.Round(workPartPosition / stepSize);
            return isReverse ? (MinValue - difference) : (difference + MinValue);
        }
    }
}
