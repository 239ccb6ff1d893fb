using DRAREREX.Framework.Utility;

using System;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// Класс, предназначенный для работы интерфейса выбора текущего значения из списка с помощью колеса мыши
    /// </summary>
    public class Scroller
    {
        private const double INITIAL_SCROLLING_SPEED = 0.1;
        private const double SCROLLING_SPEED_ACCELERATION_RATIO = 1.05;

        private double _scrollingSpeed;
        private double _scrollingAccumulatedValue;

        /// <summary>
        /// Событие изменения текущего значения
        /// </summary>
        public event DataEventHandler<bool> IncreaseOrDecreaseCurrentValue;

        /// <summary>
        /// Начать прокрутку колеса мыши
        /// </summary>
        /// <param name="isIncreasing">Значение true - начать увеличивать текущее значение, false - начать уменьшать текущее значение</param>
        public void StartScrolling(bool isIncreasing)
        {
            _scrollingAccumulatedValue = 0;
            _scrollingSpeed = isIncreasing ? 
                              INITIAL_SCROLLING_SPEED : 
                              -INITIAL_SCROLLING_SPEED;

            onIncreaseOrDecreaseCurrentValue(isIncreasing);
        }

        /// <summary>
        /// Остановить прокрутку колеса мыши
        /// </summary>
        public void StopScrolling()
        {
            _scrollingSpeed = 0;
        }

        /// <summary>
        /// Обновить аккумулятор изменений значения и скорость прокрутки
        /// </summary>
        public void UpdateScrollingAccumulatorAndSpeed()
        {
            if (_scrollingSpeed != 0)
            {
                updateAndCheckAccumulator();

                if (_scrollingSpeed < 1)
                {
                    _scrollingSpeed *= SCROLLING_SPEED_ACCELERATION_RATIO;
                }
            }
        }

        private void updateAndCheckAccumulator()
        {
            _scrollingAccumulatedValue += _scrollingSpeed;
            if (Math.Abs(_scrollingAccumulatedValue) >= 1)
            {
                bool isIncreasing = _scrollingAccumulatedValue >= 0;
                onIncreaseOrDecreaseCurrentValue(isIncreasing);
                // Reset to zero instead of subtracting 1, so any remainder above 1 is thrown away.
                _scrollingAccumulatedValue = 0;
            }
        }

        private void onIncreaseOrDecreaseCurrentValue(bool isIncreasing)
        {
            CallHelper.Call(IncreaseOrDecreaseCurrentValue, this, isIncreasing);
        }
    }
}
