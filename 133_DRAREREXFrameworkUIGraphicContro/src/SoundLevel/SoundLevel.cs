/*
 * Combines a value slider with a mute toggle button and a second, semi-transparent bar that shows
 * the live audio level. The mute button sits at the left and the slider image fills the rest, with
 * 5 pixels of margin on each side. The level bar is an image box whose right edge is driven by a
 * constant spring, so setting AudioLevel resizes it. Muting is stored only in the toggle button:
 * toggled on means not muted. Every change to mute or to IsControlButtonVisible goes through
 * updateAvailablitiy, which shows or hides the slider parts.
 */
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SoundLevel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.Slider.UniversalSlider;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using Size = System.Drawing.Size;

namespace DRAREREX.Framework.UI.GraphicControls.SoundLevel
{
    public class SoundLevel : UniversalSliderWithFilling, ISoundLevel
    {
        #region Fields

        /// <summary>
        /// Style object exposed through ISoundLevel; the setter keeps it from being replaced by
        /// null.
        /// </summary>
        private SoundLevelStyle _style;
        private readonly IImageBox _audioLevelFillingImage;
        private readonly ConstantSpring _audioLevelSpring;
        private int _audioLevel;
        private readonly IToggleButton _muteButton;
        private bool _isControlButtonVisible;

        #endregion
        #region Constructor
        public SoundLevel(
            string skinId, 
            IGraphicControlsFactory controlsFactory, 
            IGraphicControlRenderer renderer,
            string muteButtonToolTip,
            string muteButtonSkin,
            float min,
            float max,
            float defaultValue)
            : base(skinId, controlsFactory, renderer, StringResources.SoundLevel_ControlButton_ToolTipTitle, min, max, defaultValue)
        {
            _style = new SoundLevelStyle();
            _isControlButtonVisible = true;

            // Starts at 0, so the level bar has no width until AudioLevel is set to a non-zero
            // value.
            _audioLevelSpring = new ConstantSpring(0);
            _audioLevelFillingImage = controlsFactory.CreateImageBox(string.Empty);
            _audioLevelFillingImage.IsEnabled = false;
            Controls.Add(_audioLevelFillingImage);

            _muteButton = controlsFactory.CreateSimpleToggleButton(muteButtonSkin);
            _muteButton.MouseUp += muteButton_MouseUp;
            _muteButton.MouseDown += muteButton_MouseDown;
            _muteButton.ToolTipInfo.Title = muteButtonToolTip;
            _muteButton.IsEnabled = true;
            Controls.Add(_muteButton);

            // this is to make not played sound chart be presented as zero
            _muteButton.IsToggleOn = false;
            // With the toggle off, this hides the slider image, its filling and the control button
            // from the start.
            updateAvailablitiy();
        }

        #endregion

        #region Override
        protected override void OnSkinApplied()
        {
            _audioLevelFillingImage.Image = FillingStyle.SliderFillingImage;
            _audioLevelFillingImage.ImageLayout = ImageLayoutType.ZoomToFit;

            _audioLevelFillingImage.AutoSize = false;
            // Width starts at 0 and is later set by the spring constraint, while the height comes
            // from the filling style.
            _audioLevelFillingImage.Size = new Size(0, FillingStyle.SliderFillingHeight);

            base.OnSkinApplied();
            // Applied after the base has handled the skin, so the filling drawn over the level bar
            // is partly transparent.
            SliderFillingImage.Alpha = 150;
        }

        protected override void SetLayoutConstraints()
        {
            SpringLayout.SetConstraint(Edge.Vertical, _muteButton, 0, Edge.Vertical, this);
            SpringLayout.SetConstraint(Edge.Left, _muteButton, 0, Edge.Left, this);

            SpringLayout.SetConstraint(Edge.Vertical, SliderImage, 0, Edge.Vertical, this);
            SpringLayout.SetConstraint(Edge.Left, SliderImage, 5, Edge.Right, _muteButton);
            SpringLayout.SetConstraint(Edge.Right, SliderImage, -5, Edge.Right, this);

            SpringLayout.SetConstraint(Edge.Top, ControlButton, SliderStyle.ControlButtonOffset, Edge.Top, this);

            SpringLayout.SetConstraint(Edge.Top, SliderFillingImage, SliderFillingVerticalOffset, Edge.Top, SliderImage);
            SpringLayout.SetConstraint(Edge.Left, SliderFillingImage, 0, Edge.Left, SliderImage);
            // The filling ends at the horizontal centre of the control button, so it grows and
            // shrinks with the thumb.
            SpringLayout.SetConstraint(Edge.Right, SliderFillingImage, 0, Edge.Horizontal, ControlButton);

            SpringLayout.SetConstraint(Edge.Top, _audioLevelFillingImage, 0, Edge.Top, SliderFillingImage);
            SpringLayout.SetConstraint(Edge.Left, _audioLevelFillingImage, 0, Edge.Left, SliderFillingImage);
            // The right edge is placed the spring's value away from the filling's left edge, so
            // the spring value is the bar's width in pixels.
            SpringLayout.SetConstraint(Edge.Right, _audioLevelFillingImage, _audioLevelSpring, Edge.Left, SliderFillingImage);
        }

        #endregion
        #region Methods

        public int AudioLevel
        {
            get
            {
                return _audioLevel;
            }
            set
            {
                // Out-of-range levels are clamped first; for example, 130 becomes 100 and -5
                // becomes 0.
                value = MathHelper.FitToInterval(value, 0, 100);

                // The spring is only recalculated when the clamped level changes, so moving the
                // thumb alone does not rescale the bar.
                if (_audioLevel == value)
                {
                    return;                    
                }

                _audioLevel = value;
                // For example, with the thumb at 120 and the bar starting at 10, the length is
                // 110, and level 50 gives a spring of 50 * 110 / 100 = 55 pixels; integer division
                // rounds down.
                int indicatorBarLength = ControlButton.Location.X - _audioLevelFillingImage.Location.X;
                // x * 100% = value * indicatorBarLength;
                _audioLevelSpring.SetPreferredValue(value * indicatorBarLength / 100);
            }
        }

        /// <summary>
        /// The name becomes the tooltip title of the whole control.
        /// </summary>
        public void SetCurrentMicrophoneName(string name)
        {
            ToolTipInfo.Title = name;
        }

        #endregion

        #region ISoundLevel

        public SoundLevelStyle Style
        {
            get
            {
                return _style;
            }
            set
            {
                _style = Guard.ArgumentNotNull(value, "value");
            }
        }
        
        #endregion

        #region IWidget
        
        public bool IsControlButtonVisible
        {
            get
            {
                return _isControlButtonVisible;
            }
            set
            {
                if (_isControlButtonVisible == value)
                {
                    return;
                }

                _isControlButtonVisible = value;
                updateAvailablitiy();
            }
        }

        public bool IsMuted
        {
            get
            {
                // Muted means the toggle is off.
                return !_muteButton.IsToggleOn;
            }
            set
            {
                bool muteToggleOn = !value;
                // Setting the same state does nothing and raises no event.
                if (_muteButton.IsToggleOn == muteToggleOn)
                {
                    return;
                }

                _muteButton.IsToggleOn = muteToggleOn;
                updateAvailablitiy();
                // Visibility is updated before listeners are notified.
                onMutedStateChanged();
            }
        }

        private void updateAvailablitiy()
        {
            if (_isControlButtonVisible)
            {
                // A chained assignment gives the slider image, its filling and the control button
                // the toggle's state all at once.
                bool muteToggleOn =
                    SliderImage.IsVisible =
                        SliderFillingImage.IsVisible =
                            ControlButton.IsVisible = _muteButton.IsToggleOn;
            }
            else
            {
                // Only the slider image is hidden here; the filling and the control button keep
                // their last visibility.
                SliderImage.IsVisible = false;
            }
        }

        #endregion
        #region Events

        public event DataEventHandler<bool> MutedStateChanged;

        protected override void OnMouseDown(ChainedMouseEventArgs e)
        {
            base.OnMouseDown(e);

            e.Trapped = true;
        }

        protected override void OnMouseUp(ChainedMouseEventArgs e)
        {
            base.OnMouseUp(e);

            e.Trapped = true;
        }

        protected override void OnMouseClick(ChainedMouseEventArgs e)
        {
            // A click changes the value only while the thumb is enabled and the click lands to the
            // right of the slider image's left edge.
            if (ControlButton.IsEnabled == true)
            {
                if (e.Location.X > SliderImage.Location.X)
                {
                    // Maps the click offset onto the range; for example, with min 0, max 100 and a
                    // work part 200 wide, a click 50 pixels in gives 100 * 50 / 200 = 25.
                    Value = (MaximumValue - MinimumValue)*(e.Location.X - SliderImage.Location.X)/SliderStyle.SliderWorkPartWidth;
                    e.Trapped = true;
                }
            }

            base.OnMouseClick(e);
        }

        private void muteButton_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            e.Trapped = true;
        }

        private void muteButton_MouseUp(object sender, ChainedMouseEventArgs e)
        {
            // Re-reads the toggle state to refresh visibility, then reports the new IsMuted value.
            updateAvailablitiy();

            onMutedStateChanged();
            e.Trapped = true;
        }

        private void onMutedStateChanged()
        {
            // Raises MutedStateChanged with this control as the sender and the current muted flag.
            CallHelper.Call(MutedStateChanged, this, IsMuted);
        }
        #endregion
    }
}
