/*
 * Describes one button by number, pressed flag and change flag; the new Value casts the base
 * object to bool.
 */
namespace DRAREREX.Framework.Contracts.Joystick.ComponentState
{
    public class JoystickButtonState : BaseJoystickComponentState
    {
        public JoystickButtonState(int buttonNumber, bool isPressed, bool isChanged)
            : base(buttonNumber, isPressed, isChanged)
        { }

        public new bool Value => (bool)base.Value;
    }
}
