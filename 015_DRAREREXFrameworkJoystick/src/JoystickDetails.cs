/*
 * Holds the per-axis calibration ranges and point-of-view capabilities for one joystick. It maps a
 * raw axis reading into -1..1, with a small dead zone around the centre.
 */
using DRAREREX.Framework.Joystick.Driver;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.Joystick
{
    internal struct JoystickDetails
    {
        public readonly float[] Min, Max;
        public PovTypes PovTypes;

        private const float ZERO_POSITION_AREA = 0.01f;

        public JoystickDetails(int axesCount)
        {
            Guard.ArgumentInRangeInclusive(axesCount, "axesCount", 0, int.MaxValue);

            Min = new float[axesCount];
            Max = new float[axesCount];
            PovTypes = PovTypes.None;
        }

        public float CalculateOffset(float axisPosition, int axisNumber)
        {
            // A linear map from Min..Max onto -1..1. With Min 0 and Max 65535, a reading of 0
            // gives -1 and 65535 gives 1. Where Min is larger than Max, the axis is inverted.
            var offset = 2 * (axisPosition - Min[axisNumber]) / (Max[axisNumber] - Min[axisNumber]) - 1;
            if (offset > 1.0)
            {
                return 1.0f;
            }

            if (offset < -1.0)
            {
                return -1.0f;
            }

            // Readings within 0.01 of the centre snap to 0, so a resting stick reports no
            // movement.
            if (offset < ZERO_POSITION_AREA && offset > -ZERO_POSITION_AREA)
            {
                return 0.0f;
            }

            return offset;
        }
    }
}
