/*
 * Base for telemetry commands that act on a numbered preset read from the "Preset" parameter. If
 * that value is missing or is not an integer, Preset stays null, Match always returns false, and
 * Execute in subclasses is never reached through a match.
 */
using System; 
using System.Collections.Specialized; 

using DRAREREX.BusinessLayer.Contracts; 
using DRAREREX.BusinessLayer.Contracts.LogicalObjects; 
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick
{
    internal abstract class PresetTelemetryCommand : ButtonDiscreteTelemetryCommand
    {
        protected TelemetryPreset Preset; 

        protected PresetTelemetryCommand(NameValueCollection parameters)
            : base(parameters)
        {
            int presetNumder = 0;
            if (Int32.TryParse(parameters.Get("Preset"), out presetNumder))
            {
                // For example, Preset value "5" gives TelemetryPreset(5, String.Empty), so the
                // preset carries no name.
                Preset = new TelemetryPreset(presetNumder, String.Empty);
            }
        }

        public override bool Match(JoystickState state)
        {
            // The null check comes first and short-circuits, so base.Match is skipped for a
            // command without a preset.
            return (Preset != null) && base.Match(state); 
        }
    }
}
