/*
 * Sends an iris value of 1, scaled by sensitivity, when its button is pressed, and 0 when it is
 * released.
 */
using System.Collections.Specialized;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.Joystick.TelemetryCommands
{
    class IrisOpenCommand : ButtonContinuousTelemetryCommand
    {
        public IrisOpenCommand(NameValueCollection parameters) : base(parameters)
        {
        }

        public override void Execute(ITelemetryServiceProxy telemetryService)
        {
            var commandValue = IsPressed ? 1.0 : 0.0;
            telemetryService.IrisAsync(AdjustAndNormalizeCommandValue(commandValue)); 
        }
    }
}
