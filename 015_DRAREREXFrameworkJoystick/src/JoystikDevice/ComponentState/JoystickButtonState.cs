/*
 * Button reading carrying its pressed state; isChanged defaults to false, so only explicitly
 * flagged instances count as changes in an update.
 */
namespace DRAREREX.Framework.Joystick.JoystikDevice.ComponentState
{
    public class JoystickButtonState : BaseJoystickComponentState
    {
        public JoystickButtonState(int buttonNumber, bool isPressed, bool isChanged = false)
            : base(buttonNumber, isChanged)
        {
            IsPressed = isPressed;
        }

        public bool IsPressed { get; private set; }
    }
}
