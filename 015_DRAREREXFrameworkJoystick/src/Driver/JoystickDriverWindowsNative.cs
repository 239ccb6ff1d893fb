namespace DRAREREX.Framework.Joystick.Driver
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Diagnostics;
	using global::System.Linq;
	using global::System.Reactive.Subjects;
	using global::System.Runtime.ExceptionServices;
	using global::System.Runtime.InteropServices;
	using global::System.Security;
	using global::System.Windows.Forms;
	using DRAREREX.BusinessLayer.Contracts;
	using DynamicData;
	using DRAREREX.Framework.BaseUtils;
	using DRAREREX.Framework.BaseUtils.Logging;
	using DRAREREX.Framework.Utility;
	using DRAREREX.Framework.Utility.Portability;
	using DRAREREX.Framework.Utility.Win32;
	using Timer = global::System.Windows.Forms.Timer;

	/// <summary>
	/// Joystick driver based on the native Windows multimedia joystick API.
	/// </summary>
	partial class JoystickDriverWindowsNative : IJoystickDriver, IDisposable
	{
		#region Constants

		private const int DISCOVERY_INTERVAL = 100;
		private const int DETECT_TIMEOUT = 5000;

		#endregion Constants

		#region Private Fields

		private Stopwatch _detectTimeout;
		private Dictionary<string, JoyDevice> _joysticks = new Dictionary<string, JoyDevice>();
		private readonly Timer _timer;

		private readonly INewDeviceService _newDeviceService;
		private readonly SourceCache<IJoyCaps, string> _supportedDeviceCaps = new SourceCache<IJoyCaps, string>(caps => caps.ProductName);
		private readonly Subject<JoyInfoEventArgs> _stateChanged = new Subject<JoyInfoEventArgs>();

		#endregion Private Fields

		#region Constructor and D'tor

		/// <summary>
		/// Initializes a new instance of the <see cref="JoystickDriverWindowsNative"/> class.
		/// </summary>
		public JoystickDriverWindowsNative(INewDeviceService newDeviceService)
		{
			_newDeviceService = Guard.ArgumentNotNull(newDeviceService, "newDeviceService");

			_detectTimeout = Stopwatch.StartNew();

			_timer = new Timer();
			// Timer ticks run on the UI thread, so scanning, polling and the events raised all
			// happen on that thread.
			_timer.Interval = DISCOVERY_INTERVAL;
			_timer.Tick += onUpdate;
			_timer.Start();

			_newDeviceService.DeviceCollectionChanged += newDeviceService_DeviceCollectionChanged;
		}

		#endregion Constructor and D'tor

		#region Dll Import

		[DllImport("Winmm.dll", EntryPoint = "joyGetDevCaps"), SuppressUnmanagedCodeSecurity]
		private static extern JoystickError joyGetDevCaps(int uJoyID, out JoyCapsEx pjc, int cbjc);

		[DllImport("Winmm.dll", EntryPoint = "joyGetPosEx"), SuppressUnmanagedCodeSecurity]
		private static extern JoystickError joyGetPosEx(int uJoyID, ref JoyInfoEx pji);

		[DllImport("Winmm.dll", EntryPoint = "joyGetNumDevs"), SuppressUnmanagedCodeSecurity]
		private static extern int joyGetNumDevs();

		#endregion Dll Import

		private void onUpdate(object sender, EventArgs eventArgs)
		{
			// Rescanning runs only for DETECT_TIMEOUT ms after start-up or the last device change;
			// afterwards only the controllers already found are polled, so a new controller is
			// missed until DeviceCollectionChanged restarts the stopwatch.
			if (_detectTimeout != null && _detectTimeout.ElapsedMilliseconds < DETECT_TIMEOUT)
			{
				detectJoysticks();
			}
			updateJoysticksState();
		}

		private void newDeviceService_DeviceCollectionChanged(object sender, EventArgs e)
		{
			_detectTimeout = Stopwatch.StartNew();
		}

		private void detectJoysticks()
		{
			// Under Unix the native API is not called; the scan finds nothing, and an earlier
			// non-empty set is cleared and reported as a change.
			int numberJoysticks = (PortabilityUtils.IsRunUnderUnix) ? (0) : (joyGetNumDevs());
			var joysticks = new Dictionary<string, JoyDevice>();
			for (int i = 0; i < numberJoysticks; i++)
			{
				JoyCapsEx caps;
				JoyInfoEx info;
				// A slot counts as a controller only if both caps and a position can be read;
				// joyGetNumDevs returns the number of slots the driver supports, not how many are
				// connected.
				if (tryGetJoystickDeviceCaps(i, out caps) &&
					tryGetJoystickPosition(i, out info))
				{
					JoyDevice device = new JoyDevice(i, caps);
					// The set is keyed by product name, so a further attached device reporting
					// the same product name as one already found is skipped.
					if (joysticks.ContainsKey(device.ProductName))
					{
						continue;
					}
					joysticks.Add(device.ProductName, device);
					// Seeds the position from the probe so the first poll raises OnStateChanged
					// only if the state actually moved.
					device.UpdatePosition(info);
				}
			}

			// The stored set is replaced and CollectionChanged raised only when the scan differs,
			// so repeated scans of an unchanged set raise no event.
			if (!CollectionHelper.CollectionEquals(_joysticks, joysticks))
			{
				_joysticks = joysticks;
				_supportedDeviceCaps.Edit(update => update.Load(_joysticks.Values));
				CallHelper.Call(this, CollectionChanged);
			}
		}

		private void updateJoysticksState()
		{
			foreach (var joystick in _joysticks)
			{
				JoyInfoEx info;
				// A controller that fails to report, for example after unplugging, is skipped
				// silently and stays in the set until the next scan.
				if (tryGetJoystickPosition(joystick.Value.Id, out info))
				{
					// Events are raised only when UpdatePosition reports a change; buttons lists
					// only the indices of pressed buttons.
					if (joystick.Value.UpdatePosition(info))
					{
						var axes = new Dictionary<int, float>();
						for (int i = 0; i < joystick.Value.Axes.Length; ++i)
						{
							axes.Add(i, joystick.Value.Axes[i]);
						}
						var buttons = new List<int>();
						for (int i = 0; i < joystick.Value.Buttons.Length; ++i)
						{
							if (joystick.Value.Buttons[i])
							{
								buttons.Add(i);
							}
						}
						var joyInfo = new JoyInfoEventArgs(joystick.Key.ToString(), axes, buttons);
						Log.Debug("[JoystickDriverWindowsNative]: {0} updated state {1}", joystick.Key, joyInfo);
						CallHelper.Call(this, OnStateChanged, joyInfo);
						_stateChanged.OnNext(joyInfo);
					}
				}
			}
		}

		/// <summary>
		/// Tries to get the joystick device caps.
		/// </summary>
		/// <param name="id">The joystick identifier.</param>
		/// <param name="caps">The joystick device capabilities.</param>
		/// <returns><c>true</c> if capabilities were found, otherwise<c>false</c>.</returns>
		[HandleProcessCorruptedStateExceptions]
		public bool tryGetJoystickDeviceCaps(int id, out JoyCapsEx caps)
		{
			try
			{
				var joyError = joyGetDevCaps(id, out caps, JoyCapsEx.SizeInBytes);
				if (joyError == JoystickError.NoError)
				{
					return true;
				}
			}
			catch (AccessViolationException)
			{
				caps = new JoyCapsEx();
			}
			return false;
		}

		/// <summary>
		/// Tries to get the joystick position information.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <param name="info">The information <see cref="JoyInfoEx"/>.</param>
		/// <returns>Returns <c>true</c> if information was got.</returns>
		public bool tryGetJoystickPosition(int id, out JoyInfoEx info)
		{
			info = new JoyInfoEx();
			// joyGetPosEx rejects the call unless Size holds the structure size, and Flags selects
			// which fields it fills.
			info.Size = JoyInfoEx.SizeInBytes;
			info.Flags = JoystickFlags.All;

			return joyGetPosEx(id, ref info) == JoystickError.NoError;
		}

		#region IJoystickDriver Interface Implementation

		/// <summary>
		/// Occurs when [on state changed].
		/// </summary>
		public event EventHandler<JoyInfoEventArgs> OnStateChanged;

		/// <summary>
		/// Occurs when the collection of detected joysticks changes.
		/// </summary>
		public event EventHandler CollectionChanged;

		/// <summary>
		/// Occurs when a display name changes; not raised by this driver.
		/// </summary>
		public event KeyValueDataEventHandler<string, string> DisplayNameChanged
		{
			add { }
			remove { }
		}

		public IObservableCache<IJoyCaps, string> SupportedDeviceCaps => _supportedDeviceCaps;

		public IObservable<JoyInfoEventArgs> StateChanged => _stateChanged;

		/// <summary>
		/// Gets the supported device caps.
		/// </summary>
		/// <returns>Collection of supported device caps</returns>
		public IDictionary<string, IJoyCaps> GetSupportedDeviceCaps()
		{
			return _joysticks.ToDictionary(p => p.Key.ToString(), p => (IJoyCaps)p.Value);
		}

		#endregion IJoystickDriver Interface Implementation

		#region IDisposable Implementation

		/// <summary>
		/// Cleans up allocated resources.
		/// </summary>
		public void Dispose()
		{
			if (_newDeviceService != null)
			{
				_newDeviceService.DeviceCollectionChanged -= newDeviceService_DeviceCollectionChanged;
			}

			if (_timer != null)
			{
				_timer.Stop();
				_timer.Dispose();
			}

			// Clearing empties the set, so GetSupportedDeviceCaps returns an empty dictionary
			// after disposal.
			_joysticks.Clear();
			_supportedDeviceCaps.Dispose();
			_stateChanged.OnCompleted();
		}

		#endregion IDisposable Implementation
	}
}
