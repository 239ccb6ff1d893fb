/*
 * Drives one networked joystick through the native DeviceManager library and republishes its state
 * as OnStateChanged events. The constructor builds the native callback handlers, then the device,
 * then its IO device on channel 0. Start only asks the device to connect; the connected callback
 * then starts the IO device, and each joystick state callback is marshalled into a
 * JoyInfoEventArgs. Stop stops the IO device and blocks until onDisconnected signals _stopWH.
 * Dispose destroys the native objects once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading.Tasks;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.Joystick.Driver
{
    internal class JoyDeviceIpint : JoyCaps, IDisposable
    {
        #region Delegates

        /// <summary>
        /// The native library calls back through these signatures using the Cdecl convention, so
        /// each delegate's parameter list has to match its native counterpart.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public delegate void OnDeviceStateChanged(IntPtr device, UInt32 state);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public delegate void OnEvent(IntPtr source);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public delegate void OnFailed(IntPtr source, Int64 error);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public delegate void OnJoystickStateChanged(IntPtr source, IntPtr buttons, UInt32 buttonsCount, IntPtr axisList, UInt32 axisCount);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public delegate void OnAlarmed(IntPtr ioDevice, UInt32 rayNumber, Boolean status);

        #endregion

        #region Native functions

        #region DeviceManager.dll

        [DllImport("DeviceManager.dll", EntryPoint = "IDeviceManager_CreateDevice")]
        [SuppressUnmanagedCodeSecurity]
        private static extern IntPtr IDeviceManager_CreateDevice(IntPtr handler, String brand, String model, String firmware, String driverName, UInt32 driverVersion);

        #endregion

        #region DeviceHandler

        [DllImport("DeviceManager.dll", EntryPoint = "CreateDeviceHandler")]
        [SuppressUnmanagedCodeSecurity]
        private static extern IntPtr CreateDeviceHandler(OnEvent onConnected, OnDeviceStateChanged onStateChanged, OnEvent onDisconnect, OnFailed onFailed);
        [DllImport("DeviceManager.dll", EntryPoint = "DeleteDeviceHandler")]
        [SuppressUnmanagedCodeSecurity]
        private static extern void DeleteDeviceHandler(IntPtr handler);

        #endregion

        #region IDevice

        [DllImport("DeviceManager.dll", EntryPoint = "IDevice_Connect")]
        [SuppressUnmanagedCodeSecurity]
        private static extern void IDevice_Connect(IntPtr device, String connectionString);
        [DllImport("DeviceManager.dll", EntryPoint = "IDevice_Disconnect")]
        [SuppressUnmanagedCodeSecurity]
        private static extern void IDevice_Disconnect(IntPtr device);
        [DllImport("DeviceManager.dll", EntryPoint = "IDevice_Destroy")]
        [SuppressUnmanagedCodeSecurity]
        private static extern void IDevice_Destroy(IntPtr device);
        [DllImport("DeviceManager.dll", EntryPoint = "IDevice_CreateIODevice")]
        [SuppressUnmanagedCodeSecurity]
        private static extern IntPtr IDevice_CreateIODevice(IntPtr device, IntPtr handler, UInt32 channel);

        #endregion

        #region Joystick OnStateChanged

        [DllImport("DeviceManager.dll", EntryPoint = "CreateIODeviceHandler")]
        [SuppressUnmanagedCodeSecurity]
        private static extern IntPtr CreateIODeviceHandler(OnEvent onStarted, OnEvent onStopped, OnFailed onSignalLost, OnFailed onFailed, OnAlarmed onAlarmed, OnJoystickStateChanged onStateChanged);
        [DllImport("DeviceManager.dll", EntryPoint = "DeleteIODeviceHandler")]
        [SuppressUnmanagedCodeSecurity]
        private static extern void DeleteIODeviceHandler(IntPtr handler);
        [DllImport("DeviceManager.dll", EntryPoint = "IIODevice_Start")]
        [SuppressUnmanagedCodeSecurity]
        private static extern void IIODevice_Start(IntPtr ioDevice);
        [DllImport("DeviceManager.dll", EntryPoint = "IIODevice_Stop")]
        [SuppressUnmanagedCodeSecurity]
        private static extern void IIODevice_Stop(IntPtr ioDevice);
        [DllImport("DeviceManager.dll", EntryPoint = "IIODevice_Destroy")]
        [SuppressUnmanagedCodeSecurity]
        private static extern void IIODevice_Destroy(IntPtr ioDevice);

        #endregion
        #endregion

        /// <summary>
        /// Joins brand, model and LAN address with single spaces; the constructor passes the result
        /// to the base class as the device name.
        /// </summary>
        public static string GetDeviceName(string brand, string model, string lanAddress)
        {
            return string.Format("{0} {1} {2}", brand, model, lanAddress);
        }
        #region Variables

        private IntPtr _deviceHandler = IntPtr.Zero;
        private IntPtr _ioDeviceHandler = IntPtr.Zero;
        private IntPtr _device = IntPtr.Zero;
        private IntPtr _ioDevice = IntPtr.Zero;
        /// <summary>
        /// Manual-reset handle that onDisconnected sets and Stop waits on; this is how Stop learns
        /// that the disconnect has finished.
        /// </summary>
        private EventWaitHandle _stopWH = new EventWaitHandle(false, EventResetMode.ManualReset);
        /// <summary>
        /// The delegates handed to native code are kept in fields so they stay reachable and are
        /// not collected while the library still holds function pointers to them.
        /// </summary>
        private JoyDeviceIpint.OnEvent _onConnected;
        private JoyDeviceIpint.OnEvent _onDisconnected;
        private JoyDeviceIpint.OnEvent _onStarted;
        private JoyDeviceIpint.OnEvent _onStopped;
        private JoyDeviceIpint.OnJoystickStateChanged _onJoystickStateChanged;
        private bool disposed;

        #endregion
        #region Events
        public event EventHandler<JoyInfoEventArgs> OnStateChanged;
        #endregion
        #region Properties

        public String Brand
        {
            get;
            private set;
        }
        public String Model
        {
            get;
            private set;
        }
        public String Firmware
        {
            get;
            private set;
        }
        public String DriverName
        {
            get;
            private set;
        }
        public UInt32 DriverVersion
        {
            get;
            private set;
        }
        public String LanAddress
        {
            get;
            private set;
        }
        public String WanAddress
        {
            get;
            private set;
        }
        public String Mac
        {
            get;
            private set;
        }
        public UInt32 Port
        {
            get;
            private set;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The native device and IO device are created here, so the object is ready for Start once
        /// construction returns. Dispose must run to free those native objects.
        /// </summary>
        internal JoyDeviceIpint(List<String> axes, int buttons, String brand, String model, String firmware, String driverName, UInt32 driverVersion, String lanAddress, String wanAddress, String mac, UInt32 port) : base(axes, buttons, JoyDeviceIpint.GetDeviceName(brand, model, lanAddress))
        {
            Brand = brand;
            Model = model;
            Firmware = firmware;
            DriverName = driverName;
            DriverVersion = driverVersion;
            LanAddress = lanAddress;
            WanAddress = wanAddress;
            Mac = mac;
            Port = port;
            createDevice();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The disposed flag makes repeated calls return without touching the native objects again.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
                return;

            deleteDevice();

            disposed = true;
        }

        public void Start()
        {
            Framework.BaseUtils.Logging.Log.Debug("[JoyDeviceIpint]: {0} starting.", ProductName);
            // The connection string is LanAddress, a colon, Port and two trailing colons, e.g.
            // "host" and 80 give "host:80::". The call only begins the connection; onConnected
            // reacts once it is made.
            IDevice_Connect(_device, string.Format("{0}:{1}::", LanAddress, Port));
        }

        public void Stop()
        {
            Framework.BaseUtils.Logging.Log.Debug("[JoyDeviceIpint]: {0} stopping started.", ProductName);
            // Stopping the IO device leads to onStopped, which disconnects the device. The wait
            // below lasts until onDisconnected sets the handle, so Stop blocks through that whole
            // sequence.
            IIODevice_Stop(_ioDevice);
            _stopWH.WaitOne();
            Framework.BaseUtils.Logging.Log.Debug("[JoyDeviceIpint]: {0} stopping finished.", ProductName);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The handlers are created first because the device and IO device take them as arguments.
        /// Null goes in for the device state-change, failure, signal-lost and alarm callbacks, so
        /// those events are not wired.
        /// </summary>
        private void createDevice()
        {
            _onConnected = new OnEvent(onConnected);
            _onDisconnected = new OnEvent(onDisconnected);
            _onStarted = new OnEvent(onStarted);
            _onStopped = new OnEvent(onStopped);
            _onJoystickStateChanged = new OnJoystickStateChanged(onJoystickStateChanged);

            _deviceHandler = CreateDeviceHandler(_onConnected, null, _onDisconnected, null);

            _ioDeviceHandler = CreateIODeviceHandler(_onStarted, _onStopped, null, null, null, _onJoystickStateChanged);

            _device = IDeviceManager_CreateDevice(_deviceHandler, Brand, Model, Firmware, DriverName, DriverVersion);

            UInt32 channel = 0;

            _ioDevice = IDevice_CreateIODevice(_device, _ioDeviceHandler, channel);
        }

        /// <summary>
        /// Tears down in the reverse order of creation: the IO device before its device, and both
        /// before the handlers they were created with.
        /// </summary>
        private void deleteDevice()
        {
            IIODevice_Destroy(_ioDevice);
            IDevice_Destroy(_device);
            DeleteIODeviceHandler(_ioDeviceHandler);
            DeleteDeviceHandler(_deviceHandler);
        }

        private void onConnected(IntPtr device)
        {
            Framework.BaseUtils.Logging.Log.Debug("[JoyDeviceIpint]: {0} connected.", ProductName);
            // The start runs on a task, so this callback returns without waiting for that native
            // call.
            Task.Factory.StartNew(() =>
            {
                IIODevice_Start(_ioDevice);
            });
        }

        private void onDisconnected(IntPtr device)
        {
            Framework.BaseUtils.Logging.Log.Debug("[JoyDeviceIpint]: {0} disconnected.", ProductName);
            // Releases the Stop call that is waiting on _stopWH.
            _stopWH.Set();
        }

        private void onStarted(IntPtr ioDevice)
        {
            Framework.BaseUtils.Logging.Log.Debug("[JoyDeviceIpint]: {0} started.", ProductName);
        }

        private void onStopped(IntPtr ioDevice)
        {
            Framework.BaseUtils.Logging.Log.Debug("[JoyDeviceIpint]: {0} stopped.", ProductName);
            // Disconnecting likewise runs on a task; Stop stays blocked until onDisconnected runs.
            Task.Factory.StartNew(() =>
            {
                IDevice_Disconnect(_device);
            });
        }

        private void onJoystickStateChanged(IntPtr source, IntPtr buttonList, UInt32 buttonsCount, IntPtr axisList, UInt32 axisCount)
        {
            Framework.BaseUtils.Logging.Log.Debug(String.Format("[JoystickDriverIpintNative]: axisCount: {0}, buttonsCount: {1}", axisCount, buttonsCount));

            // Analog and discrete readings are keyed by where the reported axis name sits in Axes,
            // not by their order in the native list.
            Dictionary<int, float> analogs = new Dictionary<int, float>();
            Dictionary<int, float> discretes = new Dictionary<int, float>();
            int[] buttons = new int[buttonsCount];

            if (axisCount > 0)
            {
                AxisInfo info;
                // axisList points at axisCount AxisInfo structures laid out back to back, so item
                // advances by the marshalled size of one structure on each step.
                IntPtr item = new IntPtr(axisList.ToInt64());
                int index;
                for (UInt32 i = 0; i != axisCount; i++)
                {
                    info = (AxisInfo)Marshal.PtrToStructure(item, typeof(AxisInfo));
                    index = Axes.IndexOf(info.name);
                    // Repeated discrete indices likewise keep only their first value.
                    if (!analogs.ContainsKey(index))
                    {
                        // An index that already holds an analog value is skipped for both types,
                        // so the first analog reading wins. Entries of any other type are dropped.
                        if (info.type == "analogType")
                        {
                            analogs.Add(index, info.value);
                        }
                        else if (info.type == "discreteType" && !discretes.ContainsKey(index))
                        {
                            discretes.Add(index, info.value);
                        }
                    }
                    item = new IntPtr(item.ToInt64() + Marshal.SizeOf(typeof(AxisInfo)));
                }
            }

            // Copies buttonsCount 32-bit values out of native memory; with zero buttons the list
            // passed on is empty.
            if (buttonsCount > 0)
                Marshal.Copy(buttonList, buttons, 0, buttons.Length);

            JoyInfoEventArgs state = new JoyInfoEventArgs(ProductName, analogs, discretes, buttons.ToList());
            Framework.BaseUtils.Logging.Log.Debug("[JoystickDriverIpintNative]: {0} updated state {1}", ProductName, state);

            // Listeners get the product name, both dictionaries and the button values as a list.
            CallHelper.Call(this, OnStateChanged, state);
        }

        #endregion
    }
}
