/*
 * Abstract base adding a settable double sensitivity value to the global hot-key command for the
 * commands deriving from it.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;

namespace DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry
{
    public abstract class SupportSensitivityCommand: GlobalHotKeyCommand
    {
        public double Sensitivity { get; set; }
    }
}
