using System.Collections.Specialized;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.Joystick.TelemetryCommands
{
    /// <summary>
    /// Forwards the axis-derived CommandValue from OneAxisTelemetryCommand unchanged to the
    /// telemetry proxy's IrisAsync on each Execute.
    /// </summary>
    internal class IrisCommand : OneAxisTelemetryCommand
    {
        public IrisCommand(NameValueCollection parameters)
            : base(parameters)
        { }

        public override void Execute(ITelemetryServiceProxy telemetryService)
        {
            telemetryService.IrisAsync(CommandValue);
        }
    }
}
