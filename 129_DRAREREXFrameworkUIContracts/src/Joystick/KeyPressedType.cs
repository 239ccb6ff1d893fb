/*
 * Press types for a hot key. Down and None take the implicit values 0 and 1, so
 * default(KeyPressedType) is Down. From Single on, each member is a distinct power of two from 2
 * to 64.
 */
namespace DRAREREX.Framework.UI.Contracts.Joystick
{
    public enum KeyPressedType
    {
        Down,
        None,
        Single = 2,
        RepeatWhilePressed = 4,
        PressAndHold = 8,
        Keyboard = 16,
        PressedStateChanged = 32,
        ValueChanged = 64,
    }
}
