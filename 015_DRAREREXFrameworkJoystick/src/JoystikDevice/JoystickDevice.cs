/*
 * Models one joystick's current axis and button values and turns each batch of raw readings into
 * at most one change notification. Callers run BeginUpdate, then any number of SetCurrentAxisState
 * and SetCurrentButtonState calls, then EndUpdate. BeginUpdate snapshots the current values as
 * unchanged states, the setters replace snapshot entries only for components that really changed,
 * and EndUpdate raises StateChanged with that snapshot when an entry is flagged changed, then
 * discards it. Axis readings are clamped to [-1, 1], snapped to 0 near centre, and ignored unless
 * they move more than AxisDeviationDelta.
 */
using System;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Component.InputHandling;
using DRAREREX.Framework.Joystick.JoystikDevice.ComponentState;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.Joystick.JoystikDevice
{
    internal class JoystickDevice : IJoystickDevice, IEquatable<JoystickDevice>
    {
        private readonly IInputDeviceObserver _inputDeviceObserver;
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<JoystickDevice>();

        /// <summary>
        /// Negative counts fail the Guard range checks; the arrays start all 0 and false, and the
        /// observer is resolved once through the service locator.
        /// </summary>
        internal JoystickDevice(string deviceName, int axisCount, int buttonCount, string displayName)
        {
            Guard.ArgumentInRangeInclusive(axisCount, "axisCount", 0, int.MaxValue);
            Guard.ArgumentInRangeInclusive(buttonCount, "buttonCount", 0, int.MaxValue);
            DeviceName = deviceName;
            DisplayName = displayName;

            Axes = new float[axisCount];
            Button = new bool[buttonCount];
            _inputDeviceObserver = ServiceLocator.GetInstance<IInputDeviceObserver>();
        }

        public string DisplayName { get; set; }
        public string DeviceName { get; }
        public float[] Axes { get; private set; }
        public bool[] Button { get; private set; }
        /// <summary>
        /// Minimum change an axis must exceed to be recorded; the comparison is strict, so at the
        /// default 0 any change counts but an identical value does not.
        /// </summary>
        public float AxisDeviationDelta { get; set; }
        /// <summary>
        /// Radius around centre that snaps an axis to 0; the comparison is strict, so at the
        /// default 0 no value is snapped.
        /// </summary>
        public float ZeroDeviationDelta { get; set; }

        public event DataEventHandler<JoystickState> StateChanged;

        /// <summary>
        /// Non-null only between BeginUpdate and EndUpdate; it doubles as the flag the setters
        /// check to see whether an update phase is open.
        /// </summary>
        private JoystickState _joystickStateSnapshot;

        internal void BeginUpdate()
        {
            // A nested BeginUpdate is logged and ignored, keeping the existing snapshot so changes
            // already recorded in this phase are not lost.
            if (_joystickStateSnapshot != null)
            {
                Log.Error("Attempt to begin Update phase without ending of previous Update phase.");

                return;
            }

            // The Select index becomes each component number, and every entry starts unchanged, so
            // EndUpdate notifies only if a setter replaced an entry.
            var axesState = Axes.Select((a, i) => new JoystickAxisState(i, a, isChanged: false)).ToArray();
            var buttonsState = Button.Select((b, i) => new JoystickButtonState(i, b, isChanged: false)).ToArray();

            _joystickStateSnapshot = new JoystickState(buttonsState, axesState);
        }

        internal void EndUpdate()
        {
            if (_joystickStateSnapshot == null)
            {
                Log.Error("Attempt to end Update phase without starting it first.");

                return;
            }

            try
            {
                var isJoystickStateChanged =
                    _joystickStateSnapshot.Axes.Any(joystickAxisState => joystickAxisState != null && joystickAxisState.IsChanged) ||
                    _joystickStateSnapshot.Buttons.Any(joystickButtonState => joystickButtonState != null && joystickButtonState.IsChanged);

                if (isJoystickStateChanged)
                {
                    // Idle tracking is reset before handlers run, and only when something actually
                    // changed in this phase.
                    _inputDeviceObserver.ResetIdleTracking();
                    CallHelper.Call(this, StateChanged, _joystickStateSnapshot);
                }
            }
            finally
            {
                // Cleared in finally so that an exception from a StateChanged handler does not
                // leave the phase open and make the next BeginUpdate fail.
                _joystickStateSnapshot = null;
            }
        }

        internal void SetCurrentAxisState(int axis, float newAxisPosition)
        {
            if (axis < 0 || axis >= Axes.Length)
            {
                Log.Error($"The specified axis number is not supported: {axis}");

                return;
            }

            if (_joystickStateSnapshot == null)
            {
                Log.Error("Cannot update joystick axis state. The Update phase is not started.");

                return;
            }

            var axisPosition = Axes[axis];
            // Example with ZeroDeviationDelta 0.05 and AxisDeviationDelta 0.1: current 0.3 and raw
            // 1.4 clamp to 1, the difference 0.7 exceeds 0.1, so axis becomes 1 with Increasing.
            newAxisPosition = calculateOffset(newAxisPosition);

            if (checkAxisDeviation(newAxisPosition, axisPosition, out var deviation))
            {
                axisPosition = newAxisPosition;

                // Axes is updated at once, so a second reading for the same axis in one phase is
                // compared against this value, not the phase-start value.
                Axes[axis] = newAxisPosition;

                // Taken from the snapshot, so it is the phase-start value, or the value set
                // earlier in this phase if the axis already changed.
                var prevAxisPosition = _joystickStateSnapshot.Axes[axis].Value;

                _joystickStateSnapshot.Axes[axis] = new JoystickAxisState(axis, axisPosition, prevAxisPosition, deviation,
                    isChanged: true);
            }
        }

        internal void SetCurrentButtonState(int button, bool isPressed)
        {
            if (button < 0 || button >= Button.Length)
            {
                Log.Error($"The specified button number is not supported: {button}");

                return;
            }

            if (_joystickStateSnapshot == null)
            {
                Log.Error("Cannot update button state. The Update phase is not started");

                return;
            }

            // Only real toggles are recorded; repeating the stored state leaves the snapshot entry
            // unchanged.
            if (checkIfButtonStateChanged(button, isPressed))
            {
                Button[button] = isPressed;
                _joystickStateSnapshot.Buttons[button] = new JoystickButtonState(button, isPressed, isChanged: true);
            }
        }

        // Returns offset from zero position that based on ZeroDeviationDelta property.
        private float calculateOffset(float axisPosition)
        {
            // Out-of-range readings are clamped, so 1.4 becomes 1 and -3 becomes -1 before the
            // deviation check.
            if (axisPosition > 1)
            {
                return 1;
            }

            if (axisPosition < -1)
            {
                return -1;
            }

            // With ZeroDeviationDelta 0.05, readings 0.03 and -0.03 become 0, while exactly 0.05
            // is kept because the comparison is strict.
            return Math.Abs(axisPosition) < ZeroDeviationDelta ? 0 : axisPosition;
        }

        private bool checkIfButtonStateChanged(int button, bool newButtonPressedState) =>
            Button[button] != newButtonPressedState;

        private bool checkAxisDeviation(float newAxisPosition, float currentAxisPosition,
            out AxisDeviation deviation)
        {
            deviation = AxisDeviation.None;

            // Strict comparison: with AxisDeviationDelta 0.1, moving from 0.2 to 0.3 is ignored by
            // float rounding only if the difference is not above 0.1.
            var isDeviated = Math.Abs(newAxisPosition - currentAxisPosition) > AxisDeviationDelta;

            if (isDeviated)
            {
                // Direction compares magnitudes, so moving away from centre is Increasing on
                // either side: -0.2 to -0.5 is Increasing, 0.5 to -0.2 Decreasing, and 0.3 to -0.3
                // Decreasing since the magnitudes are equal.
                deviation = Math.Abs(newAxisPosition) - Math.Abs(currentAxisPosition) > 0
                    ? AxisDeviation.Increasing
                    : AxisDeviation.Decreasing;
            }

            return isDeviated;
        }

        public override bool Equals(object obj)
        {
            return obj != null && Equals(obj as JoystickDevice);
        }

        public bool Equals(JoystickDevice obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Devices are equal when name and both array sizes match; GetHashCode uses the name
            // only, which stays consistent with this.
            return DeviceName == obj.DeviceName && Axes.Length == obj.Axes.Length &&
                   Button.Length == obj.Button.Length;
        }

        public override int GetHashCode()
        {
            return DeviceName.GetHashCode();
        }
    }
}
