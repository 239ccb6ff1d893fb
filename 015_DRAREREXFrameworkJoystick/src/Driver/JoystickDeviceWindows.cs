/*
 * Holds the live state of one joystick: axis values normalised to [-1, 1], button flags, and
 * per-axis ranges taken from a JoyCapsEx. The constructor sizes the axis arrays, adding two
 * trailing hat-switch axes when HasPov is set, and fills Min and Max. UpdatePosition takes a
 * JoyInfoEx snapshot, refreshes ordinary axes, hat axes and buttons in that order, and returns
 * whether any value changed.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.Framework.Joystick.Driver
{
    internal class JoystickDeviceWindows : IJoyCaps
    {
        /// <summary>
        /// Dead zone half-width: normalised offsets strictly between -0.01 and 0.01 are reported as
        /// 0.
        /// </summary>
        private const float ZERO_POSITION_AREA = 0.01f;

        private readonly JoyCapsEx _caps;

        internal int Id { get; private set; }

        public float[] Axes { get; private set; }

        public bool[] Buttons { get; private set; }

        public float[] Min { get; private set; }

        public float[] Max { get; private set; }

        public string ProductName { get; }

        public int NumButtons => Buttons.Length;

        public int NumAxes => Axes.Length;

        internal JoystickDeviceWindows(int id, string productName, JoyCapsEx caps)
        {
            Id = id;
            _caps = caps;
            ProductName = productName;

            // With a POV the last two slots hold the hat as X then Y. For example, 4 axes plus a
            // POV gives 6 slots, with the hat at indices 4 and 5. Those slots keep Min and Max at
            // 0 because setAxesRange fills only NumAxes entries.
            var axesSize = (caps.Capabilities & JoystickCapsFlags.HasPov) != 0 ? caps.NumAxes + 2 : caps.NumAxes;
            Axes = new float[axesSize];
            Min = new float[axesSize];
            Max = new float[axesSize];

            setAxesRange(caps);
            Buttons = new bool[caps.NumButtons];
        }

        private float calculateOffset(float axisPosition, int axisNumber)
        {
            // Maps Min..Max linearly onto -1..1. With Min 0 and Max 65535, position 65535 gives 1,
            // and position 32767 gives about -0.000015, which the dead-zone check below turns into
            // 0.
            var offset = 2 * (axisPosition - Min[axisNumber]) / (Max[axisNumber] - Min[axisNumber]) - 1;

            // Clamps positions reported outside the stored range.
            if (offset > 1)
            {
               return 1;
            }

            if (offset < -1)
            {
                return -1;
            }

            if (offset < ZERO_POSITION_AREA && offset > -ZERO_POSITION_AREA)
            {
                return 0;
            }

            return offset;
        }

        /// <summary>
        /// Fills ranges in the fixed order X, Y, Z, R, U, V and stops after caps.NumAxes entries.
        /// Y, Z and V store their max as Min and their min as Max, so calculateOffset inverts them:
        /// Y at YMin maps to +1. The index order must match the switch in updateOrdinalAxesState.
        /// </summary>
        private void setAxesRange(JoyCapsEx caps)
        {
            int currentAxis = 0;
            if (currentAxis < caps.NumAxes)
            {
                Min[currentAxis] = caps.XMin;
                Max[currentAxis] = caps.XMax;
                currentAxis++;
            }
            if (currentAxis < caps.NumAxes)
            {
                Min[currentAxis] = caps.YMax;
                Max[currentAxis] = caps.YMin;
                currentAxis++;
            }
            if (currentAxis < caps.NumAxes)
            {
                Min[currentAxis] = caps.ZMax;
                Max[currentAxis] = caps.ZMin;
                currentAxis++;
            }
            if (currentAxis < caps.NumAxes)
            {
                Min[currentAxis] = caps.RMin;
                Max[currentAxis] = caps.RMax;
                currentAxis++;
            }
            if (currentAxis < caps.NumAxes)
            {
                Min[currentAxis] = caps.UMin;
                Max[currentAxis] = caps.UMax;
                currentAxis++;
            }
            if (currentAxis < caps.NumAxes)
            {
                Min[currentAxis] = caps.VMax;
                Max[currentAxis] = caps.VMin;
            }
        }

        private bool updateAxis(int number, float value)
        {
            // Reports a change only when the value differs at all. Indices beyond Axes.Length are
            // ignored and count as unchanged.
            if (number < Axes.Length && Math.Abs(Axes[number] - value) > double.Epsilon)
            {
                Axes[number] = value;
                return true;
            }

            return false;
        }

        private bool updateOrdinalAxesState(JoyInfoEx info)
        {
            bool result = false;
            // Index i maps to X, Y, Z, R, U, V in the same order as setAxesRange. Any index above
            // 5 matches no case and is left untouched.
            for (int i = 0; i < _caps.NumAxes; ++i)
            {
                switch (i)
                {
                    case 0:
                        result |= updateAxis(i, calculateOffset(info.XPos, i));
                        break;
                    case 1:
                        result |= updateAxis(i, calculateOffset(info.YPos, i));
                        break;
                    case 2:
                        result |= updateAxis(i, calculateOffset(info.ZPos, i));
                        break;
                    case 3:
                        result |= updateAxis(i, calculateOffset(info.RPos, i));
                        break;
                    case 4:
                        result |= updateAxis(i, calculateOffset(info.UPos, i));
                        break;
                    case 5:
                        result |= updateAxis(i, calculateOffset(info.VPos, i));
                        break;
                }
            }

            return result;
        }

        private bool updatePovAxesState(JoyInfoEx info)
        {
            bool result = false;
            float hatSwitchXOffset = 0;
            float hatSwitchYOffset = 0;
            // Process HAT switch if the joystick has one
            if ((_caps.Capabilities & JoystickCapsFlags.HasPov) != 0)
            {
                // When the low 16 bits are 0xffff, both hat offsets stay 0. Traced examples: Pov 0
                // gives (X 0, Y 1); 4500 gives (1, 1); 9000 gives (1, 0); 13500 gives (1, -1).
                if ((ushort)info.Pov != 0xffff)
                {
                    if (info.Pov > 27000 || info.Pov < 9000)
                        hatSwitchYOffset = 1;
                    if (info.Pov > 0 && info.Pov < 18000)
                        hatSwitchXOffset = 1;
                    if (info.Pov > 9000 && info.Pov < 27000)
                        hatSwitchYOffset = -1;
                    if (info.Pov > 18000)
                        hatSwitchXOffset = -1;
                }
                // These writes happen even when both offsets are 0, so a released hat resets its
                // two axes and still reports the change.
                result |= updateAxis(Axes.Length - 2, hatSwitchXOffset);
                result |= updateAxis(Axes.Length - 1, hatSwitchYOffset);
            }

            return result;
        }

        private bool updateButtonsState(JoyInfoEx info)
        {
            bool result = false;
            for (int i = 0; i < Buttons.Length; ++i)
            {
                // Button i reads bit i of the mask. For example, Button 0b101 marks buttons 0 and
                // 2 as pressed.
                var pressed = (info.Button & (1u << i)) != 0;
                result |= Buttons[i] != pressed;
                Buttons[i] = pressed;
            }

            return result;
        }

        internal bool UpdatePosition(JoyInfoEx info)
        {
            // Each `|=` evaluates its call, so all three updates run on every poll even after an
            // earlier one reports a change.
            bool result = updateOrdinalAxesState(info);
            result |= updatePovAxesState(info);
            result |= updateButtonsState(info);

            return result;
        }
    }
}
