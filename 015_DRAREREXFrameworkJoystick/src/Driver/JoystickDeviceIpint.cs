/*
 * Drives one joystick device from the native DeviceManager.dll and exposes it as a JoyCaps with a
 * StateChanged stream. The constructor creates native handlers, a device and its IO device on
 * channel 0, and reads the current deviceSensitivity setting. Start connects to LanAddress:Port,
 * and the native callbacks carry the sequence on: onConnected starts the IO device, and onStarted
 * marks the device started and applies the sensitivity. Stop reverses this: the IO device stops,
 * onStopped disconnects, and onDisconnected releases the wait handle Stop blocks on. Joystick
 * callbacks are marshalled into axis dictionaries and a button array, and Dispose unsubscribes
 * from configuration changes before destroying the native objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.Joystick.Driver
{
	class JoystickDeviceIpint: JoyCaps, IDisposable
	{
		/// <summary>
		/// The device name comes from GetDeviceName, so brand "A", model "B" and LAN address "C"
		/// give "A B C".
		/// </summary>
		internal JoystickDeviceIpint(String[] axes, int buttons, String brand, String model, String firmware, String driverName, uint driverVersion, String lanAddress, String wanAddress, String mac, uint port): base(axes, buttons, GetDeviceName(brand, model, lanAddress))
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

			// The properties must be set first, because createDevice passes Brand, Model,
			// Firmware, DriverName and DriverVersion to the native call.
			createDevice();
			_cleanup = Disposable.Create(() => deleteDevice());

			_cfgMgr = ServiceLocator.GetInstance<DRAREREX.BusinessLayer.Contracts.IBusinessLayerProvider>().MainConfigurationManager;
			// Kept so that later configuration events can tell whether the sensitivity actually
			// changed.
			_lastAppliedJoystickDeviceSensitivity = _cfgMgr.PTZTimeoutSettings.JoystickDeviceSensitivity;
			_cfgMgr.ConfigurationChanged += cfgMgr_ConfigurationChanged;
		}

		private void cfgMgr_ConfigurationChanged(object sender, DRAREREX.Framework.Utility.DataEventArgs<ConfigurationSettingsGroup> e)
		{
			// While the device is not started, changes are ignored and the remembered value stays
			// as it was.
			if(_isStarted == false)
				return;

			if(_lastAppliedJoystickDeviceSensitivity != _cfgMgr.PTZTimeoutSettings.JoystickDeviceSensitivity)
			{
				_lastAppliedJoystickDeviceSensitivity = _cfgMgr.PTZTimeoutSettings.JoystickDeviceSensitivity;

				Log.Debug($"Apply deviceSensitivity setting: {_lastAppliedJoystickDeviceSensitivity}");
				// The native call runs on a task, so the configuration event handler returns
				// without waiting on the device.
				Task.Factory.StartNew(() => IIODevice_ApplySetting(_ioDevice, "int", "deviceSensitivity", _lastAppliedJoystickDeviceSensitivity.ToString()));
			}
		}

		public IObservable<DRAREREX.BusinessLayer.Contracts.JoyInfoEventArgs> StateChanged => _stateChanged;

		public static string GetDeviceName(String brand, String model, String lanAddress) => $"{brand} {model} {lanAddress}";

		public void Dispose()
		{
			// Unsubscribing first keeps the handler from reaching a native IO device that is being
			// destroyed.
			_cfgMgr.ConfigurationChanged -= cfgMgr_ConfigurationChanged;

			_cleanup.Dispose();
		}

		public void Start()
		{
			Log.Debug(ProductName + " starting.");
			// The connection string has the form "host:port::". Everything after this call
			// continues in onConnected and onStarted.
			IDevice_Connect(_device, $"{LanAddress}:{Port}::");
		}

		public void Stop()
		{
			Log.Debug(ProductName + " stopping started.");
			IIODevice_Stop(_ioDevice);
			// Blocks until onDisconnected sets the manual-reset handle. Because the handle is
			// never reset, any later Stop returns without waiting.
			_stopWH.WaitOne();
			Log.Debug(ProductName + " stopping finished.");
		}

		#region Core

		void createDevice()
		{
			// The fields keep these delegates reachable by the garbage collector while the native
			// handlers hold function pointers to them.
			_onConnected = onConnected;
			_onDisconnected = onDisconnected;
			_onStarted = onStarted;
			_onStopped = onStopped;
			_onJoystickStateChanged = onJoystickStateChanged;

			// Null is passed for the state-changed and failed callbacks, so the device handler
			// reports only connect and disconnect.
			_deviceHandler = CreateDeviceHandler(_onConnected, null, _onDisconnected, null);
			_ioDeviceHandler = CreateIODeviceHandler(_onStarted, _onStopped, null, null, null, _onJoystickStateChanged);

			_device = IDeviceManager_CreateDevice(_deviceHandler, Brand, Model, Firmware, DriverName, DriverVersion);
			uint channel = 0;
			_ioDevice = IDevice_CreateIODevice(_device, _ioDeviceHandler, channel);
		}

		void deleteDevice()
		{
			// The IO device is destroyed before its parent device, and the handlers only after the
			// objects that call into them.
			IIODevice_Destroy(_ioDevice);
			IDevice_Destroy(_device);
			DeleteIODeviceHandler(_ioDeviceHandler);
			DeleteDeviceHandler(_deviceHandler);
		}
		/// <summary>
		/// Native handles; they stay zero until createDevice runs.
		/// </summary>
		nint _deviceHandler = IntPtr.Zero;
		nint _ioDeviceHandler = IntPtr.Zero;
		nint _device = IntPtr.Zero;
		nint _ioDevice = IntPtr.Zero;

		

		/// <summary>
		/// These delegate types give the cdecl signatures of the native callbacks registered in
		/// createDevice.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		public delegate void OnDeviceStateChanged(nint device, uint state);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		public delegate void OnEvent(nint source);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		public delegate void OnFailed(nint source, long error);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		public delegate void OnJoystickStateChanged(nint source, nint buttons, uint buttonsCount, nint axisList, uint axisCount);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		public delegate void OnAlarmed(nint ioDevice, uint rayNumber, bool status);

		[DllImport("DeviceManager.dll")]
		[SuppressUnmanagedCodeSecurity]
		extern static nint IDeviceManager_CreateDevice(nint handler, String brand, String model, String firmware, String driverName, uint driverVersion);

		[DllImport("DeviceManager.dll")]
		[SuppressUnmanagedCodeSecurity]
		extern static nint CreateDeviceHandler(OnEvent onConnected, OnDeviceStateChanged onStateChanged, OnEvent onDisconnect, OnFailed onFailed);

		[DllImport("DeviceManager.dll")]
		[SuppressUnmanagedCodeSecurity]
		extern static void DeleteDeviceHandler(nint handler);


		[DllImport("DeviceManager.dll")]
		[SuppressUnmanagedCodeSecurity]
		extern static void IDevice_Connect(nint device, String connectionString);

		[DllImport("DeviceManager.dll")]
		[SuppressUnmanagedCodeSecurity]
		extern static void IDevice_Disconnect(nint device);

		[DllImport("DeviceManager.dll")]
		[SuppressUnmanagedCodeSecurity]
		extern static void IDevice_Destroy(nint device);

		[DllImport("DeviceManager.dll")]
		[SuppressUnmanagedCodeSecurity]
		extern static nint IDevice_CreateIODevice(nint device, nint handler, uint channel);




		[DllImport("DeviceManager.dll")]
		[SuppressUnmanagedCodeSecurity]
		extern static nint CreateIODeviceHandler(OnEvent onStarted, OnEvent onStopped, OnFailed onSignalLost, OnFailed onFailed, OnAlarmed onAlarmed, OnJoystickStateChanged onStateChanged);

		[DllImport("DeviceManager.dll")]
		[SuppressUnmanagedCodeSecurity]
		extern static void DeleteIODeviceHandler(nint handler);


		[DllImport("DeviceManager.dll")]
		[SuppressUnmanagedCodeSecurity]
		extern static void IIODevice_Start(nint ioDevice);

		[DllImport("DeviceManager.dll")]
		[SuppressUnmanagedCodeSecurity]
		extern static void IIODevice_Stop(nint ioDevice);

		[DllImport("DeviceManager.dll")]
		[SuppressUnmanagedCodeSecurity]
		extern static void IIODevice_Destroy(nint ioDevice);

		[DllImport("DeviceManager.dll")]
		[SuppressUnmanagedCodeSecurity]
		extern static void IIODevice_ApplySetting(nint ioDevice, string type, string name, string value);

		#endregion

		#region IDevice

		public string Brand
		{
			get;
			private set;
		}

		public string Model
		{
			get;
			private set;
		}

		public string Firmware
		{
			get;
			private set;
		}

		public string DriverName
		{
			get;
			private set;
		}

		public uint DriverVersion
		{
			get;
			private set;
		}

		public string LanAddress
		{
			get;
			private set;
		}

		public string WanAddress
		{
			get;
			private set;
		}

		public string Mac
		{
			get;
			private set;
		}

		public uint Port
		{
			get;
			private set;
		}

		void onConnected(nint device)
		{
			Log.Debug(ProductName + " connected.");
			// Runs on a thread pool task, so the native callback returns without waiting for
			// IIODevice_Start.
			Task.Run(() => IIODevice_Start(_ioDevice));
		}

		void onDisconnected(nint device)
		{
			Log.Debug(ProductName + " disconnected.");
			// Releases the Stop call waiting on the handle.
			_stopWH.Set();
		}

		#endregion

		#region IIODevice

		void onStarted(nint ioDevice)
		{
			Log.Debug(ProductName + " started.");
			// Enables cfgMgr_ConfigurationChanged to push later sensitivity changes.
			_isStarted = true;

			Log.Debug($"Apply deviceSensitivity setting: {_lastAppliedJoystickDeviceSensitivity}");
			Task.Factory.StartNew(() => IIODevice_ApplySetting(_ioDevice, "int", "deviceSensitivity", _lastAppliedJoystickDeviceSensitivity.ToString()));
		}

		void onStopped(nint ioDevice)
		{
			Log.Debug(ProductName + " stopped.");
			_isStarted = false;		
			// Continues the stop sequence; the resulting disconnect callback releases Stop.
			Task.Run(() => IDevice_Disconnect(_device));
		}

		/// <summary>
		/// axisList points to axisCount consecutive AxisInfo structs. If an AxisInfo marshals to S
		/// bytes, the entries are read at offsets 0, S, 2S and so on.
		/// </summary>
		void onJoystickStateChanged(nint source, nint buttonList, uint buttonsCount, IntPtr axisList, uint axisCount)
		{
			Log.Debug($"AxisCount: {axisCount}, buttonsCount: {buttonsCount}");

			var analogAxes = new Dictionary<int, float>();
			var discreteAxes = new Dictionary<int, float>();
			// All buttons stay zero when the native list is null or empty.
			var buttons = new int[buttonsCount];
			
			if(axisList != IntPtr.Zero && axisCount != 0)
			{
				var ptr = new IntPtr(axisList.ToInt64());
				for(uint i = 0; i != axisCount; i++)
				{
					var info = (AxisInfo)Marshal.PtrToStructure(ptr, typeof(AxisInfo));
					// Axis names the device reports but not found in Axes map to index -1; a
					// second such axis of the same type is skipped.
					var index = Array.IndexOf(Axes, info.name);
					// A repeated axis name keeps the first value reported for it.
					if(analogAxes.ContainsKey(index) == false)
					{
						// An axis whose type string is neither "analogType" nor "discreteType" is
						// dropped.
						if(info.type == "analogType")
						{
							analogAxes.Add(index, info.value);
						}
						else if(info.type == "discreteType" && discreteAxes.ContainsKey(index) == false)
						{
							discreteAxes.Add(index, info.value);
						}
					}
					// Steps to the next struct by the marshalled size of AxisInfo.
					ptr = new IntPtr(ptr.ToInt64() + Marshal.SizeOf(typeof(AxisInfo)));
				}
			}
			if(buttonList != IntPtr.Zero && buttonsCount != 0)
			{
				// Copies buttonsCount 32-bit integers from native memory.
				Marshal.Copy(buttonList, buttons, 0, buttons.Length);
			}
			// ProductName identifies the source device in the event.
			var state = new DRAREREX.BusinessLayer.Contracts.JoyInfoEventArgs(ProductName, analogAxes, discreteAxes, buttons.ToList());
			Log.Debug($"{ProductName} updated state {state}");
			_stateChanged.OnNext(state);
		}
		#endregion

		private OnEvent _onConnected;
		private OnEvent _onDisconnected;
		private OnEvent _onStarted;
		private OnEvent _onStopped;
		private OnJoystickStateChanged _onJoystickStateChanged;
		private readonly IDisposable _cleanup;
		private readonly Subject<DRAREREX.BusinessLayer.Contracts.JoyInfoEventArgs> _stateChanged = new Subject<DRAREREX.BusinessLayer.Contracts.JoyInfoEventArgs>();
		/// <summary>
		/// Manual-reset and initially unset; only onDisconnected sets it.
		/// </summary>
		private readonly EventWaitHandle _stopWH = new EventWaitHandle(false, EventResetMode.ManualReset);
		/// <summary>
		/// Written from native callbacks and read in the configuration handler.
		/// </summary>
		private bool _isStarted;
		private readonly DRAREREX.BusinessLayer.Contracts.Configuration.IConfigurationManager _cfgMgr;
		/// <summary>
		/// Last sensitivity sent to the device, or read at construction; onStarted resends it.
		/// </summary>
		private int _lastAppliedJoystickDeviceSensitivity;
	}

	/// <summary>
	/// Sequential layout of a joystick info block. SizeInBytes holds its marshalled size, which
	/// includes the two private reserved fields.
	/// </summary>
	struct JoyInfoEx
	{
		public int Size;
		[MarshalAs(UnmanagedType.I4)]
		public JoystickFlags Flags;
		public int XPos;
		public int YPos;
		public int ZPos;
		public int RPos;
		public int UPos;
		public int VPos;
		public uint Button;
		public uint ButtonNumber;
		public int Pov;
		uint Reserved1;
		uint Reserved2;
		public static readonly int SizeInBytes = Marshal.SizeOf<JoyInfoEx>(default);
	}
}
