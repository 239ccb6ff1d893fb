/*
 * Turns global keyboard key presses into hot-key commands for a device that cannot be deleted.
 * Key-down events become KeyboardPressedKeyCode values and pass through processHotKey. For a
 * configured device, that method reports digit keys and requests execution of every command bound
 * to the key, attaching a discrete telemetry value where the command type is recognised. Each such
 * command also gets a zero-valued stop entry in _stopCommands, and the next key-up sends all
 * pending stops. Disposing the device unsubscribes it from the global events.
 */
using System.Diagnostics;
using System.Drawing;
using DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System.Collections.Generic;

namespace DRAREREX.Framework.Joystick.NativeKeyboard
{
    /// <summary>
    /// ”стройство ввода горячих клавиш - обычна¤ клавиатура
    /// </summary>
    public class NativeKeyboardHotKeysDevice : HotKeyDevice
    {
        /// <summary>
        /// »м¤ уст-ва ввода
        /// </summary>
        public const string DEVICE_TYPE_NAME = "NativeKeyboard";

        private readonly IGlobalEvents _globalEvents;
        private IHotKeyCommand _lastCommand;

        /// <summary>
        /// Pending zero-value commands, keyed by command so repeated presses overwrite rather than
        /// duplicate; filled on key-down and drained on key-up.
        /// </summary>
        private readonly Dictionary<IHotKeyCommand, object> _stopCommands = new Dictionary<IHotKeyCommand, object>();
        /// <summary>
        /// Measures time since the last executed command; used with _lastCommand to suppress rapid
        /// repeats of the same command.
        /// </summary>
        private readonly Stopwatch _lastCommandTimer = Stopwatch.StartNew();

        public NativeKeyboardHotKeysDevice(IHotKeyDeviceInfo deviceInfo, bool isConfigured = false)
            : base(deviceInfo, isConfigured)
        {
            // The event source comes from the service locator; Dispose detaches both handlers
            // subscribed here.
            _globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
            _globalEvents.GlobalKeyDown += globalEvents_GlobalKeyDown;
            _globalEvents.GlobalKeyUp += globalEvents_GlobalKeyUp;
        }

        /// <summary>
        /// Localized device name
        /// </summary>
        public override string LocalizedName
        {
            get
            {
                return StringResources.HotKeysDeviceDriverName_NativeKeyboard;
            }
        }

        public override bool IsSupportsReadonlyCommands
        {
            get
            {
                return true;
            }
        }

        public override bool IsDeletable
        {
            get
            {
                return false;
            }
        }

        private void processHotKey(KeyboardPressedKeyCode code)
        {
            // Raised for every key, even when the device is not configured.
            OnHotKeyPressed(code);

            if (IsConfigured)
            {
                notifyIfDigitKeyPressed(code);

                foreach (var command in GetCommandsBy(code))
                {
                    var yValue = 0f;
                    object value = null;

                    // A failed TryGetCommandValue writes 0 to its out argument, so whichever axis
                    // is not matched ends at 0. Example: DiscreteMoveYAxisUp fails the two X
                    // checks (xValue becomes 0), then sets yValue to 1, giving PointF(0, 1).
                    float xValue;

                    if (TryGetCommandValue<DiscreteMoveXAxisRight>(command, 1f, out xValue) ||
                        TryGetCommandValue<DiscreteMoveXAxisLeft>(command, -1f, out xValue) ||
                        TryGetCommandValue<DiscreteMoveYAxisUp>(command, 1f, out yValue) ||
                        TryGetCommandValue<DiscreteMoveYAxisDown>(command, -1f, out yValue))
                    {
                        value = new TelemetryCommandData<PointF>
                        {
                            Value = new PointF(xValue, yValue), 
                            IsDiscreteMode = true
                        };

                        // Registers the zero-motion value that globalEvents_GlobalKeyUp will send
                        // to halt movement.
                        _stopCommands[command] = new TelemetryCommandData<PointF>
                        {
                            Value = new PointF(0f, 0f), 
                            IsDiscreteMode = true
                        };
                    }
                    else if (TryGetCommandValue<DiscreteZoomIn>(command, 1f, out yValue) ||
                             TryGetCommandValue<DiscreteZoomOut>(command, -1f, out yValue)||

                             TryGetCommandValue<DiscreteIrisOpen>(command, 1f, out yValue) ||
                             TryGetCommandValue<DiscreteIrisClose>(command, -1f, out yValue) ||

                             TryGetCommandValue<DiscreteFocusNear>(command, 1f, out yValue) ||
                             TryGetCommandValue<DiscreteFocusFar>(command, -1f, out yValue))         
                    {
                        // Zoom, iris and focus share one signed float: positive for in, open and
                        // near; negative for out, close and far.
                        value = new TelemetryCommandData<float>
                        {
                            Value = yValue, 
                            IsDiscreteMode = true
                        };

                        _stopCommands[command] = new TelemetryCommandData<float>
                        {
                            Value = 0f, 
                            IsDiscreteMode = true
                        };
                    }

                    // A command of any other type reaches this point with a null value. The same
                    // command is re-sent only after more than 100 ms, so held-key auto-repeat is
                    // throttled; a different command always passes.
                    if (_lastCommand == null || _lastCommand != command || _lastCommandTimer.ElapsedMilliseconds > 100)
                    {
                        _lastCommand = command;
                        _lastCommandTimer.Restart();

                        OnCommandExecuteRequested(command, value);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the command is of type T. The base value is setValue, scaled by
        /// Sensitivity for SupportSensitivityCommand, then passed to FitToInterval(-1, 1). Example:
        /// DiscreteMoveXAxisLeft with Sensitivity 0.5 gives -0.5.
        /// </summary>
        private bool TryGetCommandValue<T>(IHotKeyCommand command, float setValue, out float value)
            where T : IHotKeyCommand
        {
            if (command is T)
            {
                value = setValue;

                var sensitivityEnableTelemetryCommand = command as SupportSensitivityCommand;
                if (sensitivityEnableTelemetryCommand != null)
                {
                    value = (float)(value * sensitivityEnableTelemetryCommand.Sensitivity);
                }

                value = value.FitToInterval(-1f, 1f);

                return true;
            }

            value = 0;
            return false;
        }

        private bool isDigitPressed(IHotKeyCode key, out string digit)
        {
            digit = null;
            var code = key as KeyboardPressedKeyCode;
            if (code != null)
            {
                digit = code.ToDigit();
            }
            // True only when ToDigit produced a non-empty string; non-keyboard codes always yield
            // false.
            return !string.IsNullOrEmpty(digit);
        }

        private void notifyIfDigitKeyPressed(IHotKeyCode code)
        {
            string digit;
            if (isDigitPressed(code, out digit))
            {
                OnDigitKeyPressed(digit, code.IsNumPad());
            }
        }

        private void globalEvents_GlobalKeyDown(object sender, GlobalKeyEventArgs e)
        {
            processHotKey(new KeyboardPressedKeyCode(e.Key.KeyData));
            // Marks every key-down as handled by this device, whether or not a command was bound
            // to it.
            e.IsHandled = true;
        }

        private void globalEvents_GlobalKeyUp(object sender, GlobalKeyEventArgs e)
        {
            // Any key release stops all pending commands, not only those of the released key.
            foreach (var command in _stopCommands)
            {
                OnCommandExecuteRequested(command.Key, command.Value);
            }

            _stopCommands.Clear();
        }

        /// <summary>
        /// Clone NativeKeyboardHotKeysDevice
        /// </summary>
        /// <returns>Clone of NativeKeyboardHotKeysDevice</returns>
        public override IHotKeyDevice Clone()
        {
            // The clone uses copied device info and the default isConfigured of false, and
            // subscribes to the global events independently.
            return new NativeKeyboardHotKeysDevice(DeviceInfo.Clone());
        }


        public override void Dispose()
        {
            // Removing the handlers keeps the long-lived event source from calling into a disposed
            // device.
            base.Dispose();
            _globalEvents.GlobalKeyDown -= globalEvents_GlobalKeyDown;
            _globalEvents.GlobalKeyUp -= globalEvents_GlobalKeyUp;
        }
    }
}
