/*
 * Queued command that switches the session to automatic iris. Its stored mode is
 * TelemetryParamMode.Area and is used only in the ToString text, and CanRemove always returns
 * false for it.
 */
using JetBrains.Annotations;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.BusinessLayer.LogicalObjects.TelemetryCommands
{
    public class AutoIrisTelemetryCommand : BaseTelemetryCommand
    {
        public AutoIrisTelemetryCommand([NotNull] ITelemetryControlSession telemetry)
            : base(telemetry, TelemetryParamMode.Area) {}

        protected override bool LogExecutionOptions
        {
            get { return true; }
        }

        protected override void ProcessExecute()
        {
            this.Telemetry.IrisAuto();
        }

        public override string ToString()
        {
            return string.Format("Mode={0}", Mode);
        }
    }
}
