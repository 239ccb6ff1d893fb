/*
 * Turns a held press on the picker button into repeated ValueChanged events that come faster the
 * longer the press lasts and the farther the cursor is dragged sideways. MouseDown starts a speed
 * accumulator and switches on the picker's animation. On each PrepareSceneExecuted, the
 * accumulator is multiplied by _delta at most once per 50 ms, and reaching 1 raises ValueChanged
 * and restarts it. MouseUp stops all of this and raises one final ValueChanged, so a plain click
 * gives one step. The event has no direction; the Picker reads the direction from the button.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Calendar;
using DRAREREX.Framework.Utility;
using System.Diagnostics;

namespace DRAREREX.Framework.UI.GraphicControls.Calendar
{
    /// <summary>
    /// Is used to check mouse state and to decrease or increase calendar control
    /// </summary>
    public class Scroller
    {
        private const float INITIAL_SCROLLING_SPEED = 0.1f;
        /// <summary>
        /// Growth factor per step, 70/49 ≈ 1.43. From 0.1 the speed passes 0.143, 0.204, 0.292,
        /// 0.417, 0.595 and 0.850 to 1.214, so seven steps, at least 350 ms, lie between repeats.
        /// </summary>
        private const float DEFAULT_DELTA = (100 - 30) / 49f;
        /// <summary>
        /// Zero means idle; a nonzero value means the button is held and each frame should advance
        /// the accumulator.
        /// </summary>
        private float _scrollingSpeed;
        private readonly IPicker _picker;
        private float _delta;
        private readonly ISimpleButton _pickerButton;
        private readonly Stopwatch _holdButtonStopWatch = Stopwatch.StartNew();
        public Scroller(IPicker picker, ISimpleButton pickerButton)
        {
            _picker = picker.ArgumentNotNull("picker");
            _pickerButton = pickerButton.ArgumentNotNull("pickerButton");

            _pickerButton.MouseDown += pickerButton_MouseDown;
            _pickerButton.MouseUp += pickerButton_MouseUp;
            _pickerButton.MouseMove += pickerButton_MouseMove;

            _picker.PrepareSceneExecuted += picker_PrepareSceneExecuted;
        }

        public event EventHandler ValueChanged;

        /// <summary>
        /// Event method handles mouse state and increases/decreases control calendar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void picker_PrepareSceneExecuted(object sender, EventArgs e)
        {
            if (!MathHelper.FloatEqual(_scrollingSpeed, 0))
            {
                updateScrollingAccumulatorAndSpeed();
            }
        }

        private void pickerButton_MouseMove(object sender, ChainedMouseEventArgs e)
        {
            // Acts only while the button holds capture, which runs from MouseDown to MouseUp.
            if (_pickerButton.Capture)
            {
                // Inside the button's horizontal span, extra is DEFAULT_DELTA, giving about 1.449.
                // Outside it, extra is the pixel distance: 70 px right of the button gives 2.43,
                // which repeats after three steps (0.243, 0.590, 1.433).
                float extra = DEFAULT_DELTA;
                if (e.X < _pickerButton.Bounds.Left)
                {
                    extra = _pickerButton.Bounds.Left - e.X;
                }
                else if (e.X > _pickerButton.Bounds.Right)
                {
                    extra = e.X - _pickerButton.Bounds.Right;
                }
                _delta = DEFAULT_DELTA + extra/70;
            }
        }

        private void pickerButton_MouseUp(object sender, ChainedMouseEventArgs e)
        {
            _picker.IsAnimationActive = false;
            _pickerButton.Capture = false;
            _holdButtonStopWatch.Stop();
            _scrollingSpeed = 0;
            _delta = DEFAULT_DELTA;
            // The release itself counts as one step, and it is the only step for a click shorter
            // than the first repeat.
            onValueChanged();
        }

        private void pickerButton_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            _pickerButton.Capture = true;
            _delta = DEFAULT_DELTA;
            _holdButtonStopWatch.Restart();
            _scrollingSpeed = INITIAL_SCROLLING_SPEED;
            _picker.IsAnimationActive = true;
        }

        private void onValueChanged()
        {
            ValueChanged.Call(this);
        }

        private void updateScrollingAccumulatorAndSpeed()
        {
            if (MathHelper.FloatEqual(_scrollingSpeed, 0))
            {
                return;
            }

            // Checked before the growth step, so a speed that reached 1 on one frame is reported
            // on the next.
            if (Math.Abs(_scrollingSpeed) >= 1)
            {
                onValueChanged();
                _scrollingSpeed = INITIAL_SCROLLING_SPEED;
            }

            if (_scrollingSpeed < 1)
            {
                // Growth follows elapsed time rather than frame count, but it can only happen on a
                // frame, so slow frames stretch the interval.
                if (_holdButtonStopWatch.Elapsed.TotalMilliseconds >= 50)
                {
                    _holdButtonStopWatch.Restart();
                    _scrollingSpeed = _scrollingSpeed * _delta;
                }
            }
        }
    }
}
