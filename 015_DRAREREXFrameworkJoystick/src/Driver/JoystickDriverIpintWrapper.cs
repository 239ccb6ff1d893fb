/*
 * Finds joysticks through a native device manager library and exposes each one as a
 * JoyDeviceIpint, keyed by name. The constructor creates the native settings and search handler,
 * obtains the manager, subscribes to new-device notifications and starts a one-shot search. Each
 * search result arrives on onDeviceFound, which adds and starts unknown devices under a lock and
 * raises CollectionChanged. Device state events are re-raised asynchronously as OnStateChanged.
 * Dispose stops and disposes every device, then releases the native manager and deletes the
 * handler and settings it created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Win32;

namespace DRAREREX.Framework.Joystick.Driver
{
    internal class JoystickDriverIpintWrapper : IJoystickDriver
	{
	    #region Declaration

	    /// <summary>
	    /// Callback signature for native log output, marshalled as ANSI strings with cdecl calling.
	    /// </summary>
	    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public delegate void LogMessage(uint level, string file, uint line, string function, string message);

        [DllImport(@"DeviceManager.dll", EntryPoint="CreateDeviceManagerSettings")]
		[SuppressUnmanagedCodeSecurity]
		private static extern IntPtr CreateDeviceManagerSettings(LogMessage logger, int level);

		[DllImport(@"DeviceManager.dll", EntryPoint="DeleteDeviceManagerSettings")]
		[SuppressUnmanagedCodeSecurity]
		private static extern void DeleteDeviceManagerSettings(IntPtr settings);

		[DllImport(@"DeviceManager.dll", EntryPoint="GetDeviceManager")]
		[SuppressUnmanagedCodeSecurity]
		private static extern IntPtr GetDeviceManager(IntPtr logger, UInt32 loadType);

		[DllImport(@"DeviceManager.dll", EntryPoint="ReleaseDeviceManager")]
		[SuppressUnmanagedCodeSecurity]
		private static extern void ReleaseDeviceManager();

        /// <summary>
        /// Callback invoked by the native search for each device found, with the device's identity
        /// and address data.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public delegate void OnDeviceFound(string brand, string model, string firmware, string driverName, uint driverVersion, string lanAddress, string wanAddress, string mac, uint port);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public delegate void OnDone();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public delegate void OnReportProgress(int num, int den);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl,CharSet= CharSet.Ansi)]
        public delegate void OnFailed(long error);

        [DllImport(@"DeviceManager.dll", EntryPoint = "CreateDeviceSearchHandler")]
        [SuppressUnmanagedCodeSecurity]
        private static extern IntPtr CreateDeviceSearchHandler(OnDeviceFound onDeviceFound, OnDone onDone, OnReportProgress onReportProgress, OnFailed onDeviceSearchFailed);

        [DllImport(@"DeviceManager.dll", EntryPoint = "DeleteDeviceSearchHandler")]
        [SuppressUnmanagedCodeSecurity]
        private static extern void DeleteDeviceSearchHandler(IntPtr handler);

        [DllImport(@"DeviceManager.dll", EntryPoint = "IDeviceManager_StartSearch")]
        [SuppressUnmanagedCodeSecurity]
        private static extern void IDeviceManager_StartSearch(IntPtr handler, bool continuous);

        [DllImport(@"DeviceManager.dll", EntryPoint = "IDeviceManager_StopSearch")]
        [SuppressUnmanagedCodeSecurity]
        private static extern void IDeviceManager_StopSearch();

        /// <summary>
        /// Matched against the level passed to onLogMessage; any other level is logged as debug.
        /// </summary>
        private const uint LogLevelError = 10;
        private const uint LogLevelWarn = 20;
        private const uint LogLevelInfo = 40;
        private const uint LogLevelDebug = 50;
        #endregion

        private bool disposed = false;
        private IntPtr _deviceManagerSettings = IntPtr.Zero;
        private IntPtr _deviceSearchHandler = IntPtr.Zero;
        /// <summary>
        /// These fields keep the delegates passed to native code reachable, so the garbage
        /// collector cannot collect them while native code may still call them.
        /// </summary>
        private OnDeviceFound _onDeviceFound;
        private LogMessage _logger;

        /// <summary>
        /// Found joysticks by name; onDeviceFound runs on pool tasks, so each access takes a lock
        /// on this dictionary.
        /// </summary>
        private Dictionary<string, JoyDeviceIpint> _joysticks = new Dictionary<string, JoyDeviceIpint>();

        public JoystickDriverIpintWrapper(INewDeviceService newDeviceService)
        {
            _onDeviceFound = onDeviceFound;
            _logger = onLogMessage;

            // Settings and search handler are created before GetDeviceManager and before any
            // search, which needs the handler. The done, progress and failure callbacks are passed
            // as null.
            _deviceManagerSettings = CreateDeviceManagerSettings(_logger, 0);
            _deviceSearchHandler = CreateDeviceSearchHandler(_onDeviceFound, null, null, null);
            GetDeviceManager(_deviceManagerSettings, 1);

            _newDeviceService = Guard.ArgumentNotNull(newDeviceService, "newDeviceService");
            _newDeviceService.DeviceCollectionChanged += newDeviceService_DeviceCollectionChanged;

            // The first search starts only after the new-device subscription, so later
            // notifications trigger further searches.
            detectJoysticks();
           
        }

        private readonly INewDeviceService _newDeviceService;

        private void newDeviceService_DeviceCollectionChanged(object sender, EventArgs e)
        {
            detectJoysticks();
        }

        private void detectJoysticks()
        {
            const bool searchContinuously = false;
            // One-shot search; the results arrive asynchronously through onDeviceFound, not as a
            // return value.
            IDeviceManager_StartSearch(_deviceSearchHandler, searchContinuously);
        }

        private void onJoystickStateChanged(object sender, JoyInfoEventArgs args)
        {
            // Device state events are re-raised asynchronously with this wrapper as sender.
            CallHelper.AsyncCall(this, OnStateChanged, args);
        }

        private void onLogMessage(uint level, string file, uint line, string function, string message)
        {
            switch (level)
            {
                case LogLevelError:
                    Log.Error("[JoystickDriverIpintWrapper]: {0}", message);
                    break;

                case LogLevelWarn:
                    Log.Warn("[JoystickDriverIpintWrapper]: {0}", message);
                    break;

                case LogLevelInfo:
                    Log.Info("[JoystickDriverIpintWrapper]: {0}", message);
                    break;

                case LogLevelDebug:
                default:
                    Log.Debug("[JoystickDriverIpintWrapper]: {0}", message);
                    break;
            }
        }

        private void onDeviceFound(string brand, string model, string firmware, string driverName, uint driverVersion,
                                   string lanAddress, string wanAddress, string mac, uint port)
        {
            // Work leaves the native callback thread at once. Tasks may run concurrently, so the
            // contains check and Add run under a lock on _joysticks.
            Task.Factory.StartNew(() =>
                {
                    // Every device gets the same eight axis names and 100 buttons, no matter which
                    // model was found.
                    List<String> axesNames = new List<string> { "pan", "tilt", "zoom", "shuttle", "jog", "upDown", "roll", "spin" };
                    int numberOfButtons = 100;
                    string deviceName = JoyDeviceIpint.GetDeviceName(brand, model, lanAddress);

                    bool added = false;
                    lock (_joysticks)
                    {
                        // A repeated search reports known devices again; the name check keeps one
                        // instance per name and skips starting a second one.
                        if (!_joysticks.ContainsKey(deviceName))
                        {
                            var jd = new JoyDeviceIpint(axesNames, numberOfButtons, brand, model, firmware, driverName, driverVersion, lanAddress, wanAddress, mac, port);
                            jd.OnStateChanged += onJoystickStateChanged;
                            // The device is started before it is stored, so it is already running
                            // when CollectionChanged reports it.
                            jd.Start();

                            _joysticks.Add(jd.ProductName, jd);
                            added = true;

                            Log.Debug("[JoystickDriverIpintWrapper]: onDeviceFound: {0} added.", deviceName);
                        }
                        else
                        {
                            Log.Debug("[JoystickDriverIpintWrapper]: onDeviceFound: {0} already known device.", deviceName);
                        }
                    }

                    // CollectionChanged is raised outside the lock, so handlers that call
                    // GetSupportedDeviceCaps can take the lock themselves.
                    if (added)
                    {
                        CallHelper.Call(this, CollectionChanged);
                    }
                });
        }

        #region IJoystickDriver Members

        public event EventHandler<JoyInfoEventArgs> OnStateChanged;
        public event EventHandler CollectionChanged;
        /// <summary>
        /// The accessors discard handlers and the event is never raised; display names are not
        /// tracked here.
        /// </summary>
        public event DRAREREX.Framework.Utility.KeyValueDataEventHandler<string, string> DisplayNameChanged
        {
            add { }
            remove { }
        }

        public IDictionary<string, IJoyCaps> GetSupportedDeviceCaps()
        {
            lock (_joysticks)
            {
                // Copies the dictionary under the lock, so callers get a snapshot that later
                // additions do not change.
                return _joysticks.ToDictionary(p => p.Key.ToString(), p => p.Value as IJoyCaps);
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // A second call returns at once, so the native resources are never released twice.
            if (disposed)
                return;

            // Unsubscribe from new device message
            if (_newDeviceService != null)
            {
                _newDeviceService.DeviceCollectionChanged -= newDeviceService_DeviceCollectionChanged;
            }

            // Each device is stopped before its handler is detached and it is disposed, so no
            // state event reaches a half-torn-down wrapper.
            foreach (JoyDeviceIpint jd in _joysticks.Values)
            {
                jd.Stop();
                jd.OnStateChanged -= onJoystickStateChanged;
                jd.Dispose();
            }
            _joysticks.Clear();

            // The manager is released before the handler and settings it was set up with are
            // deleted.
            ReleaseDeviceManager();

            DeleteDeviceSearchHandler(_deviceSearchHandler);
            DeleteDeviceManagerSettings(_deviceManagerSettings);

            disposed = true;
        }

        #endregion
    }
}
