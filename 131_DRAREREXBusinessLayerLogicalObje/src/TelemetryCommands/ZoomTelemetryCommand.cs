/*
 * A command that holds a mode and a lever position and forwards both to the session's Zoom when
 * executed.
 */
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.LogicalObjects.Telemetry;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;

namespace DRAREREX.BusinessLayer.LogicalObjects.TelemetryCommands
{
    public class ZoomTelemetryCommand : BaseTelemetryCommand
    {
        private readonly double _leverPosition;
        public ZoomTelemetryCommand(ITelemetryControlSession telemetry, TelemetryParamMode mode, double leverPosition)
            : base(telemetry, mode)
        {
            _leverPosition = leverPosition;
        }

        public override bool CanRemove(ICommand command)
        {
            // True when the other command is a zoom command and either this position is nonzero or
            // the other's is zero. For example: this 0.5 with other 0.3 gives true, 0 with 0 gives
            // true, and 0 with 0.3 gives false. The comparison with zero is exact.
            return command.TryCast(out ZoomTelemetryCommand zoomCommand)
                   && (!(_leverPosition == 0) || zoomCommand._leverPosition == 0);
        }

        protected override void ProcessExecute() => Telemetry.Zoom(Mode, _leverPosition);

        public override string ToString()
            => $"Mode={Mode},Position={_leverPosition}"; 
    }
}
