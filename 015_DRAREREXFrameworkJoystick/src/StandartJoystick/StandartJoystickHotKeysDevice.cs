/*
 * Turns joystick state updates into hot key, digit and command notifications, and repeats commands
 * while they stay held. Attach subscribes joystickDevice_StateChanged to the device. Each update
 * builds key codes from changed axes or newly pressed buttons and raises one OnKeyDown key as a
 * hot key press. When the device is configured, the same update is also mapped to digit presses
 * and bound commands. Command handlers remove the commands they claim from per-hot-key lists in a
 * fixed order: move, zoom, iris, focus, then the rest. Claimed commands are stored in
 * _repeatCommands, and a WinForms timer re-raises them until the next configured update rebuilds
 * that set.
 */
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.Joystick.JoystikDevice;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.Joystick.JoystikDevice.ComponentState;
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common;
using DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry;

namespace DRAREREX.Framework.Joystick.StandartJoystick
{
    public class StandartJoystickHotKeysDevice : HotKeyDevice, IAttachableDevice
    {
        /// <summary>
        /// ZERO_DEVIATION_DELTA is both pushed to the device in Attach and used by getHotKeys as
        /// the minimum absolute axis value for an OnKeyDown key; AXIS_DEVIATION_DELTA is only
        /// pushed to the device.
        /// </summary>
        public const string DeviceTypeName = "StandartJoystick";
        public const float ZERO_DEVIATION_DELTA = 0.03f;
        public const float AXIS_DEVIATION_DELTA = 0.01f;

        IJoystickDevice _joystickDevice;

        /// <summary>
        /// Sentinel for a digit button with no binding; isDigitPressed treats Digit1..Digit9 as a
        /// range only when neither end holds it.
        /// </summary>
        const int UNDEFINED_ID = -10000;
        /// <summary>
        /// Milliseconds: the first repeat waits FIRST_REPEATE_COMMANDS_INTERVAL, later repeats use
        /// REPEATE_COMMANDS_INTERVAL.
        /// </summary>
        const int REPEATE_COMMANDS_INTERVAL = 200;
        const int FIRST_REPEATE_COMMANDS_INTERVAL = 500;

        int _digit0 = UNDEFINED_ID;
        int _digit1 = UNDEFINED_ID;
        int _digit9 = UNDEFINED_ID;

        /// <summary>
        /// Commands to re-raise on each timer tick, each mapped to the data it was raised with, or
        /// null for plain commands; it is cleared and refilled on every configured state update.
        /// </summary>
        ConcurrentDictionary<IHotKeyCommand, object> _repeatCommands = new ConcurrentDictionary<IHotKeyCommand, object>();

        Timer _repeatTimer;
        bool _isDigitButtonsInitialized;
        HkCommandBuilder _commandBuilder;

        /// <summary>
        /// Attach runs before the repeat timer exists, and the timer is only started later by
        /// resetRepeatTimer.
        /// </summary>
        public StandartJoystickHotKeysDevice(IHotKeyDeviceInfo deviceInfo, IJoystickDevice joystickDevice, bool isConfigured = false)
            : base(deviceInfo, isConfigured)
        {
            _commandBuilder = DependencyInjector.ServiceLocator.GetInstance<HkCommandBuilder>();
            Attach(joystickDevice);

            _repeatTimer = new Timer() { Interval = FIRST_REPEATE_COMMANDS_INTERVAL };
            _repeatTimer.Tick += repeatTimer_Tick;
        }

        public override string LocalizedName
        {
            // Falls back to the configured device name while no physical joystick is attached.
            get { return _joystickDevice == null ? DeviceInfo.DeviceName : _joystickDevice.DisplayName; }
        }

        public override bool IsDeviceBinded
        {
            get { return _joystickDevice != null; }
        }

        public override IHotKeyDevice Clone()
        {
            // The clone shares the same joystick device, subscribes its own handler, and is
            // created with isConfigured left at false whatever this instance was.
            return new StandartJoystickHotKeysDevice(DeviceInfo.Clone(), _joystickDevice);
        }

        /// <summary>
        /// Timer first, then Detach, so the joystick stops delivering updates to this instance.
        /// </summary>
        public override void Dispose()
        {
            if (_repeatTimer != null)
            {
                _repeatTimer.Dispose();
                _repeatTimer = null;
            }

            Detach();
        }

        void joystickDevice_StateChanged(object sender, DataEventArgs<JoystickState> dataEventArgs)
        {
            // Skips all work when nobody listens for hot keys and the device is not configured; in
            // that case the repeat set is also left untouched.
            if (!HasHotKeyPressedEventConsumers && !IsConfigured)
                return;

            var joyState = dataEventArgs.Data;
            var hotKeys = getHotKeys(joyState);
            notifyIfHotKeyPressed(hotKeys);

            if (IsConfigured)
            {
                notifyIfDigitKeyPressed(joyState);
                notifyIfCommandRequested(joyState, hotKeys);
            }
        }

        private void notifyIfHotKeyPressed(IEnumerable<JoystickPressedKeyCode> hotKeys)
        {
            // Only OnKeyDown codes count, whether they come from an axis or from a button chord;
            // OnHoldKey codes from an axis moving back are ignored here.
            var axisHotKeys = hotKeys.Where(key => key.KeyType == KeyPressedType.OnKeyDown).ToList();

            JoystickPressedKeyCode hotKeyToNotify = null;
            if (axisHotKeys.Count > 1)
            {
                hotKeyToNotify = getKeyWithMaxAxisDeviation(axisHotKeys);
            }
            else if (axisHotKeys.Count > 0)
            {
                hotKeyToNotify = axisHotKeys[0];
            }

            if (hotKeyToNotify != null)
            {
                OnHotKeyPressed(hotKeyToNotify);
            }
        }

        private void notifyIfDigitKeyPressed(JoystickState joyState)
        {
            string digit;
            if (isDigitPressed(joyState, out digit))
            {
                OnDigitKeyPressed(digit);
            }
        }

        private void notifyIfCommandRequested(JoystickState joyState, List<JoystickPressedKeyCode> hotKeys)
        {
            // Cleared first so commands held in the previous update stop repeating unless they are
            // matched again now.
            _repeatCommands.Clear();

            if (hotKeys.Count > 0)
            {
                // Each hot key gets its own mutable copy of its commands, because the handlers
                // below remove the commands they claim; whatever is left is raised as plain
                // commands.
                var commandsByHotKeys = hotKeys.ToDictionary(hk => hk, hk => GetCommandsBy(hk).ToList());

                // The order matters: telemetry handlers must claim move, zoom, iris and focus
                // commands before notifyIfOtherCommandRequested raises the remaining ones without
                // data.
                notifyIfMoveCommandRequested(joyState, commandsByHotKeys);

                notifyIfZoomIrisFocusCommandRequested<DiscreteZoomOut, DiscreteZoomIn>(commandsByHotKeys);
                notifyIfZoomIrisFocusCommandRequested<DiscreteIrisClose, DiscreteIrisOpen>(commandsByHotKeys);
                notifyIfZoomIrisFocusCommandRequested<DiscreteFocusFar, DiscreteFocusNear>(commandsByHotKeys);

                notifyIfOtherCommandRequested(commandsByHotKeys);
            }

            resetRepeatTimer();
        }

        /// <summary>
        /// Builds one move request from both axes. Only a match from the hot key lists sets
        /// cameraMoveCommand, so a value found only through the held-state fallback is sent only
        /// when the other axis matched a listed command. If both axes match listed commands, the Y
        /// command is the one raised. The request counts as discrete when either axis is discrete.
        /// </summary>
        private void notifyIfMoveCommandRequested(JoystickState joyState, Dictionary<JoystickPressedKeyCode, List<IHotKeyCommand>> commands)
        {
            var camMoveCommandData = new TelemetryCommandData<PointF>();
            var movePointValue = new PointF();

            float moveValue;
            IHotKeyCommand cameraMoveCommand = null;
            bool isDiscrete;
            if (tryGetCommandValue<DiscreteMoveXAxisLeft, DiscreteMoveXAxisRight>(commands, joyState, ref cameraMoveCommand, out moveValue, out isDiscrete))
            {
                movePointValue.X = moveValue;
                camMoveCommandData.IsDiscreteMode = isDiscrete;
            }

            if (tryGetCommandValue<DiscreteMoveYAxisDown, DiscreteMoveYAxisUp>(commands, joyState, ref cameraMoveCommand, out moveValue, out isDiscrete))
            {
                movePointValue.Y = moveValue;
                camMoveCommandData.IsDiscreteMode |= isDiscrete;
            }

            camMoveCommandData.Value = movePointValue;

            if (cameraMoveCommand != null)
            {
                OnCommandExecuteRequested(cameraMoveCommand, camMoveCommandData);
                if (camMoveCommandData.IsDiscreteMode)
                    _repeatCommands[cameraMoveCommand] = camMoveCommandData;

                Log.Debug("[StandartJoystickHotKeysDevice] : Telemetry command <{0}>: {1}, CountinuesMode - {2}", cameraMoveCommand.GetType().Name, camMoveCommandData.Value, camMoveCommandData.IsDiscreteMode);
            }
        }

        /// <summary>
        /// TNegative is tried first and gives sign -1; if it matches, TPositive is not looked up in
        /// this update. Unlike movement, there is no fallback to the held joystick state here.
        /// </summary>
        private void notifyIfZoomIrisFocusCommandRequested<TNegative, TPositive>(Dictionary<JoystickPressedKeyCode, List<IHotKeyCommand>> commands)
                where TNegative : IHotKeyCommand, new()
                where TPositive : IHotKeyCommand, new()
        {
            var cmdData = new TelemetryCommandData<float>();

            float moveValue;
            IHotKeyCommand cameraMoveCommand = null;
            bool isDiscrete;
            if (tryGetCommandValue<TNegative>(commands, -1, ref cameraMoveCommand, out moveValue, out isDiscrete) ||
                tryGetCommandValue<TPositive>(commands, 1, ref cameraMoveCommand, out moveValue, out isDiscrete))
            {
                cmdData.Value = moveValue;
                cmdData.IsDiscreteMode = isDiscrete;
            }

            if (cameraMoveCommand != null)
            {
                OnCommandExecuteRequested(cameraMoveCommand, cmdData);
                if (cmdData.IsDiscreteMode)
                    _repeatCommands[cameraMoveCommand] = cmdData;

                Log.Debug("[StandartJoystickHotKeysDevice] : Telemetry command <{0}>: {1}, CountinuesMode - {2}", cameraMoveCommand.GetType().Name, cmdData.Value, cmdData.IsDiscreteMode);
            }
        }

        /// <summary>
        /// Every command still left in the lists is raised without data and queued with null data,
        /// so plain commands repeat for as long as they stay matched, not only discrete ones.
        /// </summary>
        private void notifyIfOtherCommandRequested(Dictionary<JoystickPressedKeyCode, List<IHotKeyCommand>> commands)
        {
            foreach (var commandToNotify in commands.Values.SelectMany(cmd => cmd))
            {
                OnCommandExecuteRequested(commandToNotify);
                _repeatCommands[commandToNotify] = null;
            }
        }

        /// <summary>
        /// Lookup order: negative, then positive command in this update's hot key lists, then
        /// negative, then positive against the held joystick state. The state checks let an axis or
        /// chord that did not change in this update still give a value, but they leave command
        /// unset.
        /// </summary>
        private bool tryGetCommandValue<TNegative, TPositive>(IDictionary<JoystickPressedKeyCode, List<IHotKeyCommand>> keyCommands, 
                                                              JoystickState joyState, ref IHotKeyCommand command, out float value, out bool isDiscreteMode)
            where TNegative : IHotKeyCommand, new()
            where TPositive : IHotKeyCommand, new()
        {
            return tryGetCommandValue<TNegative>(keyCommands, -1, ref command, out value, out isDiscreteMode) ||
                   tryGetCommandValue<TPositive>(keyCommands, 1, ref command, out value, out isDiscreteMode) ||
                   tryGetCommandValue<TNegative>(joyState, -1, out value, out isDiscreteMode) ||
                   tryGetCommandValue<TPositive>(joyState, 1, out value, out isDiscreteMode);
        }

        /// <summary>
        /// Removing the command from its list claims it, so a later lookup or
        /// notifyIfOtherCommandRequested will not raise it a second time.
        /// </summary>
        private bool tryGetCommandValue<T>(IDictionary<JoystickPressedKeyCode, List<IHotKeyCommand>> keyCommands, 
                                            int sign, ref IHotKeyCommand command, out float value, out bool isDiscreteMode) where T : IHotKeyCommand, new()
        {
            value = 0;
            isDiscreteMode = false;

            IHotKeyCommand commandKey = _commandBuilder.GetInstance<T>();
            foreach (var hkCommands in keyCommands)
            {
                var joyHotKey = hkCommands.Key;
                //обычная кнопка, pov контроллер ( и обычная кнопка и pov контроллер отслеживаются как простые)
                if (hkCommands.Value.Remove(commandKey))
                {
                    command = commandKey;
                    value = getCommandValueFromHotKeyValue(command, joyHotKey, sign, out isDiscreteMode);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A key code with no axis is discrete and gives a magnitude of 1; otherwise the magnitude
        /// is the absolute axis value. Example: axis 0.6, sign -1, sensitivity 2 gives -1.2, which
        /// is clamped to -1.
        /// </summary>
        private float getCommandValueFromHotKeyValue(IHotKeyCommand command, JoystickPressedKeyCode hotKey, int sign, out bool isDiscreteMode)
        {
            isDiscreteMode = hotKey.Axis.IsEmpty;
            float value = isDiscreteMode ? 1 : Math.Abs(hotKey.Axis.Value);
            value *= sign;

            var supportSensitivityCommand = command as SupportSensitivityCommand;
            if (supportSensitivityCommand != null)
            {
                value *= (float)supportSensitivityCommand.Sensitivity;
            }

            return MathHelper.FitToInterval<float>(value, -1, 1);
        }

        /// <summary>
        /// Rebuilds the bound key code from the current state, using the bound axis with its live
        /// value if the index exists plus those bound buttons now pressed. It matches when this
        /// equals the bound code, so the combination is still being held.
        /// </summary>
        private bool tryGetCommandValue<T>(JoystickState joyState, int sign, out float value, out bool isDiscreteMode) where T : IHotKeyCommand, new()
        {
            value = 0;
            isDiscreteMode = false;

            IHotKeyCommand joyCommandKey = _commandBuilder.GetInstance<T>();
            IHotKeyCode joyHotKeyCode;
            if (DeviceInfo.HotKeys.TryGetValue(joyCommandKey, out joyHotKeyCode))
            {
                // The bound code must be a JoystickPressedKeyCode; any other IHotKeyCode type
                // makes this cast throw.
                var joystickPressedKey = (JoystickPressedKeyCode)joyHotKeyCode;

                JoystickPressedKeyCode.AxisValue axis = JoystickPressedKeyCode.AxisValue.Empty;
                if (!joystickPressedKey.Axis.IsEmpty && joystickPressedKey.Axis.Id < joyState.Axes.Count())
                {
                    axis = new JoystickPressedKeyCode.AxisValue(joystickPressedKey.Axis.Id, joyState.Axes[joystickPressedKey.Axis.Id].Value);
                }

                var pressedButtons = joyState.Buttons
                                        .Where(btn => joystickPressedKey.Buttons.Contains(btn.Number) && btn.IsPressed)
                                        .Select(btn => btn.Number).ToList();

                var curPressedKeys = new JoystickPressedKeyCode(axis, pressedButtons, joystickPressedKey.KeyType);
                if (curPressedKeys.Equals(joystickPressedKey))
                {
                    value = getCommandValueFromHotKeyValue(joyCommandKey, curPressedKeys, sign, out isDiscreteMode);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each changed axis yields a code carrying its value, its previous value and every pressed
        /// button. A button-only code is built only when no axis changed and some button has just
        /// been pressed. Released buttons produce nothing, so an update that only releases buttons
        /// returns an empty list.
        /// </summary>
        private List<JoystickPressedKeyCode> getHotKeys(JoystickState joyState)
        {
            bool hasAxisKey = false;
            var hotKeys = new List<JoystickPressedKeyCode>();
            foreach (var axisState in joyState.Axes.Where(axis => axis.IsChanged))
            {
                hasAxisKey = true;

                var axisValue = new JoystickPressedKeyCode.AxisValue(axisState.Number, axisState.Value);
                // OnKeyDown needs both increasing deviation and an absolute value above 0.03.
                // Example: an axis moving up to 0.05 is OnKeyDown, while one still at 0.02 or
                // moving back is OnHoldKey.
                var keyType = axisState.Deviation == AxisDeviation.Increasing && Math.Abs(axisState.Value) > ZERO_DEVIATION_DELTA ? KeyPressedType.OnKeyDown : KeyPressedType.OnHoldKey;
                var pressedButtons = joyState.Buttons.Where(bs => bs.IsPressed).Select(bs => bs.Number);
                hotKeys.Add(new JoystickPressedKeyCode(axisValue, pressedButtons, keyType, axisState.PrevValue));
            }

            if (!hasAxisKey && joyState.Buttons.Any(bs => bs.IsChanged && bs.IsPressed))
            {
                var pressedButtons = joyState.Buttons.Where(bs => bs.IsPressed).Select(bs => bs.Number);
                hotKeys.Add(new JoystickPressedKeyCode(JoystickPressedKeyCode.AxisValue.Empty, pressedButtons, KeyPressedType.OnKeyDown));
            }

            return hotKeys;
        }

        /// <summary>
        /// Uses strict greater-than, so on equal deviation the first key in the list wins.
        /// </summary>
        private static JoystickPressedKeyCode getKeyWithMaxAxisDeviation(IEnumerable<JoystickPressedKeyCode> keys)
        {
            JoystickPressedKeyCode bestKey = null;
            float bestDeviationValue = 0;
            foreach (var key in keys)
            {
                var deviationValue = Math.Abs(key.Axis.Value);
                if (bestKey == null || deviationValue > bestDeviationValue)
                {
                    bestKey = key;
                    bestDeviationValue = deviationValue;
                }
            }

            return bestKey;
        }

        /// <summary>
        /// Bindings are read lazily on the first call and kept afterwards, so later changes to
        /// DeviceInfo.HotKeys do not reach the digit mapping. The loop stops at the first newly
        /// pressed button that maps to a digit.
        /// </summary>
        private bool isDigitPressed(JoystickState joyState, out string digit)
        {
            digit = null;
            if (!_isDigitButtonsInitialized)
            {
                initDigitButtons();
                _isDigitButtonsInitialized = true;
            }

            foreach (var bn in joyState.Buttons.Where(btnState => btnState.IsChanged && btnState.IsPressed).Select(btnState => btnState.Number))
            {
                // Digit0 is checked before the Digit1..Digit9 range, so if the same button is
                // bound to both, it gives 0.
                if (_digit0 == bn)
                {
                    digit = 0.ToString();
                    break;
                }
                else if (_digit1 != UNDEFINED_ID && _digit9 != UNDEFINED_ID && _digit1 < _digit9 && bn >= _digit1 && bn <= _digit9)
                {
                    digit = (bn - _digit1 + 1).ToString();
                    break;
                }
                else if (_digit1 != UNDEFINED_ID && _digit9 != UNDEFINED_ID && _digit9 < _digit1 && bn >= _digit9 && bn <= _digit1)
                {
                    digit = (_digit1 - bn + 1).ToString();
                    break;
                }
                else if (_digit1 == bn || _digit9 == bn)
                {
                    // With only one of Digit1 and Digit9 bound there is no range, but its own
                    // button still gives its digit.
                    digit = (_digit1 == bn ? 1 : 9).ToString();
                    break;
                }
            }

            return !String.IsNullOrEmpty(digit);
        }

        /// <summary>
        /// Keeps UNDEFINED_ID for any digit command that has no binding.
        /// </summary>
        private void initDigitButtons()
        {
            IHotKeyCode hk;
            if (DeviceInfo.HotKeys.TryGetValue(_commandBuilder.GetInstance<Digit0>(), out hk))
            {
                _digit0 = ((JoystickPressedKeyCode)hk).GetButtonNumber();
            }

            if (DeviceInfo.HotKeys.TryGetValue(_commandBuilder.GetInstance<Digit1>(), out hk))
            {
                _digit1 = ((JoystickPressedKeyCode)hk).GetButtonNumber();
            }

            if (DeviceInfo.HotKeys.TryGetValue(_commandBuilder.GetInstance<Digit9>(), out hk))
            {
                _digit9 = ((JoystickPressedKeyCode)hk).GetButtonNumber();
            }
        }

        #region IAttachableDevice implementation

        /// <summary>
        /// Detach first, so the handler is never subscribed to two devices at once; the deltas are
        /// set before subscribing so the first update already uses them.
        /// </summary>
        public void Attach(IJoystickDevice joystickDevice)
        {
            Detach();

            _joystickDevice = joystickDevice;
            if (_joystickDevice != null)
            {
                _joystickDevice.AxisDeviationDelta = AXIS_DEVIATION_DELTA;
                _joystickDevice.ZeroDeviationDelta = ZERO_DEVIATION_DELTA;
                _joystickDevice.StateChanged += joystickDevice_StateChanged;
            }
        }

        public void Detach()
        {
            if (_joystickDevice != null)
            {
                _joystickDevice.StateChanged -= joystickDevice_StateChanged;
                _joystickDevice = null;
            }
        }

        #endregion

        #region Обработка "длинных" хот кеев

        /// <summary>
        /// Each update restarts the delay at the longer first interval, and the timer runs only
        /// while something is queued to repeat.
        /// </summary>
        private void resetRepeatTimer()
        {
            _repeatTimer.Stop();
            _repeatTimer.Interval = FIRST_REPEATE_COMMANDS_INTERVAL;

            if (_repeatCommands.Count > 0)
            {
                _repeatTimer.Start();
            }
        }

        private void repeatTimer_Tick(object sender, EventArgs e)
        {
            // The first tick switches to the short interval, so repeats fire about 500 ms after
            // the update and then roughly every 200 ms.
            if (_repeatTimer.Interval == FIRST_REPEATE_COMMANDS_INTERVAL)
            {
                _repeatTimer.Interval = REPEATE_COMMANDS_INTERVAL;
            }

            foreach (var commandInfo in _repeatCommands)
            {
                // Each repeat reuses the stored data object, so a discrete move is re-sent with
                // the same value and discrete flag.
                OnCommandExecuteRequested(commandInfo.Key, commandInfo.Value);
            }
        }

        #endregion
    }
}
