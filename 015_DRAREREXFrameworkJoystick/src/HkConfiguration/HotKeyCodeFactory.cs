/*
 * Turns a saved device type name and hot-key string into a key-code object, returning a keyboard
 * or a joystick code for the two recognised type names and null for any other.
 */
using DRAREREX.Framework.Joystick.NativeKeyboard;
using DRAREREX.Framework.Joystick.StandardJoystick;
using DRAREREX.Framework.UI.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.HkConfiguration
{
    public abstract class HotKeyCodeFactory
    {
        public static IHotKeyCode CreateKeyCode(string deviceTypeName, string hotKey)
        {
            switch (deviceTypeName)
            {
                case "NativeKeyboard":
                    return new KeyboardPressedKeyCode(hotKey);
                // Matched exactly and case-sensitively against the DeviceTypeName stored in
                // configuration files.
                case "StandartJoystick":
                    return new JoystickPressedKeyCode(hotKey);
                default:
                    return null;
            }
        }
    }
}
