/*
 * Combines several joystick drivers into one cache of JoystickDevice objects keyed by device name
 * and feeds each driver state event into the matching device's update phase. The Windows native
 * driver is added only when not running under Unix. State events and cache changes are both
 * delivered through ObserveOnMain, and any cache change raises JoystickCollectionChanged. Dispose
 * releases the subscriptions, the cache and every driver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Joystick.Driver;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;
using DRAREREX.Framework.Utility.Win32;

namespace DRAREREX.Framework.Joystick.JoystikDevice
{
    public class JoystickDiscoveryService : IJoystickDiscoveryService, IDisposable
    {
        private readonly IObservableCache<JoystickDevice, string> _joysticks;
        private readonly CompositeDisposable _cleanup;
        /// <summary>
        /// Axis name list handed to the control-panel and Ipint drivers when they are constructed.
        /// </summary>
        private static readonly string[] Axes = {"pan", "tilt", "zoom", "shuttle", "jog", "upDown", "roll", "spin"};

        public event EventHandler JoystickCollectionChanged;

        #region Contructor
        public JoystickDiscoveryService(INewDeviceService newDeviceService)
        {
            var joystickDrivers = new List<DRAREREX.BusinessLayer.Contracts.IJoystickDriver>
            {
                new JoystickControlPanelDriver(Axes),
                new JoystickIpintDriver(Axes, newDeviceService)
            };

            if (!PortabilityUtils.IsRunUnderUnix)
            {
                joystickDrivers.Add(new JoystickDriverWindowsNative(newDeviceService));
            }

            // Each driver's capability entries are merged into one cache; Transform builds a
            // JoystickDevice per entry, sized by NumAxes and NumButtons and shown by ProductName.
            _joysticks = joystickDrivers.
                Select(d => d.SupportedDeviceCaps.Connect()).
                Merge().
                Transform((caps, deviceName) => new JoystickDevice(deviceName, caps.NumAxes, caps.NumButtons, caps.ProductName)).
                AsObservableCache();

            var stateChangedSubscription = joystickDrivers.
                Select(d => d.StateChanged).
                Merge().
                ObserveOnMain().
                Subscribe(stateChanged);

            // Any change set in the cache, whether add, remove or update, raises the event once
            // without details of what changed.
            var joysticksSubscription = _joysticks.
                Connect().
                ObserveOnMain().
                Subscribe((_) => CallHelper.Call(this, JoystickCollectionChanged));

            // Disposed together: the two subscriptions and the cache first, then each driver is
            // disposed and the list emptied.
            _cleanup = new CompositeDisposable(
                stateChangedSubscription,
                joysticksSubscription,
                _joysticks,
                Disposable.Create(() =>
                {
                    joystickDrivers.ForEach(driver => driver.Dispose());
                    joystickDrivers.Clear();
                })
            );
        }

        private void stateChanged(JoyInfoEventArgs args)
        {
            // Events whose name is not in the cache are dropped without logging.
            _joysticks.Lookup(args.Name).IfHasValue(joystick =>
            {
                joystick.BeginUpdate();

                try
                {
                    args.ContinuousAxes.ForEach(a => joystick.SetCurrentAxisState(a.Key, a.Value));
                    args.DiscreteAxes.ForEach(a => joystick.SetCurrentAxisState(a.Key, a.Value));

                    // Every button of the device is set on each event, true when listed as pressed
                    // and false otherwise; listed numbers beyond the device's buttons are not
                    // visited.
                    for (var b = 0; b < joystick.Button.Length; b++)
                    {
                        joystick.SetCurrentButtonState(b, args.PressedButtons.Contains(b));
                    }

                    // If DiscreteAxes are exists - emulate force zero axes value.
                    if (args.DiscreteAxes.Any())
                    {
                        // Discrete axes produce two notifications: the reported values, then a
                        // second phase setting them back to 0, so with AxisDeviationDelta 0.1 a
                        // discrete reading of 1 yields 1 Increasing, then 0 Decreasing with
                        // previous value 1.
                        joystick.EndUpdate();
                        joystick.BeginUpdate();

                        args.DiscreteAxes.ForEach(a => joystick.SetCurrentAxisState(a.Key, 0));
                    }
                }
                finally
                {
                    // Ends whichever phase is open, the first or the second, even if a setter
                    // throws.
                    joystick.EndUpdate();
                }
            });
        }
        #endregion

        public IJoystickDevice GetJoystickDevice(string deviceName)
        {
            // Returns null when no device with that name is cached.
            return _joysticks.Lookup(deviceName).ValueOrDefault();
        }

        public IEnumerable<string> GetDeviceNames()
        {
            // Names come from the cache contents at the time the sequence is enumerated.
            return _joysticks.Items.Select(item => item.DeviceName);
        }

        public void Dispose()
        {
            _cleanup.Dispose();
        }
    }
}
