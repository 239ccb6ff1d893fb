namespace DRAREREX.Framework.Joystick.Driver
{
    /// <summary>
    /// Result code of the Windows multimedia joystick functions (joyGetDevCaps, joyGetPosEx).
    /// </summary>
    internal enum JoystickError
    {
        NoError = 0
    }
}
