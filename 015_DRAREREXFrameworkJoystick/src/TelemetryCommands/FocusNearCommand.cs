/*
 * Drives focus from a button: pressed gives -1 and released gives 0. The base class adjusts and
 * normalizes that value before FocusAsync, so a release still sends a normalized zero.
 */
using System.Collections.Specialized;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.Joystick.TelemetryCommands
{
    internal class FocusNearCommand : ButtonContinuousTelemetryCommand
    {
        public FocusNearCommand(NameValueCollection parameters)
            : base(parameters)
        { }

        public override void Execute(ITelemetryServiceProxy telemetryService)
        {
            double commandValue = (IsPressed) ? -1 : 0;           
            telemetryService.FocusAsync(AdjustAndNormalizeCommandValue(commandValue));
        }
    }
}
