/*
 * Measures how fast a finger or mouse drags across the previous and next fragment buttons and
 * turns that speed into values for the scrolling animation. Start and Stop attach and detach the
 * mouse handlers, and both do nothing when already in that state. MouseDown records the start x
 * position (in root coordinates) and the time. MouseMove, while the pressed button holds capture,
 * saves speed samples in pixels per millisecond. MouseUp saves a final sample and then sets
 * IsLastMovesStop, Velocity and Acceleration from the samples before clearing them.
 */
using DRAREREX.Framework.BaseUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.TouchedStrategy
{
    /// <summary>
    /// Класс отвечает за расчет скорости анимации листания видеокадров.
    /// </summary>
    public class VelocityStrategy
    {
        private const float MAX_ANIMATION_SPEED = 100f;
        private const float MIN_VELOCITY = 3f;
        private const float MAX_VELOCITY = 30f;
        private const float DEFAULT_VELOCITY = 15f;
        private const float SCALE_FACTOR = 10f;
        private const int MIN_CALCULABLE_DELTA = 10;
        private const int MAX_VELOCITY_LIST_COUNT = 40;
        private const float MAX_ACCELERATION = 1.5f;
        private const float MIN_ACCELERATION = 1.1f;
        private const int STOP_PREDICTION_LAST_VELOCITY_ITEMS_USED = 3;
        private const int MOVE_STOP_MILLISECONDS_WAIT_TIME = 400;

        private readonly IScrollingFragmentsElements _scrollingElements;

        private bool _isStarted;
        /// <summary>
        /// Speed samples in pixels per millisecond for the current drag; it is cleared only in
        /// setOutValues.
        /// </summary>
        private readonly List<float> _velocityList = new List<float>();
        /// <summary>
        /// X position and time of the last accepted sample (or of the press). Each new sample is
        /// measured from these.
        /// </summary>
        private int _location;
        private DateTime _time;
        private ISimpleButton _activeButton;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="scrollingElements">Элементы управления линейкой.</param>
        public VelocityStrategy(IScrollingFragmentsElements scrollingElements)
        {
            _scrollingElements = Guard.ArgumentNotNull(scrollingElements, "scrollingElements");
        }

        #region Touched Strategy

        /// <summary>
        /// Расчитывает скорость анимации взависимости от скоростии отпускания пальца.
        /// </summary>
        public double Velocity { get; private set; }

        /// <summary>
        /// Коэффициент ускорения.
        /// </summary>
        public float Acceleration { get; private set; }

        /// <summary>
        /// Определяет было ли предсказывнанно останавливание во время крайнего движения.
        /// </summary>
        public bool IsLastMovesStop { get; private set; }

        /// <summary>
        /// Запустить стратегию.
        /// </summary>
        public void Start()
        {
            if (_isStarted)
            {
                return;
            }
            _isStarted = true;
            subscribeToTopControl();
        }

        /// <summary>
        /// Остановить стратегию.
        /// </summary>
        public void Stop()
        {
            if (!_isStarted)
            {
                return;
            }
            unsubscribeFromTopControl();
            _isStarted = false;
        }

        private void unsubscribeFromTopControl()
        {
            _scrollingElements.PreviousFragmentButton.MouseDown -= topControl_MouseDown;
            _scrollingElements.PreviousFragmentButton.MouseUp -= topControl_MouseUp;
            _scrollingElements.PreviousFragmentButton.MouseMove -= topControl_MouseMove;

            _scrollingElements.NextFragmentButton.MouseDown -= topControl_MouseDown;
            _scrollingElements.NextFragmentButton.MouseUp -= topControl_MouseUp;
            _scrollingElements.NextFragmentButton.MouseMove -= topControl_MouseMove;
        }

        private void subscribeToTopControl()
        {
            _scrollingElements.PreviousFragmentButton.MouseDown += topControl_MouseDown;
            _scrollingElements.PreviousFragmentButton.MouseUp += topControl_MouseUp;
            _scrollingElements.PreviousFragmentButton.MouseMove += topControl_MouseMove;

            _scrollingElements.NextFragmentButton.MouseDown += topControl_MouseDown;
            _scrollingElements.NextFragmentButton.MouseUp += topControl_MouseUp;
            _scrollingElements.NextFragmentButton.MouseMove += topControl_MouseMove;
        }

        #region Event Handlers

        private void topControl_MouseMove(object sender, MouseEventArgs e)
        {
            // Samples only from the button that was pressed and still holds capture. Converting to
            // root coordinates puts both buttons in one coordinate frame.
            if (_activeButton != null && _activeButton.Capture && sender == _activeButton)
            {
                saveVelocity(_activeButton.ClientPointToRoot(e.Location).X);
            }
        }

        private void topControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (_activeButton != null)
            {
                saveVelocity(_activeButton.ClientPointToRoot(e.Location).X);
                setOutValues();
                _activeButton = null;
            }
        }

        private void topControl_MouseDown(object sender, MouseEventArgs e)
        {
            _activeButton = sender as ISimpleButton;
            _location = _activeButton.ClientPointToRoot(e.Location).X;
            _time = DateTime.Now;
            // Resets Velocity to the default of 15 at each press, before any samples exist.
            Velocity = DEFAULT_VELOCITY;
        }

        #endregion

        private float calculateAcceleration()
        {
            // Because setOutValues clamps Velocity to between 3 and 30 before this runs, the
            // result falls between about 1.1 and 1.37. For example, a Velocity of 15 gives 1.4 -
            // 0.15 = 1.25.
            float accel = (float)(1.4 - Velocity / MAX_ANIMATION_SPEED);
            if (accel < MIN_ACCELERATION)
            {
                accel = MIN_ACCELERATION;
            }
            if (accel > MAX_ACCELERATION)
            {
                accel = MAX_ACCELERATION;
            }
            return accel;
        }

        private float calculateVelocity()
        {
            if (_velocityList.Count == 0)
            {
                return DEFAULT_VELOCITY;
            }
            // Example: samples of 1.0 and 2.0 pixels per millisecond average to 1.5, and times 10
            // give 15. That is within the range, so it is kept.
            float velocity = _velocityList.Average()*SCALE_FACTOR;
            if (velocity < MIN_VELOCITY)
            {
                velocity = MIN_VELOCITY;
            }
            if (velocity > MAX_VELOCITY)
            {
                velocity = MAX_VELOCITY;
            }
            return velocity;
        }

        private void saveVelocity(int x)
        {
            // Sampling stops once the list holds more than 40 entries, so at most 41 samples are
            // kept for one drag.
            if (_velocityList.Count > MAX_VELOCITY_LIST_COUNT)
            {
                return;
            }
            DateTime timeNow = DateTime.Now;
            // A call in the same clock tick as the last sample is skipped, which avoids dividing
            // by zero elapsed time.
            if (timeNow != _time)
            {
                int delta = Math.Abs(_location - x);
                if (delta < MIN_CALCULABLE_DELTA)
                {
                    // Moves under 10 pixels are ignored and _location and _time are not updated,
                    // so small moves add up until the total from the last accepted point reaches
                    // 10. For example, moving from 100 to 130 in 20 ms stores 30 / 20 = 1.5.
                    return;
                }
                float crowing = (float) (timeNow - _time).TotalMilliseconds;
                _velocityList.Add(delta/crowing);
                _location = x;
                _time = timeNow;
            }
        }

        private bool isLastMovesStopPredicted()
        {
            if (_velocityList.Count == 0)
            {
                return true;
            }

            bool isStop = true;
            // Uses only the last three samples, or all of them if there are fewer. For example,
            // samples ending 0.1, 0.2 and 0.3 average 0.2, and 0.2 times 10 = 2 is not above 3, so
            // the drag counts as stopped.
            int skipCount = (_velocityList.Count > STOP_PREDICTION_LAST_VELOCITY_ITEMS_USED) ? _velocityList.Count - STOP_PREDICTION_LAST_VELOCITY_ITEMS_USED : 0;
            float average = _velocityList.Skip(skipCount).Average();
            if (average*SCALE_FACTOR > MIN_VELOCITY)
            {
                isStop = false;
            }

            DateTime timeNow = DateTime.Now;
            var timeSpan = new TimeSpan(0, 0, 0, 0, MOVE_STOP_MILLISECONDS_WAIT_TIME);
            // Even a fast average counts as stopped if more than 400 ms have passed since the last
            // accepted sample, meaning the pointer was held still before release.
            if ((timeNow - _time) > timeSpan)
            {
                isStop = true;
            }
            return isStop;
        }

        private void setOutValues()
        {
            // The order matters: the stop check and Velocity read the samples before the list is
            // cleared, and Acceleration is computed last because it reads the new Velocity.
            IsLastMovesStop = isLastMovesStopPredicted();
            Velocity = calculateVelocity();
            _velocityList.Clear();
            Acceleration = calculateAcceleration();
        }

        #endregion
    }
}
