/*
 * A command built in absolute-move mode that sends a stored absolute position to the session's
 * AbsoluteMove when executed.
 */
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.LogicalObjects.Telemetry;
using DRAREREX.Framework.Utility.Contracts;

namespace DRAREREX.BusinessLayer.LogicalObjects.TelemetryCommands
{
    public class ZoomToPointTelemetryCommand : BaseTelemetryCommand
    {
        private readonly AbsolutePositionInformation _absolutePosition;
        public ZoomToPointTelemetryCommand(ITelemetryControlSession telemetry, AbsolutePositionInformation absolutePosition)
            : base(telemetry, TelemetryParamMode.AbsoluteMove)
        {
            _absolutePosition = absolutePosition;
        }

        /// <summary>
        /// Returns true for any other zoom-to-point command, whatever its position, and false for
        /// every other command type.
        /// </summary>
        public override bool CanRemove(ICommand command) => command is ZoomToPointTelemetryCommand;
        
        protected override void ProcessExecute() => Telemetry.AbsoluteMove(_absolutePosition);

        public override string ToString()
            => $"Position={_absolutePosition}";

    }
}
