/*
 * Queued command that switches the session to automatic focus. Its stored mode is
 * TelemetryParamMode.Area and is used only by ToString, and CanRemove always returns false for it.
 */
using JetBrains.Annotations;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.BusinessLayer.LogicalObjects.TelemetryCommands
{
    public class AutoFocusTelemetryCommand : BaseTelemetryCommand
    {
        public AutoFocusTelemetryCommand([NotNull] ITelemetryControlSession telemetry)
            : base(telemetry, TelemetryParamMode.Area) { }

        protected override bool LogExecutionOptions
        {
            get { return true; }
        }

        /// <summary>
        /// No arguments are passed; the session applies its own automatic focus.
        /// </summary>
        protected override void ProcessExecute()
        { 
            this.Telemetry.FocusAuto();
        }

        public override string ToString()
        {
            return string.Format("Mode={0}", Mode);
        }
    }
}
