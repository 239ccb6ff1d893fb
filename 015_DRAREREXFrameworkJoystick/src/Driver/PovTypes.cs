/*
 * Bit flags for POV kinds whose values can be combined, for example Exists | Continuous = 5.
 */
using System;

namespace DRAREREX.Framework.Joystick.Driver
{
    [Flags]
    internal enum PovTypes
    {
        None = 0,
        Exists = 1,
        Discrete = 2,
        Continuous = 4
    }
}
