/*
 * Base for one joystick component reading: its index within the device and whether it changed in
 * the current update phase, both read-only outside.
 */
namespace DRAREREX.Framework.Joystick.JoystikDevice.ComponentState
{
    public abstract class BaseJoystickComponentState
    {
        protected BaseJoystickComponentState(int componentNumber, bool isChanged)
        {
            Number = componentNumber;
            IsChanged = isChanged;
        }

        public int Number { get; private set; }
        public bool IsChanged { get; private set; }
    }
}
