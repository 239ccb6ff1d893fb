/*
 * Sends the configured axis position, scaled by sensitivity, as a zoom value whenever that axis
 * changes.
 */
using System.Collections.Specialized;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.Joystick.TelemetryCommands
{
    class ZoomCommand : OneAxisTelemetryCommand
    {
        public ZoomCommand(NameValueCollection parameters) : base(parameters)
        {
        }

        public override void Execute(ITelemetryServiceProxy telemetryService)
        {
            telemetryService.ZoomAsync(CommandValue);
        }
    }
}
