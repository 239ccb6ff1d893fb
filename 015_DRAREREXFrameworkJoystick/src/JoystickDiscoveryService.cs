/*
 * Finds joysticks through the native Windows driver and polls their positions on a Windows Forms
 * timer every 100 milliseconds. Discovery builds a device for each supported id whose capabilities
 * can be read, and records its axis ranges and point-of-view support in the details. Polling reads
 * each device's position and converts its axes to -1..1. It also turns the point-of-view hat into
 * two extra axes at the end and copies the button bits. Start rediscovers and starts polling. Stop
 * only stops the timer, so devices found earlier stay in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.Contracts.Joystick;
using DRAREREX.Framework.Joystick.Driver;
using DRAREREX.Framework.Utility.Logging;

namespace DRAREREX.Framework.Joystick
{
    public class JoystickDiscoveryService : IJoystickDiscoveryService
    {
        /// <summary>
        /// The poll interval in milliseconds, as the Windows Forms timer expects.
        /// </summary>
        private const int DISCOVERY_INTERVAL = 100;

        /// <summary>
        /// A Windows Forms timer raises Tick through the message loop of the thread that created
        /// it, so polling and the state events it triggers run on that thread.
        /// </summary>
        private readonly Timer _timer;
        private readonly List<JoystickDevice<JoystickDetails>> _joysticks;
        private readonly IJoystickDriver _joystickDriver;

        public JoystickDiscoveryService()
        {
            _timer = new Timer {Interval = DISCOVERY_INTERVAL};
            _timer.Tick += onTimer_Tick;

            _joysticks = new List<JoystickDevice<JoystickDetails>>();
            _joystickDriver = new JoystickDriverWindowsNative();
            // Discovery also runs here, so Joysticks is already filled before Start is called.
            reinitializeJoysticks();
        }

        public IEnumerable<IJoystickDevice> Joysticks => _joysticks.Cast<IJoystickDevice>();

        public void Start()
        {
            reinitializeJoysticks();
            _timer.Start();
        }

        public void Stop()
        {
            _timer.Stop();
        }

        #region Private methods

        private void onTimer_Tick(object sender, EventArgs e)
        {
            updateJoysticksState();
        }

        private void reinitializeJoysticks()
        {
            int joystickCount = _joystickDriver.GetSupportedDeviceCount();

            for (int joystickId = 0; joystickId < joystickCount; joystickId++)
            {
                int id = joystickId;

                // Ids already in the list are skipped, so repeated calls only add new devices and
                // never remove any.
                if (!_joysticks.Exists(device => device.Id == id))
                {
                    JoystickDevice<JoystickDetails> joystick = detectJoystickDevice(joystickId);

                    // A null result means the capabilities could not be read. That id is not added
                    // and is tried again on the next rediscovery.
                    if (joystick != null)
                    {
                        Log.Info("[JoystickDiscoveryService] Discovered joystick {0}. Description - {1}. Axis count - {2}. Button count - {3}.",
                            joystickId, joystick.Description, joystick.Axes.Count(), joystick.Button.Count());
                        _joysticks.Add(joystick);
                    }
                }
            }

            // Reads positions straight away, so new devices start with a current state.
            updateJoysticksState();
        }

        private void updateJoysticksState()
        {
            foreach (JoystickDevice<JoystickDetails> joystick in _joysticks)
            {
                JoyInfoEx info = new JoyInfoEx { Size = JoyInfoEx.SizeInBytes, Flags = JoystickFlags.All };
                JoystickError result = _joystickDriver.GetJoystickPosition(joystick.Id, ref info);

                // On a failed read this joystick is skipped; the joysticks after it are still read.
                if (result != JoystickError.NoError)
                {
                    continue;
                }

                // EndUpdate sits in finally, so it runs even when setting a value throws.
                joystick.BeginUpdate();
                try
                {
                    var ordinalAxisCount = joystick.Axes.Length;
                    if ((joystick.JoystickDetails.PovTypes & PovTypes.Exists) != 0)
                    {
                        // With a point-of-view hat the last two axes belong to the hat, so only
                        // the rest are read as ordinary axes.
                        ordinalAxisCount -= 2;
                        updatePovAxesState(joystick, info, joystick.Axes.Length);
                    }

                    updateOrdinalAxesState(joystick, info, ordinalAxisCount);

                    for (var i = 0; i < joystick.Button.Length; i++)
                    {
                        // Bit i of the button mask gives button i. For example, a mask of 5
                        // (binary 101) marks buttons 0 and 2 as pressed.
                        joystick.SetCurrentButtonState(i, (info.Button & (1U << i)) != 0);
                    }
                }
                finally
                {
                    joystick.EndUpdate();
                }
            }
        }

        private static void updateOrdinalAxesState(JoystickDevice<JoystickDetails> joystick, JoyInfoEx info, int axisCount)
        {
            for (var axis = 0; axis < axisCount; axis++)
            {
                // Axes are read in the fixed order X, Y, Z, R, U, V. An axis past the sixth has no
                // case and is not updated.
                switch (axis)
                {
                    case 0: //X
                        joystick.SetCurrentAxisState(axis, joystick.JoystickDetails.CalculateOffset(info.XPos, axis));
                        break;
                    case 1: //Y
                        joystick.SetCurrentAxisState(axis, joystick.JoystickDetails.CalculateOffset(info.YPos, axis));
                        break;
                    case 2: //Z
                        joystick.SetCurrentAxisState(axis, joystick.JoystickDetails.CalculateOffset(info.ZPos, axis));
                        break;
                    case 3: //R
                        joystick.SetCurrentAxisState(axis, joystick.JoystickDetails.CalculateOffset(info.RPos, axis));
                        break;
                    case 4: //U
                        joystick.SetCurrentAxisState(axis, joystick.JoystickDetails.CalculateOffset(info.UPos, axis));
                        break;
                    case 5: //V
                        joystick.SetCurrentAxisState(axis, joystick.JoystickDetails.CalculateOffset(info.VPos, axis));
                        break;
                }
            }
        }

        private static void updatePovAxesState(JoystickDevice<JoystickDetails> joystick, JoyInfoEx info, int axisCount)
        {
            var x = 0f;
            var y = 0f;

            // 65535, read as an unsigned 16-bit value, means the hat is centred, so both hat axes
            // stay 0.
            if ((ushort)info.Pov != 65535)
            {
                // The angle is in hundredths of a degree. Examples: 4500 sets y and x to 1; 0 sets
                // only y to 1; 9000 sets only x to 1; 18000 sets only y to -1; 27000 sets only x
                // to -1.
                if (info.Pov > 27000 || info.Pov < 9000)
                {
                    y = 1.0f;
                }

                if (info.Pov > 0 && info.Pov < 18000)
                {
                    x = 1.0f;
                }

                if (info.Pov > 9000 && info.Pov < 27000)
                {
                    y = -1.0f;
                }

                if (info.Pov > 18000)
                {
                    x = -1.0f;
                }
            }

            // Hat values go into the last two axes, which discovery reserved by adding two to the
            // axis count.
            joystick.SetCurrentAxisState(axisCount - 2, x);
            joystick.SetCurrentAxisState(axisCount - 1, y);
        }

        private JoystickDevice<JoystickDetails> detectJoystickDevice(int joystickNumber)
        {
            JoyCapsEx joyCaps;
            var result = _joystickDriver.GetJoystickDeviceCaps(joystickNumber, out joyCaps, JoyCapsEx.SizeInBytes);
            if (result != JoystickError.NoError)
            {
                // Returning null tells the caller to skip this id.
                return null;
            }

            var axisCount = joyCaps.NumAxes;
            if ((joyCaps.Capabilities & JoystickCapsFlags.HasPov) != 0)
            {
                // The two extra axes hold the hat's horizontal and vertical directions.
                axisCount += 2;
            }

            JoystickDevice<JoystickDetails> joystick = new JoystickDevice<JoystickDetails>(joystickNumber, axisCount, joyCaps.NumButtons, joyCaps.RegKey)
            {
                JoystickDetails = new JoystickDetails(axisCount)
            };

            // Ranges are filled in X, Y, Z, R, U, V order, for as many axes as the device reports.
            // This matches the order in which updateOrdinalAxesState reads them.
            var axisIndex = 0;
            if (axisIndex < joyCaps.NumAxes)
            {
                joystick.JoystickDetails.Min[axisIndex] = joyCaps.XMin;
                joystick.JoystickDetails.Max[axisIndex] = joyCaps.XMax;
                axisIndex++;
            }

            if (axisIndex < joyCaps.NumAxes)
            {
                // Y, Z and V store Max in Min and Min in Max, so CalculateOffset inverts them.
                // With YMin 0 and YMax 65535, a raw 0 maps to 1.
                joystick.JoystickDetails.Min[axisIndex] = joyCaps.YMax;
                joystick.JoystickDetails.Max[axisIndex] = joyCaps.YMin;
                axisIndex++;
            }

            if (axisIndex < joyCaps.NumAxes)
            {
                joystick.JoystickDetails.Min[axisIndex] = joyCaps.ZMax;
                joystick.JoystickDetails.Max[axisIndex] = joyCaps.ZMin;
                axisIndex++;
            }

            if (axisIndex < joyCaps.NumAxes)
            {
                joystick.JoystickDetails.Min[axisIndex] = joyCaps.RMin;
                joystick.JoystickDetails.Max[axisIndex] = joyCaps.RMax;
                axisIndex++;
            }

            if (axisIndex < joyCaps.NumAxes)
            {
                joystick.JoystickDetails.Min[axisIndex] = joyCaps.UMin;
                joystick.JoystickDetails.Max[axisIndex] = joyCaps.UMax;
                axisIndex++;
            }

            if (axisIndex < joyCaps.NumAxes)
            {
                joystick.JoystickDetails.Min[axisIndex] = joyCaps.VMax;
                joystick.JoystickDetails.Max[axisIndex] = joyCaps.VMin;
            }

            if ((joyCaps.Capabilities & JoystickCapsFlags.HasPov) != 0)
            {
                // PovTypes also records whether the hat is four-way or continuous, but polling
                // only checks Exists.
                joystick.JoystickDetails.PovTypes = PovTypes.Exists;

                if ((joyCaps.Capabilities & JoystickCapsFlags.HasPov4Dir) != 0)
                {
                    joystick.JoystickDetails.PovTypes |= PovTypes.Discrete;
                }

                if ((joyCaps.Capabilities & JoystickCapsFlags.HasPovContinuous) != 0)
                {
                    joystick.JoystickDetails.PovTypes |= PovTypes.Continuous;
                }
            }

            return joystick;
        }

        #endregion Private methods
    }
}
