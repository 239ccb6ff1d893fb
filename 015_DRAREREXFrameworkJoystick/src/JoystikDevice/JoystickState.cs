/*
 * Holds one snapshot of a joystick, as the state of each button and each axis, which is passed
 * with state-change events.
 */
using DRAREREX.Framework.Joystick.JoystikDevice.ComponentState;

namespace DRAREREX.Framework.Joystick.JoystikDevice
{
    public class JoystickState
    {
        public JoystickButtonState[] Buttons { get; set; }
        public JoystickAxisState[] Axes { get; set; }

        public JoystickState(JoystickButtonState[] buttons, JoystickAxisState[] axes)
        {
            Buttons = buttons;
            Axes = axes;
        }
    }
}
