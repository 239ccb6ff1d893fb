using System;

namespace DRAREREX.Framework.Joystick.Driver
{
    /// <summary>
    /// Capability bits of a JoyCapsEx as joyGetDevCaps reports them.
    /// </summary>
    [Flags]
    internal enum JoystickCapsFlags
    {
        HasPov = 0x10,
        HasPov4Dir = 0x20,
        HasPovContinuous = 0x40
    }
}
