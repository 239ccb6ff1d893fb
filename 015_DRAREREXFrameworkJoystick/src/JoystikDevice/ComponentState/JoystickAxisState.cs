/*
 * Axis reading holding the value, the previous value and the direction of change; the defaults
 * describe an unchanged axis with no previous value and no deviation.
 */
namespace DRAREREX.Framework.Joystick.JoystikDevice.ComponentState
{
    public class JoystickAxisState : BaseJoystickComponentState
    {
        /// <summary>
        /// JoystickDevice passes a previous value and a deviation only when the axis moved past its
        /// threshold, setting isChanged true at the same time.
        /// </summary>
        public JoystickAxisState(int axisNumber, float value, float? prevValue = null,
            AxisDeviation deviation = AxisDeviation.None, bool isChanged = false)
            : base(axisNumber, isChanged)
        {
            Value = value;
            Deviation = deviation;
            PrevValue = prevValue;
        }

        public float Value { get; private set; }
        public AxisDeviation Deviation { get; private set; }
        public float? PrevValue { get; private set; }
    }
}
