/*
 * Queued movement command carrying float x and y values that are passed with the mode to the
 * session's Move. CanRemove accepts only another move command and applies a position rule that
 * protects a zero-zero command from a moving substitute.
 */
using JetBrains.Annotations;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.BusinessLayer.LogicalObjects.TelemetryCommands
{
    public class MoveTelemetryCommand : BaseTelemetryCommand
    {
        private readonly float _xAxisPosition;
        private readonly float _yAxisPosition;

        public MoveTelemetryCommand([NotNull] ITelemetryControlSession telemetry, TelemetryParamMode mode, float x, float y)
            : base(telemetry, mode)
        {
            _xAxisPosition = x;
            _yAxisPosition = y;
        }

        public override bool CanRemove(ICommand command)
        {
            MoveTelemetryCommand substMoveCommand;

            return command.TryCast(out substMoveCommand) && canRemoveByPosition(substMoveCommand);            
        }

        private bool canRemoveByPosition(MoveTelemetryCommand substMoveCommand)
        {
            // False only when this command is (0, 0) and the substitute moves. For example, this
            // (0, 0) with substitute (1, 0) gives false, while this (1, 0) with substitute (0, 0)
            // gives true.
            return _xAxisPosition != 0 || _yAxisPosition != 0 || (substMoveCommand._xAxisPosition == 0 && substMoveCommand._yAxisPosition == 0);
        }

        protected override void ProcessExecute()
        {
            this.Telemetry.Move(this.Mode, _xAxisPosition, _yAxisPosition);
        }

        public override string ToString()
        {
            return string.Format("Mode={0},X={1},Y={2}", this.Mode, _xAxisPosition, _yAxisPosition);
        }
    }
}
