/*
 * Bundles one joystick's number with its button and axis state arrays, which only the constructor
 * sets.
 */
using DRAREREX.Framework.Contracts.Joystick.ComponentState;

namespace DRAREREX.Framework.Contracts.Joystick
{
    public class JoystickState
    {
        public int JoystickNumber { get; private set; }
        public JoystickButtonState[] Buttons { get; private set; }
        public JoystickAxisState[] Axes { get; private set; }

        /// <summary>
        /// Keeps the caller's own array objects, so later writes to their elements show through
        /// here.
        /// </summary>
        public JoystickState(int joystickNumber, JoystickButtonState[] buttons, JoystickAxisState[] axes)
        {
            JoystickNumber = joystickNumber;
            Buttons = buttons;
            Axes = axes;
        }
    }
}
