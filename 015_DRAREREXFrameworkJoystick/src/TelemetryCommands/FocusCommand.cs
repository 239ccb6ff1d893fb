using System.Collections.Specialized;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.Joystick.TelemetryCommands
{
    /// <summary>
    /// Passes the axis-derived CommandValue from OneAxisTelemetryCommand straight to the telemetry
    /// proxy's FocusAsync, without scaling it here.
    /// </summary>
    internal class FocusCommand : OneAxisTelemetryCommand
    {
        public FocusCommand(NameValueCollection parameters)
            : base(parameters)
        { }

        public override void Execute(ITelemetryServiceProxy telemetryService)
        {
            telemetryService.FocusAsync(CommandValue);
        }
    }
}
