/*
 * Bit flags for telemetry controls. Each member is a distinct power of two, so they combine with
 * |: ContinuousJoystick | Presets is 0x101. None is zero.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.TelemetryPanel
{
    [Flags]
    public enum AvailableTelemetryControls
    {
        None = 0,
        ContinuousJoystick = 0x1,
        DiscreteJoystick = 0x2,
        ContinuousFocusLever = 0x4,
        DiscreteFocusLever = 0x8,
        ContinuousIrisLever = 0x10,
        DiscreteIrisLever = 0x20,
        ContinuousZoomLever = 0x40,
        DiscreteZoomLever = 0x80,
        Presets = 0x100
    }
}
