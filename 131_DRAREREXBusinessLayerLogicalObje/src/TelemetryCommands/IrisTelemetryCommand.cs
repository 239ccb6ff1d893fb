/*
 * Queued iris lever command that passes its mode and lever position to the session's Iris.
 * CanRemove lets a newer iris command stand in for this one, except when this position is zero and
 * the newer one is non-zero.
 */
using JetBrains.Annotations;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.BusinessLayer.LogicalObjects.TelemetryCommands
{
    public class IrisTelemetryCommand : BaseTelemetryCommand
    {
        private readonly double _leverPosition;

        public IrisTelemetryCommand(
            [NotNull] ITelemetryControlSession telemetry,
            TelemetryParamMode mode,
            double leverPosition)
            : base(telemetry, mode)
        {
            _leverPosition = leverPosition;
        }

        public override bool CanRemove(ICommand command)
        {
            IrisTelemetryCommand substIrisCommand;

            // Examples: this 0.3 with substitute 0.7 gives true; this 0 with substitute 0.7 gives
            // false; this 0 with substitute 0 gives true.
            return command.TryCast(out substIrisCommand) && !(_leverPosition == 0 && substIrisCommand._leverPosition != 0);
        }

        protected override void ProcessExecute()
        {
            this.Telemetry.Iris(this.Mode, _leverPosition);
        }

        public override string ToString()
        {
            return string.Format("Mode={0},Position={1}", this.Mode, _leverPosition);
        }
    }
}
