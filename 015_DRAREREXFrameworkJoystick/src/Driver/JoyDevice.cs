/*
 * Turns raw joystick readings into axis values in the range -1..1 and button flags for one device.
 * The constructor sizes Axes, Min and Max from the capabilities, adding two trailing slots when
 * the POV flag is set, and fills the ranges of up to six ordinary axes. Each UpdatePosition call
 * rescales those axes, maps the POV reading onto the two extra slots and copies the button bits,
 * reporting whether anything changed since the previous call.
 */
using System;
using System.Security;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.Joystick.Driver
{
    internal class JoyDevice : IJoyCaps
    {
        #region Variables

        /// <summary>
        /// Half-width of the dead zone: any scaled value strictly between -0.01 and 0.01 is
        /// reported as 0.
        /// </summary>
        private const float ZERO_POSITION_AREA = 0.01f;
        private JoyCapsEx _caps;

        #endregion

        #region Properties

        internal int Id
        {
            get;
            private set;
        }
        public float[] Axes
        {
            get;
            private set;
        }
        public bool[] Buttons
        {
            get;
            private set;
        }
        public float AxisDeviationDelta
        {
            get;
            set;
        }
        public float[] Min
        {
            get;
            private set;
        }
        public float[] Max
        {
            get;
            private set;
        }
        public string ProductName
        {
            // Prefixed with Id, e.g. Id 2 gives "2." followed by the product name from the
            // capabilities.
            get { return String.Format("{0}.{1}", Id, _caps.ProductName); }
        }
        public int NumButtons
        {
            get { return Buttons.Length; }
        }
        public int NumAxes
        {
            get { return Axes.Length; }
        }

        #endregion

        #region Constructors

        internal JoyDevice(int id, JoyCapsEx caps)
        {
            Id = id;
            _caps = caps;
            // The two extra POV slots sit at the end, e.g. 4 axes plus POV give 6 slots, with POV
            // x at index 4 and y at index 5.
            int arraySize = (caps.Capabilities & JoystickCapsFlags.HasPov) != 0 ? caps.NumAxes + 2 : caps.NumAxes;

            Axes = new float[arraySize];
            Min = new float[arraySize];
            Max = new float[arraySize];
            setAxesRange(caps);
            Buttons = new bool[caps.NumButtons];
        }

        #endregion

        #region Public methods

        internal bool UpdatePosition(JoyInfoEx info)
        {
            // Non-short-circuit | makes all three updates run on every call; with || an axis
            // change would leave the POV and button state stale.
            return updateOrdinalAxesState(info) | updatePovAxesState(info) | updateButtonsState(info);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Maps a raw position linearly from Min..Max onto -1..1, clamps values outside that range
        /// and snaps the dead zone to 0. E.g. with Min 0 and Max 65535, a position of 65535 gives 1
        /// and 0 gives -1, while 32767 gives about -0.00002, which becomes 0.
        /// </summary>
        private float calculateOffset(float axisPosition, int axisNumber)
        {
            float result = (2.0f * (axisPosition - Min[axisNumber]) / (Max[axisNumber] - Min[axisNumber])) - 1.0f;
            if (result > 1) return 1;
            else if (result < -1) return -1;
            else if ((result < ZERO_POSITION_AREA) && (result > -ZERO_POSITION_AREA)) return 0;
            return result;
        }

        /// <summary>
        /// Fills the ranges in the fixed order X, Y, Z, R, U, V and stops after NumAxes slots. For
        /// Y, Z and V the device maximum is stored as Min, so calculateOffset turns YMax into -1
        /// and YMin into 1, inverting those axes. The POV slots are never scaled.
        /// </summary>
        private void setAxesRange(JoyCapsEx caps)
        {
            int i = 0;
            if (i < caps.NumAxes)
            {
                Min[i] = caps.XMin;
                Max[i] = caps.XMax;
                i++;
            }
            if (i < caps.NumAxes)
            {
                Min[i] = caps.YMax;
                Max[i] = caps.YMin;
                i++;
            }
            if (i < caps.NumAxes)
            {
                Min[i] = caps.ZMax;
                Max[i] = caps.ZMin;
                i++;
            }
            if (i < caps.NumAxes)
            {
                Min[i] = caps.RMin;
                Max[i] = caps.RMax;
                i++;
            }
            if (i < caps.NumAxes)
            {
                Min[i] = caps.UMin;
                Max[i] = caps.UMax;
                i++;
            }
            if (i < caps.NumAxes)
            {
                Min[i] = caps.VMax;
                Max[i] = caps.VMin;
            }
        }

        /// <summary>
        /// Writes only when the index is in range and the value differs at all; returns whether a
        /// write happened.
        /// </summary>
        private bool updateAxis(int number, float value)
        {
            if ((number < Axes.Length) && (Math.Abs(Axes[number] - value) > double.Epsilon))
            {
                Axes[number] = value;
                return true;
            }
            return false;
        }

        private bool updateOrdinalAxesState(JoyInfoEx info)
        {
            bool result = false;

            // Only indices 0 to 5 have a case, so when more than six axes are reported, the slots
            // beyond the sixth stay 0.
            for (Int32 i = 0; i < _caps.NumAxes; i++)
            {
                switch (i)
                {
                    case 0:
                        {
                            result |= updateAxis(i, calculateOffset(info.XPos, i));
                            break;
                        }
                    case 1:
                        {
                            result |= updateAxis(i, calculateOffset(info.YPos, i));
                            break;
                        }
                    case 2:
                        {
                            result |= updateAxis(i, calculateOffset(info.ZPos, i));
                            break;
                        }
                    case 3:
                        {
                            result |= updateAxis(i, calculateOffset(info.RPos, i));
                            break;
                        }
                    case 4:
                        {
                            result |= updateAxis(i, calculateOffset(info.UPos, i));
                            break;
                        }
                    case 5:
                        {
                            result |= updateAxis(i, calculateOffset(info.VPos, i));
                            break;
                        }
                }
            }

            return result;
        }

        private bool updatePovAxesState(JoyInfoEx info)
        {
            bool result = false;
            float x = 0;
            float y = 0;

            if ((_caps.Capabilities & JoystickCapsFlags.HasPov) != 0)
            {
                // When the low 16 bits are all ones, x and y stay 0, so both POV slots are reset
                // to centre.
                if ((UInt16)info.Pov != UInt16.MaxValue)
                {
                    // For example, 4500 gives x 1 and y 1, 0 gives x 0 and y 1, 9000 gives x 1 and
                    // y 0, and 22500 gives x -1 and y -1.
                    if (((UInt32)info.Pov > 27000) || ((UInt32)info.Pov < 9000))
                        y = 1;
                    if (((UInt32)info.Pov > 0) && ((UInt32)info.Pov < 18000))
                        x = 1;
                    if (((UInt32)info.Pov > 9000) && ((UInt32)info.Pov < 27000))
                        y = -1;
                    if (((UInt32)info.Pov > 18000))
                        x = -1;
                }

                result |= updateAxis(Axes.Length - 2, x);
                result |= updateAxis(Axes.Length - 1, y);
            }

            return result;
        }

        private bool updateButtonsState(JoyInfoEx info)
        {
            bool result = false;
            for (int i = 0; i < Buttons.Length; i++)
            {
                // Button i is bit i of the mask, so a mask of 5 marks buttons 0 and 2 as pressed.
                bool state = (info.Button & (1 << i)) != 0;
                result |= (Buttons[i] != state);
                Buttons[i] = state;
            }

            return result;
        }

        #endregion
    }
}
