/*
 * A command built in absolute-move mode that, when executed, passes the stored center point to the
 * session's PointMove.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.LogicalObjects.Telemetry;

namespace DRAREREX.BusinessLayer.LogicalObjects.TelemetryCommands
{
    public class PointAutoTelemetryCommand : BaseTelemetryCommand
    {
        private readonly PointF _center;
        public PointAutoTelemetryCommand(ITelemetryControlSession telemetry, PointF center)
            : base(telemetry, TelemetryParamMode.AbsoluteMove)
        {
            _center = center;
        }

        protected override void ProcessExecute()
            => Telemetry.PointMove(_center);

        public override string ToString()
            => $"Center={_center}";
    }
}
