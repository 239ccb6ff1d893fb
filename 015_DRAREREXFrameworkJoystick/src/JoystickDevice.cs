using System;
using System.Linq;
using DRAREREX.Framework.Contracts.Joystick;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Contracts.Joystick.ComponentState;

namespace DRAREREX.Framework.Joystick
{
    /// <summary>
    /// Базовый класс, содержащий общую информацию (состояние) джойстика;
    /// </summary>
    internal abstract class JoystickDevice : IJoystickDevice
    {
        /// <summary>
        /// An axis must move more than 0.05 from its last stored value to count as changed; smaller
        /// jitter is ignored.
        /// </summary>
        const float AXIS_DEVIATION_DELTA = 0.05f; 
        /// <summary>
        /// Reported positions with an absolute value under 0.1 are snapped to zero, so a slightly
        /// off-centre stick reads as centred.
        /// </summary>
        const float ZERO_DEVIATION_DELTA = 0.1f;

        private JoystickState _joystickStateSnapshot;
        
        /// <summary>
        /// Counts must not be negative. Both arrays keep these sizes for the life of the device.
        /// </summary>
        internal JoystickDevice(int id, int axisCount, int buttonCount, string description)
        {
            Guard.ArgumentInRangeInclusive(axisCount, "axisCount", 0, Int32.MaxValue);
            Guard.ArgumentInRangeInclusive(buttonCount, "buttonCount", 0, Int32.MaxValue);

            Description = description;
            Id = id;

            Axes = new float[axisCount];
            Button = new bool[buttonCount];
        }

        #region IJoystickDevice members.

        /// <summary>
        /// Событие, возникающее, когда состояние джойстика изменилось;
        /// </summary>
        public event DataEventHandler<JoystickState> StateChanged;

        /// <summary>
        /// Уникальный идентификатор подключенных устроиств;
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// Текстовое описание подключенного устроства;
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Текущее состояние каждой из осей джойстика;
        /// </summary>
        public float[] Axes { get; private set; }

        /// <summary>
        /// Текущее состояние каждой из кнопок джойстика;
        /// </summary>
        public bool[] Button { get; private set; }
        #endregion

        /// <summary>
        /// Начать обновление текущего состояния джойстика;
        /// </summary>
        internal void BeginUpdate()
        {
            // Updates may not nest; a second Begin is logged and ignored, keeping the current
            // snapshot.
            if (_joystickStateSnapshot != null)
            {
                Guard.LogAndFail("[JoystickDevice] Attempt to begin Update phase without ending of previous Update phase."); 

                return; 
            }

            // Slots that are not set during this update stay null, and EndUpdate skips them.
            _joystickStateSnapshot = new JoystickState(Id, new JoystickButtonState[Button.Length], new JoystickAxisState[Axes.Length]); 
        }

        /// <summary>
        /// Завершить обновление состояния джойстика;
        /// </summary>
        internal void EndUpdate()
        {
            if (_joystickStateSnapshot == null)
            {
                Guard.LogAndFail("[JoystickDevice] Attempt to end Update phase without starting it first.");

                return;
            }

            try
            {
                // The event is raised only if at least one axis or button actually changed in this
                // update.
                bool hasStateChanged = _joystickStateSnapshot.Axes.Any(joystickAxisState => (joystickAxisState != null) && joystickAxisState.IsChanged) ||
                                       _joystickStateSnapshot.Buttons.Any(joystickButtonState => (joystickButtonState != null) && joystickButtonState.IsChanged);

            if (hasStateChanged)
            {
                onStateChanged(_joystickStateSnapshot);
                }
            }
            finally 
            {
                // Cleared even if a handler throws, so the next BeginUpdate is still allowed.
                _joystickStateSnapshot = null; 
            }
        }

        /// <summary>
        /// Установить состояние оси "axis" равной значению "newAxisPosition";
        /// </summary>
        /// <param name="axis">Номер оси джойстика;</param>
        /// <param name="newAxisPosition">Новое значение положения оси;</param>
        internal void SetCurrentAxisState(int axis, float newAxisPosition)
        {
            if ((axis < 0) || (axis >= Axes.Length))
            {
                Guard.LogAndFail("[JoystickDevice] The specified axis number is not supported: {0}", axis);

                return;
            }

            // Must be called between BeginUpdate and EndUpdate.
            if (_joystickStateSnapshot == null)
            {
                Guard.LogAndFail("[JoystickDevice] Cannot update joystick axis state. The Update phase is not started.");

                return;
            }

            float oldAxisPosition = Axes[axis];
            // For example, stored 0.30 and new 0.33 is inside the 0.05 band, so the stored value
            // stays 0.30 and the axis is marked unchanged.
            bool axisMovedOutOfDeviation = checkAxisDeviation(newAxisPosition, oldAxisPosition); 
            if (axisMovedOutOfDeviation)
            {
                // After a real move the new position is both reported and stored as the new
                // reference point.
                oldAxisPosition = newAxisPosition;
                Axes[axis] = newAxisPosition;
            }
            
            // The snapshot gets the stored or new position after zero-snapping, never the raw
            // reading inside the band.
            _joystickStateSnapshot.Axes[axis] = new JoystickAxisState(axis, fitToZeroPossition(oldAxisPosition), axisMovedOutOfDeviation);
        }

        /// <summary>
        /// Переводит кнопку button в состояние isPressed
        /// </summary>
        /// <param name="button">Номер кнопки</param>
        /// <param name="isPressed">Состояние кнопки (true - нажата, false - отжата)</param>
        internal void SetCurrentButtonState(int button, bool isPressed)
        {
            if ((button < 0) || (button >= Button.Length))
            {
                Guard.LogAndFail("[JoystickDevice] The specified button number is not supported: {0}", button);

                return;
            }

            if (_joystickStateSnapshot == null) 
            {
                Guard.LogAndFail("[JoystickDevice] Cannot update button state. The Update phase is not started."); 

                return; 
            }

            // Compare before overwriting, or the change is never seen.
            bool isButtonStateChanged = this.checkIfButtonStateChanged(button, isPressed); 

            //  Cохраняет состояние кнопки (true - нажата, false - отжата) в массив
            Button[button] = isPressed;

            _joystickStateSnapshot.Buttons[button] = new JoystickButtonState(button, isPressed, isButtonStateChanged);
        }

        /// <summary>
        /// Проверить, изменилось ли состояние кнопки "button" по сравнению со значением, равным "newButtonPressedState" 
        /// </summary>
        /// <param name="button">Номер кнопки, состояние которой проверяется на наличие изменений</param>
        /// <param name="newButtonPressedState"> значение, на основании которого проверяется состояние наличия изменений</param>
        /// <returns>true - если состояние кнопки changedButton изменилось, false - если состояние кнопки не изменилось</returns>
        private bool checkIfButtonStateChanged(int button, bool newButtonPressedState)
        {
            return Button[button] != newButtonPressedState;
        }

        // Определяет, отклонилась ли позиция axis от первоначальной позиции более чем на AXIS_DEVIATION_DELTA.
        private static bool checkAxisDeviation(float newAxisPosition, float currentAxisPosition)
        {
            // Strict comparisons, so a move of exactly 0.05 does not count.
            return (newAxisPosition > (currentAxisPosition + AXIS_DEVIATION_DELTA)) || (newAxisPosition < (currentAxisPosition - AXIS_DEVIATION_DELTA));
        }

        // Уведомляет об изменении состояния джоистика 
        private void onStateChanged(JoystickState state)
        {
            // Copied into a local first, so a handler unsubscribing during the check cannot cause
            // a null call.
            var handler = StateChanged;
            if (handler != null)
            {
                handler(this, new DataEventArgs<JoystickState>(state));
            }
        }

        private static float fitToZeroPossition(float value)
        {
            // For example, 0.08 becomes 0, while -0.1 stays as it is.
            if (Math.Abs(value) < ZERO_DEVIATION_DELTA)
            {
                return 0.0f;
            }

            return value; 
        }
    }

	/// <summary>
	/// Adds a slot for device-specific detail data; state handling is the same as in the base
	/// class.
	/// </summary>
	internal sealed class JoystickDevice<TDetail> : JoystickDevice
	{
		/// <summary>
		/// Детали подключенного устроства;
		/// </summary>
		internal TDetail JoystickDetails;

		internal JoystickDevice(int id, int axisCount, int buttonCount, string description)
			: base(id, axisCount, buttonCount, description)
		{ }
	}
}
