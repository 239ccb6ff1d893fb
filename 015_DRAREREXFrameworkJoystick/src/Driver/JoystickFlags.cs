using System;

namespace DRAREREX.Framework.Joystick.Driver
{
    /// <summary>
    /// Which fields joyGetPosEx fills in a JoyInfoEx.
    /// </summary>
    [Flags]
    internal enum JoystickFlags
    {
        All = 0xFF
    }
}
