/*
 * Maps a joystick state to the telemetry commands it should trigger.
 */
using System.Collections.Generic;

namespace DRAREREX.Framework.Contracts.Joystick
{
    public interface IJoystickTelemetryConfiguration
    {
        IEnumerable<ITelemetryCommand> GetCommands(JoystickState state);
    }
}
