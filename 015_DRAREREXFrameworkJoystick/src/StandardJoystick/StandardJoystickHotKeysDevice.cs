/*
 * Turns joystick state changes into hot-key events, digit presses and command requests for the
 * joystick bound through Attach. Each StateChanged event is reduced to candidate hot keys: one per
 * changed axis, or one for newly pressed buttons. The strongest pressed key is raised as a hot
 * key. When the device is configured, the keys are also matched against commands: move and
 * zoom/iris/focus commands are taken out of each key's command list first and the rest are sent as
 * plain commands. Commands placed in _repeatCommands are resent by a timer until the next state
 * change clears them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common;
using DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry;
using DRAREREX.Framework.Joystick.JoystikDevice;
using DRAREREX.Framework.Joystick.JoystikDevice.ComponentState;

namespace DRAREREX.Framework.Joystick.StandardJoystick
{
    public class StandardJoystickHotKeysDevice : HotKeyDevice, IAttachableDevice
    {
        public const string DEVICE_TYPE_NAME = "StandartJoystick";

        /// <summary>
        /// An axis counts as really pressed only beyond this absolute value; Attach also hands it
        /// to the joystick device.
        /// </summary>
        private const float ZERO_DEVIATION_DELTA = 0.03f;
        /// <summary>
        /// Axis step that Attach hands to the joystick device.
        /// </summary>
        private const float AXIS_DEVIATION_DELTA = 0.01f;

        private IJoystickDevice _joystickDevice;

        /// <summary>
        /// Marks a digit binding that was not found in the hot-key map; button numbers are compared
        /// against it.
        /// </summary>
        private const int UNDEFINED_ID = -10000;
        private int _digit0 = UNDEFINED_ID;
        private int _digit1 = UNDEFINED_ID;
        private int _digit9 = UNDEFINED_ID;

        private const int REPEAT_COMMANDS_INTERVAL = 200;
        private const int FIRST_REPEAT_COMMANDS_INTERVAL = 500;
        private Timer _repeatTimer;
        /// <summary>
        /// Commands to resend on each timer tick, with the data they were last sent with (null for
        /// plain commands); only the keys and values are used, as a set with payloads.
        /// </summary>
        private readonly ConcurrentDictionary<IHotKeyCommand, object> _repeatCommands
            = new ConcurrentDictionary<IHotKeyCommand, object>();
        private bool _isDigitButtonsInitialized;
        private readonly HkCommandBuilder _commandBuilder;

        public StandardJoystickHotKeysDevice(IHotKeyDeviceInfo deviceInfo, IJoystickDevice joystickDevice, bool isConfigured = false)
            : base(deviceInfo, isConfigured)
        {
            // Resolved before Attach because every command lookup in this class goes through the
            // builder.
            _commandBuilder = ServiceLocator.GetInstance<HkCommandBuilder>();

            Attach(joystickDevice);

            // The timer starts with the longer first delay; resetRepeatTimer and the tick handler
            // switch between the two intervals.
            _repeatTimer = new Timer {Interval = FIRST_REPEAT_COMMANDS_INTERVAL};
            _repeatTimer.Tick += repeatTimer_Tick;
        }

        public override string LocalizedName
        {
            // Falls back to the configured device name while no joystick is attached.
            get { return _joystickDevice == null ? DeviceInfo.DeviceName : _joystickDevice.DisplayName; }
        }

        public override bool IsDeviceBinded
        {
            get { return _joystickDevice != null; }
        }

        public override IHotKeyDevice Clone()
        {
            // The clone shares the same joystick device and is created with isConfigured left
            // false.
            return new StandardJoystickHotKeysDevice(DeviceInfo.Clone(), _joystickDevice);
        }

        public override void Dispose()
        {
            if (_repeatTimer != null)
            {
                _repeatTimer.Dispose();
                _repeatTimer = null;
            }

            // Unsubscribing from StateChanged stops further events reaching the disposed timer.
            Detach();
        }

        #region JoystikDevice

        private void joystickDevice_StateChanged(object sender, DataEventArgs<JoystickState> dataEventArgs)
        {
            // Nothing is computed when no one listens for hot keys and the device is not
            // configured for commands.
            if (!HasHotKeyPressedEventConsumers && !IsConfigured)
                return;

            JoystickState joyState = dataEventArgs.Data;
            List<JoystickPressedKeyCode> hotKeys = getHotKeys(joyState);

            notifyIfHotKeyPressed(hotKeys);

            if (IsConfigured)
            {
                notifyIfDigitKeyPressed(joyState);
                notifyIfCommandRequested(joyState, hotKeys);
            }
        }

        /// <summary>
        /// Raises at most one hot key per state change, and only from keys whose type is
        /// PressedStateChanged; keys that merely report a value change are ignored here.
        /// </summary>
        private void notifyIfHotKeyPressed(IEnumerable<JoystickPressedKeyCode> hotKeys)
        {
            List<JoystickPressedKeyCode> priorHotKeys =
                hotKeys.Where(key => key.KeyType == KeyPressedType.PressedStateChanged).ToList();

            JoystickPressedKeyCode hotKey = null;
            if (priorHotKeys.Count > 1)
            {
                // Several axes crossed their press threshold at once; the one pushed farthest
                // wins.
                hotKey = getKeyWithMaxAxisDeviation(priorHotKeys);
            }
            else if (priorHotKeys.Count > 0)
            {
                hotKey = priorHotKeys[0];
            }

            if (hotKey != null)
            {
                OnHotKeyPressed(hotKey);
            }
        }

        private void notifyIfDigitKeyPressed(JoystickState joyState)
        {
            string digit;

            if (isDigitPressed(joyState, out digit))
            {
                OnDigitKeyPressed(digit, false);
            }
        }

        /// <summary>
        /// The dictionary built here maps each key to a mutable copy of its commands. The move and
        /// zoom/iris/focus steps remove the commands they handle, so the order of steps matters:
        /// notifyIfOtherCommandRequested must run last or move commands would also be sent without
        /// data.
        /// </summary>
        private void notifyIfCommandRequested(JoystickState joyState, List<JoystickPressedKeyCode> hotKeys)
        {
            // Any state change cancels earlier repeats; only commands requested by this state are
            // resent.
            _repeatCommands.Clear();

            if (hotKeys.Count > 0)
            {
                var keyCommands = hotKeys.ToDictionary(hk => hk, hk => GetCommandsBy(hk).ToList());

                notifyIfMoveCommandRequested(joyState, keyCommands);
                notifyIfZoomIrisFocusCommandRequested<DiscreteZoomOut, DiscreteZoomIn>(keyCommands);
                notifyIfZoomIrisFocusCommandRequested<DiscreteIrisClose, DiscreteIrisOpen>(keyCommands);
                notifyIfZoomIrisFocusCommandRequested<DiscreteFocusFar, DiscreteFocusNear>(keyCommands);
                notifyIfOtherCommandRequested(keyCommands);
            }

            // Runs even with no hot keys, so releasing everything stops the repeats.
            resetRepeatTimer();
        }

        /// <summary>
        /// Sends one move command whose PointF carries both axes. Both axis lookups write into the
        /// same hotKeyCommand, so when X and Y are both found the Y command is the one sent. The
        /// lookups on the current joystick state do not set hotKeyCommand; they only fill an axis
        /// of a command that a key matched.
        /// </summary>
        private void notifyIfMoveCommandRequested(JoystickState joyState,
            Dictionary<JoystickPressedKeyCode, List<IHotKeyCommand>> commands)
        {
            const string messageFormat = "Telemetry command <{0}>: {1}, CountinuesMode - {2}";

            var valueInfo = new TelemetryCommandData<PointF>();
            PointF axisValue = default(PointF);
            IHotKeyCommand hotKeyCommand = null;

            float xValue;
            bool isXDiscrete;
            if (tryGetCommandValue<DiscreteMoveXAxisLeft, DiscreteMoveXAxisRight>(commands, joyState, ref hotKeyCommand, out xValue, out isXDiscrete))
            {
                axisValue.X = xValue;
                valueInfo.IsDiscreteMode = isXDiscrete;
            }

            float yValue;
            bool isYDiscrete;
            if (tryGetCommandValue<DiscreteMoveYAxisDown, DiscreteMoveYAxisUp>(commands, joyState, ref hotKeyCommand, out yValue, out isYDiscrete))
            {
                axisValue.Y = yValue;
                // Discrete mode is ORed, so one discrete axis makes the whole move repeat on the
                // timer.
                valueInfo.IsDiscreteMode |= isYDiscrete; 
            }

            valueInfo.Value = axisValue;
            if (hotKeyCommand != null)
            {
                OnCommandExecuteRequested(hotKeyCommand, valueInfo);

                if (valueInfo.IsDiscreteMode)
                    _repeatCommands[hotKeyCommand] = valueInfo;

                Log.Debug(string.Format(messageFormat, hotKeyCommand.GetType().Name, valueInfo.Value, valueInfo.IsDiscreteMode));
            }
        }

        /// <summary>
        /// The negative command is tried first, so when both directions match, the negative one is
        /// sent with -1 scaling. There is no lookup on the current state here, only on the keys of
        /// this event.
        /// </summary>
        private void notifyIfZoomIrisFocusCommandRequested<TNegative, TPositive>(Dictionary<JoystickPressedKeyCode, List<IHotKeyCommand>> commands)
            where TNegative: IHotKeyCommand, new()
            where TPositive: IHotKeyCommand, new()
        {
            const string messageFormat = "Telemetry command <{0}>: {1}, CountinuesMode - {2}";

            var valueInfo = new TelemetryCommandData<float>();
            IHotKeyCommand hotKeyCommand = null;

            float value;
            bool isDiscrete;
            if (tryGetCommandValue<TNegative>(commands, -1, ref hotKeyCommand, out value, out isDiscrete) ||
                tryGetCommandValue<TPositive>(commands, 1, ref hotKeyCommand, out value, out isDiscrete))
            {
                valueInfo.Value = value;
                valueInfo.IsDiscreteMode = isDiscrete;
            }

            if (hotKeyCommand != null)
            {
                OnCommandExecuteRequested(hotKeyCommand, valueInfo);

                if (valueInfo.IsDiscreteMode)
                    _repeatCommands[hotKeyCommand] = valueInfo;

                Log.Debug(string.Format(messageFormat, hotKeyCommand.GetType().Name, valueInfo.Value, valueInfo.IsDiscreteMode));
            }
        }

        private void notifyIfOtherCommandRequested(Dictionary<JoystickPressedKeyCode, List<IHotKeyCommand>> commands)
        {
            var hkCommnds = commands.Values.SelectMany(cmd => cmd);
            foreach (var command in hkCommnds)
            {
                OnCommandExecuteRequested(command, null);

                // Plain commands are repeated too, with null data, until the next state change.
                _repeatCommands[command] = null;
            }
        }

        /// <summary>
        /// Tries, in order, the negative and positive commands among this event's keys, then the
        /// negative and positive bindings against the live joystick state; the first success wins.
        /// </summary>
        private bool tryGetCommandValue<TNegative, TPositive>(IDictionary<JoystickPressedKeyCode, List<IHotKeyCommand>> keyCommands, JoystickState joyState,
            ref IHotKeyCommand command, out float value, out bool isDiscreteMode)
            where TNegative : IHotKeyCommand, new() 
            where TPositive: IHotKeyCommand, new()
        {
            return 
                tryGetCommandValue<TNegative>(keyCommands, -1, ref command, out value, out isDiscreteMode) ||
                tryGetCommandValue<TPositive>(keyCommands, 1, ref command, out value, out isDiscreteMode) ||
                tryGetCommandValue<TNegative>(joyState, -1, out value, out isDiscreteMode) ||
                tryGetCommandValue<TPositive>(joyState, 1, out value, out isDiscreteMode);
        }

        private bool tryGetCommandValue<T>(IDictionary<JoystickPressedKeyCode, List<IHotKeyCommand>> keyCommands, int sign,
            ref IHotKeyCommand command, out float value, out bool isDiscreteMode) where T : IHotKeyCommand, new()
        {
            value = 0;
            isDiscreteMode = false;

            // The builder's instance is used as the lookup key, so Remove finds the command by
            // equality. Only the first key list that contains it loses it.
            var commandKey = (IHotKeyCommand)_commandBuilder.GetInstance<T>();
            foreach (KeyValuePair<JoystickPressedKeyCode, List<IHotKeyCommand>> keyCommand in keyCommands)
            {
                JoystickPressedKeyCode hotKey = keyCommand.Key;
                if (keyCommand.Value.Remove(commandKey))
                {
                    command = commandKey;
                    value = getCommandValueFromHotKeyValue(command, hotKey, sign, out isDiscreteMode);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Direction comes from sign, not from the axis sign, because the absolute axis value is
        /// used. Example: axis -0.6, sign +1, sensitivity 2 gives 0.6 × 2 = 1.2, clamped to 1. A
        /// key without an axis is discrete and starts from 1.
        /// </summary>
        private float getCommandValueFromHotKeyValue(IHotKeyCommand command, JoystickPressedKeyCode hotKey, int sign, out bool isDiscreteMode)
        {
            isDiscreteMode = hotKey.Axis.IsEmpty;
            float value = isDiscreteMode ? 1 : Math.Abs(hotKey.Axis.Value);
            value *= sign;

            if (command is SupportSensitivityCommand)
            {
                var supportSensitivityCommand = (SupportSensitivityCommand)command;
                value = (float)(value * supportSensitivityCommand.Sensitivity);
            }

            value = MathHelper.FitToInterval(value, -1, +1);

            return value;
        }

        /// <summary>
        /// Checks whether the configured binding of T is held right now, even though it did not
        /// change in this event. The check rebuilds the binding from the live axis value and those
        /// of its buttons that are currently pressed, then compares the result with the stored key.
        /// </summary>
        private bool tryGetCommandValue<T>(JoystickState joyState, int sign, out float value, 
            out bool isDiscreteMode) where T : IHotKeyCommand, new()
        {
            value = 0;
            isDiscreteMode = false;

            IHotKeyCommand commandKey = (IHotKeyCommand)_commandBuilder.GetInstance<T>();
            IHotKeyCode hotKey;
            if (DeviceInfo.HotKeys.TryGetValue(commandKey, out hotKey))
            {
                var joystickPressedKey = (JoystickPressedKeyCode)hotKey;
                var axisValue = JoystickPressedKeyCode.AxisValue.Empty;
                // An axis id past the end of Axes leaves the axis empty, so such a binding cannot
                // match.
                if (!joystickPressedKey.Axis.IsEmpty && (joystickPressedKey.Axis.Id < joyState.Axes.Length))
                    axisValue = new JoystickPressedKeyCode.AxisValue(joystickPressedKey.Axis.Id, joyState.Axes[joystickPressedKey.Axis.Id].Value);

                List<int> pressedButtons =
                    joyState.Buttons.Where(btn => joystickPressedKey.Buttons.Contains(btn.Number) && btn.IsPressed)
                        .Select(btn => btn.Number).ToList();

                var currentHotKey = new JoystickPressedKeyCode(axisValue, pressedButtons, joystickPressedKey.KeyType);
                if (currentHotKey.Equals(joystickPressedKey))
                {
                    value = getCommandValueFromHotKeyValue(commandKey, currentHotKey, sign, out isDiscreteMode);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds one key per changed axis, each carrying every currently pressed button. A
        /// button-only key is added only when no axis changed and some button went down in this
        /// state; button releases produce no key.
        /// </summary>
        private List<JoystickPressedKeyCode> getHotKeys(JoystickState joyState)
        {
            bool allAxisUnchanged = false;

            var hotKeys = new List<JoystickPressedKeyCode>();
            foreach (JoystickAxisState axisState in joyState.Axes.Where(axis => axis.IsChanged))
            {
                // Despite its name, this flag becomes true as soon as any axis has changed, and
                // that suppresses the button-only key below.
                allAxisUnchanged = true;
                var axisValue = new JoystickPressedKeyCode.AxisValue(axisState.Number, axisState.Value);
                // An axis is pressed only while moving away from centre past 0.03. For example,
                // 0.02 while increasing, or 0.5 while decreasing, gives ValueChanged.
                KeyPressedType keyType = axisState.Deviation == AxisDeviation.Increasing
                                         && Math.Abs(axisState.Value) > ZERO_DEVIATION_DELTA
                    ? KeyPressedType.PressedStateChanged
                    : KeyPressedType.ValueChanged;

                IEnumerable<int> pressedNumbers =
                    joyState.Buttons.Where(bs => bs.IsPressed).Select(bs => bs.Number);
                hotKeys.Add(new JoystickPressedKeyCode(axisValue, pressedNumbers, keyType, axisState.PrevValue));
            }

            if (!allAxisUnchanged && 
                joyState.Buttons.Any(bs => bs.IsChanged && bs.IsPressed))
            {
                var pressedButtons =
                    joyState.Buttons.Where(bs => bs.IsPressed).Select(bs => bs.Number);
                hotKeys.Add(
                    new JoystickPressedKeyCode(JoystickPressedKeyCode.AxisValue.Empty, pressedButtons,
                        KeyPressedType.PressedStateChanged));
            }

            return hotKeys;
        }

        private static JoystickPressedKeyCode getKeyWithMaxAxisDeviation(IEnumerable<JoystickPressedKeyCode> keys)
        {
            JoystickPressedKeyCode hotKey = null;
            float axisMax = 0;

            foreach (JoystickPressedKeyCode key in keys)
            {
                float axis = Math.Abs(key.Axis.Value);

                // The comparison is strict, so on a tie the first key keeps the win.
                if (hotKey == null || axis > axisMax)
                {
                    hotKey = key;
                    axisMax = axis;
                }
            }

            return hotKey;
        }

        /// <summary>
        /// Finds the first newly pressed button that maps to a digit; Digit0 is checked before the
        /// 1–9 range. The range runs either way. With Digit1=4 and Digit9=12, button 7 gives 7 - 4
        /// + 1 = 4. With Digit1=12 and Digit9=4, button 10 gives 12 - 10 + 1 = 3.
        /// </summary>
        private bool isDigitPressed(JoystickState joyState, out string digit)
        {
            digit = null;

            // Bindings are read once, on first use; later changes to DeviceInfo.HotKeys are not
            // seen by this instance.
            if (!_isDigitButtonsInitialized)
            {
                initDigitButtons();
                _isDigitButtonsInitialized = true;
            }

            IEnumerable<int> pressedNumbers = joyState.Buttons.Where(btnState => btnState.IsChanged && btnState.IsPressed)
                         .Select(btnState => btnState.Number);
            foreach (int number in pressedNumbers)
            {
                if (_digit0 == number)
                {
                    digit = 0.ToString();
                    break;
                }

                if (_digit1 != UNDEFINED_ID && _digit9 != UNDEFINED_ID &&
                    _digit1 < _digit9 && number >= _digit1 && number <= _digit9)
                {
                    digit = (number - _digit1 + 1).ToString();
                    break;
                }

                if (_digit1 != UNDEFINED_ID && _digit9 != UNDEFINED_ID &&
                    _digit9 < _digit1 && number >= _digit9 && number <= _digit1)
                {
                    digit = (_digit1 - number + 1).ToString();
                    break;
                }

                // With only one of Digit1 and Digit9 bound there is no range, but its own button
                // still gives its digit.
                if (_digit1 == number || _digit9 == number)
                {
                    digit = (_digit1 == number ? 1 : 9).ToString();
                    break;
                }
            }

            return !string.IsNullOrEmpty(digit);
        }

        /// <summary>
        /// Any digit whose command has no binding keeps UNDEFINED_ID, which disables its checks in
        /// isDigitPressed.
        /// </summary>
        private void initDigitButtons()
        {
            IHotKeyCode hkCode;
            if (DeviceInfo.HotKeys.TryGetValue((IHotKeyCommand)_commandBuilder.GetInstance<Digit0>(), out hkCode))
                _digit0 = ((JoystickPressedKeyCode)hkCode).GetButtonNumber();

            if (DeviceInfo.HotKeys.TryGetValue((IHotKeyCommand)_commandBuilder.GetInstance<Digit1>(), out hkCode))
                _digit1 = ((JoystickPressedKeyCode)hkCode).GetButtonNumber();

            if (DeviceInfo.HotKeys.TryGetValue((IHotKeyCommand)_commandBuilder.GetInstance<Digit9>(), out hkCode))
                _digit9 = ((JoystickPressedKeyCode)hkCode).GetButtonNumber();
        }

        #endregion JoystikDevice

        /// <summary>
        /// Detaching first keeps the handler from being subscribed twice and frees the previous
        /// joystick. Passing null leaves the device unbound.
        /// </summary>
        public void Attach(IJoystickDevice joystickDevice)
        {
            Detach();

            _joystickDevice = joystickDevice;
            if (_joystickDevice == null)
                return;

            // The same zero threshold is used by getHotKeys to classify axis presses.
            _joystickDevice.AxisDeviationDelta = AXIS_DEVIATION_DELTA;
            _joystickDevice.ZeroDeviationDelta = ZERO_DEVIATION_DELTA;

            _joystickDevice.StateChanged += joystickDevice_StateChanged;
        }

        public void Detach()
        {
            if (_joystickDevice == null) 
                return;

            _joystickDevice.StateChanged -= joystickDevice_StateChanged;
            _joystickDevice = null;
        }

        /// <summary>
        /// Each new request restarts the count from the 500 ms first delay. The timer runs only
        /// while there is something to repeat.
        /// </summary>
        private void resetRepeatTimer()
        {
            _repeatTimer.Stop();

            _repeatTimer.Interval = FIRST_REPEAT_COMMANDS_INTERVAL;
            if (_repeatCommands.Count > 0)
                _repeatTimer.Start();
        }

        /// <summary>
        /// The first tick comes 500 ms after the request; it shortens the interval so later repeats
        /// follow every 200 ms.
        /// </summary>
        private void repeatTimer_Tick(object sender, EventArgs e)
        {
            if (_repeatTimer.Interval == FIRST_REPEAT_COMMANDS_INTERVAL)
            {
                _repeatTimer.Interval = REPEAT_COMMANDS_INTERVAL;
            }

            // The concurrent dictionary can be enumerated while a state change clears or fills it.
            foreach (var keyValue in _repeatCommands)
            {
                OnCommandExecuteRequested(keyValue.Key, keyValue.Value);
            }
        }
    }
}
