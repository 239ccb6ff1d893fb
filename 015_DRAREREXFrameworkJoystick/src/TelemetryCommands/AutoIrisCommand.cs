/*
 * Sends an automatic iris request once each time its configured button is pressed; no value is
 * taken from the state.
 */
using System.Collections.Specialized;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.Joystick.TelemetryCommands
{
    class AutoIrisCommand : ButtonDiscreteTelemetryCommand
    {
        public AutoIrisCommand(NameValueCollection parameters) : base(parameters)
        {
        }

        public override void Execute(ITelemetryServiceProxy telemetryService)
        {
            telemetryService.AutoIris();
        }
    }
}
