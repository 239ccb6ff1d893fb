namespace DRAREREX.Framework.Contracts.Joystick.ComponentState
{
    /// <summary>
    /// State of one button or axis of a joystick as read in one poll: its number, its value (a
    /// position for an axis, pressed or not for a button) and whether it changed since the poll before.
    /// </summary>
    public abstract class BaseJoystickComponentState : IJoystickComponentState
    {
        protected BaseJoystickComponentState(int number, object value, bool isChanged)
        {
            Number = number;
            Value = value;
            IsChanged = isChanged;
        }

        public int Number { get; }

        public object Value { get; }

        public bool IsChanged { get; }
    }
}
