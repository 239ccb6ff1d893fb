/*
 * Queued focus lever command that passes its mode and lever position to the session's Focus.
 * CanRemove lets a newer focus command stand in for this one, except when this is a zero position
 * and the newer position is non-zero.
 */
using JetBrains.Annotations;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.BusinessLayer.LogicalObjects.TelemetryCommands
{
    public class FocusTelemetryCommand : BaseTelemetryCommand
    {
        private readonly double _leverPosition;

        public FocusTelemetryCommand(
            [NotNull] ITelemetryControlSession telemetry,
            TelemetryParamMode mode,
            double leverPosition)
            : base(telemetry, mode)
        {
            _leverPosition = leverPosition;
        }

        public override bool CanRemove(ICommand command)
        {
            FocusTelemetryCommand substFocusCommand;

            // Examples: this 0.5 with substitute 0 gives true; this 0 with substitute 0.5 gives
            // false; a non-focus substitute gives false.
            return command.TryCast(out substFocusCommand) && !(_leverPosition == 0 && substFocusCommand._leverPosition != 0);
        }

        protected override void ProcessExecute()
        {
            this.Telemetry.Focus(this.Mode, _leverPosition);
        }

        public override string ToString()
        {
            return string.Format("Mode={0},Position={1}", this.Mode, _leverPosition);
        }
    }
}
