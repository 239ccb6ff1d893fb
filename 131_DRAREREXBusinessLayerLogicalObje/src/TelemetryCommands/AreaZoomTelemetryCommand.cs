/*
 * Queued command that forwards a rectangle to the session's AreaZoom when executed. It is built
 * with TelemetryParamMode.Area and keeps the base rule that CanRemove always returns false.
 */
using System.Drawing;
using JetBrains.Annotations;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.BusinessLayer.LogicalObjects.TelemetryCommands
{
    public class AreaZoomTelemetryCommand : BaseTelemetryCommand
    {
        private readonly RectangleF _zoomedArea;

        public AreaZoomTelemetryCommand(
            [NotNull] ITelemetryControlSession telemetry,
            RectangleF zoomedArea)
            : base(telemetry, TelemetryParamMode.Area)
        {
            _zoomedArea = zoomedArea;
        }

        protected override void ProcessExecute()
        {
            this.Telemetry.AreaZoom(_zoomedArea);
        }

        public override string ToString()
        {
            // Debug text that the base ExecuteAsync writes when execution logging is on.
            return string.Format("Area={0}", _zoomedArea);
        }
    }
}
