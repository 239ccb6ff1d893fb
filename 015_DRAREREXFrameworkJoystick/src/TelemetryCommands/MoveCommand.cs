/*
 * Drives MoveAsync from two configured axes. It matches when either axis changes, captures both
 * positions, and sends both scaled by sensitivity. A change on one axis therefore also resends the
 * other axis's current value.
 */
using System.Collections.Specialized;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Contracts.Joystick;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.Joystick.TelemetryCommands
{
    class MoveCommand : BaseTelemetryCommandWithSensitivity
    {
        private readonly int _xAxisIndex;
        private readonly int _yAxisIndex;
        private float _xAxisPosition;
        private float _yAxisPosition;

        public MoveCommand(NameValueCollection parameters) : base(parameters)
        {
            // Axes are 0-based. A failed parse sets the field to 0, the first axis, because
            // TryParse always writes its out argument.
            int.TryParse(parameters.Get("XAxis"), out _xAxisIndex);
            int.TryParse(parameters.Get("YAxis"), out _yAxisIndex);
        }

        public override bool Match(JoystickState state)
        {
            var commandMatched = (_xAxisIndex >= 0 && _xAxisIndex < state.Axes.Length) &&
                (_yAxisIndex >= 0 && _yAxisIndex < state.Axes.Length);

            // A change on either axis is enough, since every move sends both values.
            return commandMatched && (state.Axes[_xAxisIndex].IsChanged || state.Axes[_yAxisIndex].IsChanged);
        }

        public override void SetParameters(JoystickState state)
        {
            Guard.ArgumentInRangeInclusive(_xAxisIndex, "_xAxisIndex", 0, state.Axes.Length - 1);
            Guard.ArgumentInRangeInclusive(_yAxisIndex, "_yAxisIndex", 0, state.Axes.Length - 1);

            _xAxisPosition = state.Axes[_xAxisIndex].Value;
            _yAxisPosition = state.Axes[_yAxisIndex].Value;
        }

        public override void Execute(ITelemetryServiceProxy telemetryService)
        {
            // Example: Sensitivity 2 with x 0.3 and y -0.7 gives 0.6 and -1.4 before fitting to
            // -1..1.
            double horizontalCommandValue = AdjustAndNormalizeCommandValue(_xAxisPosition);
            double verticalCommandValue = AdjustAndNormalizeCommandValue(_yAxisPosition);

            telemetryService.MoveAsync(horizontalCommandValue, verticalCommandValue);
        }
    }
}
