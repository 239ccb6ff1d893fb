/*
 * Base for telemetry commands driven by one configured axis. It matches when that axis changes,
 * stores the axis position, and exposes it scaled by sensitivity as CommandValue.
 */
using System.Collections.Specialized;
using DRAREREX.Framework.Contracts.Joystick;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.Joystick
{
    abstract class OneAxisTelemetryCommand : BaseTelemetryCommandWithSensitivity
    {
        private float _axisPosition;

        protected int AxisIndex { get; private set; }
        /// <summary>
        /// Recomputed on every read from the position captured by the last SetParameters.
        /// </summary>
        protected double CommandValue { get { return AdjustAndNormalizeCommandValue(_axisPosition); } }

        protected OneAxisTelemetryCommand(NameValueCollection parameters) : base(parameters)
        {
            int axis;
            if (int.TryParse(parameters.Get("Axis"), out axis))
            {
                // Unlike Button, Axis is used as given and is 0-based: Axis=2 selects the third
                // axis. A missing value leaves the index at 0.
                AxisIndex = axis;
            }
        }

        public override bool Match(JoystickState state)
        {
            var commandMatched = (AxisIndex >= 0 && AxisIndex < state.Axes.Length);

            return commandMatched && (state.Axes[AxisIndex].IsChanged);
        }

        public override void SetParameters(JoystickState state)
        {
            // Throws for an index outside this joystick's axes, so Match has to accept the state
            // before this is called.
            Guard.ArgumentInRangeInclusive(AxisIndex, "Axis" , 0, state.Axes.Length - 1);

            _axisPosition = state.Axes[AxisIndex].Value;
        }
    }
}
