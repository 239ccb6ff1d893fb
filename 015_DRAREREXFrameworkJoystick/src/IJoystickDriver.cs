/*
 * Driver calls that read device capabilities and position by joystick id, each reporting a
 * JoystickError, and count supported devices.
 */
namespace DRAREREX.Framework.Joystick
{
    interface IJoystickDriver
    {
        Driver.JoystickError GetJoystickDeviceCaps(int uJoyID, out Driver.JoyCapsEx pjc, int cbjc);
        Driver.JoystickError GetJoystickPosition(int uJoyID, ref Driver.JoyInfoEx pji);
        int GetSupportedDeviceCount();
    }
}
