/*
 * Tracks joystick-capable IP devices of the business layer's main domain in a dictionary keyed by
 * device name and relays their joystick channel state as index-based JoyInfoEventArgs. InitDevices
 * must run first: it subscribes existing devices and hooks the collection and display-name
 * observers, and Dispose undoes all of it. Each tracked device's activation is watched, and only
 * an activated device has its first joystick-capable channel's StateChanged hooked. Channel state
 * changes are queued through CallHelper.AsyncInvoke, then translated and raised as OnStateChanged.
 * CollectionChanged fires whenever the tracked set or a device's activation changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Collections;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.UI;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Collections;

namespace DRAREREX.Framework.Joystick.Driver
{
    public class JoystickDriverIpint : IJoystickDriver
    {
        #region Declaration
        /// <summary>
        /// Source of the device tree, the collection-changed and property-changed observers used by
        /// InitDevices and Dispose.
        /// </summary>
        private IBusinessLayerProvider _blProvider;
        /// <summary>
        /// Tracked devices by Name; holds every subscribed joystick-capable device, whether
        /// activated or not.
        /// </summary>
        private Dictionary<string, IIpDevice> _joystickDevices = new Dictionary<string, IIpDevice>();
        #endregion

        #region Constructor
        public JoystickDriverIpint(IBusinessLayerProvider blp)
        {
            _blProvider = blp;
        }
        #endregion


        #region Public Methods
        /// <summary>
        /// Subscribes before hooking the collection observer, so devices present at startup go
        /// through the same subscribe path as ones added later.
        /// </summary>
        public void InitDevices()
        {
            //
            // Subscribe existed devices.
            //
            _blProvider.RootCollection.MainDomain.Hosts
                .SelectMany(h => h.IpDevices.Where(d => d.IsJoystickSupported))
                .ForEach(subscribe);

            //
            // Subscribe for device collection change.
            //
            _blProvider.ComponentCollectionChangedObserver.IpDeviceCollectionChanged += deviceCollectionChanged;

            //
            // Subscribe for display name change.
            //
            _blProvider.ComponentPropertiesChangedObserver.DisplayNameChanged += onDisplayNameChanged;

            // The initial CollectionChanged is raised asynchronously, and only when at least one
            // device was found.
            if (_joystickDevices.Count > 0)
            {
                CallHelper.AsyncCall(this, CollectionChanged);
            }
        }
        #endregion


        #region Private Methods
        // Updates map DeviceName to DisplayName and raises corresponding event. 
        private void onDisplayNameChanged(object sender, DataEventArgs<IFriendlyNamedComponent> args)
        {
            // Names outside the tracked set are ignored, so listeners only hear about joystick
            // devices.
            if (_joystickDevices.ContainsKey(args.Data.Name))
            {
                string displayName = ServiceLocator.GetInstance<IObjectNamingService>().GetDisplayName(args.Data);
                CallHelper.Call(this, DisplayNameChanged, args.Data.Name, displayName);
            }
        }

        private void deviceCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IIpDevice> args)
        {
            // An add is taken only for a joystick-capable device in the main domain. A remove
            // needs only the domain check, because unsubscribe on an untracked device ends in
            // Remove on a missing key, which is a no-op.
            if (args.Action == CollectionChangeAction.Add && 
                args.Component.Host.Domain == _blProvider.RootCollection.MainDomain && 
                args.Component.IsJoystickSupported)
            {
                subscribe(args.Component);
                CallHelper.Call(this, CollectionChanged);
            }
            else if (args.Action == CollectionChangeAction.Remove && 
                     args.Component.Host.Domain == _blProvider.RootCollection.MainDomain)
            {
                unsubscribe(args.Component);
                CallHelper.Call(this, CollectionChanged);
            }
        }

        private void subscribe(IIpDevice device)
        {
            if (device == null)
                return;

            // The indexer replaces an entry that has the same name instead of throwing, as Add
            // would.
            _joystickDevices[device.Name] = device;
            device.IsActivatedChanged += onIsActivatedChanged;
            // Inactive devices stay tracked but unhooked; onIsActivatedChanged hooks the channel
            // once the device is activated.
            if (device.IsActivated)
            {
                subscribeJoystick(device);
            }
        }

        private void subscribeJoystick(IIpDevice device)
        {
            // Only the first channel reporting joystick support is used, matching
            // unsubscribeJoystick and getJoystickDeviceCaps.
            var joystick = device.Equipment.IoDeviceChannels.FirstOrDefault(c => c.IsJoystickSupported);
            if (joystick != null)
            {
                joystick.StateChanged += onStateChanged;
            }
        }

        private void unsubscribe(IIpDevice device)
        {
            if (device == null)
                return;

            // The activation handler is detached before the channel, so a late activation change
            // cannot hook the channel again.
            device.IsActivatedChanged -= onIsActivatedChanged;
            unsubscribeJoystick(device);
            _joystickDevices.Remove(device.Name);
        }

        private void unsubscribeJoystick(IIpDevice device)
        {
            var joystick = device.Equipment.IoDeviceChannels.FirstOrDefault(c => c.IsJoystickSupported);
            if (joystick != null)
            {
                joystick.StateChanged -= onStateChanged;
            }
        }

        private void onStateChanged(object sender, JoystickEventArgs args)
        {
            // The sender is cast to the channel here; a sender of another type becomes null and is
            // dropped in joystickStateChanged.
            CallHelper.AsyncInvoke(() => joystickStateChanged(sender as IIoDeviceChannel, args));
        }

        private void joystickStateChanged(IIoDeviceChannel joystick, JoystickEventArgs args)
        {
            if (joystick == null)
                return;

            // The owning device is found by channel name, and its key becomes the device
            // identifier in the raised args.
            var pair = _joystickDevices.FirstOrDefault(d => d.Value.Equipment.IoDeviceChannels.Exists(joystick.Name));

            Dictionary<int, float> absoluteAxis = new Dictionary<int, float>();
            Dictionary<int, float> relativeAxis = new Dictionary<int, float>();
            if (args.Axes != null)
            {
                // Axis and button indices are positions in the channel's key order, e.g. keys
                // [pan, tilt, zoom] map a "tilt" axis to 1. A name missing from the keys maps to
                // -1 and is skipped.
                List<string> axesKeys = joystick.Axes.Keys.ToList();
                absoluteAxis = args.Axes.Where(a => a.Type == EAxisTypes.Absolute && axesKeys.IndexOf(a.Name) >= 0).ToDictionary(a => axesKeys.IndexOf(a.Name), a => a.Value);
                relativeAxis = args.Axes.Where(a => a.Type == EAxisTypes.Relative && axesKeys.IndexOf(a.Name) >= 0).ToDictionary(a => axesKeys.IndexOf(a.Name), a => a.Value);
            }

            // Pressed buttons are turned into positions in the channel's button key order, e.g.
            // keys [3, 7, 9] with 7 pressed give [1].
            List<int> buttonKeys = joystick.Buttons.Keys.ToList();
            List<int> pressedButtons = args.PressedButtons != null ?
                args.PressedButtons.Select(b => buttonKeys.IndexOf(b)).ToList() :
                new List<int>();

            JoyInfoEventArgs stateArgs = new JoyInfoEventArgs(pair.Key, absoluteAxis, relativeAxis, pressedButtons);
            Log.Debug("[JoystickDriverIpint]: {0} updated state {1}", pair.Key, stateArgs);
            CallHelper.Call(this, OnStateChanged, stateArgs);
        }

        /// <summary>
        /// The channel is always unhooked first so that a device that stays activated is not hooked
        /// twice. Removing a handler that was never added does nothing.
        /// </summary>
        private void onIsActivatedChanged(object sender, EventArgs eventArgs)
        {
            var device = sender as IIpDevice;
            if (device != null)
            {
                unsubscribeJoystick(device);
                if (device.IsActivated)
                {
                    subscribeJoystick(device);
                }
                CallHelper.Call(this, CollectionChanged);
            }
        }

        /// <summary>
        /// Builds caps from the channel's axis names, button count and the naming service's display
        /// name; returns null when the device has no joystick-capable channel.
        /// </summary>
        private IJoyCaps getJoystickDeviceCaps(KeyValuePair<string, IIpDevice> pair)
        {
            var joystick = pair.Value.Equipment.IoDeviceChannels.FirstOrDefault(c => c.IsJoystickSupported);
            if (joystick != null)
            {
                string displayName = ServiceLocator.GetInstanceOrDefault<IObjectNamingService>().GetDisplayName(pair.Value);
                return new JoyCaps(joystick.Axes.Keys.ToList(), joystick.Buttons.Count, displayName);
            }

            return null;
        }
        #endregion

        #region IJoystickDriver Members

        public event EventHandler<JoyInfoEventArgs> OnStateChanged;
        public event EventHandler CollectionChanged;
        public event KeyValueDataEventHandler<string, string> DisplayNameChanged;

        /// <summary>
        /// Only activated devices are listed, and a device without a joystick channel appears with
        /// a null value.
        /// </summary>
        public IDictionary<string, IJoyCaps> GetSupportedDeviceCaps()
        {
            return
                _joystickDevices.Where(d => d.Value.IsActivated)
                                .ToDictionary(d => d.Key, getJoystickDeviceCaps);
        }

        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            // Unsubscribe from device collection changing.
            if (_blProvider.ComponentCollectionChangedObserver != null)
            {
                _blProvider.ComponentCollectionChangedObserver.IpDeviceCollectionChanged -= deviceCollectionChanged;
            }

            // Unsubscribe from display name change.
            if (_blProvider.ComponentPropertiesChangedObserver != null)
            {
                _blProvider.ComponentPropertiesChangedObserver.DisplayNameChanged -= onDisplayNameChanged;
            }

            // ToList copies the values first, because unsubscribe removes entries from the
            // dictionary during the loop.
            _joystickDevices.Values.ToList().ForEach(unsubscribe);
        }

        #endregion
    }

}
